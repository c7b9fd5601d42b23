using UnityEngine;

/// <summary>
/// Writes the old store's billing answers where Store and StoreItem read them: "billingSupported"
/// 1 or 0, and 1 under the key of each product bought or restored.
/// </summary>
public class IAPEventListener:MonoBehaviour {

	/// <summary>
	/// Subscribing here and unsubscribing in OnDisable keeps the static events from calling a
	/// disabled or destroyed listener.
	/// </summary>
	void OnEnable()
	{
		IABAndroidManager.billingSupportedEvent += billingSupported;
		IABAndroidManager.billingNotSupportedEvent += billingNotSupported;
		IABAndroidManager.purchaseSucceededEvent += purchaseSucceeded;
		// Cancel, failure and restore failure share one handler that only logs, so no stored flag
		// changes.
		IABAndroidManager.purchaseCancelledEvent += purchaseNotDone;
		IABAndroidManager.purchaseFailedEvent += purchaseNotDone;
		IABAndroidManager.transactionRestoreFailedEvent += purchaseNotDone;
	}

	void OnDisable()
	{
		IABAndroidManager.billingSupportedEvent -= billingSupported;
		IABAndroidManager.billingNotSupportedEvent -= billingNotSupported;
		IABAndroidManager.purchaseSucceededEvent -= purchaseSucceeded;
		IABAndroidManager.purchaseCancelledEvent -= purchaseNotDone;
		IABAndroidManager.purchaseFailedEvent -= purchaseNotDone;
		IABAndroidManager.transactionRestoreFailedEvent -= purchaseNotDone;
	}

	void billingSupported()
	{
		PlayerPrefs.SetInt("billingSupported", 1);
	}

	void billingNotSupported(string error)
	{
		PlayerPrefs.SetInt("billingSupported", 0);
	}

	/// <summary>
	/// Restored transactions arrive here too, one product at a time.
	/// </summary>
	void purchaseSucceeded(string productId)
	{
		// The product flag is only ever set to 1; nothing here clears it.
		PlayerPrefs.SetInt(productId, 1);
	}

	void purchaseNotDone(string error)
	{
		Debug.Log("IAB: " + error);
	}
}
