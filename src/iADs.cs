/*
 * Tracks whether the banner should show for the current menu page and, in demo mode, keeps the
 * current and previous screen orientation each frame; instance is set in Start.
 */
using UnityEngine;

public class iADs : MonoBehaviour {
	
	public static iADs instance;
	
	
	private bool visible;
	private bool allowLandscape;
	
	public bool BanerVisible;
	
	private ScreenOrientation orientation1;
    private ScreenOrientation orientation2;
	
	// Use this for initialization
	void Start () {
		instance = this;
		visible = false;
		// Landscape is allowed only on devices whose name starts with "iPad".
		if(SystemInfo.deviceName.StartsWith("iPad"))
		{
			allowLandscape = true;
		}
	}
	
	// Update is called once per frame
	void Update () {
	updateOrientation();
	}
	
	public void showOnPage(MenuState aMenuState){
		// Auction, Burn, Modeling and PhotoPage show the banner; every other state hides it.
		switch(aMenuState){
		case MenuState.Auction:		
			setVisible(true);
			break;
		case MenuState.Burn:
			setVisible(true);
			break;
		case MenuState.Modeling:
			setVisible(true);
			break;
		case MenuState.PhotoPage:		
			setVisible(true);
			break;
		default:
			setVisible(false);
			break;
		}
	}
	
	public void setVisible(bool aVisible){
		if(visible == aVisible) return;
		visible = aVisible;
	}
	public void banerVisible(bool aVisible){
		BanerVisible = aVisible;
	}
	
	public void updateOrientation(){
		if(SaveGame.instance.Demo){
			// orientation1 takes last frame's reading before orientation2 takes the new one.
			orientation1 = orientation2;
		    orientation2 = Screen.orientation;
		}
	}
	
}
