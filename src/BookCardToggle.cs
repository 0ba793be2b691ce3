/*
 * Each time this object is enabled, activates only the asset group that matches the static
 * currentMode and deactivates the other two. currentMode is shared by all instances and defaults
 * to BookMode.
 */
using UnityEngine;

public class BookCardToggle : MonoBehaviour {
	public static BookCardToggle.BookOrCard currentMode;
	public GameObject[] bookModeAssets;
	public GameObject[] cardModeAssets;
	public GameObject[] vrModeAssets;

	public enum BookOrCard {
		BookMode,
		CardMode,
		VRMode
	};
	
	void OnEnable () {
		foreach(GameObject _obj in bookModeAssets){
			_obj.SetActive(currentMode == BookOrCard.BookMode);
		}
		foreach(GameObject _obj in cardModeAssets){
			_obj.SetActive(currentMode == BookOrCard.CardMode);
		}
		foreach(GameObject _obj in vrModeAssets){
			_obj.SetActive(currentMode == BookOrCard.VRMode);
		}
	}
}
