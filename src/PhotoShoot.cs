/*
 * Ends in the GalleryTest scene either way, recording the screen orientation when the device
 * reports one. Outside gallery mode, it first saves the current pot, copies its stored string and
 * ID to the gallery keys, and clears gallery mode.
 */
using UnityEngine;

public class PhotoShoot : MonoBehaviour {

	void onWlotEnd()
	{
		if(PlayerPrefs.GetInt("Gallery Mode",0)==1)
		{
			if(Input.deviceOrientation != DeviceOrientation.Unknown)
			{
				PlayerPrefs.SetInt("LastGoodOrientation", (int)Screen.orientation );
			}
			Application.LoadLevel("GalleryTest");
		}
		else
		{
			SaveGame.instance.SaveDzbanek();                                                                                                                                      
			// Reads the entry one below the current save ID, after SaveDzbanek has run.
			int save_id =  SaveGame.getSaveID()-1;
			PlayerPrefs.SetString("Gallery Dzban",PlayerPrefs.GetString("Dzban"+save_id));
			PlayerPrefs.SetInt("Gallery Dzban ID",save_id);
			PlayerPrefs.SetInt("Gallery Mode",0);
			if(Input.deviceOrientation != DeviceOrientation.Unknown)
			{
				PlayerPrefs.SetInt("LastGoodOrientation", (int)Screen.orientation );
			}
			Application.LoadLevel("GalleryTest");
		}
	
	}


}
