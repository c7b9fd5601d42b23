/*
 * Rebuilds a saved vessel for gallery display from an XML DzbanekSave stored in PlayerPrefs under
 * "Gallery Dzban". Start reads the string and calls Load, which applies the ornament mesh, spaces
 * the control points by the saved height, sets clay textures, writes 32 saved colours into
 * TeksturaKolorow and pastes each saved pattern band onto its stripe renderer. Load then schedules
 * OnLoaded 0.2 seconds later to initialise the skinned mesh, bake its texture and enable the
 * frozen mesh.
 */
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;
using System.IO;

public class LoaderGalerii : MonoBehaviour {
	public ShadowControl shadow;
	public string data;
	
	public MeshRenderer MeshZFreezowany;
	public SkinnedMeshRenderer MeshFilterDzbanka;
	public SkinnedMesh Freezed;
	public Transform Shadow;
	
	public Transform[] PunktyKontrolne;
	
	public Texture2D TeksturaKolorow;
	public Material GlinaMaterial;
	
	public Materialy wybrany_material;	/**< aktualnie wybrany (oraz rendowany) wzorek (bez ornamentów) */
	public Materialy wybrana_glina;
	
	public Renderer[] Stripes;	/**< meshe dla każdego paska wzorka */
	Color[] znaczek_data; /**< zapisane pixele aktualnego znaczka */
	private Texture2D Znaczek; /**< tekstura aktualnego znaczka */
	
	private bool znaczek_loop;
	
	private DzbanekSave save;
	
	private float height_control;
	private int frames_to_freeze;
	
	private bool first_frame = true;
	
	void Awake(){
		
		frames_to_freeze = 1;
		
	}

	// Use this for initialization
	void Start () {
		data = PlayerPrefs.GetString("Gallery Dzban");
		
		Load();
	}
	
	// Update is called once per frame
	void Update () {
		
		if(first_frame)
		{
			first_frame = false;
		}
	
	}
	
	private void OnLoaded(){
		
		
		
		SkinnedMesh.instance.Init();
		
		BakeCamera.instance.Bake();
		
		Freezed.enabled = true;
		
	}
	
	public void Load(){
		
		FillTexture(TeksturaKolorow,Color.white);
		
		XmlSerializer Deserializer = new XmlSerializer(typeof(DzbanekSave));
		XmlReaderSettings readerSettings = new XmlReaderSettings();
		// DTDs are refused and no external resources are resolved; an empty or malformed string
		// makes Deserialize throw, so nothing after it runs.
		readerSettings.ProhibitDtd = true;
		readerSettings.XmlResolver = null;
		 object objectFromXML= null;
		using (StringReader Reader = new StringReader(data))
		using (XmlReader xmlReader = XmlReader.Create(Reader, readerSettings))
		{
		   objectFromXML= Deserializer.Deserialize(xmlReader);
		}
		
	
		save = (DzbanekSave)objectFromXML;
		
		if(save != null)
		{
			height_control = save.height;
		
			SaveGame.setLastEditedSaveID(save.save_id);
		
			// Ornament
			Materialy item = Inventory.instance.getInventoryItemByID(save.ornament_id);
			
			if(item!=null )
			{				
				Materialy_Ornament ornam = (Materialy_Ornament)item.gameObject.GetComponent(typeof(Materialy_Ornament));
		
				MeshFilterDzbanka.sharedMesh = ornam.Mesh;
				SkinnedMesh.instance.Szew = ornam.GetSzew();
			}
			
			
			// WYSOKOSC DZBANKA
			Vector3 pos = PunktyKontrolne[1].localPosition;
			// Point 1 sits at 0.9 of the saved height and every later point repeats the step from
			// point 0 to point 1: with point 0 at y 0 and height 1, points land at 0.9, 1.8, 2.7.
			pos.y = height_control*0.9f;
			PunktyKontrolne[1].localPosition = pos;
			
			Vector3 dist = PunktyKontrolne[1].localPosition - PunktyKontrolne[0].localPosition;
			
			for(int i=2;i!=PunktyKontrolne.Length;i++)
			{
				PunktyKontrolne[i].localPosition = PunktyKontrolne[i-1].localPosition + dist;
			}
			
				
				float hh = height_control;
				
				Materialy glinka = Inventory.instance.getInventoryItemByID(save.glinka_id);
				if(glinka == null){ glinka = Inventory.instance.DefaultGlina; }
				if(glinka != null)
				{
					int id_burned = 0;
					
					// The bump index is clamped separately against each texture list, so bump_id 5
					// with three names uses the third.
					id_burned = Mathf.Clamp(save.bump_id,0,glinka.TeksturaBurnedName.Length-1);
					
					GlinaMaterial.SetTexture("_MainTex",
										    (Texture2D)Resources.Load("_brushes/"+glinka.TeksturaBurnedName[id_burned]));
					
					// A negative V scale flips the texture vertically and 1/height stretches it:
					// height 0.5 gives -2.
					GlinaMaterial.SetTextureScale("_MainTex",new Vector2(1,(-1/(hh))));
					
					
					id_burned = Mathf.Clamp(save.bump_id,0,glinka.TeksturaBump.Length-1);
					
					MeshZFreezowany.renderer.material.SetTexture("_BumpMap",
										    (Texture2D)Resources.Load("_brushes/"+glinka.TeksturaBump[id_burned]));
					
					
					
					// Scale hh with offset 1-hh shows the top band of the texture: height 0.6 maps
					// V from 0.4 to 1.
					MeshZFreezowany.renderer.material.SetTextureScale("_MainTex",new Vector2(1,hh));
					MeshZFreezowany.renderer.material.SetTextureOffset("_MainTex",new Vector2(0,1-hh));
					
					MeshZFreezowany.renderer.material.SetColor("_SpecColor",glinka.Specular);
				}
				
				
				// The main texture is then swapped for the baked one, while the scale and offset
				// set above stay on the material.
				MeshZFreezowany.material.SetTexture("_MainTex",BakeCamera.instance.getBakedTexture());
				
				for(int zz=0;zz!=PunktyKontrolne.Length;zz++){
					// Skale needs at least as many entries as there are control points.
					PunktyKontrolne[zz].localScale = save.Skale[zz];
				}
				
				
				// KOLORY
				
			for(int y=0;y!=32;y++)
			{
				// Colour y fills rows 2y and 2y+1 across columns 0 to 7, so the texture must be at
				// least 8 wide and 64 tall.
				TeksturaKolorow.SetPixel(0,y*2,save.save_farby[y]);
				TeksturaKolorow.SetPixel(1,y*2,save.save_farby[y]);
				TeksturaKolorow.SetPixel(2,y*2,save.save_farby[y]);
				TeksturaKolorow.SetPixel(3,y*2,save.save_farby[y]);
				TeksturaKolorow.SetPixel(4,y*2,save.save_farby[y]);
				TeksturaKolorow.SetPixel(5,y*2,save.save_farby[y]);
				TeksturaKolorow.SetPixel(6,y*2,save.save_farby[y]);
				TeksturaKolorow.SetPixel(7,y*2,save.save_farby[y]);
				
				TeksturaKolorow.SetPixel(0,y*2+1,save.save_farby[y]);
				TeksturaKolorow.SetPixel(1,y*2+1,save.save_farby[y]);
				TeksturaKolorow.SetPixel(2,y*2+1,save.save_farby[y]);
				TeksturaKolorow.SetPixel(3,y*2+1,save.save_farby[y]);
				TeksturaKolorow.SetPixel(4,y*2+1,save.save_farby[y]);
				TeksturaKolorow.SetPixel(5,y*2+1,save.save_farby[y]);
				TeksturaKolorow.SetPixel(6,y*2+1,save.save_farby[y]);
				TeksturaKolorow.SetPixel(7,y*2+1,save.save_farby[y]);
				
				
			}
			TeksturaKolorow.Apply();
		
			
			for(int i=0;i!=32;i++)
			{
				if(save.save_wzorkow[i].material_id != -1){
					MakeSaveWzorek(i,save.save_wzorkow[i].material_id,save.save_wzorkow[i].pasek_y);
				}
			}
			
			
		
			
			
		}
		
		Invoke("OnLoaded",0.2f);
		
		shadow.SetScale(PunktyKontrolne[0].localScale.x);
		
	}
	public void MakeSaveWzorek(int pozycja_y,int material_id,int pasek_y)
	{
		if(material_id==-1)
		{
			material_id = 200;
		}
		
		
		Materialy d = Inventory.instance.getInventoryItemByID(material_id);
		
		SetZnaczek(Inventory.instance.getInventoryItemByID(material_id),false);
		
		// SetZnaczek leaves Znaczek null when the material is missing, and the row is then
		// skipped.
		if(Znaczek==null) return;
		
		
		int pos_y = pozycja_y;
		
		// Version 0 saves are shifted down one row and store the band index mirrored: Height 4
		// with pasek_y 0 gives band 3.
		if(save.version == 0)
		{
			pos_y -= 1;
			PasteTexturePasek(pos_y,(d.Height-pasek_y-1));
		}else{
			PasteTexturePasek(pos_y,pasek_y);
		}
		
		
	}
	private void PasteTexturePasek(int pos_y,int pasek_y)
	{
		float pos_v = 0;
		
		// Each band covers 1/Height of V; Height 4 and pasek_y 1 give offset 0.75 and scale -0.25,
		// so V runs from 0.75 down to 0.5.
		float pas_height = 1.0f/(float)(wybrany_material.Height);
	
		
			pos_v += pas_height*(float)pasek_y;
		

		// Rows outside 0 to 31 are ignored, which drops a version-0 row that shifted to -1.
		if(pos_y>=0 && pos_y<= 31){
			
			Stripes[pos_y].material.SetTexture("_MainTex", Znaczek);
			Stripes[pos_y].material.SetTextureOffset("_MainTex", new Vector2(0, 1-pos_v));
			Stripes[pos_y].material.SetTextureScale("_MainTex", new Vector2(wybrany_material.TilingX,-pas_height));
		}
		
	}

	
	public void SetZnaczek(Materialy nowy_znaczek,bool clear_memory)
	{
		if(nowy_znaczek != null){
			
			// Ornaments only record their id in the save and leave the current texture and
			// material as they were; other materials become the active texture, with pixels cached
			// for Farba items.
			if(nowy_znaczek.Kategoria != ShopCategory.Ornaments ){
				wybrany_material = nowy_znaczek;
				Znaczek = (Texture2D)Resources.Load("_brushes/"+nowy_znaczek.TeksturaName);
				if(nowy_znaczek.Farba){ znaczek_data = Znaczek.GetPixels();}
				
			}else{
				Materialy_Ornament o = (Materialy_Ornament)nowy_znaczek.gameObject.GetComponent(typeof(Materialy_Ornament));
				
				save.ornament_id = nowy_znaczek.id;
			}
			
		}else{
			wybrany_material = null;
			Znaczek = null;
		}
	}
	
	void OnApplicationQuit(){
		FillTexture(TeksturaKolorow,Color.white);
	}
	
	/// <summary>
	/// One row buffer is written to every row, and Apply(false) uploads without rebuilding mipmaps.
	/// </summary>
	private void FillTexture(Texture2D tex,Color col){
		
		Color[] dataok = new Color[tex.width];
		for(int i=0;i!=tex.width;i++)
		{
			dataok[i] = col;
		}
		
		
		
		for(int i=0;i!=tex.height;i++)
		{
			tex.SetPixels(0,i,tex.width,1,dataok);
		}
		
		
		tex.Apply(false);
		
	}
	
}
