/*
 * A GUI button that slides left by DlugoscWylotu when toggled and swaps its texture coordinates on
 * FastGUITextureC. Each frame it takes its base position from IPadTransform and offsets it by an
 * eased slide amount. A click is the index of the first collider in colliders hit on press, and
 * the release must hit that same index. Indexes 0 and 1 only toggle, while 2 also forwards
 * ButtonId to GameMenu. On the Burn button, pressing index 2 starts the fire at the pointer, and
 * releasing it on Burn or Ready turns off burnControll's NormalFX.
 */
using UnityEngine;

public class WlatujacyButton : MonoBehaviour {
	
	private Camera GUICamera;
	private Vector3 orginal_pos;
	
	public float DlugoscWylotu;
	
	public GameObject[] colliders;		//obiekty najechane w chowanym items ui
	
	public Buttons ButtonId;
	
	public Vector2 UVStart1;
	public Vector2 UVEnd1;
	public Vector2 UVStart2;
	public Vector2 UVEnd2;
	
	private float slide_x;							//value blending
	private float slide_target;
	
	
	public TextMesh text;
	
	/// <summary>
	/// -1 means no press is pending, and the next press overwrites it.
	/// </summary>
	private int buttonClicked = -1;
	
	public Burn burnControll;
	
	IPadTransform ip;
	
	private bool activated;

	
	void RefreshAspectRatio()
	{
		orginal_pos = transform.localPosition;
	}
	
	
	// Use this for initialization
		
	void Awake ()
	{
		ip = (IPadTransform) gameObject.GetComponent(typeof(IPadTransform));
	}
	
	void Start () 
	{
		
		GUICamera = GameMenu.instance.GUICamera;
		
		resetSliderPos();
		
		activated = false;
	}
	
	public void resetSliderPos()
	{
		orginal_pos = ip.getLocalPos();
		
		transform.localPosition = orginal_pos;
		
		slide_x = 0.0f;
		slide_target =  0.0f;
		
		updateUVs();
		
		if(text)
		{
			text.renderer.enabled = true;
		}
	}
	
	// Update is called once per frame
	void Update () {
		
		// Offscreen, the button neither animates nor reads input.
		if(!renderer.isVisible)
		{
			return;
		}
		
		//blending
		slide_x = Mathf.Lerp(slide_x, slide_target, 0.2f);
		
		Vector3 pos = ip.getLocalPos();
		
		// slide_x runs from 0 to 1: with DlugoscWylotu 2, halfway shifts x left by 1.
		pos.x -= slide_x*DlugoscWylotu;
		
		transform.localPosition = pos;

		
		if(Input.GetMouseButtonDown(0))
		{
			buttonClicked = getClickedButton();
			
			if(buttonClicked == 2 && burnControll && ButtonId == Buttons.Burn)
			{
				Sounds.instance.FireingStart.Play();
				burnControll.StartFire(Input.mousePosition);
			}
		}
		
		if(Input.GetMouseButtonUp(0))
		{
			//clicked
			if(buttonClicked != -1)
			{
				//musi tu wejsc raycast, bo inaczej moze byc wezwane via trigger
				int buttonClicked2 = getClickedButton();
				
				// The release must hit the same collider as the press, so dragging off cancels the
				// click.
				if(buttonClicked2 == buttonClicked)
				{
					switch (buttonClicked)
					{
						case 0:
						ToggleHide();
						break;
						
						case 1:
						ToggleHide();
						break;
						
						case 2:
						ToggleHide();
						GameMenu.instance.HandleButton(ButtonId);
						
						break;						
						
					}
				
					if(buttonClicked == 2 && burnControll)
					{
						if(ButtonId == Buttons.Burn || ButtonId == Buttons.Ready)
						{
							burnControll.NormalFX.SetActiveRecursively(false);
						}
					}
				
					
					buttonClicked = -1;
				}
				
						
			}
		}
	}
	
	int getClickedButton() {
		
		for(int i = 0; i < colliders.Length; ++i)
		{
			RaycastHit hit;
			
			if (colliders[i].collider.Raycast(GUICamera.ScreenPointToRay(Input.mousePosition), out hit, 100.0f))
			{
				return i;
			}
		}
		
		return -1;
	}
	
	void ToggleHide()
	{
		// Flips the target between 0 and 1, and Update eases toward it.
		slide_target = 1.0f - slide_target;
		
		updateUVs();
		
		if(text)
		{
			// Since resetSliderPos shows the text, it stays hidden exactly while the target is 1.
			text.renderer.enabled = !text.renderer.enabled;
		}
	}
	
	//nie animowana wersja
	void ToggleHideNow()
	{
		// Sets both the current and target slide to 0 in one step and leaves the text visibility
		// unchanged.
		slide_x = slide_target = 0.0f;
		
		updateUVs();
		
		transform.localPosition = ip.getLocalPos();
	}
	
	void updateUVs()
	{
		FastGUITextureC gui = (FastGUITextureC) gameObject.GetComponent(typeof(FastGUITextureC));

		
		// An exact comparison works because slide_target is only ever set to 0 or 1.
		if(slide_target == 0.0f)
		{
			gui.UvStart = UVStart1;
			gui.UvEnd = UVEnd1;
		}
		else
		{
			gui.UvStart = UVStart2;
			gui.UvEnd = UVEnd2;
		}
		
		gui.UpdateUVs();
	}
}
