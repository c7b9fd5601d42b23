using UnityEngine;
using System.Collections;

/// <summary>
/// The potter's wheel: turns its object (the wheel head with the shown pot) at the speed the tool
/// sets, times Mnoznik from a drag on the wheel, and swaps the pot on it while the pot is shrunk
/// away.
/// </summary>
public class PotterWheel : MonoBehaviour {

	public static PotterWheel instance;

	/// <summary>
	/// Degrees per second at speed 1.
	/// </summary>
	public float Obroty = 90f;
	public Transform Dzbanek;
	[HideInInspector]
	public float Mnoznik = 1f;

	float predkosc_obrotu = 1f;
	float predkosc;
	float widocznosc = 1f;
	Vector3 skala_dzbanka;

	void Awake () {
		if (instance != null) {
			Debug.Log("Error:  Already an instance of a manager.  Should only be one", this);
		}
		instance = this;
		if (Dzbanek) skala_dzbanka = Dzbanek.localScale;
	}

	public void setPredkoscObrotu (float nowa_predkosc) {
		predkosc_obrotu = nowa_predkosc;
	}

	void Update () {
		// The spin eases 10% per frame toward the set speed, so a tool change or a released drag
		// slows the wheel down gradually.
		predkosc = Mathf.Lerp(predkosc, predkosc_obrotu * Mnoznik, 0.1f);
		transform.Rotate(0, predkosc * Obroty * Time.deltaTime, 0);
	}

	/// <summary>
	/// Puts the collection pot scheduled in SaveGame on the wheel. The load waits until the pot is
	/// hidden, so a schedule made right after this call is the one loaded.
	/// </summary>
	public void PodmienDzbanekKolekcja () {
		Podmien(true);
	}

	/// <summary>
	/// Gives the pot the mesh of the ornament Picker has just chosen.
	/// </summary>
	public void PodmienDzbanekOrnament () {
		Podmien(false);
	}

	void Podmien (bool kolekcja) {
		if (!Dzbanek || !gameObject.activeInHierarchy) {
			Podmienione(kolekcja);
			return;
		}
		StopCoroutine("Animacja");
		StartCoroutine("Animacja", kolekcja);
	}

	void Podmienione (bool kolekcja) {
		if (!kolekcja) {
			Picker.instance.ChangeMesh();
		} else if (SaveGame.instance.getSheduledDzban() != -1) {
			SaveGame.instance.LoadCollectionDzban();
		}
	}

	/// <summary>
	/// Shrinks the pot in a quarter second from its present size, swaps it, then grows it back.
	/// </summary>
	IEnumerator Animacja (bool kolekcja) {
		while (widocznosc > 0) {
			widocznosc = Mathf.Clamp01(widocznosc - Time.deltaTime * 4f);
			Dzbanek.localScale = skala_dzbanka * widocznosc;
			yield return null;
		}
		Podmienione(kolekcja);
		while (widocznosc < 1) {
			widocznosc = Mathf.Clamp01(widocznosc + Time.deltaTime * 4f);
			Dzbanek.localScale = skala_dzbanka * widocznosc;
			yield return null;
		}
	}
}
