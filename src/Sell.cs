using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The auction page: the selected collection pot is bid up to its price, sold for that many coins
/// and taken out of the collection, SoldText is shown, and the sale ends in Buttons.SellDone.
/// </summary>
public class Sell : MonoBehaviour {

	public GameObject SoldText;
	public TextMesh CenaText;
	public int CenaBazowa = 10;
	public float CzasAukcji = 3f;
	public float CzasPoSprzedazy = 2f;

	int save_id;
	int cena;
	float czas;
	bool aukcja;

	/// <summary>
	/// Sent when the page is chosen; natychmiast skips the bidding.
	/// </summary>
	void EnterAuction (bool natychmiast) {
		save_id = Inventory.instance.getCollectionItem().saveID;
		cena = Wycen((DzbanekSave)SaveGame.GetObject("Dzban" + save_id, typeof(DzbanekSave)));
		czas = natychmiast ? CzasAukcji : 0;
		CenaText.text = "0";
		SoldText.SetActiveRecursively(false);
	}

	/// <summary>
	/// The bidding starts once the page is in view.
	/// </summary>
	void onWlotEnd () {
		aukcja = true;
	}

	/// <summary>
	/// A pot is worth CenaBazowa plus the shop price of its clay, its ornament and each different
	/// pattern on its stripes.
	/// </summary>
	public int Wycen (DzbanekSave dzban) {
		if (dzban == null) return CenaBazowa;
		List<int> materialy = new List<int>();
		materialy.Add(dzban.glinka_id);
		materialy.Add(dzban.ornament_id);
		for (int i = 0; i != dzban.save_wzorkow.Length; i++) {
			if (dzban.save_wzorkow[i].material_id != -1 && !materialy.Contains(dzban.save_wzorkow[i].material_id))
				materialy.Add(dzban.save_wzorkow[i].material_id);
		}
		int suma = CenaBazowa;
		for (int i = 0; i != materialy.Count; i++) {
			Materialy material = Inventory.instance.getInventoryItemByID(materialy[i]);
			if (material) suma += material.Cena;
		}
		return suma;
	}

	void Update () {
		if (!aukcja) return;
		czas += Time.deltaTime;
		CenaText.text = Mathf.RoundToInt(cena * Mathf.Clamp01(czas / CzasAukcji)).ToString();
		if (czas >= CzasAukcji) {
			aukcja = false;
			Sprzedaj();
		}
	}

	/// <summary>
	/// The next pot for the wheel is the last one left in the collection, or the pot in progress
	/// when none is left.
	/// </summary>
	void Sprzedaj () {
		SaveGame.changeKapucha(cena);
		SaveGame.SoldDzbaneksNo++;
		SaveGame.instance.DeleteDzbanek(save_id);
		SaveGame.instance.SheduleLoadCollectionDzban(SaveGame.instance.getLastCollectionID());
		SoldText.SetActiveRecursively(true);
		SoldText.GetComponent<AudioSource>().Play();
		Invoke("SellDone", CzasPoSprzedazy);
	}

	void SellDone () {
		GameMenu.instance.HandleAuction(Buttons.SellDone);
	}
}
