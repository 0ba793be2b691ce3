/*
 * Shows loading progress until the language dictionary is ready, then either applies the saved
 * language and loads Landing, or builds a language picker. Picker taps arrive through
 * FingerGestures.OnTap; they set the current language, refresh all text and persist the choice
 * under 'lang'. NextScene unhooks the handler and loads Landing asynchronously.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PreloaderScene : MonoBehaviour
{ 
    public GameObject loadingBar;
    public GameObject languageSelection;
    public GameObject languageOption;
    public UILabel progressLabel;
    public UISlider progressBar;

    List<GameObject> languageButtons;
    public bool debug_DeletePlayerPrefs;
    /// <summary>
    /// Static so another scene can set it to force the picker on the next load. It is cleared as
    /// soon as the picker is shown, making it a one-shot request.
    /// </summary>
    public static bool waitForSelection = false;

    // Use this for initialization
    void Start()
    {
        Debug.Log(Application.persistentDataPath);
        StartCoroutine(GetLanguage());
    }

    IEnumerator GetLanguage()
    {
        while (!LanguageDictionary.isReady)
        {
            progressLabel.text = LanguageDictionary.progressText;
            progressBar.value = LanguageDictionary.progress;
            yield return null;
        }

        progressBar.gameObject.SetActive(false);
        yield return null;

        //////if this language already selected, just skip the language selection 
        string language = PlayerPrefs.GetString("lang", string.Empty);
        // When AuthCheck reports languages locked, the saved choice becomes English, so the picker
        // is skipped unless waitForSelection is set.
        if (!AuthCheck.IsLanguageUnlocked())
        {
            language = "English";
        }
        if (language != string.Empty && !waitForSelection)
        {
            LanguageDictionary.currentLanguage = language;
            LanguageText.RefreshAllText();
            yield return null;
            Application.LoadLevel("Landing");
            yield break;
        }
        waitForSelection = false;

        loadingBar.SetActive(false);
        languageSelection.SetActive(true);
        languageOption.SetActive(true);
        languageButtons = new List<GameObject>();

        //////otherwise, create these options
        int buttonPosCounter = 0;
        for (int x = 0; x < LanguageDictionary.allLanguages.Length; x++)
        {
            string lang = LanguageDictionary.allLanguages[x];

            // Only English and German get buttons. Existing 'lang_' objects are reused, while new
            // ones are cloned from the template and stacked 80 units apart, so the second new
            // button sits at y = -80.
            if (lang != "English" && lang != "German") continue;

            GameObject newOption = GameObject.Find("lang_" + lang);
            if (newOption == null)
            {

                newOption = Instantiate(languageOption) as GameObject;

                //attach it to the right parent and move it into position
                newOption.transform.parent = languageOption.transform.parent;
                newOption.transform.localScale = Vector3.one;
                newOption.transform.localPosition = Vector3.up * buttonPosCounter * -80f;

                newOption.name = "lang_" + lang;
                // The button label is the 'Language' entry in that language, and its check mark
                // shows only for the current language.
                newOption.GetComponentInChildren<UILabel>().text = LanguageDictionary.GetText("Language", lang);
                newOption.transform.Find("Check").gameObject.SetActive(LanguageDictionary.currentLanguage == lang);


                //load and set the image
                StartCoroutine(LoadFlagImage(lang, newOption.transform.Find("Flag").renderer));
                buttonPosCounter++;
            }
            languageButtons.Add(newOption);
        }
        languageOption.SetActive(false);
        FingerGestures.OnTap += HandleOnTap;
    }

    ////sets a local image
    IEnumerator LoadFlagImage(string language, Renderer rend)
    {
        // Loads 'flag_<language>' from Resources synchronously, then enables the renderer.
        rend.material.mainTexture = Resources.Load("flag_" + language) as Texture;
        ResizeFlagTexture(rend);
        yield return null;
    }

    Texture2D GetLocalImage(string language)
    {
        return Resources.Load<Texture2D>("flag_" + language);
    }

    void SetNoBackup(string path)
    {
    }

    void ResizeFlagTexture(Renderer rend)
    {
        rend.enabled = true;
    }

    void HandleOnTap(Vector2 fingerPos) {

        RaycastHit hit;

        // The ray is cast from the mouse position, not from fingerPos.
        if (UnityEngine.Physics.Raycast(UICamera.mainCamera.ScreenPointToRay(Input.mousePosition), out hit)) {
            string hitTransformName = hit.collider.name;

            if (!hitTransformName.Contains("lang")) {
                return;
            }
            // A name containing 'lang' has at least four characters, so Substring(0, 4) is in
            // range. Substring(5) then drops the 'lang_' prefix, turning 'lang_German' into
            // 'German'.
            if (hitTransformName.Substring(0, 4) == "lang") {
                foreach (GameObject g in languageButtons)
                {
                    g.transform.Find("Check").gameObject.SetActive(false);
                }
                LanguageDictionary.currentLanguage = hitTransformName.Substring(5);
                LanguageText.RefreshAllText();

                PlayerPrefs.SetString("lang", LanguageDictionary.currentLanguage);
                PlayerPrefs.Save();
                //check
                hit.collider.transform.Find("Check").gameObject.SetActive(true);
            }
        }
    }

    public void NextScene()
    {
        languageSelection.SetActive(false);
        loadingBar.SetActive(true);
        // Unhooking the static event stops taps from reaching this object once the scene changes.
        FingerGestures.OnTap -= HandleOnTap;
        Application.LoadLevelAsync("Landing");
    }
}
