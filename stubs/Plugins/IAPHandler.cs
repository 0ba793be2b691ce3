// Stand-in for the in-app-purchase (billing) handler. There is no store here: every purchase and
// restore answers unpaid, and no product is unlocked.
using UnityEngine;

public static class IAPHandler
{
	public delegate void PurchaseFinished(bool wasSuccessful, string productID);
	public static event PurchaseFinished OnPurchaseFinished;
	public static event PurchaseFinished OnRestoreFinished;

	public static bool IsProductUnlocked(string productID) { return false; }

	public static void MakePurchase(string productID)
	{
		Debug.Log("Billing: purchase of " + productID + " not paid");
		if (OnPurchaseFinished != null) OnPurchaseFinished(false, productID);
	}

	public static void RestorePurchase(string productID)
	{
		Debug.Log("Billing: nothing to restore for " + productID);
		if (OnRestoreFinished != null) OnRestoreFinished(false, productID);
	}
}
