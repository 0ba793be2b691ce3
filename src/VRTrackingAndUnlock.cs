/*
 * Gates VR mode behind either a scan or a purchase. OnEnable reads both flags and shows the
 * tutorial when either is set, and the unlock prompts otherwise. Update unlocks by scan the first
 * time VRTracking reports tracking. Purchase and restore callbacks show the acquired menu on
 * success.
 */
using UnityEngine;

public class VRTrackingAndUnlock : MonoBehaviour {

	public static bool unlockedByScanning = false; 
	public static bool unlockedByPurchase;
	public GameObject promptUnlockMenus;
	public GameObject tutorialMenu;
	public GameObject unlockAcquiredMenu;
	public GameObject[] destroyIfUnlocked;
	GameObject bgCam;
	
	void OnEnable() 
	{
		// Any stored value other than the string "false" counts as unlocked, and a missing key
		// defaults to "false".
		unlockedByScanning = PlayerPrefs.GetString("unlockedByScanning", "false") == "false" ? false : true; 
		unlockedByPurchase = IAPHandler.IsProductUnlocked("com.telranix.bugsbook.vrmode");
		
		tutorialMenu.SetActive(unlockedByScanning || unlockedByPurchase);
		promptUnlockMenus.SetActive(!tutorialMenu.activeSelf);
		unlockAcquiredMenu.SetActive(false);

		if(unlockedByPurchase || unlockedByScanning)
		{
			foreach(GameObject _go in destroyIfUnlocked)
			{
				// Each object is destroyed after a one-second delay, not at once.
				Destroy(_go, 1);
			}
		}
	}
	void Update()
	{
		// Looked up by name on every frame until it is found.
		if(bgCam == null)
		{
			bgCam = GameObject.Find("TextureBufferCamera");
		}
		
		if(bgCam != null && bgCam.camera.clearFlags != CameraClearFlags.Depth)
		{
			// Applied only while the clear flags differ, so once they are set this block is
			// skipped.
			bgCam.camera.clearFlags = CameraClearFlags.Depth;
			bgCam.transform.position = Vector3.up * 100;
		}
		
		// Runs once: UnlockViaScan sets unlockedByScanning, which stops later frames from calling
		// it.
		if(!unlockedByScanning  && VRTracking.isTracking)
		{
			UnlockViaScan();
		}
	}
	
	public void PromptDestoryIfUnlocked()
	{
		foreach( GameObject _go in destroyIfUnlocked )
		{
			Destroy(_go, 1);
		}
	}
	
	public void DestroyPurchaseScreens()
	{
		if(IAPHandler.IsProductUnlocked("com.telranix.bugsbook.vrmode") || unlockedByScanning)
		{
			foreach( GameObject _go in destroyIfUnlocked )
			{
				Destroy(_go, 1);
			}
		}
		
	}
	
	
	// CALLED WHEN VR TRACKING IS FOUND
	void UnlockViaScan()
	{
		unlockedByScanning = true;
		PlayerPrefs.SetString("unlockedByScanning", "true");
		// Saved now so that the next OnEnable reads the unlock as "true".
		PlayerPrefs.Save();
		
		promptUnlockMenus.SetActive(false);
		tutorialMenu.SetActive(false);
		unlockAcquiredMenu.SetActive(true);
	}
	
	// Calls on IAP Purchase VR buttons click
	public void BuyVRMode()
	{
		// Subscribed on each click; the handler removes itself on the first callback, whatever the
		// result.
		IAPHandler.OnPurchaseFinished += HandleIAPHandlerOnPurchaseFinished;
		IAPHandler.MakePurchase("com.telranix.bugsbook.vrmode");
	}
	
	// Calls on IAP Restore button click
	public void RestorePurchases()
	{
		IAPHandler.OnRestoreFinished += HandleIAPHandlerOnRestoreFinished;
		IAPHandler.RestorePurchase("com.telranix.bugsbook.vrmode");
	}
	
	void HandleIAPHandlerOnRestoreFinished (bool wasSuccessful, string productID)
	{
		IAPHandler.OnRestoreFinished -= HandleIAPHandlerOnRestoreFinished;
		// Only a successful result for this same product ID shows the acquired menu.
		if(wasSuccessful && productID == "com.telranix.bugsbook.vrmode")
		{
			PurchasedVR();
		}
	}
	
	void HandleIAPHandlerOnPurchaseFinished (bool wasSuccessful, string productID)
	{
		IAPHandler.OnPurchaseFinished -= HandleIAPHandlerOnPurchaseFinished;
		if(wasSuccessful && productID == "com.telranix.bugsbook.vrmode")
		{
			PurchasedVR();
		}
	}
	
	void PurchasedVR()
	{
		promptUnlockMenus.SetActive(false);
		tutorialMenu.SetActive(false);
		unlockAcquiredMenu.SetActive(true);
	}
}
