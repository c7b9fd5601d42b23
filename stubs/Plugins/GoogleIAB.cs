// Stand-in for the Prime31 Google billing plugin: answers unpaid.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
	public class GooglePurchase
	{
		public string productId;
	}

	public class GoogleSkuInfo
	{
		public string productId;
		public string price;
	}

	public static class GoogleIAB
	{
		// Only a test's own call may set this; then purchases answer paid.
		public static bool TestAnswerPaid;
		static bool logging;

		public static void enableLogging(bool shouldEnable)
		{
			logging = shouldEnable;
		}

		/// <summary>
		/// Ignores publicKey and always reports billing as supported, without asking Google Play as
		/// the Prime31 plugin does.
		/// </summary>
		public static void init(string publicKey)
		{
			if (logging) Debug.Log("GoogleIAB init");
			GoogleIABManager.billingSupported();
		}

		public static void queryInventory(string[] skus)
		{
			// Answers every sku as found, with a fixed price of $0.99 and no owned purchases; the
			// Prime31 plugin gets both from Google Play.
			List<GoogleSkuInfo> infos = new List<GoogleSkuInfo>();
			foreach (string sku in skus)
				infos.Add(new GoogleSkuInfo { productId = sku, price = "$0.99" });
			GoogleIABManager.inventory(infos);
		}

		public static void purchaseProduct(string sku)
		{
			Debug.Log("GoogleIAB purchaseProduct " + sku + (TestAnswerPaid ? ": paid (test)" : ": not paid"));
			GoogleIABManager.purchase(sku, TestAnswerPaid);
		}
	}

	public static class GoogleIABManager
	{
		public static event Action billingSupportedEvent;
		public static event Action<string> billingNotSupportedEvent;
		public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
		public static event Action<string> queryInventoryFailedEvent;
		public static event Action<string, string> purchaseCompleteAwaitingVerificationEvent;
		public static event Action<GooglePurchase> purchaseSucceededEvent;
		public static event Action<string, int> purchaseFailedEvent;
		public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
		public static event Action<string> consumePurchaseFailedEvent;

		internal static void billingSupported()
		{
			PluginCallbacks.Post(() => billingSupportedEvent?.Invoke());
		}

		internal static void inventory(List<GoogleSkuInfo> skus)
		{
			PluginCallbacks.Post(() => queryInventorySucceededEvent?.Invoke(new List<GooglePurchase>(), skus));
		}

		internal static void purchase(string sku, bool paid)
		{
			if (paid)
				PluginCallbacks.Post(() => purchaseSucceededEvent?.Invoke(new GooglePurchase { productId = sku }));
			else
				PluginCallbacks.Post(() => purchaseFailedEvent?.Invoke("Purchase not made (response: 1:User Canceled)", 1));
		}
	}
}
