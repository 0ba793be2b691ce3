/*
 * Each frame hides this widget and disables its collider unless the current language is "English",
 * so it can be neither seen nor clicked.
 */
using UnityEngine;

public class HideNonEnglish : MonoBehaviour {
	UIWidget mWidget;
	
	void Awake () {
		mWidget = GetComponent<UIWidget>();
	}
	
	void Update () {
		bool isEnglish = ( LanguageDictionary.currentLanguage == "English" );
		
		collider.enabled = isEnglish;
		mWidget.enabled = isEnglish;
	}
}
