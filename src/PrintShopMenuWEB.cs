/*
 * Drives a timed menu for sizing a model and uploading it to a print service. Update steps a state
 * machine over eMenuSequence: each goto state waits on sequence_timer, then queues delayed
 * MenuEvent entries, and HandleMenuEvents runs each entry once its own delay runs out.
 * OnButtonPushed moves the machine between states and sets ButtonsBlocked, which a queued
 * UnlockButtons event clears later. Size buttons set print_scale, and Update eases the model scale
 * and the camera field of view toward it. print_shop reports upload results and prices through
 * events, which update the price text and send the menu back to the normal screen.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class PrintShopMenuWEB : MonoBehaviour 
{
			
	public enum eMenuSequence
	{
		gotoWelcome = 0,
		Welcome,
		gotoNormal,
		Normal,
		gotoPrintShopSelect,
		PrintShopSelect,
		gotoUploading,
		Uploading,
		gotoCheckout,
		Checkout
	}
		
	public enum ePrintShop
	{
		Sculpteo = 0,
		iMaterialize,
	}
	
	/// <summary>
	/// Set in Awake, so if several instances exist, the last one to wake is the one stored here.
	/// </summary>
	public static PrintShopMenuWEB instance;
			
	public Camera 		GUICamera;
	public GameObject	MainCameraPivot;
	public float		PivotStartPos;
	public float		PivotMidPos;
	public float		PivotEndPos;
	/// <summary>
	/// Vertical position for MainCameraPivot; SetPivotHeight copies it into the pivot's position.
	/// </summary>
	private float 		height;
	eMenuSequence		sequence;
	/// <summary>
	/// Runs from 0 and grows at 0.8 per second, so a goto state that waits for 1 lasts 1.25 seconds
	/// and one that waits for 0.1 lasts 0.125 seconds.
	/// </summary>
	float				sequence_timer;
	public AnimationCurve	HeightEasing;
	public AnimationCurve	ButtonEasing;
	public AnimationCurve	PushButtonEasing;
	
	public GameObject Logo;
	public GameObject Ramka;
	public GameObject ExitWelcomeButton;
	public GameObject HelpButton;
	public GameObject HelpButton2;
	public GameObject PrintButton;
	
	public GameObject Size0Button;
	public GameObject Size1Button;
	public GameObject Size2Button;
	public GameObject SizeText;
	
	public GameObject PriceRamka;
	public TextMesh PriceText;
	public GameObject GravityWarning;
	
	public GameObject AcceptButton;
	
	public GameObject Uploading;
	public GameObject UploadingProgress;
	public TextMesh  UploadingText;
	
	public GameObject	PrintText;
	public GameObject	PrintSculpteo;
	public GameObject	PrintiMaterialize;

	public GameObject	SizeGlowIcon;

	public Linijka		MiaraWysokosci;
	[HideInInspector]	public float DzbanekHeight;
	/// <summary>
	/// print_scale is the chosen target (0.5, 1 or 1.5) and print_scale_object is the scale
	/// currently applied to Dzbanek, which Update eases toward the target.
	/// </summary>
	float	print_scale;
	float	print_scale_object;
	float	fov_target;
	
	ePrintShop selected_print_shop;
	public bool ButtonsBlocked;
	
	public GameObject	Dzbanek;
	
	[HideInInspector] public int		ornament_id;
	public Bounds		DzbanekBounds;

	public PrintShop	print_shop;
	
	void Awake()
	{
		instance = this;
	}
	
	// Use this for initialization
	void Start () 
	{
		height = PivotStartPos;
		SetPivotHeight();
		sequence_timer = 0f;
		// Welcome and Normal have no case in Update, so once the machine reaches them it stays
		// there until OnButtonPushed or an upload callback changes the state.
		sequence = eMenuSequence.gotoWelcome;
		if (Logo != null)
		{
			events.Add( new MenuEvent(Logo, 1f/2f, eEventType.Show));
		}
		print_scale = 1f;
		print_scale_object = 1f;
		// Stays blocked until the UnlockButtons event queued when the machine enters Normal.
		ButtonsBlocked = true;		
		fov_target = 30;
	}
	
	void OnEnable()
	{
		// print_shop must be assigned before the component is enabled, or these subscriptions
		// throw.
		print_shop.onUploadModelSuccessful	+= onUploadModelSuccessful;
		print_shop.onUploadModelFailed 		+= onUploadModelFailed;
		print_shop.onPriceRecived			+= onPriceRecived;
	}
	
	void OnDisable()
	{
		print_shop.onUploadModelSuccessful	-= onUploadModelSuccessful;
		print_shop.onUploadModelFailed		-= onUploadModelFailed;
		print_shop.onPriceRecived			-= onPriceRecived;
	}
	
	
	// Update is called once per frame
	void Update () 
	{	
		HandleMenuEvents();
		// Each frame moves the scale 10% of the remaining gap and stops once the gap is within
		// 0.01, so it ends slightly short of the target.
		if (Mathf.Abs(print_scale_object - print_scale) > 0.01f)
		{
			print_scale_object = Mathf.Lerp(print_scale_object, print_scale, 0.1f);
			Dzbanek.transform.localScale = Vector3.one * print_scale_object;
			if (print_scale_object > 1f)
			{
				// Only scales above 1 change the target, mapping 1 to 1.5 onto 30 to 50 degrees;
				// for example, 1.25 gives 30 + 0.5 × 20 = 40.
				fov_target = 30f + Mathf.InverseLerp(1f, 1.5f, print_scale_object) * 20f;	
			}
		}
		// A fixed 10% blend each frame, so how fast the view settles depends on the frame rate.
		Camera.main.fov = Mathf.Lerp(Camera.main.fov, fov_target, 0.1f);
		switch (sequence)
		{
		case eMenuSequence.gotoWelcome:
			if (sequence_timer >= 1f)
			{
				sequence_timer = 0f;
				sequence = eMenuSequence.gotoNormal;
				// Returning here skips the timer increment at the end of Update, so the new state
				// starts counting from exactly 0 on the next frame.
				return;
			}			
			else
			{			
				height = Mathf.Lerp(PivotStartPos, PivotEndPos, HeightEasing.Evaluate(sequence_timer));
				SetPivotHeight();				
			}
			break;
		case eMenuSequence.gotoNormal:
			if (sequence_timer >= 1f)
			{
				sequence_timer = 0f;
				sequence = eMenuSequence.Normal;
				// Delays are in seconds and count real deltaTime, not the 0.8-scaled timer;
				// UnlockButtons comes last, at 2.3 seconds, after every button has appeared.
				events.Add( new MenuEvent(PrintButton, 0.9f*2f, eEventType.Show));
				events.Add( new MenuEvent(Size0Button, 0.5f*2f, eEventType.Show));
				events.Add( new MenuEvent(Size1Button, 0.55f*2f, eEventType.Show));
				events.Add( new MenuEvent(Size2Button, 0.6f*2f, eEventType.Show));
				events.Add( new MenuEvent(SizeGlowIcon, 0.65f*2f, eEventType.Show));
				events.Add( new MenuEvent(SizeText, 0.55f*2f, eEventType.Show));
				events.Add( new MenuEvent(MiaraWysokosci.gameObject, 0.2f*2f, eEventType.ShowRuler));
				events.Add( new MenuEvent(gameObject, 1.15f*2f, eEventType.UnlockButtons));
				return;
			}	
			break;
		case eMenuSequence.gotoPrintShopSelect:
			if (sequence_timer >= 1f)
			{
				sequence_timer = 0f;
				sequence = eMenuSequence.PrintShopSelect;
				events.Add( new MenuEvent(PrintText, 0f, eEventType.Show));
				events.Add( new MenuEvent(PrintSculpteo, 0.2f, eEventType.Show));
				events.Add( new MenuEvent(PrintiMaterialize, 0.4f, eEventType.Show));
				events.Add( new MenuEvent(gameObject, 0.5f, eEventType.UnlockButtons));
				return;
			}
			break;
		case eMenuSequence.gotoUploading:
			if (sequence_timer >= 0.1f)
			{
				sequence_timer = 0f;
				sequence = eMenuSequence.Uploading;
				events.Add( new MenuEvent(Uploading, 0f, eEventType.Show));
				events.Add( new MenuEvent(UploadingProgress, 0.1f, eEventType.Show));
				StartUpload();
				return;
			}
			break;		
		case eMenuSequence.gotoCheckout:
			if (sequence_timer >= 1f)
			{
				// sequence_timer is not reset here, and Checkout has no case, so this call runs
				// once.
				print_shop.GoToCheckout();
				sequence = eMenuSequence.Checkout;
			}
			break;				
		}
		sequence_timer += Time.deltaTime*0.8f;
	}

	
	/// <summary>
	/// Pending delayed actions; entries are removed once they fire, and log is drawn by OnGUI.
	/// </summary>
	List<MenuEvent> events = new List<MenuEvent>();
	List<string> log = new List<string>();
	
	void HandleMenuEvents()
	{
		if (events.Count > 0)
		{
			// Walks backward so that RemoveAt does not shift later entries past the loop index; an
			// entry with zero delay fires on the next pass.
			for (int i = events.Count - 1; i >= 0; i--)
			{
				events[i].delay -= Time.deltaTime;
				if (events[i].delay <= 0f)
				{
					if (events[i].type == eEventType.Show)
					{
						// Activates the whole hierarchy before sending Show, so the receiver's
						// Show runs on an active object; DontRequireReceiver lets targets without
						// a Show handler pass without error.
						events[i].target.SetActiveRecursively(true);
						events[i].target.SendMessage("Show", SendMessageOptions.DontRequireReceiver);
						events.RemoveAt(i);
					}
					else if (events[i].type == eEventType.Hide)
					{
						events[i].target.SendMessage("Hide", SendMessageOptions.DontRequireReceiver);
						events.RemoveAt(i);
					}	
					else if (events[i].type == eEventType.ShowRuler)
					{						
						// The same Show message, but carrying DzbanekHeight as its argument.
						events[i].target.SendMessage("Show", DzbanekHeight, SendMessageOptions.DontRequireReceiver);
						events.RemoveAt(i);
					}		
					else if (events[i].type == eEventType.Move)
					{
						// If the target has no PopupElement, the event is dropped without moving
						// anything.
						PopupElement pe = events[i].target.GetComponent<PopupElement>();
						if (pe != null)
						{
							pe.Move(events[i].vector);
						}
						events.RemoveAt(i);
					}		
					else if (events[i].type == eEventType.UnlockButtons)
					{
						ButtonsBlocked = false;
						events.RemoveAt(i);
					}
				}
			}
		}
	}
		
	void SetPivotHeight()
	{
		Vector3 pos = Vector3.zero;
		pos.y = height;
		MainCameraPivot.transform.position = pos;
	}
	
	public void OnButtonPushed(eButtonID button_id)
	{		
		print ("button " + button_id);
		
		// The method does not check ButtonsBlocked itself; each branch that starts a transition
		// sets it again.
		if (button_id == eButtonID.ExitWelcomePRINT)
		{
			events.Add( new MenuEvent(Ramka, 0.1f, eEventType.Hide));
			events.Add( new MenuEvent(HelpButton, 0.01f, eEventType.Hide));
			events.Add( new MenuEvent(ExitWelcomeButton, 0.01f, eEventType.Hide));
			sequence_timer = 0f;
			sequence = eMenuSequence.gotoNormal;
			ButtonsBlocked = true;
			return;
		}
				
		if (button_id == eButtonID.PrintPRINT)
		{
			events.Add( new MenuEvent(PrintButton, 0.1f, eEventType.Hide));
			events.Add( new MenuEvent(Size0Button, 0.3f, eEventType.Hide));
			events.Add( new MenuEvent(Size1Button, 0.3f, eEventType.Hide));
			events.Add( new MenuEvent(Size2Button, 0.3f, eEventType.Hide));
			events.Add( new MenuEvent(SizeGlowIcon, 0.3f, eEventType.Hide));
			events.Add( new MenuEvent(SizeText, 0.3f, eEventType.Hide));
			events.Add( new MenuEvent(PriceRamka, 0.3f, eEventType.Hide));
			sequence_timer = 0f;
			sequence = eMenuSequence.gotoUploading;
			// This path skips the shop selection screen and always uses the first ePrintShop
			// value.
			selected_print_shop = ePrintShop.Sculpteo;
			ButtonsBlocked = true;
			return;
		}

		if (
			button_id == eButtonID.IMaterializePrintPRINT || 
			button_id == eButtonID.SculpteoPrintPRINT
			)
		{
			events.Add( new MenuEvent(PrintText, 0f, eEventType.Hide));
			events.Add( new MenuEvent(PrintSculpteo, 0.1f, eEventType.Hide));
			events.Add( new MenuEvent(PrintiMaterialize, 0.2f, eEventType.Hide));
			if (button_id == eButtonID.IMaterializePrintPRINT)
			{
				selected_print_shop = ePrintShop.iMaterialize;
			}
			if (button_id == eButtonID.SculpteoPrintPRINT)
			{
				selected_print_shop = ePrintShop.Sculpteo;
			}
			sequence_timer = 0f;
			sequence = eMenuSequence.gotoUploading;
			ButtonsBlocked = true;
			return;
		}
		if (button_id == eButtonID.Size0PRINT)
		{
			MiaraWysokosci.ChangeHeight(0.5f);
			// The glow icon hides at once, moves in front of the chosen button 0.4 s later and
			// shows again at 0.5 s; the three size branches differ only in the button, index and
			// scale.
			Vector3 pos = Size0Button.transform.position - Vector3.forward*0.5f;
			events.Add( new MenuEvent(SizeGlowIcon,  0f, eEventType.Hide));
			events.Add( new MenuEvent(SizeGlowIcon,  0.2f*2f, pos, eEventType.Move));
			events.Add( new MenuEvent(SizeGlowIcon,  0.25f*2f, eEventType.Show));
			print_shop.UpdateSize(0);
			// Matches the 0.5 passed to the ruler, so the model scale and the ruler height stay in
			// step.
			print_scale = 0.5f;
		}
		if (button_id == eButtonID.Size1PRINT)
		{
			MiaraWysokosci.ChangeHeight(1f);
			Vector3 pos = Size1Button.transform.position - Vector3.forward*0.5f;
			events.Add( new MenuEvent(SizeGlowIcon,  0f, eEventType.Hide));
			events.Add( new MenuEvent(SizeGlowIcon,  0.2f*2f, pos, eEventType.Move));
			events.Add( new MenuEvent(SizeGlowIcon,  0.25f*2f, eEventType.Show));
			print_shop.UpdateSize(1);
			print_scale = 1f;
		}
		if (button_id == eButtonID.Size2PRINT)
		{
			MiaraWysokosci.ChangeHeight(1.5f);
			Vector3 pos = Size2Button.transform.position - Vector3.forward*0.5f;
			events.Add( new MenuEvent(SizeGlowIcon,  0f, eEventType.Hide));
			events.Add( new MenuEvent(SizeGlowIcon,  0.2f*2f, pos, eEventType.Move));
			events.Add( new MenuEvent(SizeGlowIcon,  0.25f*2f, eEventType.Show));
			print_shop.UpdateSize(2);
			print_scale = 1.5f;
		}
		
		if (button_id == eButtonID.ShowHelpPRINT)
		{
			// Opens the help page in the system browser.
			Application.OpenURL("http://www.ceramics-app.example/help/pot-shop");
		}
	}
	
	void onUploadModelSuccessful()
	{

		events.Add( new MenuEvent(Uploading, 0f, eEventType.Hide));
		events.Add( new MenuEvent(UploadingProgress, 0f, eEventType.Hide));
		sequence_timer = 0f;
		// Goes back through gotoNormal, which after 1.25 seconds queues the show events for the
		// size and print buttons again.
		sequence = eMenuSequence.gotoNormal;
	}
	
	void onUploadModelFailed()
	{
	}
	
	void onPriceRecived(string json)
	{
		// Expects the path body.price.total_cost_raw plus body.currency; if a key is missing, the
		// indexer returns null and a later index or ToString throws NullReferenceException, while
		// a value of another type fails the cast.
		Hashtable hash = (Hashtable)MiniJSON.jsonDecode(json);
		Hashtable body = (Hashtable)(hash ["body"]);
		Hashtable price = (Hashtable)(body["price"]);
				
		SetPrice(price["total_cost_raw"].ToString(), body["currency"].ToString());
	}
	
	void SetPrice(string price, string currency)
	{
		// Rich text: for example, price 12.5 and currency EUR give "12.5 <size=44>EUR</size>",
		// showing the currency at font size 44.
		PriceText.text = price + " <size=44>" + currency + "</size>";				
	}
	
	void StartUpload()
	{
		print ("StartUpload");
		// The ornament ID must be set before the upload call, which reads the current design.
		print_shop.SetOrnamentID(ornament_id);
		print_shop.UploadDesignWeb();
	}
	
	void AddLog (string line)
	{
	}
	
	void OnGUI()
	{
		// Draws each log line as a 300×70 label, starting at y 10 and going down 80 pixels per
		// line.
		int y = 10;
		for (int i = 0; i != log.Count; i++)
		{
			GUI.Label(new Rect(10,y,300,70), log[i]);
			y += 80;
		}
	}
	
	public void ExitToGame()
	{
	}
}
