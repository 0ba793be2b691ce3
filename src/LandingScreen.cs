/*
 * The Landing scene's menu. It opens on the intro panel, or straight on the book/card selection
 * panel when skipToBookCardSelection was set (coming back from a tutorial), and clears that flag.
 * The three mode buttons set BookCardToggle.currentMode and load the mode's scene.
 */
using UnityEngine;

public class LandingScreen : MonoBehaviour {

	public static bool skipToBookCardSelection = false;

	public GameObject introPanel;
	public GameObject selectionPanel;

	void Start() {
		introPanel.SetActive(!skipToBookCardSelection);
		selectionPanel.SetActive(skipToBookCardSelection);
		skipToBookCardSelection = false;
	}

	public void BookMode() {
		LoadMode(BookCardToggle.BookOrCard.BookMode, "BookMode");
	}

	public void CardMode() {
		LoadMode(BookCardToggle.BookOrCard.CardMode, "ToyMode");
	}

	public void VRMode() {
		LoadMode(BookCardToggle.BookOrCard.VRMode, "VRMode");
	}

	void LoadMode(BookCardToggle.BookOrCard mode, string sceneName) {
		BookCardToggle.currentMode = mode;
		Application.LoadLevel(sceneName);
	}
}
