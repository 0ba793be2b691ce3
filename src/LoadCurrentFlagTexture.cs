/*
 * Shows the flag image for the current language on this object's UI texture.
 */
using UnityEngine;

public class LoadCurrentFlagTexture : MonoBehaviour
{
	// Use this for initialization
	void Awake ()
	{
		GetComponent<UITexture> ().mainTexture = Resources.Load ("flag_" + LanguageDictionary.currentLanguage) as Texture;
	}
}
