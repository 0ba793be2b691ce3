/*
 * Plays this object's Animation while labels are shown and stops it while they are hidden.
 * Enabled instances register in a static list that ToggleAnims walks.
 */
using UnityEngine;
using System.Collections.Generic;

public class LabelToggleForceAnimation : MonoBehaviour {

	static List<LabelToggleForceAnimation> activeAnims = new List<LabelToggleForceAnimation>();

	void OnEnable() {
		activeAnims.Add(this);
	}

	void OnDisable() {
		activeAnims.Remove(this);
	}

	public static void ToggleAnims(bool play) {
		foreach (LabelToggleForceAnimation anim in activeAnims) {
			if (play) {
				anim.animation.Play();
			} else {
				anim.animation.Stop();
			}
		}
	}
}
