/*
 * Shows the photo of the current mail order in a draggable frame, scores how closely the player's
 * current pot matches the ordered pot, and sends the pot in reply. Update runs every frame: it
 * eases the photo scale, sets vertical limits from the pending menu state, moves the frame through
 * movePhotoFrame, and, while an order is loaded and active, rescores the pot into two rows of star
 * objects. UpdatePhoto loads the ordered pot into `ordered`, and ActivateOrder or
 * ActivateSendOrder set `activated`. SendOrder adds both scores into full_podobienstwo, and
 * OrderSent turns that total into SaveGame.isMailReplied. SetCollectionSelector must be called
 * before SendOrder runs while saved pots remain.
 */
using UnityEngine;
using System;

public class OrderPreview : MonoBehaviour {
	Camera GUICamera;
	public GameObject PhotoFrame;
	public GameObject Photo;
	public TextMesh Podobienstwo;
	public GameObject Slider;
	public GameObject SendButton;
	public GameObject ProgressBarBox;
	public GameObject ProgressBar;
	public GameObject[] GwiazdkiKsztaltu;
	public GameObject[] GwiazdkiZnaczkow;	
	Vector3 orginal_photo_pos;
	bool activated = false;
	DzbanekSave ordered;
	public float DlugoscWysuniecia = 1;
	public float debug1;
	public float debug2;
	Vector3 orginal_scale;
	float scale;
	float scale_target = 1.0f;
	float bigScale = 2.5f;
	float smallScale = 2.0f;	
	public float Progress = 0;
	[HideInInspector]
	public bool sending;
	float full_podobienstwo;	
	float policzone_podobienstwo;	
	
	float delayed_mouse_down_timer;
	bool delayed_mouse_down;
	public static OrderPreview instance;
	private MenuSelector collection_selector;

	
	/// <summary>
	/// Keeps the most recently awakened component in `instance`. A second instance logs a message
	/// but still replaces the first.
	/// </summary>
	void Awake()
    {
    	if(instance!=null)
    	{
    		Debug.Log("Error:  Already an instance of a manager.  Should only be one",this);
    	}
    	instance = this;
    }	

	// Use this for initialization
	void Start () {
		GUICamera = GameMenu.instance.GUICamera;		
		// orginal_photo_pos is the base position, and movePhotoFrame adds currPos to it as an
		// offset.
		orginal_photo_pos = currPos=PhotoFrame.transform.localPosition;
		scale = 1;
		activated = false;
		SendButton.SetActiveRecursively(false);
		ProgressBarBox.SetActiveRecursively(false);
		sending = false;
		scale_target = smallScale;
		// On the PC version the photo starts big, and `big` blocks the right-click size toggle in
		// Update.
		if(SaveGame.instance.PCVersion)
				{
					big = true;
					bigPhoto = true;
					scale_target = bigScale;
				}				
	}	
	Vector3 lastPos=Vector3.zero;
	Vector3 currPos=Vector3.zero;
	Vector3 target=new Vector3(-2,0,0);	
	float speed = 0.1f;
	bool big;
	
	// Update is called once per frame
	void Update () {
		// Moves 10% of the remaining distance each frame, so going from 2.0 to 2.5 gives 2.05,
		// then 2.095, and so on.
		scale=Mathf.Lerp(scale,scale_target,0.1f);
		if(scale!=scale_target)
		{
			// Snaps to the target once close, because Lerp alone only approaches it.
			if(Mathf.Abs(scale_target-scale)<0.01f)
			{
				scale=scale_target;
			}
			Photo.transform.localScale=Vector3.one*scale;
		}
		// Maps the scale range smallScale..bigScale onto 0..0.5. For example, a scale of 2.25
		// gives 0.25, which puts the send button at (0.38, 1.675).
		float scale_poz = ((scale-smallScale)/(bigScale-smallScale))*0.5f;
		SendButton.transform.localPosition = new Vector3(0.33f+0.2f*scale_poz ,1.6f+0.3f*scale_poz,0);
		// These vertical limits are read by movePhotoFrame right after. minY is -2 in every state.
		switch(GameMenu.instance.next_menu_state)
		{
		case MenuState.Modeling:
			maxY = 0.5f;
			minY = -2f;	
		break;
		
		case MenuState.Collection:			
			maxY = 0.0f;
			minY = -2f;			
		break;
				
		case MenuState.Shop:
			maxY = -0.8f;
			minY = -2f;			
		break;		
				
		case MenuState.ItemsSelector:
			maxY = 0.0f;
			minY = -2f;			
		break;	
				
		case MenuState.Painting:
			maxY = 0.5f;
			minY = -2f;			
		break;			
		default:
				maxY = 0.0f;
				minY = -2f;			
			break;
		}
		movePhotoFrame();		
		RaycastHit hit;
		
		
		if(ordered!=null&&activated)
		{
			
			// A right click on the frame switches between the small and big target scale.
			if(!big&&Input.GetMouseButtonDown(1))
			{				
				if(Slider.collider.Raycast (GUICamera.ScreenPointToRay(Input.mousePosition), out hit,
					100f))
				{
					delayed_mouse_down_timer = -1;
					if(bigPhoto)
					{
						bigPhoto = false;
						scale_target = smallScale;
						
					}
					else
					{
						bigPhoto = true;
						scale_target = bigScale;
					}
				}
			}		
			// In create state 2, UpdatePaintPodobienstwo sets history_updated to true, so scoring
			// happens once until that flag is cleared again. In state 1 it happens every frame.
			if(SaveGame.getCreateState() == 1 || (SaveGame.getCreateState() == 2 && !Picker.instance.getSave().history_updated))
			{
				UpdateShapePodobienstwo();
				UpdatePaintPodobienstwo();
			}			
		}
		if(sending)
		{
			// As Progress goes from 0 to 1, the texture offset slides from 1 to 0.
			ProgressBar.renderer.material.SetTextureOffset("_MainTex",new Vector2(1-Progress,0));
		}
		// While the reply is flagged as successful, the order is deactivated every frame, which
		// also hides the send button.
		if(SaveGame.isMailReplied == 1)
		{
			DeactivateOrder();
		}
		
		
		
	}		
	
	bool bigPhoto;
	private bool PictureFrameVisible;
	private float relativeX;
	private float relativeY;
	private DeviceOrientation lastOrientation;
	private MenuState oldState;
	
	

	
	/// <summary>
	/// Counts the lit stars across both rows. SendOrder treats a count of 10 as every star lit.
	/// </summary>
	public int getStartsNo()
	{
		int startsNo = 0;
		for(int i=0;i<GwiazdkiKsztaltu.Length;++i)
		{
			if(GwiazdkiKsztaltu[i].active)
				++startsNo;
		}
		for(int i=0;i<GwiazdkiZnaczkow.Length;++i)
		{
			if(GwiazdkiZnaczkow[i].active)
				++startsNo;
		}	
		return startsNo;	
	}
	
	/// <summary>
	/// Lights stars cumulatively at 50, 60, 70, 80 and 90. For example, a score of 73 lights three
	/// stars. Each array needs at least five entries.
	/// </summary>
	private void UpdateShapeGwiazdki(int podobienstwo)
	{
		GwiazdkiKsztaltu[0].SetActiveRecursively(false);
		GwiazdkiKsztaltu[1].SetActiveRecursively(false);
		GwiazdkiKsztaltu[2].SetActiveRecursively(false);
		GwiazdkiKsztaltu[3].SetActiveRecursively(false);
		GwiazdkiKsztaltu[4].SetActiveRecursively(false);
		if(podobienstwo>=50)
			GwiazdkiKsztaltu[0].SetActiveRecursively(true);
		if(podobienstwo>=60)
			GwiazdkiKsztaltu[1].SetActiveRecursively(true);
		if(podobienstwo>=70)
			GwiazdkiKsztaltu[2].SetActiveRecursively(true);
		if(podobienstwo>=80)
			GwiazdkiKsztaltu[3].SetActiveRecursively(true);
		if(podobienstwo>=90)
			GwiazdkiKsztaltu[4].SetActiveRecursively(true);
	}
	/// <summary>
	/// Paint thresholds are lower: 35, 50, 65, 80 and 90. For example, a score of 64 lights two
	/// stars.
	/// </summary>
	private void UpdatePaintGwiazdki(int podobienstwo)
	{
		GwiazdkiZnaczkow[0].SetActiveRecursively(false);
		GwiazdkiZnaczkow[1].SetActiveRecursively(false);
		GwiazdkiZnaczkow[2].SetActiveRecursively(false);
		GwiazdkiZnaczkow[3].SetActiveRecursively(false);
		GwiazdkiZnaczkow[4].SetActiveRecursively(false);
		if(podobienstwo>=35)
			GwiazdkiZnaczkow[0].SetActiveRecursively(true);
		if(podobienstwo>=50)
			GwiazdkiZnaczkow[1].SetActiveRecursively(true);
		if(podobienstwo>=65)
			GwiazdkiZnaczkow[2].SetActiveRecursively(true);
		if(podobienstwo>=80)
			GwiazdkiZnaczkow[3].SetActiveRecursively(true);
		if(podobienstwo>=90)
			GwiazdkiZnaczkow[4].SetActiveRecursively(true);
	}
	
	/// <summary>
	/// pod2 is half the height difference, and pod is the summed scale-x difference divided by 8.
	/// For example, a height gap of 0.2 gives 0.1, and scale gaps summing to 0.8 give 0.1, so the
	/// total is 0.2 and the score is 80. PunktyKontrolne needs at least as many entries as
	/// ordered.Skale.
	/// </summary>
	private void UpdateShapePodobienstwo()
	{
		if(ordered==null)
			return;							
		float pod = 0;
		float pod2 =1;
		
		pod2 = Mathf.Abs(ordered.height - Picker.instance.height_control)*0.5f;
		for(int i=0;i!=ordered.Skale.Length;++i)
		{
			pod+=Mathf.Abs(ordered.Skale[i].x - Picker.instance.PunktyKontrolne[i].localScale.x);
		}
		pod/=8.0f;
				
		pod =  Mathf.Clamp01(pod+pod2);
		
		debug1 = pod2;
		debug2 = pod;
		int pod_out =(int)(100-pod*100);		
		DzbanekSave dzban = Picker.instance.getSave();
		// Any pot whose ornament_id is not 1000 scores zero for shape.
		if(dzban.ornament_id!=1000)
			pod_out=0;
		// Adds to the running total on every call. Only SendOrder resets it before scoring.
		full_podobienstwo += pod_out;
		UpdateShapeGwiazdki(pod_out);
	}
	/// <summary>
	/// Scores the 32 pattern slots by material match and the 32 colours by distance to the ordered
	/// colours, then blends the two results.
	/// </summary>
	private void UpdatePaintPodobienstwo()
	{
		if(ordered==null)
			return;
		float pod = 0;
		float pod2 = 0;
		DzbanekSave dzban = Picker.instance.getSave();
		Color[] kolory = new Color[32];
		for(int i=0;i!=32;++i)
		{
			// Samples every second row of the colour texture, giving one colour per slot.
			kolory[i] = Picker.instance.TeksturaKolorow.GetPixel(0,i*2);
			
			
		}
		for(int i=0;i!=32;++i)
		{
			int mat = dzban.save_wzorkow[i].material_id,mat2 = ordered.save_wzorkow[i].material_id;
			// An empty slot (-1) becomes 200, so two empty slots count as a match.
			if(mat==-1)
				mat = 200;
			if(mat2==-1)
				mat2 = 200;
			if(mat==mat2)
			{
				pod+=1.0f/32.0f;
			}				
			pod2+=Vector4.Distance(kolory[i],ordered.save_farby[i]);
		}
		// Turns the average colour distance into a closeness value.
		pod2 = 1.0f-pod2/32.0f;
		// Values below 1-height drop to 0, and the rest is stretched by the height. For example,
		// with a height of 0.8, 0.9 becomes (0.9-0.2)/0.8 = 0.875.
		pod = Mathf.Clamp01(pod-(1.0f-ordered.height))/ordered.height;
		pod2 = Mathf.Clamp01(pod2-(1.0f-ordered.height))/ordered.height;
		
		// For example, 0.875 for material and 0.5 for colour give 0.759, which rounds up to 76 and
		// lights three paint stars.
		pod = pod*0.69f + pod2*0.31f;
		
		
		UpdatePaintGwiazdki(Mathf.CeilToInt(pod*100));
		full_podobienstwo += pod*100;
		dzban.history_updated = true;		
		
	}
	
	public void UpdatePhoto()
	{
		Email email = getCurrentOrder();
		if(email.isPhoto)
		{
			// Photo mails run SaveIt before the ordered pot is read back from the "mail_save" key.
			// If that read fails, both score methods return early.
			email.SaveIt();
			Photo.renderer.material.SetTexture("_MainTex",(Texture2D)Resources.Load("_emails/"+email.PictureName));
			ordered = (DzbanekSave)SaveGame.GetObject("mail_save",typeof(DzbanekSave));
			if(ordered==null)
			{
				print("mailowy dzbanek sie nie wczytal");
			}	
			UpdateShapePodobienstwo();		
			UpdatePaintPodobienstwo();
		}
	}
	
	Email getCurrentOrder()
	{
		// Clamps SaveGame.MaxMail to the valid mail index range before the current mail is
		// fetched.
		SaveGame.MaxMail = Mathf.Clamp(SaveGame.MaxMail,0,Inventory.instance.mailbox.getMailsNo()-1);		
		
		return Inventory.instance.mailbox.getCurrentMail();
	}	
	
	
	/// <summary>
	/// The X limits are set from device orientation in movePhotoFrame, and the Y limits from the
	/// menu state in Update.
	/// </summary>
	float maxX,minX,maxY,minY;
	
	public void ActivateOrder()
	{
		// In AppleDemo with no painted pots, the order is not activated.
		if(SaveGame.instance.AppleDemo&&SaveGame.PaintedDzbaneksNo==0)
		{
			return;
		}
		
		if(getCurrentOrder().isPhoto)
		{
			activated= true;
		}
		
	}
	public void DeactivateOrder()
	{
		activated= false;
		SendButton.SetActiveRecursively(false);
	}
	public void ActivateSendOrder()
	{
		
		if(SaveGame.instance.AppleDemo&&SaveGame.PaintedDzbaneksNo==0)
		{
			return;
		}
		if(getCurrentOrder().isPhoto)
		{
			// && binds tighter than ||, so this allows a first reply (0), or a retry after a
			// failed reply (-1) when the mail is a reply.
			if(SaveGame.isMailReplied==0 || SaveGame.isMailReplied==-1 && getCurrentOrder().isReply)
			{
				activated= true;
				SendButton.SetActiveRecursively(true);
			}
		}
		
	}
	
	public void UpdatePodobienswo()
	{
		UpdateShapePodobienstwo();
		UpdatePaintPodobienstwo();
	}
	
	void movePhotoFrame()
	{		
		// Remembers the previous visibility so that only show/hide transitions restore or store
		// the position.
		bool was = PictureFrameVisible;
		if(Input.deviceOrientation == DeviceOrientation.LandscapeRight || Input.deviceOrientation == DeviceOrientation.LandscapeLeft )
		{
			maxX=2.5f;
			minX=0.6f;
		}
		else
		{
			maxX = 2.0f;
			minX = 0.6f;
		}
		if(activated)
		{
			switch(GameMenu.instance.next_menu_state)
			{
			case MenuState.Modeling:
				PictureFrameVisible = true;
			break;
			
			case MenuState.Collection:			
				PictureFrameVisible = true;				
			break;
					
			case MenuState.ItemsSelector:
				PictureFrameVisible = true;			
			break;	
					
			case MenuState.Painting:
				PictureFrameVisible = true;			
			break;
			
			case MenuState.Shop:
				PictureFrameVisible = true;
			break;
					
			default:
					PictureFrameVisible = false;
				break;
			}
		}
		else
		{
			PictureFrameVisible = false;
		}
		
		
		// When the frame appears, the saved fraction is scaled by the current ranges. For example,
		// relativeX 0.5 with the landscape range 1.9 gives x = 0.95. When it hides, the fraction
		// is stored and the target is parked at x = -2.
		if(was!=PictureFrameVisible)
		{
			if(PictureFrameVisible)
			{
				relativeX = PlayerPrefs.GetFloat("PhotoFramePositionX", 0);
				relativeY = PlayerPrefs.GetFloat("PhotoFramePositionY", 0);
				target = new Vector3(relativeX * (maxX - minX), relativeY * (maxY - minY),0);         
				lastPos = target;                            	   
            	speed = 0.1f;	
			}
			else
			{
				relativeX = target.x / (maxX - minX);
            	relativeY = target.y / (maxY - minY);						
				PlayerPrefs.SetFloat("PhotoFramePositionX", relativeX);                   
				PlayerPrefs.SetFloat("PhotoFramePositionY", relativeY);
				target = new Vector3(-2,0,0);
				speed = 0.1f;
			}
		}  			
		// Dragging only works while the pointer is over the Slider collider and the order is
		// active.
		if(Slider.collider.Raycast (GUICamera.ScreenPointToRay(Input.mousePosition),out mousePoint,100f) && activated)
        {            
			Vector3 hit_point = mousePoint.point;
            hit_point.z = 0;

            if (Input.GetMouseButtonDown(0))
            {
                
                grab = true;
                grabPoint = hit_point;
				lastPos=target;
              
            }     
			
			if (Input.GetMouseButtonUp(0))
            {
                
                grab = false;
				lastPos=target;
              
            }
            
            if (grab)
            {
                // The target follows the pointer's movement since the press, measured from
                // lastPos.
                target = lastPos + (hit_point - grabPoint);
				
				relativeX = target.x / (maxX - minX);
            	relativeY = target.y / (maxY - minY);
				
                speed = 0.5f; //wieksza predkosc gdy mamy grab na Slider
            }
            else
            {
                speed = 0.1f;
            }
        }
			else if(grab)
			{
				// Moving off the collider ends the drag.
				grab = false;
				lastPos=target;
				speed = 0.1f;
			}
		// Clamping happens only while visible, so the hidden parking point at x = -2 is not pulled
		// back to minX.
		if(PictureFrameVisible)
		{
		if (target.x > maxX)
            {
                target.x = maxX;
                
               

            }
		
            if (target.x < minX)
            {
                target.x = minX;
                
              
            }
		
            if (target.y > maxY)
            {
                target.y = maxY;
                
                
            }
		
            if (target.y < minY)
            {
                target.y = minY;
                
               
            }		
		}
		
		// Eases the offset toward the target: 0.1 when idle and 0.5 while dragging.
		currPos = Vector3.Lerp(currPos, target, speed);
        PhotoFrame.transform.localPosition = orginal_photo_pos+currPos;
	}
	
	private RaycastHit mousePoint;
	
	private bool grab;
    private Vector3 grabPoint;

	
	public void SendOrder()
	{
		animation.Stop();
		animation.Play("ProgressbarMail");
		SendButton.SetActiveRecursively(false);
		ProgressBarBox.SetActiveRecursively(true);
		// Resetting before both score calls makes the total shape plus paint, up to 200.
		// PotAlwaysOK forces 200.
		full_podobienstwo =0;
		UpdateShapePodobienstwo();
		UpdatePaintPodobienstwo();
		if(PlayerPrefs.GetInt("PotAlwaysOK",0)==1)
		{
			policzone_podobienstwo = 200;
		}
		else
		{
			policzone_podobienstwo = full_podobienstwo;
		}
		SaveGame.ReplyEmail =1;
		SaveGame.isMailReplied = 0;
		SaveGame.SentDzbaneksNo++;		
					
		// The threshold works out to 140 out of 200, and only scores above it are paid
		// KasaZaZamowienie.
		if(policzone_podobienstwo>(7.0f*0.2f)*100)
		{						
			SaveGame.changeKapucha(getCurrentOrder().KasaZaZamowienie);
		}
		// The sent pot is removed from the save and from the selector, and then the last remaining
		// collection pot is selected and loaded.
		SaveGame.instance.DeleteDzbanek(Inventory.instance.getCollectionItem().saveID);
		
		if(SaveGame.instance.getSavedDzbaneksNo()>0)
			collection_selector.getSelection().DeleteItem();				
		SendButton.SetActiveRecursively(false);
		if(SaveGame.instance.getSavedDzbaneksNo()>0)
		{		
			collection_selector.manualSelectCollectionItem(SaveGame.instance.getLastCollectionID());
			SaveGame.instance.SheduleLoadCollectionDzban(SaveGame.instance.getLastCollectionID());
			PotterWheel.instance.PodmienDzbanekKolekcja();
		}
		sending = true;
		if(getStartsNo()==10&&!SaveGame.instance.Demo)
		{
			GameCenterObject.instance.SubmitAchievement("LCP_H01");
		}
	}
	
	
	public void OrderSent()
	{
		sending = false;
		ProgressBarBox.SetActiveRecursively(false);		
		
		if(SaveGame.instance.getSavedDzbaneksNo()==0)
		{
			GameMenu.instance.SwithTo(GameMenu.instance.MainMenuPage, Themes.Gniecenie, true);
		}
		// Uses the same 140 threshold: 1 marks a successful reply, and -1 lets ActivateSendOrder
		// allow a retry for reply mails.
		if(policzone_podobienstwo>140)
		{	
			SaveGame.isMailReplied = 1;
		}
		else
		{
			SaveGame.isMailReplied = -1;
		}
		
		DeactivateOrder();		
	}
	public void SetCollectionSelector(MenuSelector selector)
	{
		this.collection_selector = selector;
	}
	
}
