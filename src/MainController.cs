/*
 * Runs the AR scene by routing screen taps to book covers, digital toys, label nodes, data nodes
 * or crate locks, and by switching the menus each frame from what is being tracked. Tracking state
 * comes from static flags on BookCoverCycle, DataNode and DigitalToy, combined in isTracking.
 * Opening the viewer starts a coroutine that stops the Vuforia trackers until it closes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Vuforia;


public class MainController : MonoBehaviour {

	[HideInInspector]
	public static MainController i;

	public GameObject menu_Pause;
	public GameObject menu_Tracking;
	public GameObject menu_Viewer;
	public GameObject menu_DigitalToy;
	public GameObject menu_UnlockedVR;

	public GameObject resetAnimButton;
	public GameObject menu_tutorial;

	
	
	public GameObject coverTrackingArrows;
	
	public List<GameObject> knownTrackers = new List<GameObject>();
	
	public GameObject arCull;

	//Language Validation Management
	public GameObject LanguageValidation;
	private bool unlockedByScanning = false;

	public ToyModeController toyModeController;

	/// <summary>
	/// True when any of the three sources reports a target; DataNode counts for every state except
	/// TRACKING_NONE.
	/// </summary>
	public static bool isTracking
	{
		get
		{
			if(BookCoverCycle.isTracking) return true;
			if(DataNode.isTracking != DataNode.TRACKING_NONE) return true;
			if(DigitalToy.isTracking) return true;
			return false;
		}
	}
	
	void Awake()
	{
		i = this;
		
		// Overwrites any inspector value; ARCameraController.i must already be set when this Awake
		// runs, or this line throws.
		arCull = ARCameraController.i.arDepth;
	}
	
	// Use this for initialization
	void Start () 
	{
		FingerGestures.OnFingerTap += HandleFingerGesturesOnTap;
		
		// A missing key defaults to "false", and any stored string other than "false" reads as
		// true.
		unlockedByScanning = PlayerPrefs.GetString ("unlockedByScanning", "false") == "false" ? false : true;
		
		
		// When continuous autofocus can't be set, CameraFocus is polled instead, first after 2
		// seconds and then every second.
		if(!CameraDevice.Instance.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO))
		{
			InvokeRepeating("CameraFocus",2,1);
		}
	}
	
	void OnDisable()
	{
		FingerGestures.OnFingerTap -= HandleFingerGesturesOnTap;
	}
	
	void CameraFocus()
	{
		if(isTracking) return;
		CameraDevice.Instance.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_TRIGGERAUTO);
	}
	
	public void FoundTracker(GameObject _tracker)
	{
		// Keeps each tracker in the list at most once.
		if(!knownTrackers.Contains(_tracker))
		{
			knownTrackers.Add(_tracker);
		}
	}
	
	public void LostTracker(GameObject _tracker)
	{
		if(knownTrackers.Contains(_tracker))
		{
			knownTrackers.Remove(_tracker);
		}
	}
	
	
	void GoHome()
	{
		Application.LoadLevel(0);
	}

	void HandleFingerGesturesOnTap(int finger, Vector2 fingerPos) {
		
		// A hit from the UI camera means the tap landed on UI, so the scene never sees it.
		if(Physics.Raycast(UICamera.mainCamera.ScreenPointToRay(Input.mousePosition))) return;
		
		//Cycling Book Covers
		if(BookCoverCycle.isTracking)
		{
			Debug.Log("Book Cycle");
			TapMeBookMode.i.CoverTapped();
			BookCoverCycle.instance.Next();
			return;
		}
		
		
		RaycastHit hit = new RaycastHit ();
		if (Physics.Raycast (Camera.main.ScreenPointToRay (Input.mousePosition), out hit)) {
			GameObject go = hit.collider.gameObject;


			//Toggleable Dig Toys
			DigitalToy dt = go.GetComponent<DigitalToy> ();
			//Opens Viewer
			LabelNode ln = go.GetComponent<LabelNode>();
			DataNode dn = go.GetComponent<DataNode>();
			DTCrateLock dtl = go.GetComponent<DTCrateLock>(); 


			Debug.Log ("tapped");
			
			// Toys are checked before the toysActive test, so they stay tappable in toy mode while
			// nodes and crate locks don't.
			if(dt != null)
			{
				DigitalToyUI.ToggleFocus(dt);
				TapMeBookMode.i.DigitalToyTapped();
				return;
			}


			if (toyModeController.toysActive)
				return;


			// If one object has both node types, the label path below wins and SetNode is not
			// called.
			if(ln != null || dn != null) 
			{
				Viewer.i.gameObject.SetActive(true);
				StartCoroutine(DisableTrackingWhileViewer());
			}
			
			if(ln != null) 
			{
				Viewer.SetNodeLabel(ln);
				return;
			}
			
			if(dn != null) 
			{
				Debug.Log ("Tapped data node");
				Viewer.SetNode(dn);
				TapMeBookMode.i.BookTapped();
				return;
			}
			
			if(dtl != null) 
			{
				// Reached only when the hit has no toy, label or data node.
				dtl.gameObject.SendMessage ("OnClick");
				return;
			}
		}
	}
	
	/// <summary>
	/// An open viewer hides the other menus; otherwise no tracking shows the pause menu, and
	/// tracking shows either the digital-toy or the tracking menu.
	/// </summary>
	void Update () 
	{
		
	
		#region toggle panels
		//turn cull off if viewer active
		if(menu_Viewer.activeSelf) {
			arCull.SetActive(true);
			
			//Ensure Pause and Tracking Turned Off
			if(menu_Pause.activeSelf) menu_Pause.SetActive(false);
			if(menu_Tracking.activeSelf) menu_Tracking.SetActive(false);
			if(menu_DigitalToy.activeSelf) menu_DigitalToy.SetActive(false);
		} 
		else
		{
			arCull.SetActive(!isTracking);
			if(!isTracking) 
			{
				if(!menu_Pause.activeSelf) menu_Pause.SetActive(true);
				if(menu_Tracking.activeSelf) menu_Tracking.SetActive(false);
				if(menu_DigitalToy.activeSelf) menu_DigitalToy.SetActive(false);
			}
			else 
			{
				// Example: a tracked book cover with a platter while toysActive is true gives
				// true, then false, then true, because the book-cover check runs last.
				bool showResetAnim = (DataNode.isTracking == DataNode.TRACKING_BOTH || DataNode.isTracking == DataNode.TRACKING_PLATTER || (BookCoverCycle.isTracking && BookCoverCycle.isTrackingPlatter));
				if(toyModeController.toysActive)
					showResetAnim = false;
				if(BookCoverCycle.isTracking)
				{
					showResetAnim = BookCoverCycle.isTrackingPlatter;
				}
				// Only set in this branch, so the button keeps its last state while the viewer is
				// open or nothing is tracked.
				resetAnimButton.SetActive(showResetAnim);
				
				if(menu_Pause.activeSelf) menu_Pause.SetActive(false);
				
				if(DigitalToy.isTracking)
				{
					if(menu_Tracking.activeSelf) menu_Tracking.SetActive(false);
					if(!menu_DigitalToy.activeSelf) menu_DigitalToy.SetActive(true);
				}
				else
				{
					if(!menu_Tracking.activeSelf) menu_Tracking.SetActive(true);
					if(menu_DigitalToy.activeSelf) menu_DigitalToy.SetActive(false);
				}
			}
		}
		#endregion
	
		
		coverTrackingArrows.SetActive(BookCoverCycle.isTracking);
	}
	
	IEnumerator DisableTrackingWhileViewer()
	{
		yield return null; //give other scripts time to run
		
		//disable tracking while Viewer active
		ObjectTracker it = TrackerManager.Instance.GetTracker<ObjectTracker>();
		MarkerTracker mt = TrackerManager.Instance.GetTracker<MarkerTracker>();
		if(mt != null) mt.Stop(); else Debug.Log ("MarkerTracker null");
		if (it != null) it.Stop(); else Debug.Log ("ImageTracker null");
		
		
		// Polled every frame; only trackers that were found get restarted.
		while(Viewer.isActive)
		{
			yield return null;
		}
		
		if(mt != null) mt.Start();
		if (it != null) it.Start();
	}
	
	
	#region Back & Home
	public void BackToMenu()
	{
		Application.LoadLevel("ForceMemoryDumpScene");
	}

	public void BackToMenuFromTutorial()
	{
				// Static fields persist across the scene load.
				LandingScreen.skipToBookCardSelection = true;

				Application.LoadLevel("ForceMemoryDumpScene");


	}

	#endregion
	
	public void ResetAnimation()
	{
		// TRACKING_BOTH passes both checks, so it respawns the platter and resets the toy's
		// rotation and scale.
		if(DataNode.isTracking == DataNode.TRACKING_BOTH || DataNode.isTracking == DataNode.TRACKING_PLATTER)
			DataNode.RespawnPlatter();
		if(DataNode.isTracking == DataNode.TRACKING_BOTH || DataNode.isTracking == DataNode.TRACKING_TOY)
			DataNode.ResetToyRotScale();
		if(BookCoverCycle.isTracking) {
			if(BookCoverCycle.isTrackingPlatter)
				BookCoverCycle.instance.Show();
		}
	}
	
	#region Buttons
	public void NextCover()
	{
		if(BookCoverCycle.isTracking) {
			BookCoverCycle.instance.Next();
			TapMeBookMode.i.CoverTapped();
		}
	}
	
	public void LastCover()
	{
		if(BookCoverCycle.isTracking)
		{
			BookCoverCycle.instance.Last();
			TapMeBookMode.i.CoverTapped();
		}
	}
	#endregion
}
