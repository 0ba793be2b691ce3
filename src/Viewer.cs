/*
 * Shows one DataNode's creature under `objectPivot`, alongside its name, fun-fact text, audio and
 * video. `SetNode` is the entry point: it activates the viewer and fills the labels. It then calls
 * `OnSelectScene` or `OnSelectModel`, which run `SpawnObject` to swap the pivot's children for
 * prefabs loaded from Resources under the node's prefab names, and finally calls `ResetZoom`.
 * Finger gestures subscribe move handlers only when a drag or pinch begins outside the info panel
 * area, and those handlers rotate, move or scale the pivot. `EnlargeZoom` and `ResetZoom` switch
 * between the info layout and a camera layout, where `ToggleModelMode` picks which spawned child
 * is active, so `SpawnObject` must run before either.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;

public class Viewer : MonoBehaviour 
{
	/// <summary>
	/// Cached viewer that the static `SetNode` and `SetNodeLabel` calls forward to.
	/// </summary>
	private static Viewer instance;
	/// <summary>
	/// The getter searches the scene only while the cache is null; `Awake` normally fills it
	/// through the setter first.
	/// </summary>
	public static Viewer i
	{
		get
		{
			// Find the instance
			if(instance == null)
			{
				// This search also returns inactive and asset objects, and the loop has no break,
				// so the last non-tutorial viewer it finds wins.
				foreach (Viewer view in Viewer.FindObjectsOfTypeIncludingAssets(typeof(Viewer))) 
				{
					Debug.Log(view);
					if(!view.isTutorialViewer)
					{
						instance = view;
					}
				}
			}
			return instance;
		}
		set
		{
			instance = value;
		}
	}
	
	// just to make sure it's not in pages that are not viewer
	void Awake()
	{
		// Tutorial viewers never take the static slot, so static calls always reach the main
		// viewer.
		if(!isTutorialViewer)
		{
			i = this;
		}
		objectPivotPositionByScreen = objectPivot.GetComponent<PositionByScreen>();
		// Removes the pivot's first child at startup, so the pivot starts with nothing from the
		// scene under it.
		Destroy(objectPivot.GetChild(0).gameObject);

		// Only the first AudioSource's volume is kept; `OnPlayVoiceover` later restores every
		// child source to this single value.
		foreach (AudioSource source in objectPivot.GetComponentsInChildren<AudioSource>())
		{
			startVol = source.volume;
			break;
		}

		foreach(var arrow in arrows) arrow.SetActive(showArrows);
	}

	// ------------------------------------
	// PUBLIC - FIELDS
	public bool showSkeletons=false;
	public bool showArrows=false;
	/// <summary>
	/// Node on display; set in `SetNodeInternal` and read by the spawn, label and video code.
	/// </summary>
	public DataNode activeNode;
	
	public UILabel nameLabel;
	public UILabel descriptionLabel;
	public UILabel descriptionHeaderLabel;

	public GameObject[] audioPlaybackButton;
	public GameObject[] audioButtons;


	public UISprite modelBtnSprite;
	public UISprite sceneBtnSprite;
	
	public GameObject modelBtnSprite_Vert;
	public GameObject sceneBtnSprite_Vert;

	public GameObject[] videoBtnSprite;

	public Transform objectPivot;
	/// <summary>
	/// Cached in `Awake`. `LateUpdate` writes its positionByX/Y, while dragging the creature or
	/// using the joystick clears setX/setY and `ResetZoom` sets them again.
	/// </summary>
	PositionByScreen objectPivotPositionByScreen;
	
	public Transform joystickCreatureBottomLeft;
	public Transform joystickCreatureTopRight;
	
	public GameObject infoPanels;
	public GameObject camPanel;
    public GameObject bgPanel;
	
	public GameObject zoomJoystick;
	
	public GameObject recordButton;
	public GameObject recordButtonEye;
	public GameObject recordFX;
	
	public GameObject[] zoomToggleObjects;
	public GameObject[] zoomToggleOnObjects;
	/// <summary>
	/// True only while `ToggleModelMode` is in "BeIt"; it makes `DragMove` use clamped yaw instead
	/// of free rotation.
	/// </summary>
	bool beItActive;
	
	public GameObject[] labelToggleButtons;
	
	public UIToggle toggle_BeIt;
	public UIToggle toggle_Model;
	public UIToggle toggle_Skeleton;
	
	public UIToggle toggle_Skeleton_ModelMode;
	public UIToggle toggle_Skeleton_ModelModeVertical;
	
	// ------------------------------------
	// TUTORIAL - CONTROLS
	public GameObject[] arrows;
	
	// -------TUTORIAL
	public bool isTutorialViewer = false;
	public ViewerDragPinchTutorial dragPinchTutorial;
	public ViewerDragPinchTutorial cameraDragPinchTutorial;
	public TapMeBookMode bookMode;
	// ------------------------------------
	// HIDDEN - FIELDS
	[HideInInspector]
	public UIWidget modelBtnText;
	[HideInInspector]
	public UIWidget sceneBtnText;
	
	// ------------------------------------
	// PRIVATE - FIELDS
	bool draggingCreature=false;

	public Camera uiCam;
	public UIRoot uir;
	
	/// <summary>
	/// Base volume that child audio is ducked from and restored to.
	/// </summary>
	float startVol;
	
	/// <summary>
	/// True after `OnSelectModel` and false after `OnSelectScene`; it decides whether label buttons
	/// come back after zoom or skeleton toggles.
	/// </summary>
	bool modelActive;
	/// <summary>
	/// Instances created by `SpawnObject`; `ToggleModelMode` switches among them, so it needs them
	/// filled.
	/// </summary>
	GameObject spawnedObject;
	GameObject spawnedBeIt;
	GameObject spawnedSkeleton;
	GameObject spawnedJoystickCreature;
	
	// ------------------------------------
	// Audio
	public AudioSource nameAudioSource;
	/// <summary>
	/// Set for the whole run of `PlayVideoCo` so a second tap can't start another playback.
	/// </summary>
	bool isPlaying;

	public GameObject VRTrackingObject;

	bool zoomActive=false;
	/// <summary>
	/// Records whether model or scene was showing before zoom, so `ResetZoom` can return to that
	/// view.
	/// </summary>
	bool backToModel;
	
	/// <summary>
	/// Label visibility saved on entering zoom and restored on leaving it.
	/// </summary>
	bool labelsOn;

	string currentToggleMode;

	public UIToggle frontCamToggle;

	/// <summary>
	/// `SetNodeInternal` opens a new node in scene view when this is true and in model view when it
	/// is false; closing the viewer sets it back to true.
	/// </summary>
	bool startWithPlatter = true;
	// ------------------------------------
	// INITIALIZATION
	// --------------
	
	public static bool isActive
	{
		get
		{
			// False when no viewer is found or when it is hidden in the hierarchy.
			return i != null && i.gameObject.activeInHierarchy;
		}
	}
	
	void Update()
	{
		if(AppMusic.i != null)
		{
			// Lowers background music to 0.25 while the fun-fact or name audio plays, otherwise
			// 0.75.
			AppMusic.i.SetVolume(audio.isPlaying || nameAudioSource.isPlaying ? 0.25f : 0.75f, false);
		}

		// Any joystick use dismisses the current tutorial and stops `PositionByScreen` from
		// pulling the pivot back; `ResetZoom` re-enables it.
		if(Joystick.inUse)
		{
			if(zoomActive && cameraDragPinchTutorial != null)
			{
				Destroy(cameraDragPinchTutorial.gameObject);
			}
			
			if(!zoomActive && dragPinchTutorial != null)
			{
				Destroy(dragPinchTutorial.gameObject);
			}
			
			// Turn off lock movement and animations if using joystick 
			objectPivotPositionByScreen.setX = false;
			objectPivotPositionByScreen.setY = false;
		}
	}

	#region tutorial
	/// <summary>
	/// `SetNode` ignores null, so if the book mode returns no next or last node, the current node
	/// stays.
	/// </summary>
	public void NextViewer()
	{
		SetNode(bookMode.GetNextNode(activeNode));
	}
	
	public void LastViewer()
	{
		SetNode(bookMode.GetLastNode(activeNode));
	}
	#endregion
	
	
	/// <summary>
	/// Picks one of four pivot layouts. Landscape with panels offsets x by -0.2 at scale 1.
	/// Portrait with panels offsets y by 0.2 at scale 1. Without panels the pivot is centred at
	/// scale 1.25. Values are written only when the offsets differ, so a pinch scale survives until
	/// the layout actually changes.
	/// </summary>
	void LateUpdate()
	{
		if(isTutorialViewer)
			return;
		if(Screen.width > Screen.height)
		{
			if(infoPanels.activeSelf)
			{
				if(objectPivotPositionByScreen.positionByX != -.2f || objectPivotPositionByScreen.positionByY != 0)
				{
					objectPivotPositionByScreen.positionByX = -.2f;
					objectPivotPositionByScreen.positionByY = 0;
					objectPivot.transform.localScale = Vector3.one * 1f;
				}
			}else
			{
				if(objectPivotPositionByScreen.positionByX != 0 || objectPivotPositionByScreen.positionByY != 0)
				{
					objectPivotPositionByScreen.positionByX = 0f;
					objectPivotPositionByScreen.positionByY = 0;
					objectPivot.transform.localScale = Vector3.one * 1.25f;
				}
			}
		}else
		{
			if(infoPanels.activeSelf)
			{
				if(objectPivotPositionByScreen.positionByX != 0 || objectPivotPositionByScreen.positionByY != .2f)
				{
					objectPivotPositionByScreen.positionByX = 0f;
					objectPivotPositionByScreen.positionByY = .2f;		
					objectPivot.transform.localScale = Vector3.one * 1f;			
				}
			}else
			{
				if(objectPivotPositionByScreen.positionByX != 0 || objectPivotPositionByScreen.positionByY != 0)
				{
					objectPivotPositionByScreen.positionByX = 0f;
					objectPivotPositionByScreen.positionByY = 0;
					objectPivot.transform.localScale = Vector3.one * 1.25f;
				}
			}
		}
	}
	
	void Start()
	{
		if(isTutorialViewer)
			return;
		
		// Caches the first child widget of each mode button, which holds its text.
		modelBtnText = modelBtnSprite.transform.GetChild(0).gameObject.GetComponent<UIWidget>();
		sceneBtnText = sceneBtnSprite.transform.GetChild(0).gameObject.GetComponent<UIWidget>();
	}
	
	/// <summary>
	/// Begin handlers decide whether to attach the move handlers; the end handlers detach them, so
	/// moves only follow an accepted gesture.
	/// </summary>
	void OnEnable()
	{
		FingerGestures.OnDragBegin += HandleFingerGesturesOnDragBegin;
		FingerGestures.OnPinchBegin += HandleFingerGesturesOnPinchBegin;
		FingerGestures.OnDragEnd += (Vector2 fingerPos) =>
		{
			draggingCreature = false;
			FingerGestures.OnDragMove -= OnFingerDragMove;
		};
		
		FingerGestures.OnPinchEnd += (Vector2 fingerPos1, Vector2 fingerPos2) => 
		{
			FingerGestures.OnPinchMove -= OnPinchMove;
		};
		
		foreach (var button in audioPlaybackButton)
		{
			// One pulse loop per playback button; Unity stops these coroutines when the object is
			// deactivated.
			StartCoroutine(PulseAudioButton(button));
		}
	}

	
	
	void OnDisable()
	{
		// Puts music back to full level, since `Update` no longer runs to manage it.
		if(AppMusic.i != null)
		{
			AppMusic.i.SetVolume(0.75f, false);
		}
		FingerGestures.OnDragMove -= OnFingerDragMove;
		FingerGestures.OnPinchMove -= OnPinchMove;
		
		FingerGestures.OnDragBegin -= HandleFingerGesturesOnDragBegin;
		FingerGestures.OnPinchBegin -= HandleFingerGesturesOnPinchBegin;
	}
	/// <summary>
	/// Accepts the pinch if the info panels are hidden, or if both fingers are in the 3D area. In
	/// landscape that is the left 60% of the width: on a 1000-wide screen, fingers at x 500 and 550
	/// pass, but one at 700 fails. In portrait it is above 40% of the height. A square screen
	/// passes only with panels hidden.
	/// </summary>
	void HandleFingerGesturesOnPinchBegin(Vector2 fingerPos1, Vector2 fingerPos2)
	{
		if(!enabled)
			return;
		if(!infoPanels.activeSelf ||
		   ((Screen.width > Screen.height && fingerPos1.x < Screen.width * .6f && fingerPos2.x < Screen.width * .6f) || 
		    (Screen.height > Screen.width && fingerPos1.y > Screen.height * .4f && fingerPos2.y > Screen.height * .4f)))
		{
			FingerGestures.OnPinchMove += OnPinchMove;
		}
	}
	/// <summary>
	/// Uses the same area rule as pinch. Only with panels hidden does a raycast from the start
	/// point check whether the drag began on the pivot's collider. If it did, the drag moves the
	/// creature instead of rotating it and stops screen positioning.
	/// </summary>
	void HandleFingerGesturesOnDragBegin(Vector2 fingerPos, Vector2 startPos)
	{
		if(!infoPanels.activeSelf || 
		   (Screen.width > Screen.height && fingerPos.x < Screen.width * .6f) || 
		   (Screen.height > Screen.width && fingerPos.y > Screen.height * .4f))
		{
			FingerGestures.OnDragMove += OnFingerDragMove;
			
			draggingCreature = false;
			
			RaycastHit hit;
			if(!infoPanels.activeSelf && Physics.Raycast(uiCam.ScreenPointToRay(startPos), out hit) && hit.collider == objectPivot.collider)
			{
				draggingCreature = true;
				objectPivotPositionByScreen.setX = false;
				objectPivotPositionByScreen.setY = false;
			}
		}
	}
	
	void OnFingerDragMove(Vector2 fingerPos, Vector2 delta)
	{
		// Drags are ignored while the joystick is active, so the two inputs don't fight over the
		// pivot.
		if(Joystick.inUse)
			return;
		
		if(zoomActive && cameraDragPinchTutorial != null)
		{
			Destroy(cameraDragPinchTutorial.gameObject);
		}
		
		if(!zoomActive && dragPinchTutorial != null)
		{
			Destroy(dragPinchTutorial.gameObject);
		}
		
		DragMove(fingerPos, delta);
	}
	
	/// <summary>
	/// `overrideDrag` forces the move-with-finger path even when the drag didn't start on the
	/// creature.
	/// </summary>
	public void DragMove(Vector2 fingerPos,Vector2 delta, bool overrideDrag = false)
	{
		if(draggingCreature || overrideDrag)
		{
			objectPivot.transform.position = uiCam.ScreenToWorldPoint(fingerPos);
			Vector3 currentPosition = objectPivot.transform.localPosition;
			// The screen point fixes only x and y; local z is pinned to 730 so the depth never
			// changes while dragging.
			currentPosition.z = 730;
			objectPivot.transform.localPosition = currentPosition;
		}else
		{
			if(beItActive)
			{
				// Converts pixels into UIRoot units, then quarters the result to slow the turn.
				delta *= (float)uir.activeHeight/(float)Screen.height;
				delta *= .25f;
				float currentAngle = objectPivot.localRotation.eulerAngles.y;
				currentAngle -= delta.x;
				// Euler y comes back in 0..360, so small angles are shifted up to keep the clamp
				// continuous. From 10 with delta 5: 5, then +360 gives 365, which is kept. From
				// 300: clamped to 315. The allowed range is 45 degrees either side of facing
				// forward.
				if (currentAngle < 180)
				{
					currentAngle += 360;
				}
				currentAngle = Mathf.Clamp(currentAngle, 315,405);
				objectPivot.localRotation = Quaternion.Euler(0, currentAngle,0);
			}else
			{
				// A full-width swipe turns the pivot 360 degrees. Pitch also divides by width, so
				// equal pixel moves give equal degrees on both axes.
				float yaw = -360f * delta.x / Screen.width;
				float pitch = 360f * delta.y / Screen.width;
				objectPivot.Rotate (Vector3.up * yaw,Space.Self);
				objectPivot.Rotate (Vector3.right * pitch,Space.World);
			}
		}
	}
	
	void OnPinchMove(Vector2 fingerPos1, Vector2 fingerPos2, float delta)
	{
		if(zoomActive && cameraDragPinchTutorial != null)
		{
			Destroy(cameraDragPinchTutorial.gameObject);
		}
		
		if(!zoomActive && dragPinchTutorial != null)
		{
			Destroy(dragPinchTutorial.gameObject);
		}
		PinchMove(delta);
	}
	
	/// <summary>
	/// Scale grows by delta times 0.001, clamped to 0.1..4 in landscape and 0.1..2 in portrait. For
	/// example, scale 1 with delta 200 becomes 1.2.
	/// </summary>
	public void PinchMove(float delta)
	{
		float currentScale = objectPivot.transform.localScale.x;
		if(Screen.width > Screen.height)
		{
			currentScale = Mathf.Clamp(currentScale + delta *  .001f , .1f, 4);
		}else
		{
			currentScale = Mathf.Clamp(currentScale + delta * .001f, .1f, 2);
		}
		objectPivot.transform.localScale = Vector3.one * currentScale;
		
	}
	
	/// <summary>
	/// Toggles the fun-fact audio. Child sources are ducked to 10% of startVol only if playback
	/// really started, so a missing clip leaves volumes alone.
	/// </summary>
	void OnPlayVoiceover()
	{
		if(audio.isPlaying)
		{
			audio.Stop();
			foreach (AudioSource source in objectPivot.GetComponentsInChildren<AudioSource>())
			{
				source.volume = startVol;
			}
		}else
		{
			audio.Play();
			if(audio.isPlaying)
			{
				foreach (AudioSource source in objectPivot.GetComponentsInChildren<AudioSource>())
				{
					source.volume = startVol * .1f;
				}
			}
		}
	}
	
	/// <summary>
	/// val follows a sine with a 2-second period; the 3π/2 phase makes it start at 0 and peak at 1
	/// after one second. Real time is used, so time scale doesn't affect it. While audio plays, the
	/// button is tinted green and grows by up to 0.2; when idle it pulses by 0.05.
	/// </summary>
	IEnumerator PulseAudioButton(GameObject go)
	{
		UISprite sprite = go.GetComponent<UISprite>();
		if(sprite == null)
		{
			sprite = go.GetComponentInChildren<UISprite>();
		}
		float start = Time.realtimeSinceStartup;
		
		float pi = Mathf.PI;
		float startScale = go.transform.localScale.x;
		while(true)
		{
			if(audio.isPlaying)
			{
				sprite.color = Color.green * .2f + Color.white * .8f;
				while(audio.isPlaying)
				{
					float val = ( Mathf.Sin ( (Time.realtimeSinceStartup - start) * pi + pi * 3f/2f)  * .5f + .5f );
					go.transform.localScale = Vector3.one * (startScale + val * .2f);
					yield return null;
				}
			}else
			{
				sprite.color = Color.white;
				float val = ( Mathf.Sin ( (Time.realtimeSinceStartup - start) * pi + pi * 3f/2f)  * .5f + .5f );
				go.transform.localScale = Vector3.one * (startScale + val * .05f);
			}
			yield return null;
		}
	}
	
	// ------------------------------------
	// MENUS - CLOSE, PHOTO
	void OnCloseViewer()
	{
		// Hiding first also runs `OnDisable`, which restores music and detaches gestures. The rest
		// resets the viewer so the next node opens fresh in scene view with no label toggled.
		gameObject.SetActive(false);
		
		startWithPlatter = true;
		foreach (UIToggle toggle in objectPivot.GetComponentsInChildren<UIToggle>())
		{
			toggle.value = false;
		}
		descriptionLabel.text = descriptionHeaderLabel.text = string.Empty;
		
		LabelToggle.ToggleLabels(true);
	}
	
	void OnTakePicture()
	{
		SocialPictureSharing.instance.CaptureScreenshotShowPrompt();
	}
	
	/// <summary>
	/// Clearing `startWithPlatter` makes later nodes open in model view. Colours mark the model
	/// button as chosen, with orange text, and grey the scene button.
	/// </summary>
	void OnSelectModel()
	{
		startWithPlatter = false;
		modelActive = true;
		foreach (GameObject go in labelToggleButtons)
		{
			go.SetActive(true);
		}
		
		modelBtnSprite.color = Color.white;
		modelBtnSprite.transform.GetChild(0).GetComponent<UIWidget>().color = new Color(1f, .5f, 0f, 1f);
		sceneBtnSprite.color = new Color(.5f, .5f, .5f, 1f);
		sceneBtnSprite.transform.GetChild(0).GetComponent<UIWidget>().color = Color.white;

		// Skeleton toggles are shown in model view only when skeletons are enabled and the node
		// has one.
		if(toggle_Skeleton_ModelMode != null)
		{
			if(showSkeletons)
			{
				toggle_Skeleton_ModelMode.value = false;
				toggle_Skeleton_ModelModeVertical.value = false;
				toggle_Skeleton_ModelMode.gameObject.SetActive(activeNode.hasSkeleton);
				toggle_Skeleton_ModelModeVertical.gameObject.SetActive(activeNode.hasSkeleton);
			}else
			{

				toggle_Skeleton_ModelMode.gameObject.SetActive(false);
				toggle_Skeleton_ModelModeVertical.gameObject.SetActive(false);
			}
		}
		
		SpawnObject("_Viewer_Model/" + activeNode.modelPrefab);
	}
	/// <summary>
	/// The scene tilt is applied after `SpawnObject`, because `SpawnObject` resets the pivot
	/// rotation to identity.
	/// </summary>
	void OnSelectScene()
	{
		startWithPlatter = true;
		modelActive = false;

		foreach (GameObject go in labelToggleButtons)
		{
			go.SetActive(false);
		}
		
		modelBtnSprite.color = new Color(.5f, .5f, .5f, 1f);
		modelBtnSprite.transform.GetChild(0).GetComponent<UIWidget>().color = Color.white;
		sceneBtnSprite.color = Color.white;
		sceneBtnSprite.transform.GetChild(0).GetComponent<UIWidget>().color = new Color(1f, .5f, 0f, 1f);
		
		SpawnObject("_Viewer_Platter/" + activeNode.scenePrefab);
		
		objectPivot.transform.localRotation = Quaternion.Euler(-15, 0, 0);
		
		if(toggle_Skeleton_ModelMode != null)
		{
			toggle_Skeleton_ModelMode.value = false;
			toggle_Skeleton_ModelModeVertical.value = false;
			toggle_Skeleton_ModelMode.gameObject.SetActive(false);
			toggle_Skeleton_ModelModeVertical.gameObject.SetActive(false);

		}
	}
	
	/// <summary>
	/// `go` chooses only the main object's Resources path. The BeIt, skeleton and joystick variants
	/// are always loaded by the node's `modelPrefab` name and start inactive until
	/// `ToggleModelMode` picks one. The old skeleton is destroyed only when skeletons are enabled.
	/// </summary>
	void SpawnObject(string go)
	{
		try
		{
			Destroy(spawnedBeIt);
		}catch(Exception e)
		{
			Debug.Log("no be it to destroy\n\n" + e);
		}
		try
		{
			Destroy(spawnedObject);
		}catch(Exception e)
		{
			Debug.Log("no object to destroy\n\n" + e);
		}
		
		try
		{
			Destroy(spawnedJoystickCreature);
		}catch(Exception e)
		{
			Debug.Log("no object to destroy\n\n" + e);
		}
		
		
		if(showSkeletons)
		{
			try
			{
				Destroy(spawnedSkeleton);
			}catch(Exception e)
			{
				Debug.Log("no skeleton to destroy\n\n" + e);
			}
		}
		
		// Unloads after the old instances are destroyed, so their assets can be freed before the
		// next prefabs load.
		Resources.UnloadUnusedAssets();
		GC.Collect();
		
		// Clears any user rotation and pinch scale before the new children are parented.
		objectPivot.transform.rotation = Quaternion.identity;
		objectPivot.transform.localScale = Vector3.one;
		
		// models from resources
		GameObject loadedObj = Resources.Load(go, typeof(GameObject)) as GameObject;
		
		spawnedObject = SpawnChild(loadedObj);
		
		// be it gameObject
		loadedObj = Resources.Load("_Viewer_BeIt/" + activeNode.modelPrefab, typeof(GameObject)) as GameObject;
		spawnedBeIt = SpawnChild(loadedObj);
		spawnedBeIt.SetActive(false);
		
		// skeletons from prefabs
		if(activeNode.hasSkeleton && showSkeletons)
		{
			loadedObj = Resources.Load("_Viewer_Skeleton/" + activeNode.modelPrefab, typeof(GameObject)) as GameObject;
			spawnedSkeleton = SpawnChild(loadedObj);
			spawnedSkeleton.SetActive(false);
		}
		
		loadedObj = Resources.Load("_Viewer_Joystick/" + activeNode.modelPrefab, typeof(GameObject)) as GameObject;
		spawnedJoystickCreature = SpawnChild(loadedObj);
		// Activation is called while the object is still active, then it is hidden until zoom mode
		// needs it.
		spawnedJoystickCreature.GetComponent<ViewerJoystickCreature>().ActivateJoystickCreature(this);
		spawnedJoystickCreature.SetActive(false);
		
		// labels
		descriptionHeaderLabel.text = LanguageDictionary.GetText("FunFact");
		SetDescriptionText(LanguageDictionary.GetText(activeNode.funFactKey));
		// Playback buttons appear only for English or when alternate-language voiceover is
		// enabled.
		foreach (var button in audioPlaybackButton)
		{
			button.SetActive(LanguageDictionary.currentLanguage == "English" || LanguageDictionary.LoadAlternateLanguageVO);
		}
	}
	
	/// <summary>
	/// Parents the instance first and then copies the prefab's local values, so it sits relative to
	/// the pivot as authored, whatever the pivot's current transform. The whole hierarchy is moved
	/// to layer 9.
	/// </summary>
	GameObject SpawnChild(GameObject loadedObj)
	{
		
		GameObject spawnObj = (GameObject)Instantiate(loadedObj);
		spawnObj.transform.parent = objectPivot;
		spawnObj.transform.localRotation = loadedObj.transform.localRotation;
		spawnObj.transform.localPosition = loadedObj.transform.localPosition;
		spawnObj.transform.localScale = loadedObj.transform.localScale;

		spawnObj.SetLayerRecursively(9);
		
		return spawnObj;
	}
	
	void OnSelectTitle()
	{
		// Restarts the name clip from the beginning, even if it is already playing.
		if(LanguageDictionary.currentLanguage == "English" || LanguageDictionary.LoadAlternateLanguageVO)
		{
			nameAudioSource.Stop();
			nameAudioSource.clip = activeNode.nameAudio;
			nameAudioSource.Play();
		}
	}

	void OnSelectVideo()
	{

		// Greys every video button on tap; `isPlaying` blocks a second coroutine.
		foreach (GameObject btn in videoBtnSprite)
		{
			btn.GetComponent<UIWidget>().color = new Color(.5f, .5f, .5f, 1f);
		}
		if(!isPlaying)
			StartCoroutine(PlayVideoCo());
	}

	IEnumerator PlayVideoCo()
	{
		isPlaying = true;
		yield return null;
		// Empty names skip playback. A bare name such as "Shark" becomes "Videos/Shark.m4v" and is
		// stored back on the node, so its "Video" text stops it being prefixed a second time.
		if(activeNode.videoName != string.Empty)
		{
			if(!activeNode.videoName.Contains("Video"))
			{
				activeNode.videoName = "Videos/" + activeNode.videoName + ".m4v";
			}
			if(Application.streamingAssetsPath.Contains(":/"))
			{
				yield return StartCoroutine(CopyVideoCo());
			}

			// Saves the portrait autorotate flags and forces landscape for playback, then restores
			// them and returns to auto-rotation afterwards.
			bool autoPortrait = Screen.autorotateToPortrait;
			bool autoPortraitUpsideDown = Screen.autorotateToPortraitUpsideDown;
			Screen.autorotateToPortrait = false;
			Screen.autorotateToPortraitUpsideDown = false;
			if(Screen.orientation != ScreenOrientation.LandscapeLeft &&
			   Screen.orientation != ScreenOrientation.LandscapeRight)
			{
				Screen.orientation = ScreenOrientation.LandscapeLeft;
			}
			yield return null;
			Handheld.PlayFullScreenMovie(activeNode.videoName, Color.black, FullScreenMovieControlMode.CancelOnInput);
			yield return null;
			Screen.autorotateToPortrait = autoPortrait;
			Screen.autorotateToPortraitUpsideDown = autoPortraitUpsideDown;
			Screen.orientation = ScreenOrientation.AutoRotation;
			
		}
		isPlaying = false;
	}
	
	/// <summary>
	/// Reuses an earlier copy if one exists. Otherwise it reads the file through WWW with a
	/// 5-second limit. On timeout or error, `videoName` keeps its relative path; on success it
	/// points to the new copy.
	/// </summary>
	IEnumerator CopyVideoCo()
	{
		string oldPath = activeNode.videoName;
		string newPath = Path.Combine(Application.persistentDataPath, oldPath);
		if(File.Exists(newPath))
		{
			activeNode.videoName = newPath;
			yield break;
		}else
		{
			if(!Directory.Exists(Application.persistentDataPath + "/Videos/"))
			{
				Directory.CreateDirectory(Application.persistentDataPath + "/Videos/");
			}
			string existPath = Path.Combine(Application.streamingAssetsPath, oldPath);
			WWW www = new WWW(existPath);
			float startTime = Time.realtimeSinceStartup;
			while(!www.isDone)
			{
				if(Time.realtimeSinceStartup - startTime > 5)
				{
					Debug.Log("timed out");
					www.Dispose();
					yield break;
				}
				yield return null;
			}
			
			if(string.IsNullOrEmpty(www.error))
			{
				activeNode.videoName = newPath;
				
				File.WriteAllBytes(newPath, www.bytes);
			}
			www.Dispose();
		}
	}
	
	
	/// <summary>
	/// Switches to camera mode. backToModel is saved before the mode changes, and
	/// `ToggleModelMode("Model")` runs with zoomActive already true, so the joystick creature is
	/// shown instead of the model.
	/// </summary>
	void EnlargeZoom()
	{
		frontCamToggle.value = false;
		zoomActive = true;
		if(cameraDragPinchTutorial != null)
		{
			cameraDragPinchTutorial.gameObject.SetActive(true);
		}
		
		if(dragPinchTutorial != null)
		{
			dragPinchTutorial.gameObject.SetActive(false);
		}
		
		backToModel = modelActive;
		ToggleModelMode("Model");
		
		// Recording is offered only when Everyplay reports it is ready.
		recordButton.SetActive(Everyplay.IsReadyForRecording());
		recordButtonEye.SetActive(false);
		
		// Lets the drag-begin raycast hit the pivot, so the creature can be dragged in this mode.
		objectPivot.collider.enabled = true;
		
		infoPanels.SetActive(false);
		bgPanel.SetActive(false);
		camPanel.SetActive(true);
		
		
		foreach (GameObject go in zoomToggleObjects)
		{
			go.SetActive(false);
		}
		foreach (GameObject go in labelToggleButtons)
		{
			go.SetActive(false);
		}
		toggle_BeIt.value = toggle_BeIt.startsActive;
		toggle_Model.value = toggle_Model.startsActive;
		toggle_BeIt.gameObject.SetActive(true);
		toggle_Model.gameObject.SetActive(true);
		if(showSkeletons)
		{
			toggle_Skeleton.value = toggle_Skeleton.startsActive;
			toggle_Skeleton.gameObject.SetActive(activeNode.hasSkeleton);
			if(toggle_Skeleton_ModelMode != null)
			{
				toggle_Skeleton_ModelMode.value = false;
				toggle_Skeleton_ModelModeVertical.value = false;
				toggle_Skeleton_ModelMode.gameObject.SetActive(false);
				toggle_Skeleton_ModelModeVertical.gameObject.SetActive(false);
			}
		}else
		{
			toggle_Skeleton.gameObject.SetActive(false);
			if(toggle_Skeleton_ModelMode != null)
			{
				toggle_Skeleton_ModelMode.gameObject.SetActive(false);
				toggle_Skeleton_ModelModeVertical.gameObject.SetActive(false);
			}
		}
		
		// Label visibility is saved before the labels are hidden, so `ResetZoom` can restore it.
		labelsOn = LabelToggle.isShowing;
		LabelToggle.ToggleLabels(false);
		
		if(VRTrackingObject != null)
		{
			VRTrackingObject.SetActive(true);
		}
	}
	
	void ResetZoom()
	{
		// Clears the front-camera toggle and applies it, so the rear camera returns before the
		// info layout.
		frontCamToggle.value = false;
		FrontCamera();
		draggingCreature = false;
		zoomActive = false;
		infoPanels.SetActive(true);
		bgPanel.SetActive(true);
		camPanel.SetActive(false);
		
		foreach (GameObject go in zoomToggleObjects)
		{
			go.SetActive(true);
		}
		foreach (GameObject go in labelToggleButtons)
		{
			go.SetActive(modelActive);
		}
		// Restores screen-driven pivot placement that drags or the joystick switched off.
		objectPivotPositionByScreen.setX = true;
		objectPivotPositionByScreen.setY = true;
		objectPivot.localPosition = Vector3.zero;
		
		toggle_BeIt.value = toggle_BeIt.startsActive;
		toggle_Model.value = toggle_Model.startsActive;
		toggle_BeIt.gameObject.SetActive(false);
		toggle_Model.gameObject.SetActive(false);
		
		recordButton.SetActive(false);
		objectPivot.collider.enabled = false;
		
		if(showSkeletons && modelActive)
		{
			
			toggle_Skeleton.value = toggle_Skeleton.startsActive;
			toggle_Skeleton.gameObject.SetActive(false);
			
			if(toggle_Skeleton_ModelMode != null)
			{
				toggle_Skeleton_ModelMode.value = false;
				toggle_Skeleton_ModelModeVertical.value = false;
				toggle_Skeleton_ModelMode.gameObject.SetActive(activeNode.hasSkeleton);
				toggle_Skeleton_ModelModeVertical.gameObject.SetActive(activeNode.hasSkeleton);
			}
			
		}else
		{
			toggle_Skeleton.gameObject.SetActive(false);
			if(toggle_Skeleton_ModelMode != null)
			{
				toggle_Skeleton_ModelMode.gameObject.SetActive(false);
				toggle_Skeleton_ModelModeVertical.gameObject.SetActive(false);
			}
		}
		
		Debug.Log ("ResetZoom");
		// With zoomActive false this shows the plain model. The closing `OnSelectModel` or
		// `OnSelectScene` call then respawns everything anyway, so zoom-mode changes are
		// discarded.
		ToggleModelMode("Model");
		LabelToggle.ToggleLabels(labelsOn);
		
		if(VRTrackingObject != null)
		{
			VRTrackingObject.SetActive(false);
		}
		
		if(cameraDragPinchTutorial != null)
		{
			cameraDragPinchTutorial.gameObject.SetActive(false);
		}
		
		if(dragPinchTutorial != null)
		{
			dragPinchTutorial.gameObject.SetActive(true);
		}
		
		if(backToModel)
		{
			OnSelectModel();
		}else
		{
			OnSelectScene();
		}
	}
	
	/// <summary>
	/// `UIToggle.current` is whichever skeleton toggle fired; the other is set to match it. When
	/// the skeleton is on, the model and label buttons are hidden; label buttons return only in
	/// model view.
	/// </summary>
	public void ToggleSkeleton()
	{
		if(!showSkeletons)
		{
			return;
		}
		
		UIToggle toggle = UIToggle.current;
		
		if(toggle_Skeleton_ModelMode != toggle)
		{
			toggle_Skeleton_ModelMode.value = toggle.value;
		}
		
		if(toggle_Skeleton_ModelModeVertical != toggle)
		{
			toggle_Skeleton_ModelModeVertical.value = toggle.value;
		}
		
		spawnedObject.SetActive(!toggle.value);
		
		if(spawnedSkeleton != null && showSkeletons)
			spawnedSkeleton.SetActive(toggle.value);
		
		foreach (GameObject labelToggle in labelToggleButtons)
		{
			labelToggle.SetActive(!toggle.value && modelActive);
		}
	}
	
	public void ToggleBeIt()
	{
		Debug.Log ("ToggleBeIt");
		// The mode comes from the button name, so "Toggle_BeIt" becomes "BeIt".
		ToggleModelMode( UIButton.current.name.Replace("Toggle_", string.Empty));
	}
	
	/// <summary>
	/// Resets the pivot and shows one spawned child for the mode. "BeIt" shows the BeIt object.
	/// "Model" shows the model outside zoom and the joystick creature inside zoom. "Skeleton" shows
	/// the skeleton. The zoom joystick and record effects follow that choice.
	/// </summary>
	void ToggleModelMode(string _modelMode)
	{
		Debug.Log ("Mode mode: " + _modelMode);
		
		currentToggleMode = _modelMode;
		
		beItActive = _modelMode == "BeIt";
		objectPivot.rotation = Quaternion.identity;
		objectPivot.localPosition = Vector3.zero;
		objectPivot.localScale = Vector3.one;
		
		spawnedBeIt.SetActive(_modelMode == "BeIt");
		if(spawnedObject != null)
			spawnedObject.SetActive(_modelMode == "Model" && !zoomActive);
		
		spawnedJoystickCreature.SetActive(_modelMode == "Model" && zoomActive);
		zoomJoystick.SetActive(spawnedJoystickCreature.activeSelf);
		if(recordFX != null)
		{
			recordFX.SetActive(spawnedJoystickCreature.activeSelf || spawnedBeIt.activeSelf);
		}
		
		if(spawnedJoystickCreature.activeSelf)
		{
			// The joystick creature is viewed from a fixed tilt of 30 degrees and turned 180
			// degrees.
			objectPivot.localRotation = Quaternion.Euler(30, 180, 0);
		}else
		{
			objectPivot.localRotation = Quaternion.identity;
		}
		
		if(showSkeletons && spawnedSkeleton != null)
		{
			spawnedSkeleton.SetActive(_modelMode == "Skeleton");
		}
		
		foreach (GameObject itemsToHide in zoomToggleOnObjects)
		{
			itemsToHide.SetActive(beItActive);
		}
	}
	
	// ------------------------------------
	// SETTING NEW NODE
	// ----------------
	public static void SetNode(DataNode dn)
	{
		// Null is ignored, so callers can pass an end-of-book result unchecked.
		if(dn == null)
			return;
		i.SetNodeInternal(dn);
	}
	
	void SetNodeInternal(DataNode dn)
	{
		Debug.Log("Set node internal");
		// Name audio plays only for English or when alternate-language voiceover is enabled.
		if(LanguageDictionary.currentLanguage == "English" || LanguageDictionary.LoadAlternateLanguageVO)
		{
			NGUITools.PlaySound(dn.nameAudio, 1f);
		}
		
		foreach (var button in audioButtons)
		{
			button.SetActive(LanguageDictionary.currentLanguage == "English" || LanguageDictionary.LoadAlternateLanguageVO);
		}
		
		// The viewer is activated before any coroutine starts, because `SetDescriptionText` can't
		// start one on an inactive object.
		if(!gameObject.activeSelf)
		{
			LabelToggle.ToggleLabels(true);
			gameObject.SetActive(true);
		}
		
		labelsOn = LabelToggle.isShowing;
		
		activeNode = dn;
		nameLabel.text = LanguageDictionary.GetText(dn.title);
		SetDescriptionText(LanguageDictionary.GetText(dn.funFactKey));
		audio.clip = dn.audioFunFact;
		audio.Stop();

		if(showSkeletons)
		{
			toggle_Skeleton.gameObject.SetActive(activeNode.hasSkeleton);
		}
		
		if(startWithPlatter)
		{
			OnSelectScene();
		}else
		{
			OnSelectModel();
		}
		// Copying modelActive makes `ResetZoom` re-select the view just chosen. This spawns the
		// objects a second time and leaves the viewer in the info layout.
		backToModel = modelActive;
		ResetZoom();
	}
	
	public static void SetNodeLabel(LabelNode ln)
	{
		i.SetNodeLabelInternal(ln);
	}
	
	void SetNodeLabelInternal(LabelNode ln)
	{
		// Switches to the label's own node first, so the description and toggles refer to it.
		if(activeNode != ln.parentNode)
		{
			SetNode(ln.parentNode);
		}
		
		// The header text works as selection state: if it already shows this label's name, tapping
		// again returns to the node's fun fact.
		string labelName = ln.gameObject.GetComponentsInChildren<UILabel>(true)[0].text;
		if(descriptionHeaderLabel.text == labelName)
		{
			ln.gameObject.GetComponent<LabelToggle>().ClearLabels();
			SetDescriptionText(LanguageDictionary.GetText(activeNode.funFactKey));
			foreach (var button in audioPlaybackButton)
			{
				button.SetActive(LanguageDictionary.currentLanguage == "English" || LanguageDictionary.LoadAlternateLanguageVO);
			}
			descriptionHeaderLabel.text = LanguageDictionary.GetText("FunFact");
			foreach (UIToggle toggle in objectPivot.GetComponentsInChildren<UIToggle>() )
			{
				// Toggles with the label's name are set by comparing objects; all others are
				// switched off.
				if(toggle.name == ln.name)
				{
					toggle.value = ln.gameObject == toggle.gameObject;
				}else
				{
					toggle.value = false;
				}
			}
			
		}else
		{
			ln.gameObject.GetComponent<LabelToggle>().ClearLabels();
			ln.SetHighlight(true);
			// A selected label shows its own info, hides the playback buttons and stops fun-fact
			// audio.
			SetDescriptionText(LanguageDictionary.GetText(ln.infoKey.Trim()));
			foreach (var button in audioPlaybackButton)
			{
				button.SetActive(false);
			}
			descriptionHeaderLabel.text = labelName;
			
			if(audio.isPlaying)
			{
				audio.Stop();
			}
			
			foreach (UIToggle toggle in objectPivot.GetComponentsInChildren<UIToggle>() )
			{
				if(toggle.name == ln.name)
				{
					toggle.value = ln.gameObject != toggle.gameObject;
				}else
				{
					toggle.value = false;
				}
			}
		}
	}
	
	void SetDescriptionText(string newText)
	{
		StartCoroutine(SetDescText(newText));
	}
	
	IEnumerator SetDescText(string _newText)
	{
		// Assumes the label's parent carries both the panel and the scroll view.
		UIPanel parentPanel = descriptionLabel.transform.parent.GetComponent<UIPanel>();
		UIScrollView dragPanel = parentPanel.GetComponent<UIScrollView>();
		BoxCollider bc = descriptionLabel.GetComponent<BoxCollider>();
		
		descriptionLabel.text = _newText;
		// Resizes the collider to the new text so the drag area matches it; the centre offset fits
		// a top-left anchored label.
		bc.size = new Vector3(descriptionLabel.width, descriptionLabel.height, 0);
		bc.center = new Vector3(descriptionLabel.width/2, -descriptionLabel.height/2, 0);
		
		// Reset once now and again a frame later, after the label's new size has been applied.
		dragPanel.ResetPosition();
		
		yield return null;
		
		dragPanel.ResetPosition();
	}

	/// <summary>
	/// One button both starts and stops recording, depending on Everyplay's current state.
	/// </summary>
	public void RecordGameplay()
	{
		if(!Everyplay.IsRecording())
		{
			StartCoroutine(StartRecording());
		}else
		{
			Everyplay.StopRecording();
		}
	}

	IEnumerator StartRecording()
	{
		recordButtonEye.SetActive(true);

		Everyplay.StartRecording();
		yield return null;
		// Waits until recording stops or zoom mode ends; leaving zoom stops recording before the
		// sharing dialog opens.
		while(Everyplay.IsRecording() && zoomActive)
		{
			Debug.Log("IsRecroding: " + Everyplay.IsRecording()  + " && zoomActive: "+ zoomActive);
			yield return null;
		}
		recordButtonEye.SetActive(false);
		if(!zoomActive)
		{
			Everyplay.StopRecording();
		}
		yield return null;
		Everyplay.ShowSharingModal();
	}
		
	string VideoName()
	{
		
		// Counter starts at 1 and is saved after each call, so names keep increasing across
		// sessions; 7 gives a "0007" suffix.
		int count = PlayerPrefs.GetInt("JoystickVids", 1);
		
		PlayerPrefs.SetInt("JoystickVids", count+1);
		PlayerPrefs.Save();
		return "DorviviaSeaLife_" + count.ToString("0000");
	}
	
	public void FrontCamera()
	{
		// Passes the front-camera toggle state to the AR camera controller.
		ARCameraController.i.ToggleFrontCam(frontCamToggle.value);
	}
}
