/*
 * Keeps the AR camera rig in step with the loaded scene. After each level load it sets Vuforia's
 * simultaneous image-target hint for BookMode, ToyMode or VRMode, chooses whether the cameras,
 * light and audio listener are on, and restarts the device camera. ToggleCameras and
 * ToggleFrontCam both end in HandleCameraInit, which always stops the camera and starts it again,
 * front or back, only while cameraIsOn is true. The static i lets other scripts reach the first
 * instance.
 */
using UnityEngine;
using Vuforia;

public class ARCameraController : MonoBehaviour {

	public static ARCameraController i;
	public Camera[] toggleCameras;
	public GameObject arDepth;
	public GameObject directionalLight;

	private bool cameraIsOn = false;
	private bool frontCameraOn;

	private Coroutine camInit; 

	void Awake () {
		// Only the first instance is stored in i. Later instances still run but cannot be reached
		// through i.
		if(i == null) {
			i = this;
		}

		GetComponent<DatabaseLoadBehaviour>().AddOSSpecificExternalDatasetSearchDirs();
	}

	void OnLevelWasLoaded () {
		UpdateValues (true);
	}

	/// <summary>
	/// With true, as on scene load, BookMode and ToyMode start with the cameras off. With false, as
	/// from RefreshLevelProperties, they stay on. For example, loading ToyMode sets the hint to 5
	/// and turns the cameras off, while a refresh in ToyMode turns them on.
	/// </summary>
	private void UpdateValues (bool _overrideBookToy) {
		ResetVariables ();
		string lvlName = Application.loadedLevelName;
		bool on = true;
		bool _worldInitNeeded = true;
		if (lvlName == "BookMode") {
			VuforiaUnity.SetHint (VuforiaUnity.VuforiaHint.HINT_MAX_SIMULTANEOUS_IMAGE_TARGETS, 2);
			if(_overrideBookToy == true){
				on = false;
			}
		}else if (lvlName == "ToyMode") {
			VuforiaUnity.SetHint (VuforiaUnity.VuforiaHint.HINT_MAX_SIMULTANEOUS_IMAGE_TARGETS, 5);
			if(_overrideBookToy == true){
				on = false;
			}
		}else if (lvlName == "VRMode") {
			VuforiaUnity.SetHint (VuforiaUnity.VuforiaHint.HINT_MAX_SIMULTANEOUS_IMAGE_TARGETS, 1);
		} else if (lvlName == "Landing" || lvlName == "MemoryDumpScene" || lvlName == "preloadload") {
			on = (false);
		} else {
			// Scenes not listed here also lose their AudioListener, because _worldInitNeeded
			// becomes false.
			on = (false);
			_worldInitNeeded = false;
		}

		GetComponent<AudioListener>().enabled = _worldInitNeeded;
		frontCameraOn = false;
		ToggleCameras (on);
	}

	public void ToggleARDepth (bool _on) {
		arDepth.SetActive (_on);
	}

	public void ToggleCameras (bool _on) { //start/stop cameras below
		for(var i = 0; i < toggleCameras.Length; i++){
			toggleCameras[i].enabled = _on;
		}
		directionalLight.SetActive(_on);

		// basically move the camera out of the way to stop rendering things
		// off of it!
		if(!_on){
			// Parks the rig 300 units up while the cameras are off. Turning them on again does not
			// move it back.
			transform.position = Vector3.up*300;
		}

		cameraIsOn = _on;

		// make sure this doesn't get turned on if camera is turned off!
		if(!_on){
			frontCameraOn = false;
		}
		// Also runs when turning off, so the device camera is always stopped and deinitialized.
		HandleCameraInit();
	}

	public void RefreshLevelProperties () {
		UpdateValues (false);
	}

	private void ResetVariables () {
		ToggleARDepth (true);
	}

	public void ToggleFrontCam (bool _frontCameraOn){
		frontCameraOn = _frontCameraOn;
		HandleCameraInit();
	}

	private void HandleCameraInit()
	{
		// Stop and Deinit always run first, so any direction change, or even the same direction,
		// causes a full restart.
		CameraDevice.Instance.Stop();
		CameraDevice.Instance.Deinit();
		
		if(cameraIsOn)
		{
			CameraDevice.Instance.Init(frontCameraOn ? CameraDevice.CameraDirection.CAMERA_FRONT : CameraDevice.CameraDirection.CAMERA_BACK);
			CameraDevice.Instance.Start();
		}
	}
}
