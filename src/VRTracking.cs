/*
 * Keeps a static flag of whether this image target is currently found, plays a sound on each found
 * event, and exposes the flag and the last awakened instance statically.
 */
using UnityEngine;
using Vuforia;

public class VRTracking : MonoBehaviour, ITrackableEventHandler {

	public static VRTracking instance = null;
	
	public static bool isTracking {
		get {
			return trackingVR;
		}
	}
	
	static bool trackingVR;
	
	AudioClip trackingBoop;
	
	void Awake() {
		if(instance != null) instance = this;
		instance = this;
	}
	
	// Use this for initialization
	void Start () {
		GetComponent<TrackableBehaviour>().RegisterTrackableEventHandler(this);
		
		trackingBoop = Resources.Load("TrackingBoop") as AudioClip;
	}
	
	public void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus,TrackableBehaviour.Status newStatus)
	{
		// Any status other than detected, tracked or extended tracked clears the flag.
		if (newStatus == TrackableBehaviour.Status.DETECTED ||
		    newStatus == TrackableBehaviour.Status.TRACKED ||
		    newStatus == TrackableBehaviour.Status.EXTENDED_TRACKED)
		{
			OnTrackingFound();
		}
		else
		{
			OnTrackingLost();
		}
	}
	
	void OnTrackingFound()
	{
		Debug.LogWarning("Tracking");
		
		NGUITools.PlaySound(trackingBoop, 1);
		
		trackingVR = true;
	}
	
	void OnTrackingLost()
	{
		trackingVR = false;
	}

}
