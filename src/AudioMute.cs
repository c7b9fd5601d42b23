/*
 * Pauses or resumes all audio via AudioListener.pause from SaveGame.SoundONOFF, once at Start and
 * again on every SaveGame.onSoundONOFF event while enabled.
 */
using UnityEngine;

public class AudioMute : MonoBehaviour {

	void Start()
	{
		onSoundONOFF();
	}

	void OnEnable()
	{
		SaveGame.onSoundONOFF += onSoundONOFF;
	}

	void OnDisable()
	{
		SaveGame.onSoundONOFF -= onSoundONOFF;
	}

	
	private void onSoundONOFF()
	{
		// Only the value zero mutes; any other value unpauses.
		if( SaveGame.SoundONOFF == 0 )
		{
			AudioListener.pause = true;
		}
		else
		{
			AudioListener.pause = false;
		}
	}
}
