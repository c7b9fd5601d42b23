/*
 * Resets saved preferences to a fixed starting state when the scene starts, then loads the "main
 * MULTIRES" scene.
 */
using UnityEngine;
public class AppleDemo : MonoBehaviour {

	

	void Start () {

		// Clearing everything first means only the keys set below survive from any earlier run.
		PlayerPrefs.DeleteAll();

		PlayerPrefs.SetInt("ItemKupiony201",1);
		PlayerPrefs.SetInt("ItemKupiony205",1);
		PlayerPrefs.SetInt("ItemKupiony204",1);
        PlayerPrefs.SetInt("ItemKupiony221", 1);
        PlayerPrefs.SetInt("ItemKupiony222", 1);
        PlayerPrefs.SetInt("ItemKupiony223", 1);
        PlayerPrefs.SetInt("ItemKupiony264", 1);
        PlayerPrefs.SetInt("ItemKupiony265", 1);
        PlayerPrefs.SetInt("ItemKupiony269", 1);

        PlayerPrefs.SetInt("ItemKupiony331", 1);
        PlayerPrefs.SetInt("ItemKupiony334", 1);
        PlayerPrefs.SetInt("ItemKupiony335", 1);


		SaveGame.FarbyNo = 3;
		SaveGame.WzorkiNo = 9;

        // Orientation is stored only when the device reports a known one, so an Unknown reading
        // leaves the cleared key unset.
        if (Input.deviceOrientation != DeviceOrientation.Unknown)
        {
            PlayerPrefs.SetInt("LastGoodOrientation", (int)Screen.orientation);
        }

        Application.LoadLevel("main MULTIRES");
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
