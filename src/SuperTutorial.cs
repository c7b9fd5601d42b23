/*
 * Walks through TutorialSteps, flashing the current step's target and advancing when that step's
 * button is reported. The step index is saved in PlayerPrefs.
 */
using UnityEngine;

[System.Serializable]
public class SuperTutorialStep
{
	public bool flash;
	public FastGUITextureC Target;

	public Buttons MoveForwardButton;
	public Buttons MoveForwardButtonAlt;
}

public class SuperTutorial : MonoBehaviour {

	public static SuperTutorial instance;

	public int TutorialStep {
		get 
		{ 
			if(local_step==-1)
			{
				local_step = PlayerPrefs.GetInt("SuperTutorialStep", 0);
			}
			// An out-of-range step removes this component and clamps to the last step, so the rest
			// of this frame still indexes safely.
			if(local_step < 0 || local_step >= TutorialSteps.Length)
			{
				Destroy(this);
				local_step = TutorialSteps.Length-1;
			}
			return local_step; 
		}
		set 
		{
			PlayerPrefs.SetInt("SuperTutorialStep", value);
			local_step = value;
		}
	}

	public SuperTutorialStep[] TutorialSteps;
	public int local_step = -1;
	private bool flashing = true;

	void Awake()
	{
		instance = this;
		if(SaveGame.TotalDzbaneksNo >= 4)
		{
			// With TotalDzbaneksNo at 4 or more, step 100 is out of range unless more than 100
			// steps exist, so the tutorial ends.
			TutorialStep = 100;
		}
	}
	void Start()
	{
	

	}

	void Update()
	{
		SuperTutorialStep curStep = TutorialSteps[TutorialStep];
		if(curStep.flash && curStep.Target != null && flashing)
		{
			// The brightness oscillates between 0 and 1, completing a cycle about every 1.05
			// seconds.
			curStep.Target.UpdateColors(Mathf.Sin(Time.time*6f)/2f+0.5f);
		}

	}

	public void ReportButton(Buttons pressed_button)
	{
		if(pressed_button == TutorialSteps[TutorialStep].MoveForwardButton || pressed_button == TutorialSteps[TutorialStep].MoveForwardButtonAlt)
		{
			if(TutorialSteps[TutorialStep].Target != null)
			{
				TutorialSteps[TutorialStep].Target.UpdateColors(1);
			}
			// The alternate button skips one extra step.
			if(pressed_button == TutorialSteps[TutorialStep].MoveForwardButtonAlt)
			{
				TutorialStep++;
			}
			TutorialStep++;
		}
	}

	public void ToggleFlashing(bool new_mode)
	{
		flashing = new_mode;
	}

}
