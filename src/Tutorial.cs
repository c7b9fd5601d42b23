/*
 * Steps SaveGame.TutorialState from 0 to 3 and shows only the hint for the current step. Step 0
 * ends when the Picker height exceeds T1_Factor, step 1 when any control point's x scale drops
 * below T2_Factor, and step 2 when any rises above T3_Factor; from 3 on, all hints stay hidden.
 */
using UnityEngine;
public class Tutorial : MonoBehaviour 
{
	public static Tutorial instance;
	public GameObject Tutorial1;
	public GameObject Tutorial2;
	public GameObject Tutorial3;
	public float T1_Factor = 0.7f;
	public float T2_Factor = 0.25f;
	public float T3_Factor = 1.5f;
	
	void Awake()
	{
		instance = this;
	}
		
	void Start () 
	{
		Tutorial1.SetActiveRecursively(false);
		Tutorial2.SetActiveRecursively(false);
		Tutorial3.SetActiveRecursively(false);
	}
	
	void Update () 
	{
		if(SaveGame.TutorialState==0)
		{
			Tutorial1.SetActiveRecursively(true);
			Tutorial2.SetActiveRecursively(false);
			Tutorial3.SetActiveRecursively(false);
			if(Picker.instance.height_control>T1_Factor)
			{
				// There is no return here, so the step 1 block runs in the same frame and shows
				// Tutorial2 at once.
				SaveGame.TutorialState++;
			}
		}
		
		if(SaveGame.TutorialState==1)
		{
			Tutorial1.SetActiveRecursively(false);
			Tutorial2.SetActiveRecursively(true);
			Tutorial3.SetActiveRecursively(false);
			for(int i=0; i!=Picker.instance.PunktyKontrolne.Length; i++)
			{
				if(Picker.instance.PunktyKontrolne[i].localScale.x < T2_Factor)
				{
					SaveGame.TutorialState++;
					// Returning skips the next step's block until the following frame, so the new
					// hint appears one frame later.
					return;
				}
			}
		}
		
		if(SaveGame.TutorialState==2)
		{
			Tutorial1.SetActiveRecursively(false);
			Tutorial2.SetActiveRecursively(false);
			Tutorial3.SetActiveRecursively(true);
	
			for(int i=0; i!=Picker.instance.PunktyKontrolne.Length; i++)
			{
				if(Picker.instance.PunktyKontrolne[i].localScale.x > T3_Factor)
				{
					SaveGame.TutorialState++;
					return;
				}
			}
		}

		if(SaveGame.TutorialState>=3)
		{
			Tutorial1.SetActiveRecursively(false);
			Tutorial2.SetActiveRecursively(false);
			Tutorial3.SetActiveRecursively(false);
		}	
	}
}
