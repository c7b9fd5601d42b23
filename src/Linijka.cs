using UnityEngine;

/// <summary>
/// The ruler beside the pot in the print shop. It shows the printed height, in centimetres, for the
/// pot's height and the chosen print size.
/// </summary>
public class Linijka : MonoBehaviour {

	public TextMesh Napis;
	/// <summary>
	/// Printed centimetres for a pot of height 1 at print size 1.
	/// </summary>
	public float CmNaWysokosc = 20f;

	float wysokosc;
	float skala = 1f;

	/// <summary>
	/// Sent by the menu's ShowRuler event with the pot's height.
	/// </summary>
	void Show (float dzbanek_wysokosc) {
		wysokosc = dzbanek_wysokosc;
		UpdateNapis();
	}

	public void ChangeHeight (float nowa_skala) {
		skala = nowa_skala;
		UpdateNapis();
	}

	void UpdateNapis () {
		Napis.text = (wysokosc * skala * CmNaWysokosc).ToString("0.0") + " cm";
	}
}
