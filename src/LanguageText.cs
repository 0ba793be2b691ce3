/*
 * Fills a UILabel with the translation for key, adding prefix and suffix and optionally converting
 * to upper case. Enabled instances register in a static list so that RefreshAllText can update
 * them all after a language change. RefreshAllText then raises OnTextRefreshed.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[RequireComponent(typeof(UILabel))]
public class LanguageText : MonoBehaviour {

	public string prefix;
	public string suffix;
	
	public string key;
	
	public delegate void TextRefreshed();
	public static event TextRefreshed OnTextRefreshed;
	
	UILabel mLabel;
	string defaultText;
	Vector3 startPos;
	static List<LanguageText> activeText;
	
	public bool makeCapital = false;
	
	void Awake() {
		mLabel = GetComponent<UILabel>();
		defaultText = mLabel.text;
		startPos = transform.localPosition;
	}
	
	void OnEnable() {
		if (activeText == null) activeText = new List<LanguageText>();
		activeText.Add(this);
		RefreshText();
	}
	
	void OnDisable() {
		activeText.Remove(this);
	}
	
	/// <summary>
	/// A null lookup leaves the label unchanged, so the text authored in the editor stays until a
	/// translation exists.
	/// </summary>
	public void RefreshText() {
		string txt = LanguageDictionary.GetText(key);
		if (txt != null) {
			if(makeCapital) {
				mLabel.text = (prefix + txt + suffix).ToUpper();
			} else {
				mLabel.text = prefix + txt + suffix;
			}
		}
	}
	
	public static void RefreshAllText() {
		if (activeText == null) return;
		
		activeText.ForEach(t => {
			t.RefreshText();
		});
		
		if(OnTextRefreshed != null)
			OnTextRefreshed();
	}
}
