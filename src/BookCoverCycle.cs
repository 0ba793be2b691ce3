/*
 * Reacts to Vuforia tracking of a book cover by showing one prefab from Resources on top of the
 * target and removing it when tracking is lost. The prefab index and the spawned object are
 * static, so every cover shares one current model, and Last/Next step through PrefabCycles with
 * wrap-around. While a model is shown, finger drag rotates it and pinch scales it within limits
 * based on the prefab's own scale. If the language is locked and not English, no model is spawned,
 * a validation panel opens, and the next lost event is ignored.
 */
using UnityEngine;
using Vuforia;

public class BookCoverCycle : MonoBehaviour, ITrackableEventHandler
{
    private GameObject myTapMe;
    public static bool isTrackingPlatter;
    public string[] PrefabCycles;
    public bool forceOn;
    public bool forceOff;
    public static BookCoverCycle instance = null;
    /// <summary>
    /// Shared by all instances; Last and Next wrap it, so with 4 entries Next from 3 gives 0 and
    /// Last from 0 gives 3.
    /// </summary>
    private static int index;
    private static GameObject activeCycle;
    /// <summary>
    /// Set when the language check refuses a found event, so the lost event that follows leaves
    /// state and gesture subscriptions untouched.
    /// </summary>
    private bool ignoreNextLostTracking = false;

    /// <summary>
    /// Base scale of the loaded prefab, reapplied after parenting and used for the pinch limits.
    /// </summary>
    private float scale = 1f;

    public void Last()
    {
        index--;
        if (index < 0)
        {
            index = PrefabCycles.Length - 1;
        }
        SpawnObject();
    }

    public void Next()
    {
        index++;
        if (index >= PrefabCycles.Length)
        {
            index = 0;
        }
        SpawnObject();
    }

    void SpawnObject()
    {
        if (activeCycle != null)
        {
            Destroy(activeCycle);
        }

        string prefab = PrefabCycles[index];
        string loadFolder = "_Page_Model/";

        // Even indices load from the platter folder and odd ones from the model folder: index 2
        // gives "_Page_Platter/", index 3 gives "_Page_Model/".
        isTrackingPlatter = ((index % 2f) == 0);

        if(isTrackingPlatter) 
		{
			isTrackingPlatter = true; 
			loadFolder = "_Page_Platter/"; 
		}

        GameObject loadedObj = Resources.Load(loadFolder + prefab) as GameObject;
        activeCycle = Instantiate(loadedObj) as GameObject;
        scale = loadedObj.transform.localScale.x;

        // Prefabs named with "Toy" expect a child path GameObject/Labels, which is hidden.
        if(prefab.Contains("Toy"))
        {
            activeCycle.transform.FindChild("GameObject").FindChild("Labels").gameObject.SetActive(false);
        }

        activeCycle.transform.position = transform.position;
        activeCycle.transform.rotation = transform.rotation;
        // The world position and rotation are copied first, then localScale is set to the prefab's
        // scale relative to the target.
        activeCycle.transform.parent = transform;
        activeCycle.transform.localScale = Vector3.one * scale;

        if(activeCycle.audio)
        {
            activeCycle.audio.Play();
        }
       

        // Frees assets no longer referenced now that the previous model has been replaced.
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }

    public void Show()
    {
        // Stepping back one and then calling Next respawns the current index, e.g. 0 becomes -1
        // and then 0 again.
        index--;
        Next();
    }

    public void Stop()
    {
        if (activeCycle != null)
        {
            Destroy(activeCycle);
                
        }
        activeCycle = null;
    }
    /// <summary>
    /// OnTrackingFound checks this so a repeated found event neither respawns nor subscribes the
    /// gesture handlers twice.
    /// </summary>
    public static bool isTracking 
    { 
        get
        { 
            return (activeCycle != null && activeCycle.activeSelf);    
        }
    }

    void Start()
    {
        GetComponent<TrackableBehaviour>().RegisterTrackableEventHandler(this);
        myTapMe = transform.Find("Cover_TapMe").gameObject;
        myTapMe.SetActive(false);
    }

    void Update()
    {
        // Inspector toggles that simulate tracking; each is cleared after one use so it fires
        // once.
        if (forceOn)
        {
            OnTrackingFound();
            forceOn = false;
        }

        if (forceOff)
        {
            OnTrackingLost();
            forceOff = false;
        }
    }

    public void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus)
    {
        if (newStatus == TrackableBehaviour.Status.DETECTED ||
            newStatus == TrackableBehaviour.Status.TRACKED ||
            newStatus == TrackableBehaviour.Status.EXTENDED_TRACKED)
        {
            // Found states are ignored while the Viewer is active; every other status counts as
            // lost.
            if (!Viewer.isActive) { OnTrackingFound(); }
        }
        else
        {
            OnTrackingLost();
        }
    }


    void OnTrackingFound()
    {
        if (isTracking) return;

        if (!AuthCheck.IsLanguageUnlocked() && LanguageDictionary.currentLanguage != "English")
        {
            ignoreNextLostTracking = true;

            if (MainController.i != null)
            {
                MainController.i.LanguageValidation.SetActive(true);
            }
            return;
        }


        // Points to whichever cover last spawned its model.
        instance = this;

        Show();

        if(ToyModeController.instance != null)
        {
            ToyModeController.instance.TrackingCover(true);
        }

        TrackingBeep.PlayBeep();

        // Removed again in OnTrackingLost, so handlers exist only while a model is shown.
        FingerGestures.OnPinchMove += HandleFingerGesturesOnPinchMove;
        FingerGestures.OnDragMove += HandleFingerGesturesOnDragMove;

        if(myTapMe != null) { myTapMe.SetActive(true); }
    }

    void OnTrackingLost()
    {
        if (ignoreNextLostTracking)
       {
            ignoreNextLostTracking = false;
            return;
       }

        Stop();

        if(ToyModeController.instance != null)
        {
            ToyModeController.instance.TrackingCover(false);
        }

        FingerGestures.OnPinchMove -= HandleFingerGesturesOnPinchMove;
        FingerGestures.OnDragMove -= HandleFingerGesturesOnDragMove;

        if(myTapMe != null) { myTapMe.SetActive(false); }
    }

    void HandleFingerGesturesOnDragMove(Vector2 fingerPos, Vector2 delta)
    {
        if (activeCycle == null) return;
        // A leftward drag gives a positive angle; e.g. delta.x -108 on a 1080 px screen gives 0.1,
        // about 2063 degrees times deltaTime.
        float percentWidth = -delta.x / Screen.width;
        activeCycle.transform.Rotate(Vector3.up, 360 * Time.deltaTime * percentWidth * Mathf.Rad2Deg);

    }

    void HandleFingerGesturesOnPinchMove(Vector2 fingerPos1, Vector2 fingerPos2, float delta)
    {
        if (activeCycle == null) return;
        float _newScale = activeCycle.transform.localScale.x;
        // The pinch delta is added as a fraction of screen width; with scale 1, width 1000 and
        // delta 50 the result is 1.05, kept between 0.25 and 2.
        _newScale = Mathf.Clamp(_newScale + (delta / Screen.width), scale * 0.25f, scale * 2f);
        
        activeCycle.transform.localScale = Vector3.one * _newScale;
    }
}
