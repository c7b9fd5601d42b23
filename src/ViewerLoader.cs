/*
 * Rebuilds a saved pot for viewing from XML text held in data, which is either set in the
 * inspector and loaded on Start, or downloaded by LoadPot. Load deserializes a DzbanekSave, then
 * sets the pot mesh, seam groups and height, spaces and scales the control points, paints 32
 * colour bands into TeksturaKolorow and pastes saved pattern stripes onto the Stripes renderers.
 * About 0.2 seconds later OnLoaded initializes SkinnedMesh and bakes through BakeCamera.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.IO;

public class ViewerLoader : MonoBehaviour {
	
	private Color[] znaczek_data;
	/// <summary>
	/// Texture of the pattern last chosen by SetZnaczek; PasteTexturePasek puts it on a stripe.
	/// </summary>
	private Texture2D Znaczek;
	private bool znaczek_loop;
	public string data;
	public Materialy PrintMaterial;
	public MeshRenderer MeshZFreezowany;
	public SkinnedMeshRenderer MeshFilterDzbanka;
	private DzbanekSave save;
	public SkinnedMesh Freezed;
	public Transform Shadow;
	private float height_control;
	public Transform[] PunktyKontrolne;
	public Texture2D TeksturaKolorow;
	public Material GlinaMaterial;
	public Materialy wybrany_material;
	public Materialy wybrana_glina;
	public Renderer[] Stripes;
	
	//URL
	private string pot_url = "http://www.ceramics.example/public/pots/111/9343.xml";
	
    private bool first_frame = true;
	private int frames_to_freeze;
	public TextAsset TestData;
	
	void Awake()
	{
		frames_to_freeze = 1;
	}

	void Start()
	{	
		Load();
	}
	
	private void LoadPot(string path)
	{
		// Only the path segment varies; the download itself starts in GetWWW.
		pot_url = "http://www.ceramics.example/public/pots/"+path+".xml";
		StartCoroutine(GetWWW());
	}
	
    IEnumerator GetWWW()
    {
        WWW w = new WWW(pot_url);
        // Yielding the WWW object resumes the coroutine once the download has finished.
        yield return w;
        data = w.text;
		// A copy of the downloaded text is kept in PlayerPrefs under "datasy" before loading.
		PlayerPrefs.SetString("datasy", data);
    	Load();
    }
	
	void Update()
	{
	    if(first_frame)
        {
			first_frame = false;
        }
	}
	
	/// <summary>
	/// Runs 0.2 seconds after Load and needs SkinnedMesh.instance and BakeCamera.instance to exist.
	/// </summary>
	void OnLoaded()
	{
		
		SkinnedMesh.instance.Init();
		BakeCamera.instance.Bake();
	}
	
	public void Load()
	{
		#region Inicjalizacja
		// Starting from white means texels outside the 8 by 64 area painted below, and the whole
		// texture when save is null, end up white.
		FillTexture(TeksturaKolorow, Color.white);
        XmlSerializer serializer = new XmlSerializer(typeof(DzbanekSave));
        object returned=null;
        using( StringReader stream = new StringReader(data)){
            XmlReaderSettings settings = new XmlReaderSettings();
            // With no XmlResolver, external references in the text are not fetched during parsing.
            settings.XmlResolver = null;
            using( XmlReader reader = XmlReader.Create(stream, settings)){
                returned = serializer.Deserialize( reader );
            }
        }
        save = (DzbanekSave) returned;
		#endregion
		
		if(save!=null)
        {
			height_control = save.height;
			
			PrintShopMenu.instance.DzbanekHeight = height_control;
			
			// Sprawdzamy z ktorej skali korzystamy
			Materialy material = PrintMaterial;
			// The Materialy_Ornament on PrintMaterial supplies both the pot mesh and the seam
			// groups passed to SkinnedMesh.
			if(material!=null)
			{
				Materialy_Ornament ornament = (Materialy_Ornament)material.gameObject.GetComponent(typeof(Materialy_Ornament));
				MeshFilterDzbanka.sharedMesh = ornament.Mesh;
				SkinnedMesh.instance.Szew = ornament.GetSzew();
			}
			
			// Skalowanie dzbanka:
			Vector3 lp = PunktyKontrolne[1].localPosition;
			// Control point 1 goes to 90% of the saved height; for example height 0.5 puts it at y
			// 0.45.
			lp.y = height_control*0.9f;
			PunktyKontrolne[1].localPosition = lp;
			
			// Deltowanie
			Vector3 delta = PunktyKontrolne[1].localPosition - PunktyKontrolne[0].localPosition;
			for(int i=2;i!=PunktyKontrolne.Length;i++)
			{
				PunktyKontrolne[i].localPosition = PunktyKontrolne[i-1].localPosition + delta;
			}

			// Tekstura
			float wsp = height_control;
			Materialy m = Inventory.instance.getInventoryItemByID(save.glinka_id);
			if(m==null)
                m = Inventory.instance.DefaultGlina;
			if(m!=null)
			{
				int i=0;
				// Clamping keeps bump_id inside the name array; for example bump_id 5 with three
				// names uses index 2.
				i = Mathf.Clamp(save.bump_id, 0, m.TeksturaBurnedName.Length-1);
				GlinaMaterial.SetTexture("_MainTex", (Texture2D)Resources.Load("_brushes/"+m.TeksturaBurnedName[i]));
				i = Mathf.Clamp(save.bump_id, 0, m.TeksturaBump.Length-1);
				
				// Skalowanie
				MeshZFreezowany.renderer.material.SetTextureScale("_MainTex", new Vector2(1,wsp));
				MeshZFreezowany.renderer.material.SetTextureOffset("_MainTex", new Vector2(0,1-wsp));
			}
			// The baked texture replaces the main texture, while the scale and offset set above
			// stay in place.
			MeshZFreezowany.material.SetTexture("_MainTex", BakeCamera.instance.getBakedTexture());
			for(int i=0;i!=PunktyKontrolne.Length;i++)
			{
				// save.Skale needs at least one entry per control point.
				PunktyKontrolne[i].localScale = save.Skale[i];
			}
			
			
			
			// Each saved colour fills an 8-wide, 2-tall block: colour i covers columns 0 to 7 of
			// rows 2i and 2i+1, so the 32 colours span rows 0 to 63.
			for(int i=0;i!=32;i++)
			{
				TeksturaKolorow.SetPixel(0,i*2, save.save_farby[i]);
				TeksturaKolorow.SetPixel(1,i*2, save.save_farby[i]);
				TeksturaKolorow.SetPixel(2,i*2, save.save_farby[i]);
				TeksturaKolorow.SetPixel(3,i*2, save.save_farby[i]);
				TeksturaKolorow.SetPixel(4,i*2, save.save_farby[i]);
				TeksturaKolorow.SetPixel(5,i*2, save.save_farby[i]);
				TeksturaKolorow.SetPixel(6,i*2, save.save_farby[i]);
				TeksturaKolorow.SetPixel(7,i*2, save.save_farby[i]);
				
				TeksturaKolorow.SetPixel(0,i*2+1, save.save_farby[i]);
				TeksturaKolorow.SetPixel(1,i*2+1, save.save_farby[i]);
				TeksturaKolorow.SetPixel(2,i*2+1, save.save_farby[i]);
				TeksturaKolorow.SetPixel(3,i*2+1, save.save_farby[i]);
				TeksturaKolorow.SetPixel(4,i*2+1, save.save_farby[i]);
				TeksturaKolorow.SetPixel(5,i*2+1, save.save_farby[i]);
				TeksturaKolorow.SetPixel(6,i*2+1, save.save_farby[i]);
				TeksturaKolorow.SetPixel(7,i*2+1, save.save_farby[i]);
			}
			
			// The SetPixel changes take effect only after Apply.
			TeksturaKolorow.Apply();
		
	
			for(int i=0;i!=32;i++)
			{
				// A material_id of -1 marks a row with no pattern.
				if(save.save_wzorkow[i].material_id!=-1)
				{
					MakeSaveWzorek(i, save.save_wzorkow[i].material_id, save.save_wzorkow[i].pasek_y);
				}
			}
        }
		// This is scheduled even when save is null.
		Invoke("OnLoaded", 0.2f);
	}
	
	public void MakeSaveWzorek(int pozycja_y, int material_id, int pasek_y)
	{	
		if(material_id==-1)
		{
			material_id = 200;
		}
		Materialy mat = Inventory.instance.getInventoryItemByID( material_id);
		SetZnaczek(Inventory.instance.getInventoryItemByID( material_id), false);
		
		// Stops when no pattern texture is set.
		if(Znaczek==null)
		{
			return;
		}
		
		int y = pozycja_y;
		// Version 0 saves count rows from one higher and stripes from the other end; with Height
		// 8, pasek_y 2 becomes 5.
		if(save.version==0)
		{	
			y--;
			PasteTexturePasek(y, mat.Height-pasek_y-1);
		}
		else
		{
			PasteTexturePasek(y, pasek_y);
		}
	}
	
    private void PasteTexturePasek(int pos_y, int pasek_y)
    {
        float delta_y = 0;
		// One stripe spans 1/Height of the texture; with Height 4 and pasek_y 1, unit is 0.25, the
		// offset is 0.75 and the scale is -0.25, so the stripe shows v from 0.75 down to 0.5,
		// mirrored.
		float unit_y = 1.0f/wybrany_material.Height;
		delta_y += unit_y*pasek_y;
		
		
		// Rows outside 0 to 31 are ignored; for example a version-0 row 0 becomes -1 and is
		// skipped.
		if(pos_y>=0 && pos_y<=31)
	   	{
			Stripes[pos_y].material.SetTexture("_MainTex", Znaczek);
			Stripes[pos_y].material.SetTextureOffset("_MainTex", new Vector2(0,1-delta_y)); 
			Stripes[pos_y].material.SetTextureScale("_MainTex", new Vector2(wybrany_material.TilingX,-unit_y));
		}
    }

	public void SetZnaczek(Materialy nowy_znaczek, bool clear_memory)
	{
		if(nowy_znaczek!=null)
		{
			// An ornament leaves the current brush alone and only records its id in save.
			if(nowy_znaczek.Kategoria !=ShopCategory.Ornaments)
			{
				wybrany_material = nowy_znaczek;
				Znaczek = (Texture2D) Resources.Load("_brushes/"+nowy_znaczek.TeksturaName);
				// Pixel data is cached only for paint items.
				if(nowy_znaczek.Farba==true)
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
			// A null item clears both the selection and its texture.
			wybrany_material = null;
			Znaczek = null;
		}
	}
	
	private void OnApplicationQuit()
	{
		FillTexture(TeksturaKolorow,Color.white);
	}
	
	private void FillTexture(Texture2D tex, Color col)
	{
		// One row of colour is reused for every row, and Apply(false) uploads without
		// recalculating mipmaps.
		Color[] tablica_zagarniete = new Color[tex.width];
		for(int x=0;x!=tex.width;x++)
		{
			tablica_zagarniete[x] = col;
		}
		
		for(int i=0;i!=tex.height;i++)
		{
			tex.SetPixels(0,i,tex.width,1,tablica_zagarniete);
		}
		tex.Apply(false);
	}
}
