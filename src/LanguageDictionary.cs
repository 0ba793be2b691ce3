/*
 * Builds a static per-language table of key-to-text pairs from a pipe-separated text asset and
 * tracks the active language. It also keeps language-specific textures in step with that language.
 * One persistent instance runs GetFiles, which parses the table, then writes each variant
 * texture's PNG, plus any per-language replacement found in Resources, into persistent storage.
 * GetFiles sets isReady last; the currentLanguage setter ignores assignments until the table is
 * parsed, so the device language that GetFiles sets right after parsing is applied. Each
 * frame, Update reloads the shared texture objects from those files whenever the language differs
 * from the one last applied.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System;

public class LanguageDictionary : MonoBehaviour {
	
	/// <summary>
	/// LoadAlternateLanguageVO is true only when currentLanguage exactly matches a name in this
	/// list.
	/// </summary>
	private static List<string> AlternateVOLanguages = new List<string>() { "Chinese" };
	
	public static bool LoadAlternateLanguageVO {
		get { return AlternateVOLanguages.Contains(currentLanguage); }
	}
	
	
	// Singleton implementation
	
	public static bool isReady;
	
	
	// Dictionary implementation
	
	static Dictionary<string, Dictionary<string, string>> translations;
	/// <summary>
	/// Backing value for currentLanguage; it stays "English" until an accepted assignment replaces
	/// it.
	/// </summary>
	static string cLang = "English";
	
	public static string currentLanguage {
		get {
			return cLang;
		}
		// Assignments are dropped until the table is parsed. A name missing from the table header
		// falls back to the first header language: with header "Key|English|Italian", setting
		// "French" gives "English".
		set {
			if (supportedLanguages == null) {
				Debug.Log("cant set language, not ready.");
				return;
			}
			
			if(!supportedLanguages.Contains(value)) {
				Debug.Log("Default Language '" + value + "' not supported. Set to '" + supportedLanguages[0] + "'.");
				cLang = supportedLanguages[0];
				return;
			}
			cLang = value;
		}
	}
	
	static List<string> supportedLanguages;
	
	/// <summary>
	/// Loading state polled by the loading screen; progress runs from 0 to 1.
	/// </summary>
	public static float progress = 0f;
	public static string progressText = string.Empty;
	
	public List<Texture2D> variantTextures;
	/// <summary>
	/// Holds the same list object as variantTextures, so LoadImage in Update changes the very
	/// textures the scene already uses.
	/// </summary>
	static List<Texture2D> replaceableTextures;
	
	/// <summary>
	/// Language whose pixels are currently loaded into the replaceable textures; comparing it with
	/// currentLanguage makes the reload run once per change.
	/// </summary>
	private string textureLanguage = "English";
	
	/// <summary>
	/// The first instance survives scene loads and runs the loader; a copy started after loading
	/// has finished destroys itself.
	/// </summary>
	void Start() {
		if (isReady) {
			Destroy(gameObject);
		} else {
			DontDestroyOnLoad(gameObject);
			StartCoroutine(GetFiles());
		}
	}
		
	public static string localTextCache {
		get {
			return Application.persistentDataPath + "/Languages.txt";
		}
	}
	
	public TextAsset defaultText;
	
	/// <summary>
	/// Returns a copy, or an empty array before the table is parsed.
	/// </summary>
	public static string[] allLanguages {
		get {
			if (supportedLanguages != null) {
				return supportedLanguages.ToArray();
			} else {
				return new string[0];
			}
		}
	}
	
	public static void UpdateLanguage(string _language) {
		currentLanguage = _language;
		LanguageText.RefreshAllText();
	}
	
	/// <summary>
	/// Appends "-" and the language to the name, so "logo" in Italian loads "logo-Italian"; the
	/// result is null when no such Texture2D asset exists.
	/// </summary>
	public static Texture2D GetTexture(string texName) {
		return Resources.Load(texName + "-" + currentLanguage) as Texture2D;
	}
	
	// helper for use with keyboard number shortcuts for changing language
	void Update() {
		if (Input.GetKeyDown(KeyCode.Alpha1)) {
			currentLanguage = "English";
			LanguageText.RefreshAllText();
		} else if (Input.GetKeyDown(KeyCode.Alpha2)) {
			currentLanguage = "Italian";
			LanguageText.RefreshAllText();
		}
		else if (Input.GetKeyDown(KeyCode.Alpha3)) {
			currentLanguage = "Russian";
			LanguageText.RefreshAllText();
		}
		else if (Input.GetKeyDown(KeyCode.Alpha4)) {
			currentLanguage = "Spanish";
			LanguageText.RefreshAllText();
		}
		else if (Input.GetKeyDown(KeyCode.Alpha5)) {
			currentLanguage = "Greek";
			LanguageText.RefreshAllText();
		}
		else if (Input.GetKeyDown(KeyCode.Alpha6)) {
			currentLanguage = "Chinese";
			LanguageText.RefreshAllText();
		}
		else if (Input.GetKeyDown(KeyCode.Alpha7)) {
			currentLanguage = "German";
			LanguageText.RefreshAllText();
		}
		
		// Each texture first tries images/<language>/<name>.png, then images/original/<name>.png,
		// and is left unchanged if neither exists. English never gets its own folder, so it always
		// uses the originals.
		if(isReady && textureLanguage != currentLanguage) {
			Debug.Log("setting texLanguage to: " + currentLanguage);
			textureLanguage = currentLanguage;
			
			foreach(Texture2D tex in replaceableTextures) {
				string filePath = Application.persistentDataPath + "/images/" + currentLanguage + "/" + tex.name + ".png";
				if(!File.Exists(filePath)) {
					Debug.Log("couldn't find " + tex.name + " : " + filePath);
					filePath = Application.persistentDataPath + "/images/original/" + tex.name + ".png";
				}
				if(!File.Exists(filePath)) {
					Debug.Log("no default/translated for : " + tex.name);
					continue;
				}
				tex.LoadImage(File.ReadAllBytes(filePath));
				tex.Apply();
			}
			Debug.Log(currentLanguage);
		}
	}
	
	IEnumerator GetFiles() {
		translations = new Dictionary<string, Dictionary<string, string>>();
		supportedLanguages = new List<string>();
		
		LanguageText.OnTextRefreshed += () => {
			Debug.Log("Text Refreshed");
		};
		
		progressText = "Fetching Dictionary";
		PopulateDictionary(defaultText.text);
	
		currentLanguage = Application.systemLanguage.ToString();
		LanguageText.RefreshAllText();
		
		replaceableTextures = variantTextures;
		
		string path = string.Empty;

		progressText = "Checking Data";
		
		for(int x = 0; x < replaceableTextures.Count; x++) {
			Texture2D tex = replaceableTextures[x];
			
			// default png
			path = Application.persistentDataPath + "/images/original/";
			if(!Directory.Exists(path)) {
				Directory.CreateDirectory(path);
			}
			// Stores the current pixels of the inspector texture as the fallback copy that Update
			// reads from images/original.
			File.WriteAllBytes(path + tex.name + ".png", tex.EncodeToPNG());
			
			int lCount = 0;
			// English is skipped because the originals written above already serve it.
			foreach(string language in supportedLanguages) {
				lCount++;
				if(language == "English") {
					continue;
				}
				
				path = Application.persistentDataPath + "/images/" + language + "/";
				
				Texture2D resourcesTex = Resources.Load("LanguageTextures/" + language + "/" + tex.name) as Texture2D;
				if(resourcesTex != null) {
					if(!Directory.Exists(path)) {
						Directory.CreateDirectory(path);
					}
					File.WriteAllBytes(path + tex.name + ".png", resourcesTex.EncodeToPNG());

					// lCount counts positions in the language list, English included, and restarts
					// for every texture. With four languages, Italian in second place sets
					// progress to 0.5.
					progress = lCount / (float)supportedLanguages.Count;
				}
			}
		}
		
		// Everything above runs within a single frame; this is the only yield before the texture
		// refresh and isReady.
		yield return null;
		
		// Runs before isReady is set, which is why LanguageTexture.Start skips its own update for
		// objects present at this point.
		LanguageTexture.UpdateAllTextures();
		
		progressText = "Done Downloading";
		progress = 1f;
		
		isReady = true;
	}

	/// <summary>
	/// The header row, for example "Key|English|Italian", ignores its first cell and creates one
	/// language per remaining cell; a repeated language name makes Add throw. Every later row has
	/// the form key|text|text.
	/// </summary>
	static void PopulateDictionary(string text) {
		StringReader reader = new StringReader(text);
		
		//first, read the supported languages
		string firstLine = reader.ReadLine ();
		string[] splitLine = firstLine.Split("|"[0]);
		
		for (int i = 1; i < splitLine.Length; i++) {
			translations.Add(splitLine[i], new Dictionary<string, string>());
			supportedLanguages.Add(splitLine[i]);
		}
		
		while ((firstLine = reader.ReadLine()) != null) {
			string[] lineSplit = firstLine.Split('|');
			
			string key = lineSplit[0];
			
			//empty line? skip.
			if (key.Length == 0) {
				continue;
			}
			
			// A row with a wrong cell count only logs a warning. Only the columns present in both
			// the header and the row are stored, so a missing translation stays absent.
			if (lineSplit.Length != splitLine.Length) {
				Debug.LogWarning("Key '" + key + "' does not contain correct number of translations.");
			}
			
			for (int j = 1; j < Mathf.Min(splitLine.Length, lineSplit.Length); j++) {
				
				//if language has already been added, then add key,translation
				if (translations.ContainsKey(splitLine[j])) {
					// When a key repeats with different text, the later row overwrites the earlier
					// one.
					if (translations[splitLine[j]].ContainsKey(key)) {
						if (translations[splitLine[j]][key] != lineSplit[j]) {
							Debug.LogWarning("Key '" + key + "' has multiple definitions.");
							translations[splitLine[j]][key] = lineSplit[j];
						}
					} else {
						translations[splitLine[j]].Add(key, lineSplit[j]);
					}
				}
			}
		}
	}
	
	public static string GetText(string key) {
		return GetText(key, currentLanguage);
	}
	
	/// <summary>
	/// Returns null if nothing is loaded yet, if the language is unknown, or if the key is missing
	/// for that language.
	/// </summary>
	public static string GetText(string key, string language) {
		if (translations == null) {
			return null;
		}
		
		if (!translations.ContainsKey(language)) {
			Debug.Log("Language '" + language + "' does not exist.");
			return null;
		}
		
		if (!translations[language].ContainsKey(key)) {
			Debug.Log("Couldn't find '" + key + "' in language '" + language + "'");
			return null;
		}
		
		return translations[language][key];
	}
}
