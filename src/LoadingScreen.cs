using UnityEngine;
using System.Collections;
using System.IO;

public class LoadingScreen : MonoBehaviour {
	
	public static bool waitForSelection = false;
	
	public GameObject loadingBar;
	public GameObject languageSelection;
	public GameObject languageOption;
	
	public UILabel progressLabel;
	public UISlider progressBar;
	
	void Start() {
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
		StartCoroutine(GetLanguage());
		
		Screen.autorotateToPortrait = true;
		Screen.autorotateToPortraitUpsideDown = true;
	}
	
	IEnumerator GetLanguage() {
		while(!LanguageDictionary.isReady) {
			progressLabel.text = LanguageDictionary.progressText;
			progressBar.value = LanguageDictionary.progress;
			yield return null;
		}
		
		progressBar.gameObject.SetActive(false);
		
		yield return null;
		
		string language = PlayerPrefs.GetString("lang", string.Empty);
		
		if(!AuthCheck.IsLanguageUnlocked()) {
			language = "English";
		}
		
		// if language is already set, load the next level.
		if (language != string.Empty && !waitForSelection) {
			LanguageDictionary.currentLanguage = language;
			LanguageText.RefreshAllText();
			yield return null;
			Application.LoadLevel("Landing");
		} else {
			waitForSelection = false;
			loadingBar.SetActive(false);
			languageSelection.SetActive(true);
			languageOption.SetActive(true);
			
			for (int i = 0; i < LanguageDictionary.allLanguages.Length; i++) {
				string lang = LanguageDictionary.allLanguages[i];
				GameObject newOption = GameObject.Find("lang_" + lang);
				if (newOption == null) 
				{
					newOption = Instantiate(languageOption) as GameObject;
					newOption.transform.parent = languageOption.transform.parent;
					newOption.transform.localScale = Vector3.one;
					newOption.transform.localPosition = Vector3.up * i * -80f;
					newOption.name = "lang_" + lang;
					newOption.GetComponentInChildren<UILabel>().text = LanguageDictionary.GetText("Language", lang);
					newOption.transform.Find("Check").gameObject.SetActive(LanguageDictionary.currentLanguage == lang);
					StartCoroutine(LoadFlagImage(lang, newOption.transform.Find("Flag").renderer));
				}
			}

			PlayerPrefs.SetString("lang", LanguageDictionary.currentLanguage);
			
			languageOption.SetActive(false);
			FingerGestures.OnTap += HandleOnTap;
		}
	}
	
	IEnumerator LoadFlagImage(string language, Renderer rend) {	
		
		string localPath = Application.persistentDataPath + "/flags/" + language + ".png";
		string remotePath = "https://translations.example/flags/" + language + ".png";
		
		Texture2D flagImage = GetLocalImage(language);
		if(flagImage != null) {
			rend.material.mainTexture = flagImage;
			ResizeFlagTexture(rend);
			Debug.Log("resources: " + language);
			yield break;
		}
		
		WWW localWWW = new WWW("file://" + localPath);
		while(!localWWW.isDone) {
			yield return null;
		}
		
		if(localWWW.error == null) {
			rend.material.mainTexture = localWWW.texture;
			ResizeFlagTexture(rend);
			Debug.Log("local: " + language);
			localWWW.Dispose();
			yield break;
		}
		
		localWWW.Dispose();
		WWW www = new WWW(remotePath);
		
		rend.enabled = false;
		
		while(!www.isDone) {
			yield return null;
		}
		
		if(www.error == null) {
			if(!Directory.Exists(Application.persistentDataPath + "/flags/")) {
				Directory.CreateDirectory(Application.persistentDataPath + "/flags/");
			}
			File.WriteAllBytes(localPath, www.bytes);
			
			SetNoBackup(localPath);
			
			rend.material.mainTexture = www.texture;
			ResizeFlagTexture(rend);
			
			Debug.Log("remote: " + language);
			www.Dispose();
			yield break;
		}
		www.Dispose();
	}
	
	Texture2D GetLocalImage(string language) {
		return Resources.Load<Texture2D>("flag_" + language);
	}
	
	#if UNITY_IPHONE
	[System.Runtime.InteropServices.DllImport("__Internal")]
	static extern private void pathSetNoBackupFlag(string path);
	#endif
	
	void SetNoBackup(string path) {
		#if UNITY_IPHONE
		pathSetNoBackupFlag(path);
		#endif
	}
	
	void ResizeFlagTexture(Renderer rend) {
		float y = rend.transform.localScale.x;
		
		if(rend.material.mainTexture.width > rend.material.mainTexture.height) {
			rend.transform.localScale = new Vector3( y, y * rend.material.mainTexture.height / rend.material.mainTexture.width );
		} else {
			rend.transform.localScale = new Vector3( y * rend.material.mainTexture.width / rend.material.mainTexture.height, y );
		}
		
		rend.enabled = true;
	}
	
	private void HandleOnTap( Vector2 fingerPos ) {
        RaycastHit hit;
        if (Physics.Raycast(UICamera.mainCamera.ScreenPointToRay(Input.mousePosition), out hit)) {
            string goName = hit.collider.name;

            if (goName == "OK") {
                languageSelection.SetActive(false);
                loadingBar.SetActive(true);
                FingerGestures.OnTap -= HandleOnTap;
                Application.LoadLevelAsync("Landing");
				
			} else if (goName.Substring(0, 4) == "lang") {
				string newLang = goName.Substring(5);
                PlayerPrefs.SetString("lang", LanguageDictionary.currentLanguage = newLang);
				PlayerPrefs.Save();
				for(int i = 0; i < languageOption.transform.parent.childCount; i++) {
					languageOption.transform.parent.GetChild(i).Find("Check").gameObject.SetActive(false);
				}
				hit.collider.transform.Find("Check").gameObject.SetActive(true);
            }
        }
    }
}
