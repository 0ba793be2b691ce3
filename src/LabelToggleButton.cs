/*
 * Each frame this copies the static LabelToggle.isShowing flag onto the UIToggle. A click passes
 * the toggle's value to both the label toggle and the animation toggle.
 */
using UnityEngine;

[RequireComponent(typeof(UIToggle))]
public class LabelToggleButton : MonoBehaviour {
	UIToggle toggle;
	void Awake () {
		toggle = GetComponent<UIToggle>();
	}
	void OnClick() {
		LabelToggle.ToggleLabels(toggle.value);
		LabelToggleForceAnimation.ToggleAnims(toggle.value);
	}
	void OnEnable() {
		toggle.value = LabelToggle.isShowing;
	}
	void Update() {
		if (toggle.value != LabelToggle.isShowing) {
			toggle.value = LabelToggle.isShowing;
		}
	}
}
