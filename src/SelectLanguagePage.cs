/*
 * Spawns KoreanFontFixPrefab on Start; on each onWlotStart shows KoreanButton only if the Korean
 * Available pref is nonzero.
 */
using UnityEngine;

public class SelectLanguagePage : MonoBehaviour {

	public GameObject KoreanButton;
	public GameObject KoreanFontFixPrefab;

	void Start () {
		Instantiate( KoreanFontFixPrefab );
	}
	

	void onWlotStart(){
		if ( PlayerPrefs.GetInt("Korean Available", 0) == 0) {
			KoreanButton.SetActive(false);
		} else {
			KoreanButton.SetActive(true);
		}

	}
}
