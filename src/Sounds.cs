using UnityEngine;

/// <summary>
/// The game's one-shot sounds, played from the menus through the static instance.
/// </summary>
public class Sounds : MonoBehaviour {

	public static Sounds instance;

	public AudioSource PhotoShot;
	public AudioSource Sell;
	public AudioSource Sold;
	public AudioSource FireingStart;

	void Awake () {
		instance = this;
	}
}
