/*
 * Watches the brush selector page each frame. Escape while the active menu is the one named
 * "GUI-BrushSelector-iPhone" sends Buttons.Create to GameMenu. Every fifth frame, the undo button
 * is shown or hidden from the undo history in the Picker's save that matches the current painting
 * mode.
 */
using UnityEngine;

public class BrushSelectorPage : MonoBehaviour {

	public GameObject UndoButton;
	private int nth;

	public MenuSelector CategorySelector;
	public MenuSelector BrushSelector;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
		if(GameMenu.instance.AktywneMenu.name == "GUI-BrushSelector-iPhone" && Input.GetKeyUp(KeyCode.Escape)) {
			GameMenu.instance.HandleButton(Buttons.Create);
			return;
		}
#region Undo button stuff
		// nth cycles 1,2,3,4,0, so the history check runs one frame in five; starting from 0, the
		// first check lands on the fifth frame.
		nth++;
		if(nth == 5) nth = 0;
		if(nth == 0) {
			DzbanekSave _ds = Picker.instance.getSave();
			if(Picker.instance.malowanie_mode == MalowanieMode.Wzorki)
			{
				if(_ds.historia_wzorkow.Count > 0) {
					UndoButton.SetActiveRecursively(true);
					UndoButton.BroadcastMessage("UpdateAspect",SendMessageOptions.DontRequireReceiver);
				} else {
					UndoButton.BroadcastMessage("TurnOff",SendMessageOptions.DontRequireReceiver);
				}
			}	
			
			if(Picker.instance.malowanie_mode == MalowanieMode.Farby)
			{
				if(_ds.historia_farby.Count > 0) {
					UndoButton.SetActiveRecursively(true);
					UndoButton.BroadcastMessage("UpdateAspect",SendMessageOptions.DontRequireReceiver);
				} else {
					UndoButton.BroadcastMessage("TurnOff",SendMessageOptions.DontRequireReceiver);
				}
			}
			
			// Material and Uszy modes consult no history here, so undo is always turned off in
			// them.
			if(Picker.instance.malowanie_mode == MalowanieMode.Material) {
				UndoButton.BroadcastMessage("TurnOff",SendMessageOptions.DontRequireReceiver);
			}
			if(Picker.instance.malowanie_mode == MalowanieMode.Uszy) {
	
				UndoButton.BroadcastMessage("TurnOff",SendMessageOptions.DontRequireReceiver);
			}
		}
#endregion
		
	}
}
