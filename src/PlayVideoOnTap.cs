/*
 * Plays a full-screen video on tap unless a blocking object is active, forcing landscape for
 * playback and restoring autorotation afterwards. When the streaming assets path contains ':/',
 * the file is first copied to persistent storage and videoName is repointed there.
 */
using UnityEngine;
using System.Collections;

public class PlayVideoOnTap : MonoBehaviour
{
    public string videoName;

    // playback is blocked while any of these objects is active
    // (for example while another object like the camera is animating)
    public GameObject[] blockObjects;
    /// <summary>
    /// This flag stays set for the whole coroutine, so repeated taps cannot start overlapping
    /// playbacks.
    /// </summary>
    private bool isPlaying;

    void OnClick()
    {
        bool block = false;

        foreach (GameObject go in blockObjects)
        {
            if (go.activeSelf) block = true;
        }

        if (block) return;

        if (!isPlaying)
        {
            StartCoroutine(PlayVideoCo());
        }
    }

    IEnumerator PlayVideoCo()
    {
        isPlaying = true;

        yield return null;

        if (videoName != string.Empty)
        {
            // videoName is rewritten in place, so 'intro' becomes 'Videos/intro.m4v' on the first
            // play. It is left alone afterwards because it now contains 'Video'.
            if (!videoName.Contains("Video"))
            {
                videoName = "Videos/" + videoName + ".m4v";
            }

            if (Application.streamingAssetsPath.Contains(":/"))
            {
                yield return StartCoroutine(CopyVideoCo());
            }

            // The portrait autorotation settings are saved, disabled for playback and restored
            // afterwards. The frame yields let the forced landscape orientation apply before the
            // movie and after it.
            bool autoPortrait = Screen.autorotateToPortrait;
            bool autoPortraitUpsideDown = Screen.autorotateToPortraitUpsideDown;

            Screen.autorotateToPortrait = false;
            Screen.autorotateToPortraitUpsideDown = false;

            if (Screen.orientation != ScreenOrientation.LandscapeLeft && Screen.orientation != ScreenOrientation.LandscapeRight)
            {
                Screen.orientation = ScreenOrientation.LandscapeLeft;
            }

            yield return null;

            Handheld.PlayFullScreenMovie(videoName, Color.black, FullScreenMovieControlMode.CancelOnInput);

            yield return null;

            Screen.autorotateToPortrait = autoPortrait;
            Screen.autorotateToPortraitUpsideDown = autoPortraitUpsideDown;
            Screen.orientation = ScreenOrientation.AutoRotation;
        }
        isPlaying = false;
    }


    IEnumerator CopyVideoCo()
    {

        string oldPath = videoName;
        string newPath = System.IO.Path.Combine(Application.persistentDataPath, oldPath);

        // An earlier copy is reused. After a 5-second timeout or a download error, videoName keeps
        // the streaming-assets path.
        if (System.IO.File.Exists(newPath))
        {
            videoName = newPath;
            yield break;
        }

        if (!System.IO.Directory.Exists(Application.persistentDataPath + "/Videos/"))
        {
            System.IO.Directory.CreateDirectory(Application.persistentDataPath + "/Videos/");
        }

        string existPath = System.IO.Path.Combine(Application.streamingAssetsPath, oldPath);

        // WWW reads the source because the path passed the ':/' check and may be a URL rather than
        // a plain file.
        WWW www = new WWW(existPath);
        float startTime = Time.realtimeSinceStartup;

        while (!www.isDone)
        {
            if (Time.realtimeSinceStartup - startTime > 5)
            {
                Debug.Log("timed out");
                www.Dispose();
                yield break;
            }
            yield return null;
        }

        if (string.IsNullOrEmpty(www.error))
        {
            videoName = newPath;
            System.IO.File.WriteAllBytes(newPath, www.bytes);
        }
        www.Dispose();
    }
}
