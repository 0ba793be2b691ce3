/*
 * Drives one AR toy attached to a Vuforia image target. Tracking events show or hide the toy, keep
 * it in a static list of active toys shared by all toys, and notify MainController. A chamber made
 * of a lid and a floor animates the toy out of and into view through the HideChild and ShowChild
 * coroutines, while SetShown and SetHidden jump straight to the end states. The static
 * PlayAnimation routes UI requests to the focused toy, whose IdleRun and Attack toggle walking,
 * set the ground scrolling in DigitalToyUI, and send animation messages to the toy's model. Update
 * keeps the focused toy's animation going and records each active toy's angle from the camera's
 * view direction, which NearestToyToCenter uses.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Vuforia;

public class DigitalToy : MonoBehaviour, ITrackableEventHandler
{
    public enum PagePosition
    {
        TopLeft,
        TopCenter,
        TopRight,
        BottomLeft,
        BottomCenter,
        BottomRight
    }

    /// <summary>
    /// Durations in real seconds for the three phases of HideChild and ShowChild.
    /// </summary>
    public const float timeToShrink = 0.5f;
    public const float timeToDrop = 0.5f;
    public const float timeToClose = 0.5f;

    Renderer [] rends;
    public bool forceOn;
    public bool forceOff;
    public bool tracking;
    public PagePosition pagePosition;

    [HideInInspector]
    public GameObject mChild;

    GameObject mToy;

    [HideInInspector]
    public Transform cullChamber;
    Transform cullChamberLid;
    Transform cullChamberFloor;

    [HideInInspector]
    public Animation mAnim;

    [HideInInspector]
    public bool isActive;
    bool isHidingToy;

    public string name = string.Empty;
    Vector3 defaultToyScale = Vector3.one;

    float mAngle;

    public string actionName = "Action";

    public static float timeToWait { get { return 1.5f;} }

    public Texture myGround;
    public static Vector2 groundScrollSpeed = new Vector2(0, 0.2f);

    /// <summary>
    /// Created on the first tracking found, added to on each found and removed from on each lost;
    /// null or empty means no toy is tracked.
    /// </summary>
    public static List<DigitalToy> activeToys;
    /// <summary>
    /// Linear scan for the smallest mAngle, the angle in degrees between the camera's forward
    /// direction and the direction to the toy; for example, angles of 12 and 4 select the second
    /// toy. mAngle is only refreshed in Update while the toy is active.
    /// </summary>
    public static DigitalToy NearestToyToCenter()
    {
        if (activeToys == null) return null;
        if (activeToys.Count == 0) return null;
        if (activeToys.Count == 1) return activeToys[0];

        DigitalToy nearest = activeToys[0];

        for (int i = 1; i < activeToys.Count; i++)
        {
            if (activeToys[i].mAngle < nearest.mAngle)
            {
                nearest = activeToys[i];
            }
        }

        return nearest;
    }


    GameObject myTapMe;
    GameObject hideChild;
    public GameObject fmGround;
    public static void PlayAnimation(string animationName)
    {
        Debug.Log("Play Animation: " + animationName);

        if (DigitalToyUI.FocusedToy == null)
        {
            Debug.LogWarning("Null focus toy");
            return;
        }
        // "Idle" toggles walking on or off through IdleRun rather than forcing idle; "Action"
        // plays the toy's own action clip.
        if (animationName == "Idle")
        {
            DigitalToyUI.FocusedToy.IdleRun();
        }
        else if (animationName == "Action")
        {
            DigitalToyUI.FocusedToy.Attack();
        }
        else
        {
            Debug.LogWarning("Unknown Animation: " + animationName);
        }
    }

    public bool flyingBug;

    public static bool isTracking
    {
        get
        {
            return activeToys != null && activeToys.Count > 0;
        }
    }

    void Awake()
    {
        // Passing true includes inactive children, so renderers under objects that are switched on
        // later are also toggled.
        rends = GetComponentsInChildren<Renderer>(true);

		mChild = transform.Find("Child").gameObject;
		// If several children other than "CrateQuestion" exist, the last one's Animation wins, and
		// its object becomes the toy model.
		foreach (Transform child in mChild.transform)
		{
			if(child.name != "CrateQuestion")
			{
				mAnim = child.animation;
			}
		}
        mToy = mAnim.gameObject;
        defaultToyScale = mToy.transform.localScale;
        cullChamber = transform.Find("CullChamber");
        cullChamberLid = cullChamber.Find("innerLid");
        cullChamberFloor = cullChamber.Find("innerFloor");        
        cullChamberFloor.renderer.enabled = false;
        // Reparenting the child under the chamber floor makes the toy sink with the floor when the
        // floor drops.
        mChild.transform.parent = cullChamberFloor;

        myTapMe = transform.Find("TapMe").gameObject;
    }

    /// <summary>
    /// The argument is ignored; each call reports a tap to TapMeBookMode.
    /// </summary>
    public void ToggleTapMe (bool _toggle)
    {
        TapMeBookMode.i.DigitalToyTapped ();
    }

    void Start()
    {
        hideChild = gameObject.transform.Find("CullChamber").gameObject;

        GetComponent<TrackableBehaviour>().RegisterTrackableEventHandler(this);
        
        // Starts with movement stopped, scrolling cleared, the model idling and the model's local
        // transform reset.
        DigitalToyTurnAllOff ();
    }

    public void OnTrackableStateChanged(
                                    TrackableBehaviour.Status previousStatus,
                                    TrackableBehaviour.Status newStatus)
    {
        // DETECTED, TRACKED and EXTENDED_TRACKED count as found; every other status counts as
        // lost.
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

    /// <summary>
    /// Runs three phases in unscaled time: it shrinks the child to half scale, drops the floor one
    /// unit, then grows the lid's X scale from 0 to 1; after that it disables the renderers.
    /// Because elapsed is recomputed after each Lerp, the last frame of a phase can apply a value
    /// just under 1. The floor and the lid get explicit end values afterwards, but the shrink does
    /// not.
    /// </summary>
    public IEnumerator HideChild()
    {
        float startTime = Time.realtimeSinceStartup;
        float elapsed = 0;

        startTime = Time.realtimeSinceStartup;
        elapsed = 0;

        float startScale = mChild.transform.localScale.x;
        while(elapsed < 1)
        {
			mChild.transform.localScale = Vector3.Lerp(Vector3.one * startScale, Vector3.one * 0.5f, elapsed);
            elapsed = (Time.realtimeSinceStartup - startTime) / timeToShrink;
            yield return null;
        }

        startTime = Time.realtimeSinceStartup;
        elapsed = 0;
        while (elapsed < 1 )
        {
            cullChamberFloor.transform.localPosition = Vector3.Lerp(Vector3.zero, -Vector3.up, elapsed);
            elapsed = (Time.realtimeSinceStartup - startTime) / timeToDrop;
            yield return null;
        }
        cullChamberFloor.transform.localPosition = -Vector3.up;

        startTime = Time.realtimeSinceStartup;
        elapsed = 0;
        while (elapsed < 1 )
        {            
            // A lid X scale of 0 is open and 1 is closed.
            cullChamberLid.transform.localScale = Vector3.one.WithX(elapsed);
            elapsed = (Time.realtimeSinceStartup - startTime) / timeToClose;
            yield return null;
        }
        cullChamberLid.transform.localScale = Vector3.one;

        foreach (Renderer rend in rends )
        {
            if( rend != null)
            {
                rend.enabled = false;
            }
        }
    }

    /// <summary>
    /// Reverses HideChild: renderers come on first, then the lid opens, the floor rises, and the
    /// child grows from 0.5 to 3 if focused or to 1 otherwise. The child's final scale is not set
    /// explicitly, so it keeps whatever the last frame produced.
    /// </summary>
    public IEnumerator ShowChild(bool isFocus = false)
    {
        foreach (Renderer rend in rends)
        {
            if (rend != null)
            {
                rend.enabled = true;
            }
        }


        float startTime = Time.realtimeSinceStartup;
        float elapsed = 0;

        startTime = Time.realtimeSinceStartup;
        elapsed = 0;
        while (elapsed < 1)
        {
			cullChamberLid.transform.localScale = Vector3.one.WithX(1-elapsed);
            elapsed = (Time.realtimeSinceStartup - startTime) / timeToClose;
            yield return null;
        }
        // The open state forces all three lid axes to zero, not only X.
        cullChamberLid.transform.localScale = Vector3.zero;

        startTime = Time.realtimeSinceStartup;
        elapsed = 0;
        while (elapsed < 1 )
        {
			cullChamberFloor.transform.localPosition = Vector3.Lerp(- Vector3.up, Vector3.zero, elapsed);
            elapsed = (Time.realtimeSinceStartup - startTime) / timeToDrop;
            yield return null;
        }
        cullChamberFloor.transform.localPosition = Vector3.zero;

        startTime = Time.realtimeSinceStartup;
        elapsed = 0;
        while (elapsed < 1)
        {
			mChild.transform.localScale = Vector3.Lerp(Vector3.one * 0.5f, Vector3.one * (isFocus?3:1), elapsed);
            elapsed = (Time.realtimeSinceStartup - startTime) / timeToShrink;            
            yield return null;
        }
    }

    /// <summary>
    /// Instant end state of ShowChild, without the child's scale change.
    /// </summary>
    public void SetShown()
    {
        cullChamberLid.transform.localScale = Vector3.zero;
        cullChamberFloor.transform.localPosition = Vector3.zero;
        foreach (Renderer rend in rends)
        {
            if (rend != null)
            {
                rend.enabled = true;
            }
        }
    }
    public void SetHidden()
    {
        cullChamberFloor.transform.localPosition = -Vector3.up;
        cullChamberLid.transform.localScale = Vector3.one;

        foreach (Renderer rend in rends)
        {
            if (rend != null)
            {
                rend.enabled = false;
            }
        }
    }

    /// <summary>
    /// Toggles between walking and idle. Starting sets the shared ground scroll speed from the base
    /// (0, 0.2): the centipede gets 0.75 times that, (0, 0.15); a flying bug gets 5 times, (0, 1);
    /// others get the base speed.
    /// </summary>
    public void IdleRun()
    {
        if(isMoving)
        {
            Debug.Log("Stop Scrolling");
            DigitalToyUI.i.startIcon.SetActive(true);
            DigitalToyUI.i.stopIcon.SetActive(false);
            DigitalToyUI.scrolling = Vector2.zero;
            PlayBugAnimation("Idle");
            isMoving = false;
        }
        else
        {
            Debug.Log("Start Scrolling " + groundScrollSpeed);
            
            DigitalToyUI.i.startIcon.SetActive(false);
            DigitalToyUI.i.stopIcon.SetActive(true);
            if(name == "Centipede")
            {
                DigitalToyUI.scrolling = groundScrollSpeed * 0.75f;
            }
            else
            {
                DigitalToyUI.scrolling = groundScrollSpeed * (flyingBug ? 5 : 1);
            }


            PlayBugAnimation("Walk");
            isMoving = true;
        }
    }

    public void Attack()
    {
        // For "Spit", a walking toy is first stopped through IdleRun before the action plays.
        if (actionName == "Spit")
        {
            if (isMoving)
            {
                IdleRun();
            }
        }

        PlayBugAnimation (actionName);
    }

    void PlayBugAnimation (string _animationName)
    {
        // DontRequireReceiver means a model with no PlayAnimation handler ignores the message
        // without an error.
        mAnim.SendMessage("PlayAnimation", _animationName, SendMessageOptions.DontRequireReceiver);
    }

    [HideInInspector]
    public bool isMoving;

    public void DigitalToyTurnAllOff()
    {
        Debug.Log("DigitalToyTurnAllOff");
        isMoving = false;
        mAnim.SendMessage("ToggleFireflyLight", false, SendMessageOptions.DontRequireReceiver);
        DigitalToyUI.scrolling = Vector2.zero;
        
        PlayBugAnimation("Idle");

        mAnim.transform.localPosition = Vector3.zero;
        mAnim.transform.localRotation = Quaternion.identity;
        mAnim.transform.localScale = Vector3.one;
    }

    void OnClick()
    {
        DigitalToyUI.ToggleFocus(this);
        ToggleTapMe(false);
    }
    DigitalToyAnimationHelper mAnimHelper;
    void Update()
    {
        // The inspector flags act as one-shot triggers: each runs its tracking handler once and is
        // cleared in the same frame.
        if (forceOn)
        {
            OnTrackingFound();
        }

        if (forceOff)
        {
            OnTrackingLost();
        }

        forceOn = forceOff = false;

        if (isActive)
        {
            mAngle = Vector3.Angle(Camera.main.transform.forward, transform.position - Camera.main.transform.position);

            if (DigitalToyUI.FocusedToy == this)
            {
                if(mAnimHelper == null)
                {
                    mAnimHelper = mAnim.GetComponent<DigitalToyAnimationHelper>();
                }

                // When the focused toy's clip has stopped, this restarts Idle during magic, Walk
                // while moving, or Idle otherwise; toys without focus are not touched here.
                if(!mAnimHelper.animationObject.animation.isPlaying)
                {
                    if (DigitalToyUI.isDoingMagic) PlayBugAnimation("Idle");
                    else if (isMoving)
                    {
                        PlayBugAnimation("Walk");
                    }
                    else
                    {
                        PlayBugAnimation("Idle");
                    }
                }
                return;
            }
        }
    }

    void OnTrackingFound()
    {
        tracking = true;

        collider.enabled = isActive = true;
        // DigitalToyUI decides whether a found toy starts hidden or shown; either way it jumps to
        // the end state without animating.
        isHidingToy = !DigitalToyUI.ShouldBeShown(this);
        if(isHidingToy)
        {
            SetHidden();
        }
        else
        {
            SetShown();
        }

        if(activeToys == null)
        {
            activeToys = new List<DigitalToy>();
        }
        // The Contains check keeps the toy from being listed twice when found events repeat.
        if(!activeToys.Contains(this)) activeToys.Add (this);

        hideChild.SetActive(true);
        // fmGround is only switched if it is a direct child of this transform.
        foreach (Transform child in transform)
        {
            if (child.gameObject == fmGround)
            {
                fmGround.SetActive(true);
            }
        }
        mToy.SetActive(true);
        
        {
            if(myTapMe)
            {
                myTapMe.SetActive (true);
            }
        }

        // While some toy has focus, the focused toy is shown at 1.5 and the others at 0.5; with no
        // focus, every toy is shown at 1.
        if (DigitalToyUI.FocusedToy != null)
        {
            if(DigitalToyUI.FocusedToy == this)
            {
                mChild.transform.localScale = Vector3.one * 1.5f;
            }
            else
            {
                mChild.transform.localScale = Vector3.one * 0.5f;
            }
        }
        else
        {
            mChild.transform.localScale = Vector3.one;
        }
        if(MainController.i)
        {
            MainController.i.FoundTracker(gameObject);
        }
    }

    void OnTrackingLost()
    {
        tracking = false;

        // Losing tracking resets the toy to the shown state and its default model scale, so the
        // next found starts from a known state.
        collider.enabled = isActive = isHidingToy = false;
        SetShown();
        mToy.transform.localScale = defaultToyScale;

        if(activeToys!= null)
        {
            activeToys.Remove (this);
        }
        mToy.SetActive(false);

        // The target root is moved back to the world origin.
        transform.position = Vector3.zero;
        transform.rotation = Quaternion.identity;

        hideChild.SetActive(false);
        foreach (Transform child in transform)
        {
            if (child.gameObject == fmGround)
            {
                fmGround.SetActive(false);
            }
        }

        {
            if(myTapMe)
            {
                myTapMe.SetActive (false);
            }
        }
        if(MainController.i)
        {
            MainController.i.LostTracker(gameObject);
        }
    }

}
