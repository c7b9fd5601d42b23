/*
 * Runs a vertically scrolling store list of purchasable banners. SetActive(true) enters the store:
 * it builds the banner instances and schedules a restore of completed transactions two seconds
 * later. SetActive(false) fades the banners out. Every frame, Update recomputes banner targets and
 * scroll bounds, eases the main camera, and then steps a state machine. In that machine, enter and
 * exit each wait out 30 frames, and active handles dragging, flick momentum, the scroll wheel and
 * quick taps that buy the tapped banner.
 */
using UnityEngine;

public class PremiumContentScript : MonoBehaviour {
	/// <summary>
	/// Moves inactive → enter → active and active → exit → inactive, and only active reads input.
	/// </summary>
	private StoreState mState;
	
	private bool mGrab;
	public int mBanerToKill = -1;
	
	private Vector3 mGrabPoint;
	private Vector3 mGrabPosition;
	
	private Vector3 mSelectorPosition;
	
	private Vector3 mOrginalY;
	
	private Vector3 mSelectorY;
	/// <summary>
	/// Scroll offset added to the slider's starting local position; drag, momentum and bounds all
	/// act on its y.
	/// </summary>
	private Vector3 mSelectorYTarget;
	
	private Vector3 mMainCameraTarget;
	
	private float size = 2.0f;
	private float mSpan;
	
	private Camera mGUICamera;
	
	private Camera mMainCamera;
	
	public int mBanersNo;
	public StoreItem[] mBaners;
	
	
	private float mClickTime;
	
	public GameObject[] mItemy;
	
	public GameObject mSlider;
	
	
	private int mCounter;
	
	private float mBoundUP;
	/// <summary>
	/// Scroll range for mSelectorYTarget.y, recomputed every frame by SetBanersPositions.
	/// </summary>
	private float mBoundDOWN;
	
	private float velocity;
	
	private RaycastHit ray;
	
	
	// Use this for initialization
	void Start () {
		DeviceOrientation orient = Input.deviceOrientation;
		
		
		
		// Only landscape at start picks the wider camera x; portrait, face up and unknown
		// orientations take 2.0.
		if(orient==DeviceOrientation.LandscapeLeft || orient==DeviceOrientation.LandscapeRight)
		{
			mMainCameraTarget = new Vector3(3.4f, 9.05f, -19.42f);
		}
		else
		{
			mMainCameraTarget = new Vector3(2.0f, 9.05f, -19.42f);
		}				
		mCounter = 30;
		
		
		mState = StoreState.inactive;
		
		mGUICamera = GameMenu.instance.GUICamera;
		mMainCamera = GameMenu.instance.MainCamera;
		
		mSelectorPosition = mSlider.transform.localPosition;
		
		mOrginalY = mSlider.transform.localPosition;
		
		int razem = PlayerPrefs.GetInt("BoughtItemsNo", 0);
		// Flags "AllItems" as 1 only when the stored bought count equals the number of prefabs.
		if(mItemy.Length == razem)
		{
			PlayerPrefs.SetInt("AllItems", 1);
		}
		else
		{
			PlayerPrefs.SetInt("AllItems", 0);
		}
	}
	
	void CreateBanners()
	{
		mSelectorY = Vector3.zero;
		mSelectorYTarget = Vector3.zero;
		
		mBanersNo = 0;
		// Sized for every prefab but filled from index 0 with kept banners only, so trailing slots
		// stay null and later loops skip them.
		mBaners = new StoreItem[mItemy.Length];
	
		for(int i = 0; i < mItemy.Length; ++i)
		{
			StoreItem tmpBaner = (StoreItem)((GameObject)GameObject.Instantiate(mItemy[i])).transform.GetComponent(typeof(StoreItem));
			
			
			// A banner that reports it should die is destroyed at once and takes no slot or ID.
			if(!tmpBaner.checkIfShouldDie())
			{
				mBaners[mBanersNo] = tmpBaner;
				
				if(mBaners[mBanersNo] != null)
				{
					mBaners[mBanersNo].transform.parent = mSlider.transform;
					mBaners[mBanersNo].transform.localPosition = Vector3.zero;
					mBaners[mBanersNo].transform.localScale = Vector3.one;
					mBaners[mBanersNo].mScrollContainer = this;
					// The ID is the compacted index, not the prefab index.
					mBaners[mBanersNo].mID = mBanersNo;
					mBaners[mBanersNo].mBanerName = mItemy[i].transform.name;
				
					++mBanersNo;
				}
			}
			else
			{
				Destroy(tmpBaner.gameObject);
			}
		}
		
		SetBanersPositions();
	}
	
	public void SetBanersPositions()
	{
		float from = 0.0f;
		
		bool landscape = false;
		
		
		if(mBanersNo > 3)
		{
			//dodajemy dodatkowy margines na górze
			mSpan = ((mBanersNo - 1) * size/2.0f) * 1.1f;
			
			// Example with 5 banners: mSpan = (4 × 2/2) × 1.1 = 4.4, so the list can scroll up by
			// 8.8 and down by 1.
			mBoundUP = 2.0f * (mSpan - from);
			mBoundDOWN = - 1.0f;
		}
		else
		{
			if(mBanersNo == 3)
			{
				// landscape is always false here, so the portrait values below are the ones used.
				if(landscape)
				{
					mBoundUP = size;
					mBoundDOWN = 0.0f;
				}
				else
				{
					mBoundUP = 0.5f;
					mBoundDOWN = -0.5f;
				}
			}
			if(mBanersNo == 2)
			{
				if(landscape)
				{
					mBoundUP = 0.5f;
					mBoundDOWN = -0.5f;
				}
				else
				{
					mBoundUP = 0.0f;
					mBoundDOWN = -2.7f;
				}
			}
			if(mBanersNo==1)
			{
				if(landscape)
				{
					mBoundUP = 0.0f;
					mBoundDOWN = -size;
				}
				else
				{
					mBoundUP = 0.0f;
					mBoundDOWN = -5.0f;
				}
			}

		}
	

		int kk = 0;
		for(int i=0; i < mBaners.Length; ++i)
		{
			if(mBaners[i] != null)
			{
				// Each banner sits size units below the previous one: the third kept banner
				// targets (0, −4, 1).
				Vector3 tpos = new Vector3(0.0f, -kk*size + from, 1.0f);
				mBaners[i].mTargetPosition = tpos;
				kk++;
			}
		}
	}
	
	private void setMainCamers()
	{
		//jak urzadzenie ustawione jest landscape, to main camera (3d) musi przechowuc lekko przybliżona wersje, żeby items nie zaczynały sie w miejscach gdzie bedą napisy
		
		if(mMainCamera)
		{
			// The wider x is the default, and 2.0 applies only in LandscapeRight while the store
			// is entering or active.
			mMainCameraTarget = new Vector3(3.4f, 9.05f, -19.42f);
			
			if(Input.deviceOrientation == DeviceOrientation.LandscapeRight)
			{
				if(mState == StoreState.active || mState == StoreState.enter)
				{
					mMainCameraTarget = new Vector3(2.0f, 9.05f, -19.42f);
				}
			}
			
			
			// A factor of 0.2 per frame covers a fifth of the remaining distance each frame.
			mMainCamera.transform.localPosition = Vector3.Lerp(mMainCamera.transform.localPosition,  mMainCameraTarget, 0.2f);
		}
	}
	
	void Update () {
		SetBanersPositions();
		
		setMainCamers();
		
		mSelectorY = mSelectorYTarget;
		mSelectorPosition = mOrginalY+mSelectorY;
		
		mSlider.transform.localPosition = mSelectorPosition;
		
		switch(mState)
		{
		case StoreState.inactive:
			break;
			
		case StoreState.enter:
			// The 30-frame wait ignores input while banners animate in.
			if(mCounter == 0)
			{
				mState = StoreState.active;
				
			}
			else
			{
				mCounter--;
			}
			break;
			
		case StoreState.active:
			RaycastHit hit;
			
			if (Input.GetMouseButtonDown(0))
			{
				if (mSlider.collider.Raycast(mGUICamera.ScreenPointToRay(Input.mousePosition), out hit, Mathf.Infinity))
				{
					mGrab = true;
					mGrabPoint = hit.point;
					mClickTime = Time.time;
				}
			}
			
			if (Input.GetMouseButtonUp(0))
			{
				mGrab = false;
				
				// A release counts as a banner click only when it comes within 0.1 s of the press
				// that grabbed the slider.
				if( (Mathf.Abs(mSelectorYTarget.y - mSelectorY.y) < 0.5f) && ((Time.time - mClickTime) < 0.1))
				{
					CheckBannerClick();
					
				}
			}
			
		
			if(mGrab)
			{
				if (mSlider.collider.Raycast(mGUICamera.ScreenPointToRay(Input.mousePosition), out ray, Mathf.Infinity))
				{
					// Per-frame drag speed, kept so that releasing the slider turns into a flick.
					velocity = (ray.point.y - mGrabPoint.y) / Time.deltaTime;
					
					mSelectorYTarget.y += ray.point.y - mGrabPoint.y;
					
					// While dragging, the list may overshoot a bound by 1 unit and stops dead
					// there: with mBoundUP 8.8, y clamps at 9.8.
					if(mSelectorYTarget.y > mBoundUP+1.0f)
					{
						velocity = 0.0f;
						mSelectorYTarget.y = mBoundUP+1.0f;
					}
					if(mSelectorYTarget.y < mBoundDOWN-1.0f)
					{
						velocity = 0.0f;
						mSelectorYTarget.y = mBoundDOWN-1.0f;
					}
					
					mGrabPoint = ray.point;
				}
			}
			
			velocity += Input.GetAxis("Mouse ScrollWheel")*7;
			
			
			//handle velocity after mouse relase
			if(!mGrab)
			{
				// After release, momentum moves the list and decays by 10% a frame. Past a bound,
				// y eases back 10% a frame, so 9.8 against 8.8 becomes 9.7.
				mSelectorYTarget.y += velocity * Time.deltaTime;
				velocity *= 0.9f; //dumping
			
				if(mSelectorYTarget.y > mBoundUP)
				{
					mSelectorYTarget.y = Mathf.Lerp(mSelectorYTarget.y, mBoundUP, 0.1f);
				}
				else
				if(mSelectorYTarget.y < mBoundDOWN)
				{
					mSelectorYTarget.y = Mathf.Lerp(mSelectorYTarget.y, mBoundDOWN, 0.1f);
				}
			}
		
			break;
		case StoreState.exit:
			if(mCounter == 0)
			{
				mState = StoreState.inactive;
				
			}
			else
			{
				mCounter--;
			}
			break;
		}
	}
	
	public void SetActive(bool aActive)
	{
		// Both directions restart the 30-frame transition.
		mCounter = 30;
		if(aActive)
		{
			
			mState = StoreState.enter;
			
			Invoke("StartLogging", 2.0f);
			
			CreateBanners();
		}
		else
		{
			mState = StoreState.exit;
			// Relies on mBaners having been built by an earlier SetActive(true).
			for(int i = 0; i <	mBaners.Length; ++i)
			{
				if(mBaners[i] != null)
				{
					mBaners[i].mState = StoreItemState.fadeout;
				}
			}
		}
	}
	
	
	void StartLogging()
	{
		Store.instance.restoreCompletedTransactions();
	}
	
	/// <summary>
	/// Buys from at most one banner per tap, the first one hit. In Apple demo mode it shows an
	/// alert instead and buys nothing.
	/// </summary>
	void CheckBannerClick()
	{
		RaycastHit hINFO;
		
		for(int i = 0; i < mBaners.Length; ++i)
		{
			if(mBaners[i] != null)
			{
				if (mBaners[i].collider.Raycast(mGUICamera.ScreenPointToRay(Input.mousePosition), out hINFO, Mathf.Infinity))
				{
					
					if(SaveGame.instance.AppleDemo)
					{
						GameMenu.instance.ShowAppleDemoAlert();
						return;
					}
					
					Store.instance.BuyItem(mBaners[i].getProductID());
					
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// Re-asks each banner, and the banners decide their own fate.
	/// </summary>
	public void checkIfShouldDie()
	{
		for(int i = 0; i < mBaners.Length; ++i)
		{
			if(mBaners[i] != null)
			{
				mBaners[i].checkIfShouldDie();
			}
		}
	}
	
	
	//used by items to know if they got last item buy
	public void AllItemsBought()
	{
		PlayerPrefs.SetInt("AllItems", 1);
		// Closes the store and returns to the main menu once everything is owned.
		SetActive(false);
		
		GameMenu.instance.SwithTo(GameMenu.instance.MainMenuPage, Themes.NIC, false);
	}
}
