// Stand-in for the EtceteraAndroid plug-in: saving to the gallery copies the file into a gallery
// folder in persistent storage; the in-app web view logs the URL.
using System.IO;
using UnityEngine;

public static class EtceteraAndroid
{
	public static bool saveImageToGallery(string pathToPhoto, string title)
	{
		string gallery = Path.Combine(Application.persistentDataPath, "gallery");
		Directory.CreateDirectory(gallery);
		File.Copy(pathToPhoto, Path.Combine(gallery, title + Path.GetExtension(pathToPhoto)), true);
		Debug.Log("Saved to gallery: " + title);
		return true;
	}

	public static void showCustomWebView(string url, bool disableTitle, bool disableBackButton)
	{
		Debug.Log("Web view: " + url);
	}
}
