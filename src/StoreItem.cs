/*
 * Drives one banner in the premium store list: each frame it eases its height toward
 * mTargetPosition and runs a small state machine. While active it polls PlayerPrefs for its
 * product ID; once that value is above 0 it records the bundled products and emails, shrinks away
 * and bumps the stored BoughtItemsNo counter. The owning PremiumContentScript is told when banners
 * leave.
 */
using UnityEngine;

public class StoreItem : MonoBehaviour {
	public PremiumContentScript mScrollContainer;
	public int mID;
	public string mProductID_Universal;
	public string mProductID_Mac;
	private bool mActive;
	public float mScale;
	private Camera mpCamera;
	public StoreItemState mState;
	private int mFadeCounter;
	public Vector3 mTargetPosition;
	private Vector3 mCurrentPosition;
	public string mBanerName;
	public GameObject[] mProvidedProducts;
	public GameObject[] mProvidedEmails;
	private int mFrameCounter;
	// Use this for initialization
	void Start () 
	{
		mScale = 1;
		mState = StoreItemState.active;
		mFadeCounter = 0;
		mpCamera = (Camera)GameObject.Find("GUI Camera").GetComponent(typeof(Camera));
		orginal_scale = transform.localScale;
	}
	
	bool focus = false;
	void OnMouseEnter()
	{
		focus = true;
	}
	void OnMouseOver()
	{
		focus = true;
	}
	void OnMouseExit()
	{
		focus = false;
	}
	Vector3 orginal_scale;
	float focus_value_target;
	float focus_value;
	void Update () 
	{
		mFrameCounter ++;
		// Only y is eased, at 10% of the remaining gap per frame (0 toward 100 gives 10, then 19);
		// x and z of mCurrentPosition stay 0.
		mCurrentPosition.y = Mathf.Lerp(mCurrentPosition.y,mTargetPosition.y,0.1f);
		transform.localPosition = mCurrentPosition;
		
		switch(mState)
		{
			case StoreItemState.active:
					//is item bought ?
					int v = PlayerPrefs.GetInt(getProductID(),0);
				
					if(v > 0)
					{
						mState = StoreItemState.dying;
						saveProvidedContent();
						mScrollContainer.checkIfShouldDie();
					}
			break;
			case StoreItemState.dying:
				// From a scale of 1 the banner reaches 0 and is destroyed after about ten frames.
				mScale -= 0.1f;
				if(mScale <= 0)
				{
					mScrollContainer.mBanersNo --;
					int boughtItemsNo = PlayerPrefs.GetInt("BoughtItemsNo",0);
					boughtItemsNo ++;
					PlayerPrefs.SetInt("BoughtItemsNo",boughtItemsNo);
					// Exact equality, so AllItemsBought runs only on the purchase that brings the
					// stored count to the item total.
					if(boughtItemsNo == mScrollContainer.mItemy.Length)
					{
						mScrollContainer.AllItemsBought();
					}
					Destroy(gameObject);
				}else{
					transform.localScale = mScale * Vector3.one;
				}
			break;
			case StoreItemState.fadeout:
				mFadeCounter ++;
				// Destroyed on the 16th frame spent in this state.
				if(mFadeCounter > 15)
				{
					mScrollContainer.mBanersNo --;
					Destroy(gameObject);
				}
				break;
		}
		
	}
	
	void saveProvidedContent()
	{
		for(int i = 0 ; i < mProvidedProducts.Length ; i ++)
		{
			PlayerPrefs.SetInt(mProvidedProducts[i].transform.name,1);
		}
		// Emails are inserted from last to first, each after the current mail.
		for(int i = mProvidedEmails.Length-1 ; i >=0 ; i --)
		{
			Inventory.instance.mailbox.InsertAfterCurrentMail(mProvidedEmails[i].transform.name);
		}
	}
	
	public bool checkIfShouldDie()
	{
		//check number of loaded items
		int v = 0;
		
		for( int i = 0 ; i < mProvidedProducts.Length ; i ++)
		{
			v += PlayerPrefs.GetInt(mProvidedProducts[i].transform.name,0);
		}
		
		// Pref values are summed, so with no provided products 0 equals 0 and the banner starts
		// dying.
		if( v == mProvidedProducts.Length)
		{
			mState = StoreItemState.dying;
			return true;
		}else{
			return false;
		}
	}
	
	public string getProductID()
	{
			return mProductID_Universal;
	}
	
	
	
}
