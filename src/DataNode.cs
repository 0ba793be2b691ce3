/*
 * Responds to image-target tracking by spawning a model or scene prefab from Resources on the
 * found target and parenting it there. Drag rotates the prefab and pinch scales it; when tracking
 * is lost, the prefab is hidden and paused instead of destroyed. Static fields hold one current
 * toy and one current platter with the pages that own them, so when a different page finds its
 * target, the previous prefab of the same kind is destroyed. A static dictionary records whether
 * each spawned prefab is shown, and isTracking and RespawnPlatter read it. Content getters read
 * from cloneData when it is set, so one node can reuse another node's data.
 */
using UnityEngine;
using Vuforia;
using System.Collections.Generic;

public class DataNode : MonoBehaviour, ITrackableEventHandler
{
	public enum FirstItem { Model, Scene, Video}
	public FirstItem startWith;
	
	private GameObject watchedPrefab;
	
	public DataNode cloneData;
	
	[SerializeField] private string _VideoName;
	[SerializeField] private string _ModelPrefab;
	[SerializeField] private string _ScenePrefab;
	[SerializeField] private AudioClip _NameAudio;
	[SerializeField] private AudioClip _FunFactAudio;
	[SerializeField] private string _Title;
	[SerializeField] private NodeInfo _NodeInfo = new NodeInfo();
	[SerializeField] private bool _HasSkeleton;
	
	/// <summary>
	/// A prefab never passed to SetChild, and any lookup made before the first SetChild call,
	/// counts as inactive.
	/// </summary>
	private static bool IsChildActive(GameObject child) {
		if(childActiveDirectory == null) {
			return false;
		}
		if(!childActiveDirectory.ContainsKey(child)) {
			return false;
		}
		return childActiveDirectory[child];
	}
	
	//---
	
	public string videoName {
		get {
			if(cloneData != null) { return cloneData._VideoName; }
			return _VideoName;
		}
		// Unlike the other setters, this one writes into cloneData when it is present.
		set {
			if(cloneData != null) { cloneData._VideoName = value; }
			else { _VideoName = value; }
		}
	}
	
	public string modelPrefab {
		get {
			if(cloneData != null) { return cloneData._ModelPrefab; }
			return _ModelPrefab;
		}
		// This writes this node's own field even when cloneData is set, so the getter still
		// returns the clone's value.
		set {
			_ModelPrefab = value;
		}
	}
	
	public string scenePrefab {
		get {
			if(cloneData != null) { return cloneData._ScenePrefab; }
			return _ScenePrefab;
		}
		set {
			_ScenePrefab = value;
		}
	}
	
	public AudioClip nameAudio {
		get {
			if(cloneData != null) { return cloneData._NameAudio; }
			return _NameAudio;
		}
		set {
			_NameAudio = value;
		}
	}
	
	public AudioClip audioFunFact {
		get {
			if(cloneData != null) { return cloneData._FunFactAudio; }
			return _FunFactAudio;
		}
		set {
			_FunFactAudio = value;
		}
	}
	
	public string title {
		get {
			if(cloneData != null) { return cloneData._Title; }
			return _Title;
		}
		set {
			_Title = value;
		}
	}
	
	public NodeInfo nodeInfo {
		get {
			if(cloneData != null) { return cloneData._NodeInfo; }
			return _NodeInfo;
		}
		set {
			_NodeInfo = value;
		}
	}
	
	public string funFact {
		get {
			return nodeInfo.definition;
		}
	}
	
	public string funFactKey {
		get {
			// For the title "Fox", the key is "Fox_About".
			return title + "_About";
		}
	}
	
	public bool hasSkeleton {
		get {
			if(cloneData != null) { return cloneData._HasSkeleton; }
			return _HasSkeleton;
		}
		set {
			_HasSkeleton = value;
		}
	}
	
	//--- STATIC
	static DataNode activeToyPage;
	static DataNode activePlatterPage;
	static GameObject activeToyPrefab;
	static GameObject activePlatterPrefab;
	
	/// <summary>
	/// Acts only while the platter is shown. The lost event pauses the platter and the prefab is
	/// destroyed. Because activePlatterPage was cleared, the found event on the saved page then
	/// loads a fresh copy. Returns false when nothing was shown.
	/// </summary>
	public static bool RespawnPlatter() {
		if(activePlatterPage != null && activePlatterPrefab != null && IsChildActive(activePlatterPrefab)) {
			DataNode tracker = activePlatterPage;
			//keep the previous tracker status
			tracker.OnTrackingLost();
			Destroy(activePlatterPrefab);
			activePlatterPage = null;
			activePlatterPrefab = null;
			tracker.OnTrackingFound();
			return true;
		}
		return false;
	}
	
	GameObject myTapMe;
	
	public bool forceOn, forceOff;
	public float startScale;
	
	AudioClip trackingBoop;
	
	/// <summary>
	/// Undoes drag and pinch by restoring no rotation and the uniform scale recorded from each
	/// source prefab.
	/// </summary>
	public static void ResetToyRotScale() {
		if(activeToyPage != null && activeToyPrefab != null) {
			activeToyPrefab.transform.localRotation = Quaternion.identity;
			activeToyPrefab.transform.localScale = Vector3.one * activeToyPage.startScale;
		}
		if(activePlatterPage != null && activePlatterPrefab != null) {
			activePlatterPrefab.transform.localRotation = Quaternion.identity;
			activePlatterPrefab.transform.localScale = Vector3.one * activePlatterPage.startScale;
		}
	}
	
	//---
	public const int TRACKING_NONE		= 0x00;
	/// <summary>
	/// These are bit flags: TRACKING_BOTH equals TRACKING_TOY | TRACKING_PLATTER.
	/// </summary>
	public const int TRACKING_TOY		= 0x01;
	public const int TRACKING_PLATTER	= 0x02;
	public const int TRACKING_BOTH		= 0x03;
	
	public static int isTracking {
		get {
			// A prefab counts only while SetChild last marked it as shown, so an instance paused
			// after tracking loss reads as not tracking.
			bool toy = activeToyPrefab != null && IsChildActive(activeToyPrefab);
			bool platter = activePlatterPrefab != null && IsChildActive(activePlatterPrefab);
			
			if(toy && platter) { return TRACKING_BOTH; }
			else if(toy) { return TRACKING_TOY;	}
			else if(platter) { return TRACKING_PLATTER; }
			return TRACKING_NONE;
		}
	}
	
	// Use this for initialization
	void Start () {
		TrackableBehaviour trackableBehaviour = GetComponent<TrackableBehaviour>();
		if (trackableBehaviour)
		{
			trackableBehaviour.RegisterTrackableEventHandler(this);
		}
		trackingBoop = Resources.Load("TrackingBoop") as AudioClip;
		
		
		if(LanguageDictionary.LoadAlternateLanguageVO) {
			// Loads clips named after the originals with a language suffix; for example, clip
			// "Fox" with language "French" loads "Fox-French".
			audioFunFact = Resources.Load(audioFunFact.name + "-" + LanguageDictionary.currentLanguage) as AudioClip;
			nameAudio = Resources.Load(nameAudio.name + "-" + LanguageDictionary.currentLanguage) as AudioClip;
		}
		
		// Caches the TapMe child, if there is one, and hides it until a target is found.
		TurnOffTapMe();
		
	}
	
	public void TurnOffTapMe() {
		if(transform.Find("TapMe")) {
			myTapMe = transform.Find("TapMe").gameObject;
			myTapMe.SetActive(false);
		}
	}
	
	// Update is called once per frame
	void Update()
	{
		
		// Inspector toggles that simulate one found or lost event and then reset themselves.
		if(forceOn) {
			forceOn = false;
			OnTrackingFound();
		}
		
		if(forceOff) {
			forceOff = false;
			OnTrackingLost();
		}
	}
	
	//---
	
	public void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus,TrackableBehaviour.Status newStatus)
	{
		// Any other status is handled as lost.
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
	
	bool ignoreNextLostTracking;
	
	void OnTrackingFound()
	{
		// Inactive nodes ignore tracking events.
		if (!gameObject.activeSelf) return;
		
		// A locked non-English language shows the validation panel instead of spawning anything,
		// and sets the flag so the next lost event is ignored.
		if(!AuthCheck.IsLanguageUnlocked() && LanguageDictionary.currentLanguage != "English") {
			ignoreNextLostTracking = true;
			if(MainController.i != null) {
				MainController.i.LanguageValidation.SetActive(true);
			}
			return;
		}
		
		NGUITools.PlaySound(trackingBoop, 1);
		GameObject toySource = null;
		
		if(startWith == FirstItem.Model) {
			//destroy prefab before spawning in a new one
			if(activeToyPage != this) {
				Destroy(activeToyPrefab);
				activeToyPrefab = null;
			}
			
			activeToyPage = this;
			
			if(activeToyPrefab == null) {
				toySource = Resources.Load("_Page_Model/" + modelPrefab, typeof(GameObject)) as GameObject;
				watchedPrefab = activeToyPrefab = Instantiate(toySource, transform.position, transform.rotation) as GameObject;
			}
			activeToyPrefab.SetActive(true);
			SetChild(activeToyPrefab, true);
		}
		
		if(startWith == FirstItem.Scene) {
			//destroy prefab before spawning in a new one
			if(activePlatterPage != this) {
				Destroy(activePlatterPrefab);
				activePlatterPrefab = null;
			}
			
			activePlatterPage = this;
			if(activePlatterPrefab == null) {
				toySource = Resources.Load("_Page_Platter/" + scenePrefab, typeof(GameObject)) as GameObject;
				watchedPrefab = activePlatterPrefab = Instantiate(toySource, transform.position, transform.rotation) as GameObject;
			}
			activePlatterPrefab.SetActive(true);
			SetChild(activePlatterPrefab, true);
		}
		
		// startScale is refreshed only on a fresh load; a reused instance keeps the earlier value.
		// The x component is treated as a uniform scale.
		if(toySource != null)
			startScale = toySource.transform.localScale.x;
		
		if(watchedPrefab != null) {
			watchedPrefab.transform.position = transform.position;
			watchedPrefab.transform.rotation = transform.rotation;
			
			// Parenting makes the prefab follow the target. The local scale is set afterwards
			// because reparenting keeps the world scale.
			watchedPrefab.transform.parent = transform;
			watchedPrefab.transform.localScale = Vector3.one * startScale;
		}
		
		// Removing the handlers before adding them keeps one subscription per node across repeated
		// found events.
		FingerGestures.OnPinchMove -= HandleFingerGesturesOnPinchMove;
		FingerGestures.OnDragMove -= HandleFingerGesturesOnDragMove;
		FingerGestures.OnPinchMove += HandleFingerGesturesOnPinchMove;
		FingerGestures.OnDragMove += HandleFingerGesturesOnDragMove;
		
		collider.enabled = true;
		
		// Frees assets left behind by any prefab destroyed above.
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
		
		if(MainController.i) {
			MainController.i.FoundTracker(gameObject);
		}
		
		//if this node has a tapme object, turn it off if in toymode or turn it on if not
		if(myTapMe) {
			if(toyModeActive) {
				myTapMe.SetActive(false);
			}
			else {
				myTapMe.SetActive(true);
			}
		}
		
		if(ToyModeController.instance != null) {
			ToyModeController.instance.FoundTracker(this);
		}
		
		// Reapplies the current toy-mode state so the prefab just shown matches it.
		ToggleToyMode(toyModeActive);
		
	}
	
	void HandleFingerGesturesOnDragMove (Vector2 fingerPos, Vector2 delta)
	{
		if(toyModeActive || watchedPrefab == null) return;
		// A leftward drag of half the screen width gives wS = 1. At 0.016 s per frame that rotates
		// 360 * 0.016 * 1 * 57.3, about 330 degrees.
		float wS = -delta.x / Screen.width;
		wS *= 2;
		
		watchedPrefab.transform.Rotate(Vector3.up, 360 * Time.deltaTime * wS * Mathf.Rad2Deg);
	}
	
	void HandleFingerGesturesOnPinchMove (Vector2 fingerPos1, Vector2 fingerPos2, float delta)
	{
		
		if(toyModeActive || watchedPrefab == null) return;
		
		float fS = watchedPrefab.transform.localScale.x;

		// The pinch delta is divided by the screen width and the result is clamped to between a
		// quarter and double startScale; with a width of 1000, a 100-pixel spread adds 0.1.
		fS = Mathf.Clamp(fS + delta / Screen.width, startScale * 0.25f, startScale * 2f);
		
		watchedPrefab.transform.localScale = Vector3.one * fS;
	}
	
	void OnTrackingLost()
	{
		if(!gameObject.activeSelf) return;
		
		//don't handle false tracking losses
		if(ignoreNextLostTracking) {
			ignoreNextLostTracking = false;
			return;
		}
		
		// Only the page that owns an instance hides it. The instance is paused, not destroyed, so
		// finding the same page again resumes it.
		if(activeToyPage == this && activeToyPrefab != null) {
			SetChild(activeToyPrefab, false);
		}
		if(activePlatterPage == this && activePlatterPrefab != null) {
			SetChild(activePlatterPrefab, false);
		}
		
		FingerGestures.OnPinchMove -= HandleFingerGesturesOnPinchMove;
		FingerGestures.OnDragMove -= HandleFingerGesturesOnDragMove;
		
		//prep for the next tracker
		transform.position = Vector3.zero;
		transform.rotation = Quaternion.identity;
		
		collider.enabled = false;
		
		if(MainController.i) {
			MainController.i.LostTracker(gameObject);
		}
		
		if(myTapMe) {
			myTapMe.SetActive(false);
		}
		
		if(ToyModeController.instance != null) {
			ToyModeController.instance.LostTracker(this);
		}
	}
	
	//---
	
	public static void ToggleToyMode(bool _toyMode) {
		
		// The mode is stored even when the early return below skips the rest.
		toyModeActive = _toyMode;
		
		// While the book cover is tracked, both prefabs are deactivated regardless of the mode.
		if(BookCoverCycle.isTracking) {
			if(activeToyPrefab != null) {
				activeToyPrefab.SetActive(false);
			}
			
			if(activePlatterPrefab != null) {
				activePlatterPrefab.SetActive(false);
			}
			return;
		}
		
		if(activeToyPrefab != null) {
			// Toy mode deactivates the AR prefabs; leaving toy mode shows them again.
			activeToyPrefab.SetActive(!toyModeActive);
		}
		
		if(activePlatterPrefab != null) {
			activePlatterPrefab.SetActive(!toyModeActive);
		}
		
		//if a page has a tapme object, turn it off if in toymode or turn it on if not
		if(activePlatterPage && activePlatterPage.myTapMe) {
			activePlatterPage.myTapMe.SetActive(_toyMode ? false : true);
		}
		if(activeToyPage && activeToyPage.myTapMe) {
			activeToyPage.myTapMe.SetActive(_toyMode ? false : true);
		}
		
		
	}
	
	static bool toyModeActive;
	static Dictionary<GameObject, bool> childActiveDirectory = null;
	
	/// <summary>
	/// Shows or hides a spawned prefab while leaving it active. It records the state, sets the
	/// speed of every animation state to 0 or 1, toggles renderers, scripts and colliders, and
	/// pauses or resumes audio and particles.
	/// </summary>
	void SetChild(GameObject obj, bool value) {
		if(childActiveDirectory == null) {
			childActiveDirectory = new Dictionary<GameObject, bool>();
		}
		
		if(!childActiveDirectory.ContainsKey(obj)) {
			childActiveDirectory.Add(obj, value);
		}
		else {
			childActiveDirectory[obj] = value;
		}
		
		foreach(Animation anim in obj.GetComponentsInChildren<Animation>()) {
			foreach(AnimationState ani in anim) {
				ani.speed = value ? 1 : 0;
			}
		}
		
		foreach(Renderer r in obj.GetComponentsInChildren<Renderer>()) {
			r.enabled = value;
		}
		
		foreach(MonoBehaviour m in obj.GetComponentsInChildren<MonoBehaviour>()) {
			m.enabled = value;
		}
		
		foreach(Collider c in obj.GetComponentsInChildren<Collider>()) {
			c.enabled = value;
		}
		
		foreach(AudioSource a in obj.GetComponentsInChildren<AudioSource>()) {
			// Resuming plays only sources with a nonzero playback position, so a clip that never
			// started stays silent.
			if(!value && a.isPlaying) {
				a.Pause();
			}
			else if(value && a.time != 0) {
				a.Play();
			}
		}
		
		foreach(ParticleSystem p in obj.GetComponentsInChildren<ParticleSystem>()) {
			// Only paused systems restart; a stopped system stays stopped.
			if(value && p.isPaused) {
				p.Play();
			}
			else if(!value && p.isPlaying) {
				p.Pause();
			}
		}
	}
}
