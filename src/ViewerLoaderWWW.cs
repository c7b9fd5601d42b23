/*
 * Rebuilds a saved pot in the viewer from XML text, which comes from PlayerPrefs on devices or
 * from a web request. Load deserializes the text into a DzbanekSave. It then reshapes the control
 * points, picks the ornament mesh and clay textures, writes the paint colours into TeksturaKolorow
 * and assigns stripe patterns. Last, it schedules OnLoaded, which initialises, freezes and bakes
 * the mesh. MakeSaveWzorek, SetZnaczek and PasteTexturePasek share the current stamp state in
 * Znaczek and wybrany_material.
 */
using System.Xml;
using System.IO;
using System.Xml.Serialization;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Text;

public class ViewerLoaderWWW : MonoBehaviour
{
	public string data;

	public Materialy[] PrintMaterials;
	private string pot_url = "http://www.clay-studio.example/public/pots/24862/331219.xml";

	public MeshRenderer MeshZFreezowany;

	public SkinnedMeshRenderer MeshFilterDzbanka;

	public SkinnedMesh Freezed;

	public Transform Shadow;

	public Transform[] PunktyKontrolne;

	public Texture2D TeksturaKolorow;

	public Material GlinaMaterial;

	public Materialy wybrany_material = null;

	public Materialy wybrana_glina = null;

	public Renderer[] Stripes;

	private bool first_frame = true;
	Color[] znaczek_data;
	Texture2D Znaczek;
	bool znaczek_loop;
	DzbanekSave save;
	float height_control;

	private int frames_to_freeze;

	public bool DeviceVersion = false;

	void Awake()
	{
		frames_to_freeze = 1;
	}

	void Start()
	{
		// On devices the XML is read from PlayerPrefs and loaded at once. In the Windows editor a
		// fixed pot is fetched. Elsewhere the hosting web page is called through
		// Application.ExternalCall instead.
		if (DeviceVersion)
		{
			data = PlayerPrefs.GetString("PrintShopPot");
			Load();
			return;
		}
		if (Application.platform == RuntimePlatform.WindowsEditor)
		{
			LoadPot("21519/337036");
		}
		else
		{
			Application.ExternalCall("SayHello", "The game says hello!");
		}
	}

	void LoadPot(string path)
	{
		pot_url = "http://www.clay-studio.example/public/pots/" + path + ".xml";
		StartCoroutine(GetWWW());
	}

	/// <summary>
	/// Waits for the request to finish, keeps the response in data and in PlayerPrefs under
	/// "datasy", and only then calls Load, which parses data.
	/// </summary>
	IEnumerator GetWWW()
	{
		WWW w = new WWW(pot_url);
		yield return w;
		data = w.text;
		PlayerPrefs.SetString("datasy", data);
		Load();
	}

	void Update()
	{
		
        if (first_frame)
		{
			first_frame = false;
		}
	}

	/// <summary>
	/// Runs 0.2 seconds after Load through Invoke. It initialises, freezes and bounds the skinned
	/// mesh before baking.
	/// </summary>
	void OnLoaded()
	{
		SkinnedMesh.instance.Init();
		SkinnedMesh.instance.Freeze();
		SkinnedMesh.instance.CalcPerfectBounds();
		BakeCamera.instance.Bake();
	}

	public void Load()
	{
		// Clears the colour texture to white first, so that pixels from any earlier pot do not
		// remain.
		FillTexture(TeksturaKolorow, Color.white);
		
		XmlSerializer xmlFormat = new XmlSerializer(typeof(DzbanekSave));
		System.Object ret = null;

		using (StringReader streamReader = new StringReader(data))
		{
			XmlReaderSettings settings = new XmlReaderSettings();
			settings.XmlResolver = null;
			ret = xmlFormat.Deserialize(XmlReader.Create(streamReader, settings));
		}
		save = (DzbanekSave)ret;
		if (save != null)
		{
	        height_control = save.height;
			
			print(save.ornament_id);
			
			// Ornament ids are offset by 1000 in PrintMaterials; for example, id 1003 selects
			// PrintMaterials[3]. An id below 1000 or past the array end throws.
			Materialy print_material = PrintMaterials[save.ornament_id - 1000];
			if (print_material != null)
			{

				Materialy_Ornament mat_ornament = (Materialy_Ornament)print_material.gameObject.GetComponent(typeof(Materialy_Ornament));
				
				
				MeshFilterDzbanka.sharedMesh = mat_ornament.Mesh; 
				SkinnedMesh.instance.Szew = mat_ornament.GetSzew();
			}
			
			
			
			Vector3 s = PunktyKontrolne[1].localPosition;
			// Point 1 is set to 90% of the saved height; for example, height 1.0 puts it at y 0.9.
			s.y = height_control * 0.9f;
			PunktyKontrolne[1].localPosition = s;

			// Every later point is placed one step h above the previous one. With point 0 at y 0
			// and point 1 at 0.9, points 2 and 3 land at 1.8 and 2.7.
			Vector3 h = (PunktyKontrolne[1].localPosition - PunktyKontrolne[0].localPosition);
			for (int i = 2; i != PunktyKontrolne.Length; i++)
			{
				PunktyKontrolne[i].localPosition = PunktyKontrolne[i - 1].localPosition + h;
			}

			float tk = height_control;
			Materialy tmp_glina = Inventory.instance.getInventoryItemByID(save.glinka_id);
			if (tmp_glina == null)
			{
				tmp_glina = Inventory.instance.DefaultGlina;
			}
			
			if (tmp_glina != null)
			{
	            // Clamping keeps the index inside the clay's texture list; for example, bump_id 5
	            // with three textures gives index 2. The burned texture is also chosen by bump_id.
	            int burnedTextureId = Mathf.Clamp(save.bump_id, 0, tmp_glina.TeksturaBurnedName.Length - 1);
	            GlinaMaterial.SetTexture("_MainTex", (Texture2D)Resources.Load("_brushes/" + tmp_glina.TeksturaBurnedName[burnedTextureId]));

	            int bumptexid = Mathf.Clamp(save.bump_id, 0, tmp_glina.TeksturaBump.Length - 1);
				// Scaling V by tk and offsetting by 1 - tk makes the frozen mesh sample the top
				// part of the texture. For example, tk 0.6 gives scale 0.6 and offset 0.4, which
				// covers V from 0.4 to 1.0.
				MeshZFreezowany.GetComponent<Renderer>().material.SetTextureScale("_MainTex", new Vector2(1f, tk));
				MeshZFreezowany.GetComponent<Renderer>().material.SetTextureOffset("_MainTex", new Vector2(0f, 1f - tk));
				GlinaMaterial.SetTextureScale("_MainTex", new Vector2(1f, -(1f / tk)));
			}
			MeshZFreezowany.material.SetTexture("_MainTex", BakeCamera.instance.getBakedTexture());

			// Skale needs at least as many entries as there are control points.
			for (int i = 0; i != PunktyKontrolne.Length; i++)
			{
				PunktyKontrolne[i].localScale = save.Skale[i];
			}

			// Each of the 32 saved colours fills an 8-pixel-wide band two rows tall. For example,
			// colour 5 covers rows 10 and 11. Apply then uploads the pixels.
			for (int i = 0; i != 32; i++)
			{
				TeksturaKolorow.SetPixel(0, i * 2, save.save_farby[i]);
				TeksturaKolorow.SetPixel(1, i * 2, save.save_farby[i]);
				TeksturaKolorow.SetPixel(2, i * 2, save.save_farby[i]);
				TeksturaKolorow.SetPixel(3, i * 2, save.save_farby[i]);
				TeksturaKolorow.SetPixel(4, i * 2, save.save_farby[i]);
				TeksturaKolorow.SetPixel(5, i * 2, save.save_farby[i]);
				TeksturaKolorow.SetPixel(6, i * 2, save.save_farby[i]);
				TeksturaKolorow.SetPixel(7, i * 2, save.save_farby[i]);
				TeksturaKolorow.SetPixel(0, i * 2 + 1, save.save_farby[i]);
				TeksturaKolorow.SetPixel(1, i * 2 + 1, save.save_farby[i]);
				TeksturaKolorow.SetPixel(2, i * 2 + 1, save.save_farby[i]);
				TeksturaKolorow.SetPixel(3, i * 2 + 1, save.save_farby[i]);
				TeksturaKolorow.SetPixel(4, i * 2 + 1, save.save_farby[i]);
				TeksturaKolorow.SetPixel(5, i * 2 + 1, save.save_farby[i]);
				TeksturaKolorow.SetPixel(6, i * 2 + 1, save.save_farby[i]);
				TeksturaKolorow.SetPixel(7, i * 2 + 1, save.save_farby[i]);
			}
			TeksturaKolorow.Apply();
		
			for (int i = 0; i != 32; i++)
			{
				// A material_id of -1 marks an empty stripe slot, so it is skipped.
				if (save.save_wzorkow[i].material_id != -1)
				{
					MakeSaveWzorek(i, save.save_wzorkow[i].material_id, save.save_wzorkow[i].pasek_y);
				}
			}
		}

		Invoke("OnLoaded", 0.2f);
	}

	public void MakeSaveWzorek(int pozycja_y, int material_id, int pasek_y)
	{
		if (material_id == -1)
		{
			material_id = 200;
		}
		
		Materialy mat = Inventory.instance.getInventoryItemByID(material_id);
		
		SetZnaczek(Inventory.instance.getInventoryItemByID(material_id), false);

		// SetZnaczek leaves Znaczek null when the item is not found, so nothing is pasted.
		if (Znaczek == null)
		{
			return;
		}
		int temp_id_y = pozycja_y;

		// Version 0 saves count rows one higher and number bands from the other end. For example,
		// with Height 8, band 2 becomes band 5, and row 0 becomes -1, which PasteTexturePasek
		// ignores.
		if (save.version == 0)
		{
			temp_id_y--;
			PasteTexturePasek(temp_id_y, mat.Height - pasek_y - 1);
		}
		else
		{
			PasteTexturePasek(temp_id_y, pasek_y);
		}

	}

	/// <summary>
	/// Shows band pasek_y of the current stamp on stripe pos_y, flipped vertically by the negative
	/// scale. For example, with Height 4 and band 1, the offset is 0.75 and the scale is -0.25, so
	/// V runs from 0.75 down to 0.5. The call needs wybrany_material to be set by SetZnaczek first.
	/// </summary>
	void PasteTexturePasek(int pos_y, int pasek_y)
	{
		float hy = 0f;
		float height_pasek = 1f / wybrany_material.Height;
		hy += height_pasek * (pasek_y);
		if (pos_y >= 0 && pos_y <= 31)
		{
			Stripes[pos_y].material.SetTexture("_MainTex", Znaczek);

			Stripes[pos_y].material.SetTextureOffset("_MainTex", new Vector2(0f, 1f - hy));
			Stripes[pos_y].material.SetTextureScale("_MainTex", new Vector2(wybrany_material.TilingX, -height_pasek));		
		}
	}


	public void SetZnaczek(Materialy nowy_znaczek, bool clear_memory)
	{
		if (nowy_znaczek != null)
		{
            // Ornament items do not replace the stamp; they only record their id in the save.
            if (nowy_znaczek.Kategoria != ShopCategory.Ornaments)
            {
				wybrany_material = nowy_znaczek;
                Znaczek = (Texture2D)Resources.Load("_brushes/" + nowy_znaczek.TeksturaName);

				// Pixels are cached only for paint materials.
				if (nowy_znaczek.Farba)
				{
					znaczek_data = Znaczek.GetPixels();
				}
            }
            else
            {
                    Materialy_Ornament ornament = (Materialy_Ornament)nowy_znaczek.gameObject.GetComponent(typeof(Materialy_Ornament));
					
					save.ornament_id = nowy_znaczek.id;
            }
		}
		else
		{
			wybrany_material = null;
			Znaczek = null;
		}
	}

	void OnApplicationQuit()
	{
		FillTexture(TeksturaKolorow, Color.white);
	}

	/// <summary>
	/// Builds one row of the colour, writes it to every row, and applies the result without
	/// rebuilding mipmaps.
	/// </summary>
	void FillTexture(Texture2D tex, Color col)
	{
		Color[] cols = new Color[tex.width];
		for (int x = 0; x != tex.width; x++)
		{
			cols[x] = col;
		}
		for (int y = 0; y != tex.height; y++)
		{
			tex.SetPixels(0, y, tex.width, 1, cols);
		}
		tex.Apply(false);
	}
}
