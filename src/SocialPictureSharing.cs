/*
 * Captures a watermarked screenshot without the UI, loads it back as a preview texture and slides
 * this panel into view. ClosePrompt slides the panel away, and SaveLocal copies the file to the
 * Android gallery. The screenshot counter persists in PlayerPrefs so file names keep increasing
 * across sessions. LateUpdate turns and resizes the preview to match the orientation the
 * screenshot was taken in.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class SocialPictureSharing : MonoBehaviour {

    public static SocialPictureSharing instance;
    public string screenShotPrefix = "Screenshot";
    public string facebookFlavorText = "TAKEN WITH GENERICPOPARTITLE3D";

    /// <summary>
    /// Persisted counter used in the file name; it is incremented before each capture.
    /// </summary>
    private int ssIndex;
    private string fileName, filePath;
    public GameObject screenshotPreviewObject;
    public Renderer screenshotPreviewObjectRend;
    public GameObject saveSuccessful;
    public GameObject savePending;
    public GameObject saveFailed;
    public GameObject imageProcessing;
    public AudioClip shutterSound;

    public Texture watermark;

    void Awake() {
		
        startHorz = (Screen.width > Screen.height); 
        instance = this;
        ssIndex = PlayerPrefs.GetInt("ssIndex", 0);
    }

    public void CaptureScreenshotShowPrompt()
    {
        StartCoroutine(ProcessScreenshot());
    }

    public void SaveLocal()
    {
        // The gallery copy is attempted only when the captured file exists, and the success or
        // failure object is shown to match.
        bool saved = File.Exists(filePath);
        if (saved) EtceteraAndroid.saveImageToGallery(filePath, "Dorvivia");
        saveSuccessful.SetActive(saved);
        saveFailed.SetActive(!saved);
    }

    public void ClosePrompt()
    {
        savePending.SetActive(false);
        saveSuccessful.SetActive(false);
        saveFailed.SetActive(false);

        iTween.Stop(gameObject);
        iTween.MoveTo(gameObject, iTween.Hash(
         "position", transform.localPosition.WithY(1200),
         "time", 1,
         "islocal", true));
    }

    IEnumerator ProcessScreenshot() 
    { 
        imageProcessing.SetActive(true);
        // The previous preview texture is destroyed and unused assets are unloaded before
        // capturing, to free memory for the new image.
        Texture currTex = screenshotPreviewObjectRend.material.mainTexture;
        if (currTex != null)
        {
            Destroy(currTex);
        }
        yield return null;
        yield return Resources.UnloadUnusedAssets();
        System.GC.Collect();


        NGUITools.PlaySound(shutterSound);
        ssIndex++;
        PlayerPrefs.SetInt("ssIndex", ssIndex);
        PlayerPrefs.Save();

        yield return null;
        // The index is padded to three digits, so 7 gives '...007.png' and 1234 gives
        // '...1234.png'.
        fileName = string.Format("{0}{1:000}.png", "DorviviaScreenshot", ssIndex);

        filePath = Application.persistentDataPath + "/" + fileName;
        Camera uiCam = UICamera.mainCamera;
        // The UI camera is off for the captured frame and re-enabled right after the capture call,
        // which keeps the UI out of the image.
        uiCam.enabled = false;

        Rect drawPosition = new Rect(Screen.width - 120, Screen.height - 80, 100, 60);
        yield return new WaitForEndOfFrame();

        // Drawn at the end of the frame so the watermark lands on top of the rendered scene, in a
        // 100 by 60 rect offset 120 and 80 pixels in from the screen's width and height.
        Graphics.DrawTexture(drawPosition, watermark);

        // Recording the orientation here lets LateUpdate tell whether the screen has rotated
        // since.
        startHorz = (Screen.width > Screen.height);

        Application.CaptureScreenshot(fileName);

        uiCam.enabled = true;

        Debug.Log("Capture");
        // The file is written later than the capture call, so the loop waits for it before
        // loading.
        while(!File.Exists(filePath)) 
        {
            yield return null;
        }
        Debug.Log("Loading");

        //Half resolution looks good and keeps memory in check
        Texture2D tex2D = new Texture2D(Screen.width / 2, Screen.height / 2);
        WWW www = new WWW("file://" + filePath);
        while (!www.isDone)
        { 
            yield return null;
        }
        www.LoadImageIntoTexture(tex2D);
        www.Dispose();

        screenshotPreviewObjectRend.material.mainTexture = tex2D;


        System.GC.Collect();
        Debug.Log("Finish Screen Capture");


        iTween.Stop(gameObject);
        iTween.MoveTo(gameObject, iTween.Hash(
         "position", transform.localPosition.WithY(0),
         "time", 1,
         "islocal", true));
        imageProcessing.SetActive(false);
    }

    bool startHorz;

    // Update is called once per frame
    void LateUpdate()
    {
        // When the current orientation differs from the capture orientation, the preview is turned
        // and its size swapped. Captured at 1920x1080 and viewed at 1080x1920, the width becomes
        // 0.075*1920/1080 ≈ 0.133 and the height 0.075*1080/1920 ≈ 0.042.
        if (startHorz)
        {
            if (Screen.width < Screen.height)
            {
                screenshotPreviewObject.transform.localRotation = Quaternion.Euler(0, -90, 90);
                screenshotPreviewObject.GetComponent<ResizeByScreen>().percentWidth = (0.075f * Screen.height) / Screen.width;
                screenshotPreviewObject.GetComponent<ResizeByScreen>().percentHeight = (0.075f * Screen.width) / Screen.height;
            }
            else
            {
                screenshotPreviewObject.transform.localRotation = Quaternion.Euler(90, 180, 0);
                screenshotPreviewObject.GetComponent<ResizeByScreen>().percentWidth = (0.075f);
                screenshotPreviewObject.GetComponent<ResizeByScreen>().percentHeight = (0.075f);
            }
        }
        else
        {
            if (Screen.width < Screen.height)
            {
                screenshotPreviewObject.transform.localRotation = Quaternion.Euler(90, 180, 0);
                screenshotPreviewObject.GetComponent<ResizeByScreen>().percentWidth = (0.075f);
                screenshotPreviewObject.GetComponent<ResizeByScreen>().percentHeight = (0.075f);
            }
            else
            {
                screenshotPreviewObject.transform.localRotation = Quaternion.Euler(0, -90, 90);
                screenshotPreviewObject.GetComponent<ResizeByScreen>().percentWidth = (0.075f * Screen.height) / Screen.width;
                screenshotPreviewObject.GetComponent<ResizeByScreen>().percentHeight = (0.075f * Screen.width) / Screen.height;
            }
        }

    }
}
