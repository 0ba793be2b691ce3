/*
 * Lets the player look around either through the gyroscope, via GyroController, or with an
 * on-screen d-pad dragged by one finger, and zoom by pinching through a slider. Touching the d-pad
 * turns the gyro off and swaps the FingerGestures handlers from finger-down to move and up for
 * that finger; lifting it swaps them back. Update hides cInner while an override object or the
 * Viewer is active, rotates cInner from the d-pad values while the gyro is off, and shows a
 * look-around prompt after five seconds without gyro movement or fifteen without d-pad input.
 */
using UnityEngine;
using System.Collections;

public class GyroCameraController : MonoBehaviour {
	
	const float UIRootHeight = 200;
	
	public GameObject cInner;
	
	public GyroController controller;
	
	public float dPadRange = 90;
	
	public UISprite dPadDongle;
	
	public GameObject GyroButton;
	
	/// <summary>
	/// Index of the finger that last grabbed the d-pad; move and up events from any other finger
	/// are ignored.
	/// </summary>
	int activeFingerIndex = -1;
	
	public VRModeInput vrInput;
	
	public UIWidget dPadBackground;
	
	public GameObject[] overrideVRObjects;
		public GameObject lookAroundPrompt;
	public GameObject lookAroundPromptDeleteChild;
		
	private bool blinking = true;
	
	public Camera vrCam;
	
	/// <summary>
	/// xVal and yVal hold d-pad deflection scaled by dPadRange, within the unit circle; the timers
	/// count seconds since the last d-pad or gyro movement.
	/// </summary>
	float xVal,
			yVal,
			joystickTimer,
			accelerometerTimer;
	
	Vector3 lastVRRotation;
	
	private bool isTwisting;
	
	public UISlider zoomSlider;
	
	void OnEnable() {
		FingerGestures.OnFingerDown += CheckFingerHit;
		FingerGestures.OnPinchMove += HandleOnPinchMove;
		
		GyroButton.SetActive( false );
		
		// The gyro starts on only on devices that have one; ColorDpad shows red for gyro and green
		// for manual, though the blink in Update overrides it until the first touch.
		controller.enabled = SystemInfo.supportsGyroscope;
		ColorDpad();
	}
	
	void HandleOnPinchMove (Vector2 fingerPos1, Vector2 fingerPos2, float delta)
	{
		// Pinch delta in pixels over screen width, so a pinch spanning the whole screen width
		// moves the slider by one.
		zoomSlider.value += delta / Screen.width;
	}
	
	void ColorDpad() {
		dPadBackground.color = controller.enabled ? Color.red : Color.green;
	}
	
	void OnDisable() {
		FingerGestures.OnFingerDown -= CheckFingerHit;
		FingerGestures.OnFingerMove -= CheckFingerMove;
		FingerGestures.OnFingerUp -= CheckFingerUp;
		FingerGestures.OnPinchMove -= HandleOnPinchMove;
	}
	
	/// <summary>
	/// Only a raycast hit on the d-pad's parent collider claims the finger; finger-down is then
	/// unsubscribed until release, the gyro is switched off and the first move is applied at once.
	/// </summary>
	void CheckFingerHit( int fingerIndex, Vector2 fingerPos ) {
		RaycastHit rayhit;
		
		if( Physics.Raycast( UICamera.mainCamera.ScreenPointToRay( fingerPos ), out rayhit ) )
			if( rayhit.collider == dPadDongle.transform.parent.collider ) {
				activeFingerIndex = fingerIndex;
				
				FingerGestures.OnFingerDown -= CheckFingerHit;
				FingerGestures.OnFingerUp += CheckFingerUp;
				FingerGestures.OnFingerMove += CheckFingerMove;
				
				controller.enabled = false;
				ColorDpad();
				
				//Show Gyro Button
				if( SystemInfo.supportsGyroscope )
					GyroButton.SetActive( true );
				
				// Looking along its own forward with world up as the up vector removes any roll
				// while keeping the view direction.
				cInner.transform.LookAt( cInner.transform.position + cInner.transform.forward, Vector3.up );
				CheckFingerMove( fingerIndex, fingerPos );
				
				blinking = false;
			}
	}
	
	void CheckFingerMove( int fingerIndex, Vector2 fingerPos ) {
		
		if( fingerIndex != activeFingerIndex )
			return;
		
		// Centres the touch and scales it so the screen height spans 2: on a 1080-pixel-high
		// screen, a finger 270 pixels above centre gives y = 0.5.
		Vector2 newPosition = ( fingerPos - new Vector2( Screen.width / 2, Screen.height / 2 ) ) * 2 / Screen.height;
		
		// The scaled point, raised by UIRootHeight, is taken into the d-pad parent's local space
		// through its worldToLocalMatrix.
		Vector3 scaledFinger = dPadDongle.transform.parent.worldToLocalMatrix.MultiplyPoint( Vector3.up * UIRootHeight + new Vector3( newPosition.x, newPosition.y ) );
		
		// Clamps the dongle to a circle of radius dPadRange, for example (120, 0) with range 90
		// becomes (90, 0), giving xVal = 1.
		if( scaledFinger.sqrMagnitude > dPadRange * dPadRange ) {
			scaledFinger = scaledFinger.normalized * dPadRange;
		}
		
		dPadDongle.transform.localPosition = scaledFinger;
		
		xVal = scaledFinger.x / dPadRange;
		yVal = scaledFinger.y / dPadRange;
		
		//hide prompt, it shoul have shown its role by now, joystcks are obvious anyway
		if( lookAroundPrompt.activeSelf )
			lookAroundPrompt.SetActive( false );
		
		// Any d-pad movement restarts the fifteen-second joystick idle count.
		joystickTimer = 0;
	}
	
	/// <summary>
	/// Only the owning finger releases the d-pad; move and up handlers are dropped, finger-down is
	/// restored and the dongle recentred.
	/// </summary>
	void CheckFingerUp( int fingerIndex, Vector2 fingerPos, float timeHeldDown ) {		
		
		if( fingerIndex != activeFingerIndex )
			return;
		
		FingerGestures.OnFingerMove -= CheckFingerMove;
		FingerGestures.OnFingerUp -= CheckFingerUp;
		FingerGestures.OnFingerDown += CheckFingerHit;
		
		ResetDPadDongle();
	}
	
	void ResetDPadDongle() {
		dPadDongle.transform.localPosition = Vector3.zero;
		
		xVal = 0;
		yVal = 0;
			
	}
	
	void Update() {
		
		if( blinking )
			dPadBackground.color = Color.Lerp( Color.red, Color.white, Mathf.PingPong(Time.time, 1) );
		
		//determine if any overrideVRObjects are currently active, if so, close
		foreach( GameObject o in overrideVRObjects )
		{
			// Null entries, such as destroyed objects, are skipped.
			if( o == null )
				continue;
			
			if( o.activeInHierarchy )
			{
				cInner.SetActive( false );
				return;
			}
		}

		// While the Viewer is active cInner stays hidden and the rest of Update, including the
		// prompt timers, does not run.
		if (Viewer.isActive) {
			
			if (cInner.activeSelf) cInner.SetActive(false); 
			return;
			
		}else
		{
			if( !cInner.activeSelf )
			cInner.SetActive( true );
		}
		
		//if the gyro is off, apply manual movement through the joystick
		if( !controller.enabled ) {
			joystickTimer += Time.deltaTime;
			
			// Once cInner's up points more than 135 degrees from world up, a roll twist is
			// started; TwistCamera returns at once if one is already running.
			if( Vector3.Angle( Vector3.up, cInner.transform.up ) > ( 90 + 45 ) ) {
				StartCoroutine( TwistCamera() );
			}
			
			cInner.transform.Rotate( Vector3.up, xVal * 90 * Time.deltaTime, Space.World );//90 degree rotation per second, change its value to go faster or slower
			// Pitch turns at half the yaw rate, 45 degrees per second at full deflection, and
			// pauses during a twist.
			if( !isTwisting )
				cInner.transform.Rotate( Vector3.right, -yVal * 90 * Time.deltaTime * 0.5f, Space.Self );
		}
		
		//if gyro is on, we measure the accelerometer
		if( controller.enabled ) {
			MeasureAccelerometer();
		}
		
		// Either timeout shows the prompt for four seconds; both timers reset here so the prompt
		// doesn't restart every frame.
		if( accelerometerTimer > 5.0f || joystickTimer > 15 ) {
			accelerometerTimer = 0;
			joystickTimer = 0;
			
			if( !lookAroundPrompt.activeSelf ) {
				StartCoroutine( GyroPrompt() );
			}
		}
		
	}
	
	void MeasureAccelerometer() {
		accelerometerTimer += Time.deltaTime;
		
		// Euler angles change by more than 2 between frames counts as looking around; a wrap such
		// as 359 to 1 also counts, since its difference is large.
		Vector3 delta = lastVRRotation - controller.transform.rotation.eulerAngles;
		
		if( delta.magnitude > 2.0f ) {
			accelerometerTimer = 0;//reset our accel timeout
			
			if( lookAroundPrompt.activeSelf )//if the prompt isnt hidden (it should be) yet, hide it.
				lookAroundPrompt.SetActive( false );
		}
		
		lastVRRotation = controller.transform.rotation.eulerAngles;
	}
	
	IEnumerator GyroPrompt() {
		lookAroundPrompt.SetActive( true );
		
		yield return new WaitForSeconds( 4 );
		
		lookAroundPrompt.SetActive( false );
		
		accelerometerTimer = 0;//reset our accel timeout
	}
	
	/// <summary>
	/// Switches back to the gyro: the d-pad turns red again, the gyro button hides, the move and up
	/// handlers are dropped and the dongle recentred.
	/// </summary>
	void EnableGyro() {
		controller.enabled = true;
		ColorDpad();
		
		GyroButton.SetActive( false );
		
		FingerGestures.OnFingerMove -= CheckFingerMove;
		FingerGestures.OnFingerUp -= CheckFingerUp;
		
		ResetDPadDongle();
	}
	
	/// <summary>
	/// Rolls cInner at 360 degrees per second for 0.5 seconds, finishing with the leftover 360 *
	/// twistTime, so the total is 180 degrees, which turns an upside-down view upright.
	/// </summary>
	IEnumerator TwistCamera() {
		if( isTwisting )
			yield break;
		
		isTwisting = true;
		yield return null; //must occur after isTwisting assignment
		
		float twistTime = 0.5f;
		while( twistTime > Time.deltaTime ) {
			twistTime -= Time.deltaTime;
			
			cInner.transform.Rotate( Vector3.forward, 360 * Time.deltaTime, Space.Self );
			
			yield return null;
		}
		
		cInner.transform.Rotate( Vector3.forward, 360 * twistTime, Space.Self );
		
		yield return null;//we dont return til we're done, since the twisting will cause more rotation departing from the actual gyro's position.
		isTwisting = false;
	}
	
	public void ZoomCamera() {
		
		//if zoomin while VR is active, the cameras fov will be incorrect slightly after VR is disabled.
		if( Viewer.isActive )
			return;
				
			// Reads the slider currently notifying through UIProgressBar.current: 0 gives a 60
			// degree field of view, 1 gives 25, and 0.5 gives 42.5.
			vrCam.fieldOfView = Mathf.Lerp (60, 25, UIProgressBar.current.value);
	}
	
	public void DeleteLookAroundPrompt()
	{
		Destroy (lookAroundPromptDeleteChild);
	}
	
}
