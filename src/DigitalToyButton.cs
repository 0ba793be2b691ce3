/*
 * A click plays the animation named clipName through DigitalToy.
 */
using UnityEngine;

public class DigitalToyButton : MonoBehaviour {
	
	public string clipName;
	
	void OnClick() {
		DigitalToy.PlayAnimation(clipName);
	}
}
