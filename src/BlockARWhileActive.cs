/*
 * Two frames after this object is enabled, turns the AR cameras off, and restores the level's
 * camera settings when it is disabled.
 */
using UnityEngine;
using System.Collections;

public class BlockARWhileActive : MonoBehaviour {

	void OnEnable () {
		StartCoroutine (WaitAFrame ());
	}

	private IEnumerator WaitAFrame () {
		yield return null;
		yield return null;
		ARCameraController.i.ToggleCameras (false);
	}

	void OnDisable () {
		ARCameraController.i.RefreshLevelProperties ();
	}

}
