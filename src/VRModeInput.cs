/*
 * Handles taps and UI in the VR explore scene. A tap whose raycast hits a DataNode opens it in the
 * Viewer, pauses the dinosaur animations and hides the tap hints. Update restores the explore UI,
 * the animations and the background audio once the Viewer closes. skipFingerUp lets a UI press
 * block taps for the rest of that frame, and LateUpdate clears it.
 */
using UnityEngine;

public class VRModeInput : MonoBehaviour {
		
	public GameObject ExploreUI;
	VRDinoColliders[] colliders;
	public GameObject[] tapMeObjects;
	public GameObject[] dinosaurAnimations;
	public GameObject tutorialObject;
	public Camera vrCam;
	public AudioSource backgroundSound;
	bool dinoAnimPlaying = true;
	public bool skipFingerUp;
	VRDinoColliders lastOutlineObj;
	
	void Start()
	{
		ToggleTapMeObjects(true);
	}
	
	void OnTap(Vector2 _fingerPos)
	{
		// Taps are ignored while the Viewer is open, after SkipFingerUp in the same frame, or
		// while the tutorial is showing.
		if(Viewer.isActive || skipFingerUp || (tutorialObject != null && tutorialObject.activeSelf))
		{
			return;
		}
		
		RaycastHit hit;
		
		if (Physics.Raycast(vrCam.ScreenPointToRay(Input.mousePosition), out hit))
		{
			print("hit");
			DataNode node = hit.collider.gameObject.GetComponent<DataNode>();
			if(node != null)
			{
				Viewer.SetNode(node);
				// Set to true so the toggle below flips it to false and sets every animation speed
				// to 0.
				dinoAnimPlaying = true;
				ToggleDinosaurAnimations();
				ToggleTapMeObjects(false);
			}
		}
	}
	
	public void SkipFingerUp()
	{
		skipFingerUp = true;
	}
	
	void Update()
	{
		// The explore UI is still hidden from the last frame while the Viewer has just closed. The
		// false set here is flipped to true, so the animations resume at speed 1, once, before the
		// UI is shown again below.
		if(!ExploreUI.activeSelf && !Viewer.isActive)
		{
			dinoAnimPlaying = false;
			ToggleDinosaurAnimations();
		}
		ExploreUI.SetActive(!Viewer.isActive);

		if(backgroundSound.isPlaying && Viewer.isActive)
		{
			backgroundSound.Stop();
		}
		else if(!backgroundSound.isPlaying && !Viewer.isActive)
		{
			backgroundSound.Play();
		}
	}
	
	void LateUpdate()
	{
		skipFingerUp = false;
	}
	
	void OnEnable()
	{
		// Collected again on each enable; ToggleTapMeObjects and CheckCameraDirection both loop
		// over this array.
		colliders = FindObjectsOfType( typeof( VRDinoColliders ) ) as VRDinoColliders[];

		FingerGestures.OnTap += OnTap;
	}
	
	void OnDisable()
	{
		FingerGestures.OnTap -= OnTap;
	}
	
	public void DestroyTutorial()
	{
		SkipFingerUp();
		Destroy(tutorialObject);
	}
	
	void CheckCameraDirection()
	{
		RaycastHit hit;
		
		if (Physics.Raycast(vrCam.ScreenPointToRay(new Vector3(Screen.width / 2, Screen.height / 2, 0)), out hit))
		{
			VRDinoColliders node = hit.collider.gameObject.GetComponent<VRDinoColliders>();
			if(node != null)
			{
				lastOutlineObj = node;
				lastOutlineObj.SetOutline(0.0125f);
			}
			else
			{
				lastOutlineObj = null;
			}
		}
		
		// Every collider except the one hit at screen centre has its outline cleared.
		foreach(VRDinoColliders _col in colliders)
		{
			if(_col != lastOutlineObj)
			{
				_col.SetOutline(0);
			}
		}
	}
	
	public void ToggleDinosaurAnimations()
	{
		dinoAnimPlaying = !dinoAnimPlaying;
		
		foreach(GameObject _anim in dinosaurAnimations)
		{
			foreach(AnimationState _state in _anim.animation)
			{
				_state.speed = dinoAnimPlaying ? 1 : 0;
			}
		}
	}
	
	public void ToggleTapMe()
	{
		ToggleTapMeObjects(UIToggle.current.value);
	}
	
	void ToggleTapMeObjects(bool _on)
	{
		foreach(GameObject _go in tapMeObjects)
		{
			_go.SetActive(_on);
		}
		
		foreach(VRDinoColliders _col in colliders)
		{
			_col.overrideOutline = !_on;
			_col.SetOutline(_on ? 0.0125f : 0);
		}
	}
	
	public void BackToMainMenu()
	{
		Application.LoadLevel("ForceMemoryDumpScene");
	}
}
