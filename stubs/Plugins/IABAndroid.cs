// Stand-in for the older Prime31 Android billing plugin: answers unpaid.
using System;
using UnityEngine;

public static class IABAndroid
{
	// Only a test's own call may set this; then purchases answer paid.
	public static bool TestAnswerPaid;

	public static void init(string publicKey)
	{
		Debug.Log("IABAndroid init");
	}

	/// <summary>
	/// Always reports billing as supported; the Prime31 plugin asks Google Play and can raise
	/// billingNotSupportedEvent instead.
	/// </summary>
	public static void startCheckBillingAvailableRequest()
	{
		IABAndroidManager.billingSupported();
	}

	public static void purchaseProduct(string productId)
	{
		Debug.Log("IABAndroid purchaseProduct " + productId + (TestAnswerPaid ? ": paid (test)" : ": not paid"));
		IABAndroidManager.purchase(productId, TestAnswerPaid);
	}

	public static void restoreTransactions()
	{
		Debug.Log("IABAndroid restoreTransactions: nothing to restore");
		IABAndroidManager.restored();
	}
}

public static class IABAndroidManager
{
	public static event Action billingSupportedEvent;
	public static event Action<string> billingNotSupportedEvent;
	public static event Action<string> purchaseSucceededEvent;
	public static event Action<string> purchaseCancelledEvent;
	public static event Action<string> purchaseFailedEvent;
	public static event Action transactionsRestoredEvent;
	public static event Action<string> transactionRestoreFailedEvent;

	internal static void billingSupported()
	{
		PluginCallbacks.Post(() => billingSupportedEvent?.Invoke());
	}

	internal static void purchase(string productId, bool paid)
	{
		PluginCallbacks.Post(() => (paid ? purchaseSucceededEvent : purchaseCancelledEvent)?.Invoke(productId));
	}

	internal static void restored()
	{
		PluginCallbacks.Post(() => transactionsRestoredEvent?.Invoke());
	}
}
