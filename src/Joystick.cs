/*
 * Turns a mouse press that lands on any of this object's child colliders into an on-screen d-pad.
 * While the button is held, the drag offset from the press point moves the knob, kept within
 * dPadRange. The normalized offset is exposed through the static dPadDirection, and the static
 * inUse flag marks when the d-pad is being dragged. Releasing the button recentres the knob. After
 * inactiveFingerTime seconds without a drag, the finger hint returns and the background pulses
 * between red and white.
 */
using UnityEngine;

public class Joystick : MonoBehaviour {
	static Vector3 currentDelta;
	public UISprite dPadCenter;
	public UIWidget dPadBackground;
	public float dPadRange = 90;
	int activeFingerIndex = -1;
	public GameObject fingerAnimation;
	public float inactiveFingerTime = 15;
	float inactivityTimer;
	public static Vector2 dPadDirection {
		get {
			return new Vector2(currentDelta.x, currentDelta.y);
		}
	}
	public static bool inUse = false;
	Collider[] mColliders;
	Vector3 startPosition;
	void Awake() {
		fingerAnimation.SetActive(true);
		mColliders = GetComponentsInChildren<Collider>();
	}
	void OnEnable() {
		inUse = false;
		ResetDPad();
		inactivityTimer = 0;
	}
	void Update () {
		inactivityTimer -= Time.deltaTime;
		if (inactivityTimer < 0) {
			inactivityTimer = 0;
			fingerAnimation.SetActive(true);
			dPadBackground.color = Color.Lerp(Color.red, Color.white, Mathf.PingPong(Time.time, 1));
		}
		if (Input.GetMouseButtonDown(0)) {
			if (CheckRaycast()) {
				inUse = true;
				dPadBackground.color = Color.green;
				startPosition = Input.mousePosition;
			}
		}
		if (inUse && Input.GetMouseButton(0)) {
			inactivityTimer = inactiveFingerTime;
			fingerAnimation.SetActive(false);
			Vector3 touchDelta = Input.mousePosition - startPosition;
			currentDelta = (touchDelta * 800 / Screen.height);
			if (currentDelta.magnitude > dPadRange) {
				dPadCenter.transform.localPosition = currentDelta.normalized  * dPadRange;
			} else {
				dPadCenter.transform.localPosition = currentDelta;
			}
			// Normalized only after the knob is placed, so dPadDirection carries direction only,
			// not how far the finger moved.
			currentDelta.Normalize();
		}
		if (inUse && Input.GetMouseButtonUp(0)) {
			inUse = false;
			ResetDPad();
		}
	}
	void ResetDPad() {
		currentDelta = Vector3.zero;
		dPadBackground.color = Color.red;
		dPadCenter.transform.localPosition = Vector3.zero;
	}
	bool CheckRaycast() {
		RaycastHit[] hits = Physics.RaycastAll(UICamera.mainCamera.ScreenPointToRay(Input.mousePosition));
		foreach (RaycastHit hit in hits) {
			foreach (Collider col in mColliders) {
				if (hit.collider == col) {
					return true;
				}
			}
		}
		return false;
	}
}
