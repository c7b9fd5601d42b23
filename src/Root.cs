/*
 * In demo mode, moves the news button into the achievements button's slot and hides achievements
 * and leaderboards; otherwise it restores the news button's own positions and shows both again.
 * Start copies the news button's original positions for the four aspect variants. LateUpdate
 * applies the chosen positions every frame and then writes the resulting local position to the
 * news button.
 */
using UnityEngine;

public class Root : MonoBehaviour
{
	public IPadTransform NewsButton;
	public IPadTransform LeaderBoards;
	public IPadTransform Achevements;
	/// <summary>
	/// Copies taken in Start, so the non-demo branch can undo the demo override.
	/// </summary>
	Vector3 a1_33Pos;
	Vector3 a0_75Pos;
	Vector3 a1_50Pos;
	Vector3 a0_67Pos;
	
	
	
	void Start ()
	{
		a1_33Pos = NewsButton.Aspect_iPad_1_33.origPosition;
		a1_50Pos = NewsButton.Aspect_iPod_1_50.origPosition;
		a0_75Pos = NewsButton.Aspect_0_75.origPosition;
		a0_67Pos = NewsButton.Aspect_0_67.origPosition;
	}
	
	void LateUpdate ()
	{
		
		
		//those changes must be done after all animations
		if(SaveGame.instance.Demo)
		{
			//zmieniamy position news buttona na position achevements
			//parent mysi sie sam przesunac
			NewsButton.Aspect_iPad_1_33.origPosition = Achevements.Aspect_iPad_1_33.origPosition;
			NewsButton.Aspect_iPod_1_50.origPosition = Achevements.Aspect_iPod_1_50.origPosition;
			NewsButton.Aspect_0_75.origPosition = Achevements.Aspect_0_75.origPosition;
			NewsButton.Aspect_0_67.origPosition = Achevements.Aspect_0_67.origPosition;
			
			Achevements.gameObject.SetActiveRecursively(false);
			LeaderBoards.gameObject.SetActiveRecursively(false);
		}
		else
		{
			NewsButton.Aspect_iPad_1_33.origPosition = a1_33Pos;
			NewsButton.Aspect_iPod_1_50.origPosition = a1_50Pos;
			NewsButton.Aspect_0_75.origPosition = a0_75Pos;
			NewsButton.Aspect_0_67.origPosition = a0_67Pos;
			
			// Reactivates only when inactive, so the recursive call does not run every frame.
			if(!Achevements.gameObject.active)
			{
				Achevements.gameObject.SetActiveRecursively(true);
			}
			if(!LeaderBoards.gameObject.active)
			{
				LeaderBoards.gameObject.SetActiveRecursively(true);
			}
		}
		
		// Applies this frame's chosen position at once rather than waiting for the button's own
		// update.
		NewsButton.gameObject.transform.localPosition = NewsButton.getLocalPos();
		
		
		
	}
	
}
