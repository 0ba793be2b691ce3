using UnityEngine;

public class LoadNextScene : MonoBehaviour {

	public string nextSceneName;
	// Use this for initialization
	void Awake () {
		Application.LoadLevel (nextSceneName);
	}

}
