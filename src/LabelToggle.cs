/*
 * A 3D label that can be shown or hidden with all the others. Enabled labels register in a static
 * list so that ToggleLabels can show or hide the renderers and widgets of every one of them, and
 * remembers the choice in isShowing. A label's highlight is the UIToggle on its object, if any.
 */
using UnityEngine;
using System.Collections.Generic;

public class LabelToggle : MonoBehaviour {

	public static bool isShowing = true;
	static List<LabelToggle> activeLabels = new List<LabelToggle>();

	void OnEnable() {
		activeLabels.Add(this);
	}

	void OnDisable() {
		activeLabels.Remove(this);
	}

	public static void ToggleLabels(bool show) {
		isShowing = show;
		foreach (LabelToggle label in activeLabels) {
			foreach (Renderer r in label.GetComponentsInChildren<Renderer>(true)) {
				r.enabled = show;
			}
			foreach (UIWidget w in label.GetComponentsInChildren<UIWidget>(true)) {
				w.enabled = show;
			}
		}
	}

	public void ToggleLabel(bool highlight) {
		UIToggle toggle = GetComponent<UIToggle>();
		if (toggle != null) {
			toggle.value = highlight;
		}
	}

	public void ClearLabels() {
		foreach (LabelToggle label in activeLabels.ToArray()) {
			label.ToggleLabel(false);
		}
	}
}
