/*
 * Unlocks languages by storing the PlayerPrefs flag "isAuthorizedDevice". The flag is set when a
 * typed code matches a line of the text asset loaded in Awake, or when IAPHandler reports a
 * successful purchase or restore of the expected product. In either case the object then destroys
 * itself. IsLanguageUnlocked lets other code read the flag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AuthCheck : MonoBehaviour 
{
	public GameObject inputBlock;
	public UIInput codeEntry;

	public GameObject keyHelp;
	public GameObject keyEntry;
	
	private HashSet<string> internationalKeys;
	public TextAsset internationalKeysSource;
	
	public static bool IsLanguageUnlocked()
	{
		return PlayerPrefs.GetInt ("isAuthorizedDevice", 0) == 1;
	}
	
	void Awake()
	{
		internationalKeys = new HashSet<string>();
		
		if(internationalKeysSource != null)
		{
			// The text is split on "\n" only, and each line is stored exactly as written.
			string[] keys = internationalKeysSource.text.Split(new string[]{"\n"}, System.StringSplitOptions.RemoveEmptyEntries);
			foreach(string key in keys)
				internationalKeys.Add(key);
		}
	}
	
	public void OnCodeSubmit()
	{
		StartCoroutine(CheckCode());
	}
	
	IEnumerator CheckCode()
	{
		inputBlock.SetActive(true);
		
		// Waiting one frame lets the blocking overlay appear before the label changes.
		yield return null;
		codeEntry.label.text = "Checking";
		string code = codeEntry.text;
		// Normalises the code before the lookup, for example " ab|c1 " becomes "ABC1".
		code = code.ToUpper().Replace("|", string.Empty).Trim();
		yield return null;
		
		Debug.Log("Code: " + code + " is valid (" + internationalKeys.Contains(code) + ") our of " + internationalKeys.Count + " keys.");
		
		if(internationalKeys.Contains(code))
		{
			PlayerPrefs.SetInt("isAuthorizedDevice", 1);
			PlayerPrefs.Save();
			codeEntry.label.text = "Accepted!";
			
			//give time for animation
			yield return new WaitForSeconds(0.25f);
			
			// yield break skips re-enabling input, because the object is being removed.
			Destroy(this.gameObject);
			yield break;
			
			
		}
		else
		{
			codeEntry.label.text = "Invalid";
		}
		
		// Turning the blocker off lets the user edit the code and submit it again.
		inputBlock.SetActive(false);
	}
	
	void OnEnable()
	{
		bool notChecked = PlayerPrefs.GetInt("isAuthorizedDevice") != 0;
		if (notChecked == true)
		{
			Destroy(this.gameObject);
		}

		keyEntry.SetActive(true);
		keyHelp.SetActive(false);
	}
	
	public void PurchaseKey()
	{
		// The handler is subscribed before the call so that it receives the result.
		IAPHandler.OnPurchaseFinished += HandleOnPurchaseFinished;
		IAPHandler.MakePurchase("com.telranix.dinosaurbook.languageunlock");
	}
	
	public void RestoreKey()
	{
		IAPHandler.OnRestoreFinished += HandleOnPurchaseFinished;
		IAPHandler.RestorePurchase("com.telranix.dinosaurbook.languageunlock");
	}
	
	void HandleOnPurchaseFinished(bool wasSuccessful, string productID)
	{
		Debug.Log(wasSuccessful + " : " + productID);
		// The handler unsubscribes from both events, so either flow ends after one result.
		IAPHandler.OnPurchaseFinished -= HandleOnPurchaseFinished;
		IAPHandler.OnRestoreFinished -= HandleOnPurchaseFinished;
		if(wasSuccessful && productID == "com.telranix.dinosaurbook.languageunlock")
		{
			PlayerPrefs.SetInt("isAuthorizedDevice", 1);
			PlayerPrefs.Save();
			Destroy(this.gameObject);
		}
	}
	
	private enum CodeCheck
	{
		Good = 0,
		TooShort = 1,
		TooLong = 2,
		FailedCheck = 3,
	}
}
