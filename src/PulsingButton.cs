/*
 * Pulses a button's scale, and optionally its sprite color, until it is clicked. A click is also
 * passed to the sister button, sets the chosen color and disables the component, so OnDisable
 * restores the base scale.
 */
using UnityEngine;

public class PulsingButton : MonoBehaviour {

public bool pulseColor;
	public bool setColorOnClick;
	public bool dontSetColorOnDisable;
	public PulsingButton sisterButton;
	public UIWidget mSprite;
	private Vector3 startScale = Vector3.one;
	public Color colorToSet = Color.white;

	void OnEnable () {
		startScale = transform.localScale;
		if(mSprite == null) {
			mSprite = GetComponentInChildren<UISprite>();
			if(mSprite == null) {
				mSprite = GetComponentInChildren<UITexture>();
			}
		}
		
	}
	
	// Update is called once per frame
	void LateUpdate () {
		// Scale swings between 0.95 and 1.05 of the scale captured in OnEnable, one cycle about
		// every 3.14 seconds, while green runs from 0.5 to 1.
		transform.localScale = startScale * (1f + 0.05f * Mathf.Cos(2*Time.realtimeSinceStartup));
		if (pulseColor && mSprite) {
			mSprite.color = new Color(1 , 0.75f + 0.25f * Mathf.Cos(2*Time.realtimeSinceStartup), 1) ;
		}
	}

	public void OnClick() {
		if(sisterButton!=null) {
			sisterButton.Clicked();
		}
		Clicked();
	}
	public void Clicked() {
		if(setColorOnClick && mSprite!=null) {
			mSprite.color = colorToSet;
		}
		enabled = false;
	}
	void OnDisable () {
		transform.localScale = startScale;
		if(pulseColor && mSprite && !dontSetColorOnDisable) {
			mSprite.color = colorToSet;
		}
	}
}
