/*
 * Drives a focus mode for a set of digital toys. Tapping a toy through ToggleFocus makes it the
 * focused toy, hides the other toys, scales the focused one up and fades in a textured ground
 * beneath it; ClearFocus or ShowAllCreatures reverse those steps. The static isDoingMagic flag
 * guards both transitions: SetGroundToFrame and SetGroundToNone set it before starting their
 * coroutine on MainController's instance, and each coroutine clears it at its end, so requests
 * that arrive mid-transition are dropped. The static FocusedToy is read by ShouldBeShown and by
 * Update, which each frame picks between the solo and focus panels while tracking and scrolls the
 * ground texture.
 */
using UnityEngine;
using System.Collections;

public class DigitalToyUI : MonoBehaviour {
	
	/// <summary>
	/// Set in Awake; the static methods reach instance fields through it, so they need Awake to
	/// have run first.
	/// </summary>
	public static DigitalToyUI i;
	
	public Renderer[] groundRends;
	
	public DigitalToy[] digitalToys;
	
	public UILabel selectedToyLabel;
	
	public GameObject ground;
	
	
	public AudioClip audioUp;
	public AudioClip audioDown;
		/// <summary>
		/// Per-second UV offset added to the ground materials in Update; zero means no scrolling,
		/// and each way of clearing or setting the ground resets it.
		/// </summary>
		static public Vector2 scrolling = Vector2.zero;
	public GameObject startIcon;
	public GameObject stopIcon;
	
	public GameObject soloUI;
		public GameObject focusUI;
		public GameObject topUI;
	
	public UILabel focusHereText;
	public UILabel actionDescriptionLabel;
	public UILabel walkDescriptionLabel;
	
	/// <summary>
	/// True while a ground transition coroutine runs; SetFocus, ClearFocus, ShowAllCreatures,
	/// SetGroundToFrame and SetGroundToNone return early while it is set.
	/// </summary>
	static public bool isDoingMagic = false;
	
	static public DigitalToy FocusedToy = null;
	
	[HideInInspector]
	public DTCrateLock crateQuestion;

	/// <summary>
	/// With no focused toy every toy is shown; otherwise only the focused toy is.
	/// </summary>
	static public bool ShouldBeShown( DigitalToy dt ) {
		if( FocusedToy == null )
			return true;
		else
			return FocusedToy == dt;
	}
	
	void Awake() {
		i = this;
	}
	
	// Use this for initialization
	void Start () {
	ground.SetActive( false );
	soloUI.SetActive( false );
	focusUI.SetActive( false );
	selectedToyLabel.text = LanguageDictionary.GetText( "DigitalToy_Tap" );
	} //end start
	
	public void TurnOffTapMes() {
		Debug.Log ("TurnOffTapMes");
		foreach( DigitalToy dt in digitalToys ) {
			dt.ToggleTapMe( false );
		}
	}
	
	/// <summary>
	/// Acts only while no toy is focused, so a second tap on any toy does nothing; leaving focus
	/// goes through ClearFocus or ShowAllCreatures instead.
	/// </summary>
	static public void ToggleFocus ( DigitalToy dt ) {
		Debug.LogWarning( dt.name + " has been toggled." );
		if( FocusedToy == null ) {
			Debug.Log ("SetFous");
			SetFocus( dt );
			i.TurnOffTapMes();
		}
	}
	
	static public void SetFocus( DigitalToy dt ) {
		if( isDoingMagic )
			return;
		
		i.actionDescriptionLabel.text = dt.actionName;
		// The walk label is "Hop" only for a toy named exactly "Grasshopper"; every other toy gets
		// "Fly" or "Walk" from flyingBug.
		if( dt.name == "Grasshopper" )
			i.walkDescriptionLabel.text = "Hop";
		else
			i.walkDescriptionLabel.text = dt.flyingBug ? "Fly" : "Walk";
		
		i.SetGroundToFrame( dt );
		
	}
	
	static public void ClearFocus() {
		if( isDoingMagic )
			return;
		
		i.SetGroundToNone();
	}
	
	public void ShowAllCreatures() {
		if( isDoingMagic )
			return;
		
		SetGroundToNone();
	}
	
	public void AnimateLastCrate() {
		StartCoroutine( "AnimateCrate" );
	}
	
	/// <summary>
	/// Waits at least one second and also until the win panel has faded to zero alpha, then sends
	/// OnClick to the crate captured before the wait, so a later change to crateQuestion does not
	/// redirect the click.
	/// </summary>
	IEnumerator AnimateCrate() {
		
		DTCrateLock cCrate = i.crateQuestion;		
		
		float wait = 1.0f;
		while( wait > 0 || DTQuestions.i.winPanel.alpha > 0 ) {
			wait -= Time.deltaTime;
			Debug.LogWarning( "Waiting" );
			yield return null;
		}
		
		Debug.LogWarning( "Done" );
		
		if( cCrate != null ) cCrate.gameObject.SendMessage( "OnClick", SendMessageOptions.DontRequireReceiver );
		
	}
	
	/// <summary>
	/// Records the focused toy, fills the [OBJECT] placeholder, starts hiding every other active
	/// toy, waits half a second, grows the toy's child to 1.5 over half a second, then parents the
	/// ground to the toy and fades it in before clearing isDoingMagic.
	/// </summary>
	IEnumerator coSetGroundFrame( DigitalToy dt ) {
		if( FocusedToy != null ) {
			Debug.Log ("Why.");
			yield break;
		}
		
		FocusedToy = dt;
		selectedToyLabel.text = FocusedToy.name;
		
	focusHereText.text = focusHereText.text.Replace("[OBJECT]", FocusedToy.name);
		
		foreach( DigitalToy cDT in DigitalToy.activeToys ) {
			if( FocusedToy != cDT ) {
				MainController.i.StartCoroutine( cDT.HideChild() );
			}
		}
		
		yield return new WaitForSeconds( 0.5f );
		
		float delayedScaleup = 0.5f;
		while( delayedScaleup > 0 ) {
			// t is the remaining time over 0.5: at 0.5 left it gives scale 1, at 0.25 left 1.25,
			// and close to zero nearly 1.5; the loop ends before t reaches 0, so the exact 1.5 is
			// set afterwards.
			FocusedToy.mChild.transform.localScale = Vector3.one * Mathf.Lerp( 1.5f, 1, delayedScaleup / 0.5f );
			delayedScaleup -= Time.deltaTime;
			
			yield return null;
		}
		FocusedToy.mChild.transform.localScale = Vector3.one * 1.5f;
		
		ground.SetActive( true );
		ground.transform.parent = FocusedToy.transform;
		ground.transform.localPosition = Vector3.zero;
		ground.transform.localRotation = Quaternion.identity;
		
		// Moving the cull chamber under the ground, 0.02 units below its origin, makes it follow
		// the ground while focused; coSetGroundNone moves it back under the toy.
		FocusedToy.cullChamber.transform.parent = ground.transform;
		FocusedToy.cullChamber.transform.localPosition = -Vector3.up * 0.02f;
		
		// Waiting for the fade-in here keeps isDoingMagic set until the ground is fully shown.
		yield return MainController.i.StartCoroutine( coShowGround( 0.5f ) );
		
		yield return null;
		
		isDoingMagic = false;
	}
	
	/// <summary>
	/// Reverses coSetGroundFrame: other active toys are shown again, the ground is detached and
	/// disabled, the label and placeholder are restored, the cull chamber returns to the toy, then
	/// the fade-out runs, the child shrinks from 1.5 to 1 and, after another half second,
	/// FocusedToy is cleared.
	/// </summary>
	IEnumerator coSetGroundNone() {
		
		if( FocusedToy == null ) {
			Debug.Log ("Why.");
			yield break;
		}
		
		foreach( DigitalToy dt in DigitalToy.activeToys ) {
			if( FocusedToy != dt ) 
				MainController.i.StartCoroutine( dt.ShowChild( false ) ); 
		}
		
		ground.transform.parent = null;
		ground.SetActive( false );
		
		selectedToyLabel.text = LanguageDictionary.GetText( "DigitalToy_Tap" );
		
		// Swapping the toy name back to [OBJECT] lets the next focus fill the placeholder again.
		focusHereText.text = focusHereText.text.Replace( FocusedToy.name, "[OBJECT]" );
		
		FocusedToy.cullChamber.transform.parent = FocusedToy.transform;
		FocusedToy.cullChamber.transform.localPosition = Vector3.zero;
		
		
		yield return MainController.i.StartCoroutine( coHideGround( 0.5f ) );
		
		float delayedScaledown = 0.5f;
		while( delayedScaledown > 0 ) {
			FocusedToy.mChild.transform.localScale = Vector3.one * Mathf.Lerp( 1f, 1.5f, delayedScaledown / 0.5f );
			delayedScaledown -= Time.deltaTime;
			
			yield return null;
		}
		
		FocusedToy.mChild.transform.localScale = Vector3.one;
		
		yield return new WaitForSeconds( 0.5f );
		
		FocusedToy = null;
		
		yield return null;
		
		isDoingMagic = false;
	}
	
	/// <summary>
	/// Uses real time, so the fade ignores Time.timeScale. elapse runs from 0 to 1 over timeToFade
	/// and each frame sets _DissolvePower on every ground renderer; the final value is set after
	/// the loop. With timeToFade 0 the first elapse is 0/0, which is NaN, so the loop is skipped
	/// and the end value is applied at once.
	/// </summary>
	IEnumerator coShowGround( float timeToFade = 1 ) {
		float start = Time.realtimeSinceStartup;
		float elapse = ( Time.realtimeSinceStartup - start ) / timeToFade;
		
		while( elapse < 1 ) {
			foreach( Renderer rend in groundRends )
				rend.material.SetFloat( "_DissolvePower", DissolveMultiplier( elapse ) );
			
			elapse = ( Time.realtimeSinceStartup - start ) / timeToFade;
			
			yield return null;
		}
		
		foreach( Renderer rend in groundRends )
			rend.material.SetFloat( "_DissolvePower", DissolveMultiplier( 1 ) );
	}
	
	/// <summary>
	/// Same timing as coShowGround with the input reversed, so the value falls toward the hidden
	/// end and finishes at DissolveMultiplier(0).
	/// </summary>
	IEnumerator coHideGround( float timeToFade = 1 )  {
		float start = Time.realtimeSinceStartup;
		float elapse = ( Time.realtimeSinceStartup - start ) / timeToFade;
		
		while( elapse < 1 ) {
			foreach( Renderer rend in groundRends )
				rend.material.SetFloat( "_DissolvePower", DissolveMultiplier( 1 - elapse ) );
			
			elapse = ( Time.realtimeSinceStartup - start ) / timeToFade;
			
			yield return null;
		}
		
		foreach( Renderer rend in groundRends )
			rend.material.SetFloat( "_DissolvePower", DissolveMultiplier( 0 ) );
	}
	
	/// <summary>
	/// Maps 0..1 linearly onto -0.15..0.75, for example 0.5 gives -0.15 + 0.45 = 0.30; the two
	/// endpoint checks return the same values the formula gives.
	/// </summary>
	private float DissolveMultiplier( float scale ) {
		if( scale == 1 )
			return 0.75f;
		if( scale == 0 )
			return -0.15f;
		
		return -0.15f + scale * 0.9f;
	}
	
	private void SetGroundToFrame( DigitalToy dt ) {
		if( isDoingMagic )
			return;
		
		foreach( DigitalToy tempDt in digitalToys ) {
			tempDt.DigitalToyTurnAllOff();
		}
		
		foreach( Renderer currentRend in groundRends ) {
			// The chosen toy's ground texture goes on every ground renderer before the ground is
			// shown.
			currentRend.material.mainTexture = dt.myGround;
		}
		
		scrolling = Vector2.zero;
		
		startIcon.SetActive( true );
		stopIcon.SetActive( false );
		
		DigitalToy.PlayAnimation( "Idle" );
		
		// Set before the coroutine starts, so calls made during the transition are ignored until
		// coSetGroundFrame clears it.
		isDoingMagic = true;
		
		MainController.i.StartCoroutine( coSetGroundFrame( dt ) );
		
		audio.clip = audioUp;
		audio.Play();
	}
	
	private void SetGroundToNone() {
		
		// Clearing needs a focused toy and no running transition.
		if( FocusedToy == null || isDoingMagic )
			return;
		
		i.startIcon.SetActive(true);
		i.stopIcon.SetActive(false);
		
		foreach( DigitalToy dt in digitalToys ) {
			dt.DigitalToyTurnAllOff();
		}
		
		scrolling = Vector2.zero;
		DigitalToy.PlayAnimation( "Idle" );
		
		startIcon.SetActive( true );
		stopIcon.SetActive( false );
		
		isDoingMagic = true;
		MainController.i.StartCoroutine( coSetGroundNone() );
		
		audio.clip = audioDown;
		audio.Play();
		
		selectedToyLabel.text = LanguageDictionary.GetText( "DigitalToy_Tap" );
		
		soloUI.SetActive( false );
	}
	
	/// <summary>
	/// Clears focus at once, with no waits: the ground is detached and hidden, the cull chamber
	/// returned, FocusedToy cleared, the ground materials set straight to their shown value through
	/// coShowGround(0), every active toy set shown, and isDoingMagic reset.
	/// </summary>
	private void SetGroundToNoneInstant() {
		
		foreach( DigitalToy dt in digitalToys ) {
			dt.DigitalToyTurnAllOff();
		}
		
		scrolling = Vector2.zero;
		DigitalToy.PlayAnimation( "Idle" );
		
		startIcon.SetActive( true );
		stopIcon.SetActive( false );
		
		ground.transform.parent = null;
		ground.SetActive( false );
		
		if( FocusedToy != null ) {
			FocusedToy.cullChamber.transform.parent = FocusedToy.transform;
			FocusedToy.cullChamber.transform.localPosition = Vector3.zero;
			FocusedToy = null;
		}
		
		MainController.i.StartCoroutine( coShowGround( 0 ) );
		
		foreach( DigitalToy dt in DigitalToy.activeToys ) {
			dt.SetShown();
		}
		
		isDoingMagic = false;
		
		selectedToyLabel.text = LanguageDictionary.GetText( "DigitalToy_Tap" );
		
		soloUI.SetActive( false );
	}
	
	// Update is called once per frame
	void Update () {
		
		// For example, a scrolling value of (0.1, 0) moves the texture 0.1 UV units per second
		// along u.
		if( scrolling != Vector2.zero ) {
			foreach( Renderer rend in groundRends )
				rend.material.mainTextureOffset += Time.deltaTime * scrolling;
		}
		
		// Panels change only while tracking. With a focused toy and no transition running, an
		// active toy gets the solo panel and an inactive one gets the focus panel; otherwise both
		// panels are hidden.
		if( DigitalToy.isTracking ) {
			if( FocusedToy == null || isDoingMagic ) {
				if( soloUI.activeSelf )
					soloUI.SetActive( false );
				if( focusUI.activeSelf )
					focusUI.SetActive( false );
			} else {
				if( FocusedToy.isActive ) {
					if( focusUI.activeSelf)
						focusUI.SetActive( false );
					if( !soloUI.activeSelf )
						soloUI.SetActive( true );
				} else {
					if( !focusUI.activeSelf )
						focusUI.SetActive( true );
					if( soloUI.activeSelf )
						soloUI.SetActive( false );
				}
			}
		}
	}
}
