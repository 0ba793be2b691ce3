/*
 * Each late frame, turns the object to face the main camera, or resets its rotation to identity
 * while the Viewer is active.
 */
using UnityEngine;

public class LookAtCamera : MonoBehaviour {

	public float speed = 8;

	void LateUpdate () {
		if(Viewer.i != null && Viewer.i.gameObject.activeSelf) {
			transform.rotation = Quaternion.identity; // in front ortho camera view
			return;
		}
		
		if(Camera.main==null) {
			return;
		}
		transform.LookAt(Camera.main.transform, Camera.main.transform.up);
	}
}
