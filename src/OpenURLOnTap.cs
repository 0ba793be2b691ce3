/*
 * Logs the configured URL and opens it when this object receives OnClick.
 */
using UnityEngine;

public class OpenURLOnTap : MonoBehaviour {
	public string url;

	void OnClick()
	{
		Debug.Log ("Link: " + url);
		Application.OpenURL (url);
	}
}
