/*
 * Five seconds after enabling, asks Vuforia for continuous autofocus. If that is refused, it
 * triggers a single autofocus every five seconds for as long as the coroutine runs.
 */
using UnityEngine;
using System.Collections;
public class RefreshCamera : MonoBehaviour {

	void OnEnable () {
        StartCoroutine(RefreshFocus());
	}

    IEnumerator RefreshFocus() 
    {
        yield return new WaitForSeconds(5.0f);
        bool focusmode = Vuforia.CameraDevice.Instance.SetFocusMode(Vuforia.CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO);
     
        if (!focusmode)
             
        {
            while (true) {
                yield return new WaitForSeconds(5.0f);
                Vuforia.CameraDevice.Instance.SetFocusMode(Vuforia.CameraDevice.FocusMode.FOCUS_MODE_TRIGGERAUTO);
            }
        }
    }
}
