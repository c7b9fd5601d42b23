/*
 * Wraps the Prime31 Google In-App Billing plugin. Awake turns off plugin logging and calls init
 * with the license key, and OnEnable/OnDisable attach and detach handlers on GoogleIABManager
 * events. A successful purchase sets the PlayerPrefs int under the product ID to 1 and notifies
 * IAPStore.singleton. Inventory queries serve two roles. EvQueryProductDataSucceeded is always
 * attached and raises EventPricesReceived. EvQueryInventorySucceeded is attached only by
 * restorePurchases and replays owned purchases with a toast. requestProductData detaches it, so a
 * price query grants nothing. Billing-support events update a flag and are re-raised as
 * EventBillingSupported.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class IAPAndroid : MonoBehaviour
{
    /// <summary>
    /// Set to the newest instance in Awake. A second instance only logs, then replaces the
    /// reference.
    /// </summary>
    public static IAPAndroid instance;
    /// <summary>
    /// Carries productId-to-price strings. It is raised only when the query returned at least one
    /// SKU.
    /// </summary>
    public static event Action<Dictionary<string, string>> EventPricesReceived;
    public static event Action EventBillingSupported;

    #region Inits
    /// <summary>
    /// Stays false until EvBillingSupported runs, and is reset by EvBillingNotSupported.
    /// </summary>
    private bool billingSupported;

    void Awake()
    {
        DontDestroyOnLoad(this.gameObject);

        if (instance != null)
        {
            Debug.Log("Error:  Already an instance of IAPAndroid.  Should only be one", this);
        }

        instance = this;
        billingSupported = false;

        //Disable Unneeded Debug Logs
		Prime31.GoogleIAB.enableLogging( false );

        string keyBase64 = "GOOGLE_PLAY_LICENSE_KEY_PLACEHOLDER";

        Prime31.GoogleIAB.init(keyBase64);
    }

    void OnEnable()
    {
        // EvQueryInventorySucceeded is deliberately not attached here. OnDisable still removes it,
        // so a handler added by restorePurchases does not outlive the component.
        Prime31.GoogleIABManager.purchaseSucceededEvent += EvPurchaseSuccesfull;

        Prime31.GoogleIABManager.billingSupportedEvent += EvBillingSupported;
        Prime31.GoogleIABManager.billingNotSupportedEvent += EvBillingNotSupported;

        Prime31.GoogleIABManager.queryInventorySucceededEvent += EvQueryProductDataSucceeded;
        Prime31.GoogleIABManager.queryInventoryFailedEvent += EvQueryInventoryFailed;
        Prime31.GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += EvPurchaseCompleteAwaitingVerification;
        Prime31.GoogleIABManager.purchaseFailedEvent += EvPurchaseFailed;

        Prime31.GoogleIABManager.consumePurchaseSucceededEvent += EvConsumePurchaseSucceeded;
        Prime31.GoogleIABManager.consumePurchaseFailedEvent += EvConsumePurchaseFailed;
    }

    void OnDisable()
    {
        Prime31.GoogleIABManager.purchaseSucceededEvent -= EvPurchaseSuccesfull;

        Prime31.GoogleIABManager.billingSupportedEvent -= EvBillingSupported;
        Prime31.GoogleIABManager.billingNotSupportedEvent -= EvBillingNotSupported;

        Prime31.GoogleIABManager.queryInventorySucceededEvent -= EvQueryInventorySucceeded;
        Prime31.GoogleIABManager.queryInventorySucceededEvent -= EvQueryProductDataSucceeded;
        Prime31.GoogleIABManager.queryInventoryFailedEvent -= EvQueryInventoryFailed;
        Prime31.GoogleIABManager.purchaseCompleteAwaitingVerificationEvent -= EvPurchaseCompleteAwaitingVerification;
        Prime31.GoogleIABManager.purchaseFailedEvent -= EvPurchaseFailed;

        Prime31.GoogleIABManager.consumePurchaseSucceededEvent -= EvConsumePurchaseSucceeded;
        Prime31.GoogleIABManager.consumePurchaseFailedEvent -= EvConsumePurchaseFailed;
    }
    #endregion

    public bool isBillingSupported()
    {
        return billingSupported;
    }

    public void purchase(string sku)
    {
        Prime31.GoogleIAB.purchaseProduct(sku);
    }

    public void requestProductData(List<string> vSkus)
    {
        // Detaches the restore handler, so this query's result only produces prices and shows no
        // restore toast.
        Prime31.GoogleIABManager.queryInventorySucceededEvent -= EvQueryInventorySucceeded;
        Prime31.GoogleIAB.queryInventory(vSkus.ToArray());
    }

    public void restorePurchases(List<string> vSkus)
    {
        // Removing before adding keeps a single subscription however often this is called. On
        // success, both the price handler and the restore handler run.
        Prime31.GoogleIABManager.queryInventorySucceededEvent -= EvQueryInventorySucceeded;
        Prime31.GoogleIABManager.queryInventorySucceededEvent += EvQueryInventorySucceeded;
        Prime31.GoogleIAB.queryInventory(vSkus.ToArray());
    }

    #region Event Handlers

    /// <summary>
    /// The PlayerPrefs flag of 1 under the product ID is the ownership record; no PlayerPrefs.Save
    /// call is made here.
    /// </summary>
    private void EvPurchaseSuccesfull( Prime31.GooglePurchase purchase)
    {
        PlayerPrefs.SetInt(purchase.productId, 1);
        IAPStore.singleton.PurchaseSuccessful(purchase.productId);
    }

    private void EvBillingSupported()
    {
        billingSupported = true;

        if (EventBillingSupported != null)
            EventBillingSupported();
    }

    private void EvBillingNotSupported(string error)
    {
        billingSupported = false;
    }
  
    private void EvQueryProductDataSucceeded(List<Prime31.GooglePurchase> purchases, List<Prime31.GoogleSkuInfo> skus)
    {
        Dictionary<string, string> prices = new Dictionary<string, string>();

        foreach (var sku in skus)
        {
            // Dictionary.Add throws if two SKUs share a productId.
            prices.Add(sku.productId, sku.price);
        }

        if ( EventPricesReceived != null && prices.Count > 0)
            EventPricesReceived(prices);

    }


    private void EvQueryInventorySucceeded( List<Prime31.GooglePurchase> purchases, List<Prime31.GoogleSkuInfo> skus)
    {
        // Every returned purchase is recorded and reported again, including ones already stored.
        foreach(var purchase in purchases)
        {
            PlayerPrefs.SetInt(purchase.productId, 1);
            IAPStore.singleton.PurchaseSuccessful(purchase.productId);
        }

        // Toast text by count: 0 gives "You do not own any items.", 1 gives the singular message,
        // and 3 gives "Successfully restored 3 transactions.".
        if (purchases.Count == 0)
            Prime31.EtceteraAndroid.showToast("You do not own any items.", false);
        else if (purchases.Count == 1)
            Prime31.EtceteraAndroid.showToast("Successfully restored one transaction.", false);
        else
            Prime31.EtceteraAndroid.showToast("Successfully restored " + purchases.Count + " transactions.", false);
    }
    
    /// <summary>
    /// Attached permanently, so a failed requestProductData query also shows this "Restore failed"
    /// toast.
    /// </summary>
    private void EvQueryInventoryFailed(string error)
    {
        Prime31.EtceteraAndroid.showToast("Restore failed, error: " + error, false);
    }

    private void EvPurchaseCompleteAwaitingVerification(string purchaseData, string signature)
    {
    }

    private void EvPurchaseFailed(string error, int response)
    {
        // Shows a long toast only for non-empty text, and only when neither the text nor the code
        // carries -1005. For example, response -1005 shows nothing.
        if ( error.Length > 0 && !error.Contains("response: -1005") && response != -1005 )
            Prime31.EtceteraAndroid.showToast(error, true);
    }
    
    private void EvConsumePurchaseSucceeded( Prime31.GooglePurchase purchase )
    {
    }

    private void EvConsumePurchaseFailed( string errorMessage )
    {
    }
    #endregion
}
