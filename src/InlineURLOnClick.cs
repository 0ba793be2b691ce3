/*
 * On click, opens url in a custom web view through EtceteraAndroid.
 */
using UnityEngine;

public class InlineURLOnClick : MonoBehaviour {
	public string url = "http://www.toyshop.example";
	
	void OnClick () {
		EtceteraAndroid.showCustomWebView( url, false, false );
	}
}
