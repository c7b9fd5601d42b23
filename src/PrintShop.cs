using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// The print service client behind PrintShopMenuWEB: uploads the design (mesh, material, texture),
/// asks the price of the chosen size and opens the checkout. The URLs are set in the inspector.
/// </summary>
public class PrintShop : MonoBehaviour {

	/// <summary>
	/// Multipart upload of Material, Obiekt and Tekstura (and Ornament); answers the price JSON,
	/// whose body.id names the design.
	/// </summary>
	public string UploadURL;
	/// <summary>
	/// Followed by the design id and "?scale=" with the print scale; answers the price JSON.
	/// </summary>
	public string PriceURL;
	/// <summary>
	/// Followed by the design id, opened in the browser.
	/// </summary>
	public string CheckoutURL;

	public MeshFilter mf;
	public TextAsset mtl;
	public RenderTexture Kolor;

	public event Action onUploadModelSuccessful;
	public event Action onUploadModelFailed;
	public event Action<string> onPriceRecived;

	/// <summary>
	/// Print scale of sizes 0, 1 and 2, as the menu scales the shown pot.
	/// </summary>
	static readonly float[] Skale = { 0.5f, 1f, 1.5f };

	int ornament_id;
	int size = 1;
	string design_id;

	public void SetOrnamentID (int id) {
		ornament_id = id;
	}

	public void UploadDesignWeb () {
		StartCoroutine(Upload());
	}

	/// <summary>
	/// Before the upload the size is only kept; the price is asked once the design is uploaded.
	/// </summary>
	public void UpdateSize (int new_size) {
		size = new_size;
		if (design_id != null) StartCoroutine(GetPrice());
	}

	public void GoToCheckout () {
		Application.OpenURL(CheckoutURL + design_id);
	}

	IEnumerator Upload () {
		RenderTexture.active = Kolor;
		Texture2D tekstura = new Texture2D(Kolor.width, Kolor.height);
		tekstura.ReadPixels(new Rect(0, 0, Kolor.width, Kolor.height), 0, 0);
		tekstura.Apply();
		RenderTexture.active = null;

		System.Text.ASCIIEncoding encoding = new System.Text.ASCIIEncoding();
		WWWForm form = new WWWForm();
		form.AddBinaryData("Material", encoding.GetBytes(mtl.text), "design.mtl", "text/plain");
		form.AddBinaryData("Obiekt", encoding.GetBytes(ObjExporter.MeshToString(mf, 18.5f)), "design.obj", "text/plain");
		form.AddBinaryData("Tekstura", tekstura.EncodeToPNG(), "design.png", "image/png");
		form.AddField("Ornament", ornament_id.ToString());

		WWW w = new WWW(UploadURL, form);
		yield return w;

		Hashtable odpowiedz = string.IsNullOrEmpty(w.error) ? MiniJSON.jsonDecode(w.text) as Hashtable : null;
		Hashtable body = odpowiedz != null ? odpowiedz["body"] as Hashtable : null;
		if (body == null || body["id"] == null) {
			Debug.Log("Print upload failed: " + w.error);
			if (onUploadModelFailed != null) onUploadModelFailed();
			yield break;
		}
		design_id = body["id"].ToString();
		if (onUploadModelSuccessful != null) onUploadModelSuccessful();
		StartCoroutine(GetPrice());
	}

	IEnumerator GetPrice () {
		WWW w = new WWW(PriceURL + design_id + "?scale=" + Skale[size].ToString(System.Globalization.CultureInfo.InvariantCulture));
		yield return w;
		if (string.IsNullOrEmpty(w.error)) {
			if (onPriceRecived != null) onPriceRecived(w.text);
		} else {
			Debug.Log("Print price failed: " + w.error);
		}
	}
}
