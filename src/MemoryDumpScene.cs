/*
 * Loading step that unloads unused assets, optionally turns autorotation back on including
 * portrait, forces a garbage collection and then loads the main scene asynchronously. The progress
 * bar shows the unload progress first and then the scene-load progress.
 */
using UnityEngine;
using System.Collections;

public class MemoryDumpScene : MonoBehaviour 
{
    public bool rotateScreen = true;
    public string mainSceneName;
    public UIProgressBar progress;
    private AsyncOperation unload;

	void Start () {
        StartCoroutine(Cleanup());
	}
	
    IEnumerator Cleanup()
    {
        progress.value = 0;
        // Each yield waits one frame so the bar can redraw before the next heavy step.
        yield return null;

        unload = Resources.UnloadUnusedAssets();
        yield return null;

        if(rotateScreen) 
        { 
            Screen.autorotateToPortrait = true;
            Screen.autorotateToPortraitUpsideDown = true;
            Screen.orientation = ScreenOrientation.AutoRotation;
        }
        
        // The bar follows the unload until it finishes; only then does collection and scene
        // loading begin.
        while(!unload.isDone)
        {
            progress.value = unload.progress;
            yield return null;
        }
        yield return null;

        System.GC.Collect();
        yield return null;
        
        AsyncOperation loadLevel = Application.LoadLevelAsync(mainSceneName);
        while(!loadLevel.isDone) 
        {
            progress.value = loadLevel.progress;
            yield return null;
        }
    }
}
