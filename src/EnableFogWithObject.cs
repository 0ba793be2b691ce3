/*
 * Turns scene fog off while this object is enabled and back on when it is disabled.
 */
using UnityEngine;

public class EnableFogWithObject : MonoBehaviour {
	
	void OnEnable () {
        RenderSettings.fog = false;
    }
    void OnDisable () {
        RenderSettings.fog = true;
    }
}
