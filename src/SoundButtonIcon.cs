/*
 * Shows IconOFF while SaveGame.SoundONOFF is 0 and IconON for any other value. It refreshes at
 * Start and on each onSoundONOFF event while enabled.
 */
using UnityEngine;

public class SoundButtonIcon : MonoBehaviour {

	public Material IconON;
	public Material IconOFF;
	void Start () {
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

	void onSoundONOFF()
	{
		if(SaveGame.SoundONOFF == 0)
		{
			GetComponent<Renderer>().material = IconOFF;
		}else 
		{
			GetComponent<Renderer>().material = IconON;
		}
	}
}
