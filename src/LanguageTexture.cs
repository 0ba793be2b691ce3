/*
 * Registers enabled objects and swaps their UITexture or material texture for the Resources asset
 * "<original name>-<language>". The swap happens when UpdateAllTextures runs, or at Start once the
 * dictionary is ready.
 */
using UnityEngine;
using System.Collections.Generic;

public class LanguageTexture : MonoBehaviour {
	
	static List<LanguageTexture> allTextures;
	
	string textureName;
	
	public static void UpdateAllTextures() {
		if (allTextures == null) return;
		
		foreach(LanguageTexture tex in allTextures) {
			if(tex != null) {
				tex.UpdateTexture();
			}
		}
	}
	
	void OnEnable() {
		if (allTextures == null) allTextures = new List<LanguageTexture>();
		allTextures.Add(this);
	}
	
	void Start() {
		if(LanguageDictionary.isReady) {
			UpdateTexture();
		}
	}
	
	void OnDisable() {
		allTextures.Remove(this);
	}
	
	void UpdateTexture() {
		
		UITexture uiTex = GetComponent<UITexture>();
		if(uiTex != null) {
			if(textureName == null) textureName = uiTex.mainTexture.name;
			// A UITexture takes precedence; the renderer's material is used only when none is
			// attached.
			uiTex.mainTexture = LanguageDictionary.GetTexture(textureName);
			return;
		}
		
		Material mat = GetComponent<Renderer>().material;
		if(mat != null) {
			if(textureName == null) textureName = mat.mainTexture.name;
			mat.mainTexture = LanguageDictionary.GetTexture(textureName);
			return;
		}
	}
}
