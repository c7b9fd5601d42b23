/*
 * Wraps Android in-app billing through IAPAndroid and records purchases in PlayerPrefs. Awake
 * collects product IDs from IAPItems, Start requests their prices once billing is supported, and
 * received prices are cached for GetPrice. PurchaseSuccessful writes one key per unlocked item
 * object, queues the product's mails and raises onPurchaseSuccessful; the bought and items-left
 * queries read those keys back.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class IAPStore : MonoBehaviour {

    /// <summary>
    /// Set in Awake; if several instances wake, the last one wins.
    /// </summary>
    public static IAPStore singleton;

    public IAPs[] IAPItems;

    private Dictionary<String, String> m_Prices = new Dictionary<string, string>();
    private List<String> m_vProducts = new List<string>();

    public static Action<string> onPurchaseSuccessful;

    void Awake(){
        singleton = this;
        // Kept in IAPItems order; the same list is used for price requests and restores.
        for(int i = 0; i != IAPItems.Length; i++){ 
            m_vProducts.Add( IAPItems[i].ProductID );
        }
    }

    // Use this for initialization
    void Start () {

        // When offline at start, no events are subscribed and no prices are requested for this
        // instance's life.
        if(Application.internetReachability == NetworkReachability.NotReachable) return;

        IAPAndroid.EventPricesReceived += EvPricesReceived;

        // If billing is not yet supported, the request waits for EventBillingSupported, whose
        // handler unsubscribes itself before requesting.
        if(IAPAndroid.instance.isBillingSupported()){
            RequestProductData();
        }else{
            IAPAndroid.EventBillingSupported += EvBillingSupported;
        }
	}

    void OnDestroy () {

           IAPAndroid.EventBillingSupported -= EvBillingSupported;
        IAPAndroid.EventPricesReceived -= EvPricesReceived;
    }


    void RequestProductData () {
        IAPAndroid.instance.requestProductData( m_vProducts );
    }


    public string GetPrice ( string id ) {

        if (m_Prices.ContainsKey( id )){
            return m_Prices[id];
        }else{
            return "---";
        }
        

    }

    bool isShopAvailable () {
        return IAPAndroid.instance.isBillingSupported();
    }

    public void UpdateAllItems(){
        if (itemsLeftToBuy() == 0) {
            PlayerPrefs.SetInt("AllItems", 1);
        } else {
            PlayerPrefs.SetInt("AllItems", 0);
        }
    }

    /// <summary>
    /// itemID indexes IAPItems, not a product ID; when billing is unsupported the call does
    /// nothing.
    /// </summary>
    public void BuyItem ( int itemID ) {
        string productIdentifier = IAPItems[itemID].ProductID;
        if (isShopAvailable() == true) {
            IAPAndroid.instance.purchase( productIdentifier );
        }
    }

    public void PurchaseSuccessful ( String productIdentifier ) {
        // Content is saved before listeners run, so their isProductBought checks already see the
        // product as bought.
        saveProvidedContent( productIdentifier );
        if(onPurchaseSuccessful != null) onPurchaseSuccessful( productIdentifier );
    }

    void saveProvidedContent ( string productIdentifier ) {

        // Every entry matching the ID is processed; an unknown ID saves nothing.
        for (int i = 0; i != IAPItems.Length; i++) {

            if (IAPItems[i].ProductID == productIdentifier) {

                for (int j = 0; j< IAPItems[i].Items.Length; j++) {                                      
                    PlayerPrefs.SetInt( IAPItems[i].Items[j].transform.name, 1);
                }

                // Mails are inserted last to first after the current mail, so with mails A, B, C
                // and each insert going right after the current one, the box reads current, A, B,
                // C.
                for (int j = IAPItems[i].Mails.Length-1; j >= 0 ; j--) {   
                    Inventory.instance.mailbox.InsertAfterCurrentMail( IAPItems[i].Mails[j].transform.name );
                    
                }
            }
        }
    }


    /// <summary>
    /// A product counts as bought only when a key exists for each of its item objects' names,
    /// whatever the stored value; an ID matching no entry, or an entry with no items, yields true.
    /// </summary>
    public bool isProductBought( String productIdentifier ) {
        for (int i = 0; i != IAPItems.Length; i++) {
            int items_count = 0;
            if (IAPItems[i].ProductID == productIdentifier) {
                for (int j = 0; j!= singleton.IAPItems[i].Items.Length; j++) {
                    if( PlayerPrefs.HasKey( singleton.IAPItems[i].Items[j].transform.name ) ) items_count++;
                }

                if(items_count < singleton.IAPItems[i].Items.Length) return false;
            }
        }

        return true;
    }

    public int itemsLeftToBuy(){
        int cunt = 0;
        for(int i = 0; i != IAPItems.Length; i++){
            if( isProductBought(IAPItems[i].ProductID) == false ) cunt++;
        }
        return cunt;

    }

    public int specialItemsLeftToBuy(){
        int cunt = 0;
        for(int i = 0; i != IAPItems.Length; i++){
            if( IAPItems[i].Special == true && isProductBought(IAPItems[i].ProductID) == false ) cunt++;
        }
        return cunt;

    }

    public bool isFacebookItemBought(){
        for(int i = 0; i != IAPItems.Length; i++){
            if( IAPItems[i].ProductID == "pl.lorlarix.pottery.facebook" && isProductBought(IAPItems[i].ProductID) == true ) return true;
        }

        return false;
    }

    public int normalItemsLeftToBuy(){
        int cunt = 0;
        for(int i = 0; i != IAPItems.Length; i++){
            if( IAPItems[i].Special == false && isProductBought(IAPItems[i].ProductID) == false && IAPItems[i].ProductID !="pl.lorlarix.pottery.facebook") cunt++;
        }
        return cunt;

    }

    public void restoreCompletedTransactions () {
        IAPAndroid.instance.restorePurchases(m_vProducts);
    }

    void EvBillingSupported () {
        IAPAndroid.EventBillingSupported -= EvBillingSupported;
        RequestProductData();
    }

    /// <summary>
    /// Only IDs not yet cached are added, so the first price received for a product is kept.
    /// </summary>
    void EvPricesReceived ( Dictionary<string, string> vPricesDict ) {

        Dictionary<string, string>.Enumerator iter = vPricesDict.GetEnumerator();
        while ( iter.MoveNext() ) {
            if (m_Prices.ContainsKey( iter.Current.Key ) == false) {
                m_Prices.Add( iter.Current.Key, iter.Current.Value );
            }
        }
    }
}
