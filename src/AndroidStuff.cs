/*
 * Persistent component that survives scene loads, stores itself as the static instance, and calls
 * SaveGame.MigrateImages in Awake.
 */
using UnityEngine;

public class AndroidStuff : MonoBehaviour {

	public static AndroidStuff instance = null;

	void Awake()
	{
		DontDestroyOnLoad( gameObject );
		instance = this;
		SaveGame.MigrateImages();
	}

	void Start()
	{
	}	
	

}
