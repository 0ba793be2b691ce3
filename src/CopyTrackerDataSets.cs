/*
 * Copies each named tracker data set's .dat and .xml files from the QCAR folder under streaming
 * assets into a QCAR folder under the persistent data path, one download at a time, in a coroutine
 * started by Awake. The static trackersInitialized flag lets a later instance skip the copy and
 * report copyFinished at once.
 */
using UnityEngine;
using System.IO;
using System.Collections;

public class CopyTrackerDataSets : MonoBehaviour {
	// pack files to copy in inspector
	public string[] trackerSetNames;

	public static bool trackersInitialized = false;

	// can tell when copying is finished
	public bool copyFinished { get; set; }

	void Awake() {
		copyFinished = trackersInitialized;
		if(!trackersInitialized) {
			StartCoroutine("CopyTrackerSets");
		}
	}

	IEnumerator CopyTrackerSets () {
		Debug.Log("Copying data sets");
		
		for(int i = 0; i < trackerSetNames.Length; i += 1) {
			string uri = Application.streamingAssetsPath + "/QCAR/" + trackerSetNames[i];
			
			WWW www = new WWW(uri + ".dat");
			
			while(!www.isDone) {
				yield return null;
			}
			
			if(!string.IsNullOrEmpty(www.error)) {
				Debug.Log("Couldn't retrieve " + trackerSetNames[i] + ".dat\n" + www.error);
				// An error ends the whole coroutine: later sets are not copied and both flags stay
				// false.
				yield break;
			}
			
			if(!Directory.Exists(Application.persistentDataPath + "/QCAR/")) {
				Directory.CreateDirectory(Application.persistentDataPath + "/QCAR/");
			}
			
			File.WriteAllBytes(Application.persistentDataPath + "/QCAR/" + trackerSetNames[i] + ".dat",
							   www.bytes);
			
			
			www = new WWW(uri + ".xml");
			
			while(!www.isDone) {
				yield return null;
			}
			
			if(!string.IsNullOrEmpty(www.error)) {
				Debug.Log("Couldn't retrieve " + trackerSetNames[i] + ".xml\n" + www.error);
				yield break;
			}

			File.WriteAllBytes(Application.persistentDataPath + "/QCAR/" + trackerSetNames[i] + ".xml",
							   www.bytes);

			Debug.Log("Finished loading dataset: " + trackerSetNames[i]);
		}
		
		trackersInitialized = true;

		// copyFinished becomes true one frame after trackersInitialized.
		yield return null;

		// we're done
		copyFinished = true;
	}
}
