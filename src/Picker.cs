/*
 * Drives an interactive pot on a turning wheel. It is a singleton component that shapes the pot by
 * dragging, paints colour rows and stamps pattern stripes onto it, and animates resets, a demo
 * loop and the return from that loop. A vertical chain of control-point transforms carries the
 * shape: height_control, eased toward its target, spaces the points, and each point's x/z scale
 * sets the width at its level. Update chooses the work for the current ToolMode every frame, and
 * every branch acts on the same control points, textures and DzbanekSave record. Save writes that
 * record through SaveGame and PlayerPrefs flags, and Start reloads it unless those flags show that
 * the last run never saved.
 */
using UnityEngine;
using System;

public class Picker : MonoBehaviour {
	/// <summary>
	/// Sub-state of a shaping drag. Gniecenie reads and writes it, and it goes back to None when
	/// the mouse button is released.
	/// </summary>
	public enum ToolState
	{
		None,
		Push,
		Pull,
		Grab,
	}

	public SkinnedMeshRenderer MeshFilterDzbanka;
	public MeshRenderer MeshZFreezowany;
	public Materialy_Ornament MeshDefaultowy;
	public float ShadowOffset;
	public float ShadowNachylenie = 1f;
	public Transform Shadow;

	/// <summary>
	/// Control points ordered bottom to top. Index 0 stays where it is placed and UpdateHeight
	/// moves the rest, so at least two entries are needed.
	/// </summary>
	public Transform[] PunktyKontrolne;
	
	/// <summary>
	/// These two values are recomputed in world space by every FindNearest call. They bound the
	/// band in which shaping and the cursor react.
	/// </summary>
	public float minYPunktyKontrolne;
	public float maxYPunktyKontrolne;
	/// <summary>
	/// One renderer per pattern row. PasteTexture and PasteTexturePasek only write indices 0 to 31.
	/// </summary>
	public Renderer[] Stripes;
	/// <summary>
	/// Paint texture. Writes touch columns 0 to 7 and rows 0 to 63, and Save samples every second
	/// row.
	/// </summary>
	public Texture2D TeksturaKolorow;
	public Texture2D TeksturaMarkera;

	Texture2D Znaczek;
	Color[] znaczek_data;

	Color[] empty_marker;
	
	/// <summary>
	/// Holds up to three distinct brush colours used since the last instant Reset; PasteFarbe fills
	/// it.
	/// </summary>
	Color[] usedColors;
	int usedColorsNo;
	public Boolean used3DifferentColors;

	[HideInInspector]
	public ToolMode tool_mode;

	[HideInInspector]
	public MalowanieMode malowanie_mode;

	bool demo_mode;
	bool height_grabbed;
	bool znaczek_loop;
	bool podswietlonyPasek;

	Transform najblizszy_punkt_kontrolny;
	Transform najblizszy_punkt_kontrolny_sasiad1;
	Transform najblizszy_punkt_kontrolny_sasiad2;

	[HideInInspector]
	public float height_control;

	float height_control_target;
	float prev_height_control;
	/// <summary>
	/// World hit point from the previous shaping frame. Gniecenie subtracts it from the new hit to
	/// get the vertical drag for the height change.
	/// </summary>
	Vector3 grab_point;

	ToolState tool_state;
	ToolState next_tool_state;

	public static Picker instance;
	float min_len = Mathf.Infinity;

	public Texture2D ModelowanieBump;
	public GameObject GlinaMaterial;

	public Materialy wybrany_material;
	public Materialy wybrana_glina;

	DzbanekSave save;

	/// <summary>
	/// Horizontal distance from the previous shaping frame. Comparing it with the current distance
	/// decides whether the wall widens or narrows.
	/// </summary>
	float prev_pick_distance;
	int bake_counter;
	Materialy_Ornament new_ornament;
	public Color ClearColor;
	bool touch_on;
	bool touch_up;
	Vector3[] RR;
	int RR_index;
	float input_power;
	float pad_hold_timer;
	float prev_move_magnitude;

	void Awake () {
		// A second instance only logs a warning and still replaces the static reference, so the
		// last one to wake wins.
		if (instance != null) {
			Debug.Log("Error:  Already an instance of a manager.  Should only be one", this);
		}
		instance = this;
		DzbanekSave dummy_save = new DzbanekSave ();
		RR = new Vector3[10];
		// Stores an empty save under a fixed key as soon as the component wakes.
		SaveGame.SetObject ("DUMMYDzban", dummy_save);
	}

	// Use this for initialization
	void Start () {
		// Must be allocated before Reset or Load below, because makeRandomDzbanek writes one
		// target scale per control point into this array.
		reset_scales_random = new Vector3[PunktyKontrolne.Length];
		height_grabbed = false;
		demo_mode = false;
		tool_mode = ToolMode.None;
		malowanie_mode = MalowanieMode.None;

		save = new DzbanekSave();

		// Installs that have not yet recorded GameVersion 1 drop any temporary pot and reset the
		// create state.
		if (PlayerPrefs.GetInt("GameVersion", 0)==0) {
			SaveGame.setCreateState(0);
			PlayerPrefs.DeleteKey("TempDzban");
		}
		PlayerPrefs.SetInt("GameVersion", 1);

		// QuitWasOK is cleared here and set to 1 only by Save. If the previous run ended without a
		// Save after its start, the temporary pot is thrown away.
		if (PlayerPrefs.GetInt("QuitWasOK", 0)==0) {
			SaveGame.setCreateState(0);
			PlayerPrefs.DeleteKey("TempDzban");
		}
		PlayerPrefs.SetInt("QuitWasOK", 0);

		if (PlayerPrefs.HasKey("TempDzban")) {
			Load("TempDzban");
		} else {
			Reset(true);
		}
		// Load and the ornament branch of SetZnaczek are the only places that set new_ornament.
		// When neither has run, the default mesh is applied.
		if (new_ornament == null) SetMesh(null);

		height_control_target = height_control;
		UpdateHeight();
		
		// Allocated after Load or Reset have run. Until then ClearMarker returns early, because
		// empty_marker is still null.
		empty_marker = new Color[TeksturaMarkera.width * TeksturaMarkera.height];
		ClearMarker();

		SkinnedMesh.instance.Init();
		SkinnedMesh.instance.Freeze();	

		UpdateTextures();
	}

	/// <summary>
	/// Eases the height each frame: at 60 fps the factor 4.5*deltaTime is about 0.075, so the gap
	/// shrinks by roughly 7.5% per frame. Point 1 is placed at height*0.9 above the local origin.
	/// Every later point is then offset from the one below by the same vector d, the full position
	/// difference between points 1 and 0, so the stack is evenly spaced.
	/// </summary>
	void UpdateHeight () {
		height_control = Mathf.Lerp (height_control, height_control_target, 4.5f*Time.deltaTime);
		height_control = Mathf.Clamp01(height_control);
		height_control_target = Mathf.Clamp01(height_control_target);

		Vector3 new_pos = PunktyKontrolne[1].localPosition;
		new_pos.y = height_control*0.9f;
		PunktyKontrolne[1].localPosition = new_pos;

		Vector3 d = PunktyKontrolne[1].localPosition - PunktyKontrolne[0].localPosition;
		for (int i=2; i!=PunktyKontrolne.Length; i++) {
			PunktyKontrolne[i].localPosition = PunktyKontrolne[i-1].localPosition + d;
			}

		// Shadow tiling shrinks as the base widens. With ShadowNachylenie 1 and ShadowOffset 0, a
		// base scale of 2 gives a scale of 0.5 and an offset of 0.25, so the shadow texture is
		// drawn twice as large and stays centred.
		float shadow_scale = 1.0f/(PunktyKontrolne[0].localScale.x*ShadowNachylenie + ShadowOffset);
		Shadow.GetComponent<Renderer>().material.SetTextureScale("_MainTex", new Vector2(
			shadow_scale,
			shadow_scale
			)
		);
		Shadow.GetComponent<Renderer>().material.SetTextureOffset("_MainTex", new Vector2(
			-(shadow_scale-1)/2,
			-(shadow_scale-1)/2
			)
		);

		UpdateTextures();
	}

	/// <summary>
	/// Shows only the top fraction wysokosc of the textures. Example: height 0.3 gives v scale 0.3
	/// and offset 0.7, so v from 0.7 to 1.0 is visible. The clay texture is stretched by -1/height,
	/// so this expects a height above zero.
	/// </summary>
	void UpdateTextures() {
		float wysokosc = height_control;
		MeshZFreezowany.GetComponent<Renderer>().material.SetTextureScale("_MainTex", new Vector2(1, wysokosc));
		MeshZFreezowany.GetComponent<Renderer>().material.SetTextureOffset("_MainTex", new Vector2(0, 1-wysokosc));

		MeshZFreezowany.GetComponent<Renderer>().materials[1].SetTextureScale("_MainTex", new Vector2(0, wysokosc));
		MeshZFreezowany.GetComponent<Renderer>().materials[1].SetTextureOffset("_MainTex", new Vector2(0, 1-wysokosc));

		GlinaMaterial.GetComponent<Renderer>().material.SetTextureScale("_MainTex", new Vector2(1, -(1/wysokosc)));
	}

	/// <summary>
	/// Linear scan for the control point nearest to the world hit. On a tie the earlier index wins
	/// because the test is strict. The neighbours below and above are also kept, and they stay null
	/// at the ends of the array. min_len is left holding the winning distance.
	/// </summary>
	void FindNearest(Vector3 grab_point) {
		najblizszy_punkt_kontrolny = null;

		min_len = Mathf.Infinity;
		minYPunktyKontrolne = PunktyKontrolne [0].position.y;
		maxYPunktyKontrolne = PunktyKontrolne [0].position.y;

		for (int i=0; i!=PunktyKontrolne.Length; i++) {
			if (PunktyKontrolne[i].position.y < minYPunktyKontrolne) {
				minYPunktyKontrolne = PunktyKontrolne[i].position.y;
			}
			if (PunktyKontrolne[i].position.y > maxYPunktyKontrolne) {
				maxYPunktyKontrolne = PunktyKontrolne[i].position.y;
			}

			float d = Vector3.Distance(PunktyKontrolne[i].position, grab_point);
			if (d < min_len) {
				najblizszy_punkt_kontrolny = PunktyKontrolne[i];
				najblizszy_punkt_kontrolny_sasiad1 = null;
				najblizszy_punkt_kontrolny_sasiad2 = null;
				if (i-1 >= 0) najblizszy_punkt_kontrolny_sasiad1 = PunktyKontrolne[i-1];
				if (i+1 <= PunktyKontrolne.Length-1) najblizszy_punkt_kontrolny_sasiad2 = PunktyKontrolne[i+1];

				min_len = d;
			}
		}
	}

	/// <summary>
	/// Uses the same radius rule as Gniecenie to test whether the hit lies near the wall and inside
	/// the vertical band.
	/// </summary>
	void UpdateCursor() {
		Ray r = Camera.main.ScreenPointToRay(Input2.mousePosition);
		// Only layer 8 is hit. hits[0] is used as the grab point, although RaycastAll does not
		// promise any order of hits.
		RaycastHit[] hits = Physics.RaycastAll(r, Mathf.Infinity, 1<<8);
		bool cursor = false;

		if (hits.Length>0) {
			Vector3 grab_point = hits[0].point;
			// Zeroing x projects the hit onto the axis plane, so the distance taken later is just
			// |hit.x|.
			grab_point.x = 0;

			FindNearest(hits[0].point);

			Vector3 scale = najblizszy_punkt_kontrolny.localScale;
			scale.y = 0;
			
			float radius = scale.x;
			if (najblizszy_punkt_kontrolny_sasiad1) {
				Vector3 scale2 = najblizszy_punkt_kontrolny_sasiad1.localScale;
				scale2.y = 0; 
				// Each neighbour adds 15% of its own width. With three points all at scale 1,
				// scale.x becomes 1.3.
				scale += scale2*0.15f;
			}
			if (najblizszy_punkt_kontrolny_sasiad2) {
				Vector3 scale2 = najblizszy_punkt_kontrolny_sasiad2.localScale;
				scale2.y = 0; 
				scale += scale2*0.15f;
			}
			
			// Pulls the reach toward 1 by 40% of the gap. Scale 1.5 gives 1.3 and scale 0.5 gives
			// 0.7. With the neighbours added above, 1.3 gives 1.18.
			if (scale.x > 1) {
				radius = ((scale.x - Mathf.Abs(1-scale.x)*0.4f));
			} else {
				radius = ((scale.x + Mathf.Abs(1-scale.x)*0.4f));
			}

			float d = Vector3.Distance(grab_point, hits[0].point);
			if (d < radius + 0.5f
			    && grab_point.y <= maxYPunktyKontrolne + 0.3f
			    && grab_point.y >= minYPunktyKontrolne - 0.5f)
			{
				cursor = true;
			}
		}
	}

	/// <summary>
	/// Shapes the pot while the mouse button is held. A vertical drag near the axis changes the
	/// height, and a horizontal drag at the nearest control point widens or narrows it there. The
	/// x/z scale of that point is rewritten every call, and the mesh is then refrozen.
	/// </summary>
	void Gniecenie() {
		Ray r = Camera.main.ScreenPointToRay(Input2.mousePosition);
		RaycastHit[] hits = Physics.RaycastAll(r, Mathf.Infinity, 1<<8);

		if (Input2.GetMouseButtonUp(0)) {
			// The -10000 sentinel makes the first frame of the next drag count as an outward move,
			// because pick_distance_change is then about d+10000.
			prev_pick_distance = -10000;
		}

		if (hits.Length>0) {
			Vector3 grab_point = hits[0].point;
			grab_point.x = 0;
			
			FindNearest(hits[0].point);
			
			// Hits more than 0.3 above the top point or 0.5 below the bottom point are ignored.
			// this.grab_point is then left unchanged, so the first frame back in the band uses a
			// larger gp_diff.
			if (grab_point.y > maxYPunktyKontrolne+0.3f 
			    ||  grab_point.y < minYPunktyKontrolne-0.5f
			    )  {
				return;
			}
			
			Vector3 gp_diff = hits[0].point - this.grab_point;
			this.grab_point = hits[0].point;
			
			if (!height_grabbed) {
				height_grabbed = true;
			}


			Vector3 scale = najblizszy_punkt_kontrolny.localScale;
			scale.y = 0;

			float radius = scale.x;
			if (najblizszy_punkt_kontrolny_sasiad1) {
				Vector3 scale2 = najblizszy_punkt_kontrolny_sasiad1.localScale;
				scale2.y = 0;
				scale += scale2*0.15f;
			}
			if (najblizszy_punkt_kontrolny_sasiad2) {
				Vector3 scale2 = najblizszy_punkt_kontrolny_sasiad2.localScale;
				scale2.y = 0;
				scale += scale2*0.15f;
			}

			if (scale.x > 1) {
				radius = ((scale.x - Mathf.Abs(1-scale.x)*0.4f));
			} else {
				radius = ((scale.x + Mathf.Abs(1-scale.x)*0.4f));
			}



			float d = Vector3.Distance(grab_point, hits[0].point);
			// d is |hit.x|, so only grabs within 0.8 of the axis change the height. The clamp to
			// ±0.2 times 0.05 limits each frame to a change of at most 0.01.
			if (d < 0.8f)
			{
				Debug.DrawLine(najblizszy_punkt_kontrolny.transform.position, grab_point, Color.white);

				gp_diff.y = Mathf.Clamp(gp_diff.y, -0.2f, 0.2f);
				height_control_target += gp_diff.y*0.05f;
			}
			
			scale = najblizszy_punkt_kontrolny.localScale;

			if (tool_state != ToolState.None && Mathf.Abs(d-radius) > 0.3f) {
				tool_state = ToolState.None;
			}
			
			if (tool_state == ToolState.None ||
			    tool_state == ToolState.Grab)
			{
				tool_state = ToolState.Grab;
				
				// Wider points allow a longer reach. Scale 1.25 gives l = 0.5 and a maximum pick
				// distance of 1.85, so a previous distance beyond that stops further scaling.
				float l = Mathf.InverseLerp(0.2f, 2.3f, scale.x);
				float max_pick_distance = Mathf.Lerp(1.35f,2.35f, l);
				
				if (prev_pick_distance < max_pick_distance) {	
					float pick_distance_change = d - prev_pick_distance;
					// A move of more than 0.01 outward grows x and z by 0.6*deltaTime, each with
					// its own jitter of ±0.006, and an inward move shrinks them. A smaller move
					// instead draws x and z 90% toward their mean, which rounds the section.
					if (Mathf.Abs(pick_distance_change) > 0.01f) {
						float s = 0.6f*Time.deltaTime;
						
						float smudge = 0.012f;
						if (pick_distance_change > 0) {
							scale.x += s + (UnityEngine.Random.value-0.5f)*smudge;
							scale.z += s + (UnityEngine.Random.value-0.5f)*smudge;
						} else {
							scale.x -= s + (UnityEngine.Random.value-0.5f)*smudge;
							scale.z -= s + (UnityEngine.Random.value-0.5f)*smudge;					  
						}
					} else {
						float sr = (scale.x+scale.z)/2;
						scale.x = Mathf.Lerp(scale.x, sr, 0.9f);
						scale.z = Mathf.Lerp(scale.z, sr, 0.9f);
					}

					// Keeps every control point's width within 0.2 to 2.3, the same range used for
					// the reach above.
					scale.x = Mathf.Clamp(scale.x, 0.2f, 2.3f);
					scale.z = Mathf.Clamp(scale.z, 0.2f, 2.3f);
				}
				
				prev_pick_distance = d;
				najblizszy_punkt_kontrolny.localScale = scale;
			}
			najblizszy_punkt_kontrolny.localScale = scale;
			SkinnedMesh.instance.Freeze();
		}
	}


	/// <summary>
	/// Enters shaping mode only when the press lands within the magnitude of the nearest point's
	/// x/z scale, measured as |hit.x|. It also seeds this.grab_point so the first vertical drag
	/// starts from the press.
	/// </summary>
	void GrabControlStart() {
		Ray r = Camera.main.ScreenPointToRay(Input2.mousePosition);
		RaycastHit[] hits = Physics.RaycastAll(r, Mathf.Infinity, 1<<8);
		if (hits.Length>0) {
			Vector3 grab_point = hits[0].point;
			grab_point.x = 0;
			
			FindNearest(hits[0].point);
			
			Vector3 scale = najblizszy_punkt_kontrolny.localScale;
			scale.y = 0;
			
			float radius = scale.magnitude;
			if (Vector3.Distance(grab_point, hits[0].point) < radius) {
				this.grab_point = hits[0].point;
				tool_mode = ToolMode.Gniecenie;
			}
		}
	}

	// Update is called once per frame
	void Update () {
		UpdateCursor();

		// odspyw
		if (tool_mode == ToolMode.UnDemo) {
			if (save!=null) {
				height_control_target = unDemo_save.height;
				
				for (int i=0; i!=PunktyKontrolne.Length; i++) {
					PunktyKontrolne[i].localScale = Vector3.Lerp(PunktyKontrolne[i].localScale, unDemo_save.Skale[i], 0.2f);
				}

				UpdateHeight();
			}

			if (Time.time > undemo_time + 1.5f) {
				tool_mode = ToolMode.None;
			}
		}

		if (tool_mode == ToolMode.Demo) {
			// The demo moves the pot slowly, at 1% per frame for the height and 3% for the scales,
			// toward targets that DemoMode renews every 0.5 s.
			height_control_target = Mathf.Lerp(height_control_target, reset_height_random, 0.01f);

			for (int i=0; i!=PunktyKontrolne.Length; i++) {
				PunktyKontrolne[i].localScale = Vector3.Lerp(PunktyKontrolne[i].localScale, reset_scales_random[i], 0.03f);
			}
			
			UpdateHeight();
		}

		// resetowaie
		if (tool_mode == ToolMode.Reset) {
			height_control_target = Mathf.Lerp(height_control_target, reset_height_random, 0.2f);

			for (int i=0; i!=PunktyKontrolne.Length; i++) {
				PunktyKontrolne[i].localScale = Vector3.Lerp(PunktyKontrolne[i].localScale, reset_scales_random[i], 0.2f);
			}

			UpdateHeight();

			if (Time.time >= reset_start_time + 1.5f) {
				tool_mode = ToolMode.Gniecenie;
			}
		}
		// While the demo runs, the wheel speed and the shaping and painting branches below are
		// skipped.
		if (demo_mode) {
			DemoMode();
			return;
		}


		// pauzowanie wirowania
		if (tool_mode == ToolMode.None || tool_mode == ToolMode.Wypalanie) 
		{
			PotterWheel.instance.setPredkoscObrotu(1f);
		}

		// gniecenie
		if (tool_mode == ToolMode.Gniecenie) {
			UpdateHeight();
			PotterWheel.instance.setPredkoscObrotu(16f);

			if (Input2.GetMouseButton(0)) {
				Gniecenie();
			}
			if (Input2.GetMouseButtonUp(0)) {
				height_grabbed = false;
				tool_state = ToolState.None;
			}
		}
		
		// malowanie
		if (tool_mode == ToolMode.Malowanie) 
		{
			PotterWheel.instance.setPredkoscObrotu(0.2f);
			Malowanie();
		}
	}

	/// <summary>
	/// Pops the newest paint snapshot from the history. It writes that snapshot back to the colour
	/// texture, rebakes, and updates the order comparison. An empty history does nothing.
	/// </summary>
	public void UndoFarbe() {
		if (save.historia_farby.Count > 0) {
			Color[] wczytana_historia = save.historia_farby[save.historia_farby.Count - 1];
			
			TeksturaKolorow.SetPixels (wczytana_historia);
			TeksturaKolorow.Apply ();
			
			save.historia_farby.RemoveAt(save.historia_farby.Count - 1);
			BakeCamera.instance.Bake();
			OrderPreview.instance.UpdatePodobienswo();
		}
	}

	public void UndoWzorek() {
		if (save.historia_wzorkow.Count > 0) {

			// MakeSaveWzorek below calls SetZnaczek for every slot, which replaces the selected
			// material. The current one is kept here and restored after the loop.
			Materialy starySelectedTool = Picker.instance.wybrany_material;

			PasekWzorkow[] wczytana_historia = save.historia_wzorkow[save.historia_wzorkow.Count - 1];
			
			// Rewrites all 32 pattern slots from the snapshot and re-stamps each stripe through
			// MakeSaveWzorek. Empty slots with id -1 go in as 200.
			for (int i = 0; i != 32; i++) {
				save.save_wzorkow[i].material_id = wczytana_historia[i].material_id;
				save.save_wzorkow[i].pasek_y = wczytana_historia[i].pasek_y;
				
				Picker.instance.MakeSaveWzorek (i,
				                                Picker.instance.save.save_wzorkow [i].material_id,
				                                Picker.instance.save.save_wzorkow [i].pasek_y)
				;
			}
			
			save.historia_wzorkow.RemoveAt(save.historia_wzorkow.Count - 1);
			ClearMemory();
			Picker.instance.SetZnaczek(starySelectedTool, false);
			
			BakeCamera.instance.Bake();
		}
	}

	/// <summary>
	/// Handles painting while the button is held or on the frame it is released. Farby mode blends
	/// the brush colour into the colour texture. Other modes show a pulsing marker, and in Wzorki
	/// mode the release stamps the pattern onto the stripes.
	/// </summary>
	void Malowanie() {
		float d = 0;
		float radius = 0;

		Vector3 grab_point = Vector3.zero;

		if (wybrany_material == null || malowanie_mode == MalowanieMode.None) return;

		Ray r = Camera.main.ScreenPointToRay(Input2.mousePosition);

		RaycastHit[] hits = Physics.RaycastAll(r, Mathf.Infinity, 1 << 8);

		if (hits.Length > 0) {

			if (Input2.GetMouseButton (0) || Input2.GetMouseButtonUp (0)) {
				grab_point = hits [0].point;

			
				grab_point.x = 0;

				Transform p = null;
				float m = Mathf.Infinity;
			
				// Plain nearest-point search. Unlike the shaping code, neighbour widths are not
				// added to the radius here.
				for (int i=0; i!=PunktyKontrolne.Length; i++) {
					float l = Vector3.Distance (PunktyKontrolne [i].position, hits [0].point);

					if (l < m) {
						p = PunktyKontrolne [i];
						m = l;
					}
				}
			
				Vector3 puntScale = p.localScale;
				puntScale.y = 0;
				radius = puntScale.x;
			
				if (puntScale.x > 1) {
					radius = ((puntScale.x - Mathf.Abs (1 - puntScale.x) * 0.4f));
				} else {
					radius = ((puntScale.x + Mathf.Abs (1 - puntScale.x) * 0.4f));
				}
							
			
				d = Vector3.Distance (grab_point, hits [0].point);

			
				// Turns the depth below the top control point into a marker row. With the top at y
				// 3.0 and the hit at 1.5, (1.5+0.3)/6*32*1.02 = 9.79, which truncates to 9; 32-9
				// gives 23, and adding 2 gives 25.
				int pos_y = (int)(((PunktyKontrolne [PunktyKontrolne.Length - 1]).transform.position.y - grab_point.y + 0.3f) / 6.0f * 32.0f * 1.02f);
				pos_y = (32 - pos_y);
				pos_y = Mathf.Clamp (pos_y + 2, 0, 32);

				// The marker is cleared every frame and redrawn only when the hit is inside the
				// radius, so it disappears as soon as the cursor leaves the pot.
				ClearMarker ();

				if (d < radius) {	 
					if (grab_point.y < (PunktyKontrolne [PunktyKontrolne.Length - 1]).transform.position.y) {
						if (malowanie_mode != MalowanieMode.Farby) {
							PasteMarker (pos_y, wybrany_material.Height);
						}
					
						// historia farby
						if (Input2.GetMouseButtonDown (0)) {
							if (malowanie_mode == MalowanieMode.Farby)
								this.UpdateHistorieMalowania ();
						}
					
						if (malowanie_mode == MalowanieMode.Farby) {
							// Paint rows run at double resolution over 64 rows. With the same
							// numbers, (1.5-0.3)/6*32*1.02 = 6.53, which becomes 6, doubled to 12,
							// giving row 64-12 = 52.
							pos_y = (int)(((PunktyKontrolne [PunktyKontrolne.Length - 1]).transform.position.y - grab_point.y - 0.3f) / 6.0f * 32.0f * 1.02f) * 2;
							pos_y = (64 - pos_y);
							pos_y = Mathf.Clamp (pos_y, 0, 63);

							this.PasteFarbe (pos_y);
						}
					}
				}
			}
		
			if (Input2.GetMouseButtonUp (0)) {
				ClearMarker ();
				if (d < radius) {
					if (grab_point.y < (PunktyKontrolne [PunktyKontrolne.Length - 1]).transform.position.y)
					if (malowanie_mode == MalowanieMode.Wzorki) {
						// Stamp start row. With a raw value of 9 and a material Height of 3, 9-3-2
						// gives row 4. That row and the two above it are filled.
						int pos_y = (int)(((PunktyKontrolne [PunktyKontrolne.Length - 1]).transform.position.y - grab_point.y + 0.3f) / 6.0f * 32.0f * 1.02f);
						pos_y -= wybrany_material.Height;
						pos_y -= 2;

						// A history entry is written only when the marker drawn this frame covered
						// at least one row.
						if (podswietlonyPasek) {
							this.UpdateHistorieWzorkow (pos_y);
						}
	
						PasteTexture (pos_y);
					}
				}
			}
		}

		if (Input2.GetMouseButtonUp(0)) {
			OrderPreview.instance.UpdatePodobienswo();
			ClearMarker ();
		}
	}
	
	/// <summary>
	/// Adds a full copy of the paint texture to the history. The oldest entry is dropped when more
	/// than ten are held, so the list holds at most eleven.
	/// </summary>
	void UpdateHistorieMalowania() {
		Color[] obecna_historia = TeksturaKolorow.GetPixels();
		
		if (save.historia_farby.Count > 10) {
			save.historia_farby.RemoveAt(0);
		}

		save.historia_farby.Add(obecna_historia);
		save.history_updated = false;
	}

	/// <summary>
	/// Records the 32 slots as they were, then writes the new material into Height consecutive
	/// slots starting at id_paska. Indices are clamped to 0..31, so rows past the top all land in
	/// slot 31. Nothing is recorded when no brush texture is loaded.
	/// </summary>
	void UpdateHistorieWzorkow(int id_paska) {
		if (Znaczek == null) return;

		PasekWzorkow[] obecna_historia = new PasekWzorkow[32];
		for (int i=0; i!=32; i++) {
			obecna_historia[i] = new PasekWzorkow();
			obecna_historia[i].material_id = save.save_wzorkow[i].material_id;
			obecna_historia[i].pasek_y = save.save_wzorkow[i].pasek_y;
		}
		
		if (save.historia_wzorkow.Count > 10) {
			save.historia_wzorkow.RemoveAt(0);
		}
		
		save.historia_wzorkow.Add(obecna_historia);
		
		for (int i=0; i!=wybrany_material.Height; i++) {
			int pasek = id_paska + i;
			pasek = Mathf.Clamp(pasek, 0, 31);
			save.save_wzorkow[pasek].material_id = wybrany_material.id;
			save.save_wzorkow[pasek].pasek_y = i;
		}
		
		save.history_updated = false;
	}	
		
	/// <summary>
	/// zakresDoSprawdzenia maps the height of the pot to doubled rows. A span of 3 gives
	/// 3/6*32*1.02*2 = 32.6, which becomes 32 entries. Those entries are taken from the end of the
	/// GetPixels array, and Unity orders that array from the bottom row up. It returns false on the
	/// first pixel that is not grey or is brighter than 0.05.
	/// </summary>
	public bool isWholeBlack() {
		int zakresDoSprawdzenia = (int)(((PunktyKontrolne [PunktyKontrolne.Length - 1]).transform.position.y - PunktyKontrolne[0].transform.position.y) / 6.0f * 32.0f * 1.02f * 2);

		Color[] kolorkowe = TeksturaKolorow.GetPixels();
		for (int i = kolorkowe.Length - zakresDoSprawdzenia; i<kolorkowe.Length; i++) {
			if (kolorkowe[i].r != kolorkowe[i].g || kolorkowe[i].g != kolorkowe[i].b) {
				return false;
			}
			
			if (kolorkowe[i].r>0.05f) {
				return false;
			}
		}
		
		return true;
	}


	/// <summary>
	/// Each call moves rows l and l+1 5% toward the brush colour, so holding the brush builds the
	/// colour up over several frames. Only columns 0 to 7 are written, with the colour read from
	/// column 0.
	/// </summary>
	void PasteFarbe(int pos_y) {
		int l = pos_y;

		Color c1 = TeksturaKolorow.GetPixel(0, l);
		c1 = Color.Lerp(c1, znaczek_data[0], 0.05f);

		TeksturaKolorow.SetPixel(0, l, c1);
		TeksturaKolorow.SetPixel(1, l, c1);
		TeksturaKolorow.SetPixel(2, l, c1);
		TeksturaKolorow.SetPixel(3, l, c1);
		TeksturaKolorow.SetPixel(4, l, c1);
		TeksturaKolorow.SetPixel(5, l, c1);
		TeksturaKolorow.SetPixel(6, l, c1);
		TeksturaKolorow.SetPixel(7, l, c1);
		

		if (l+1 <= 63) {
			Color c2 = TeksturaKolorow.GetPixel(0, l+1);
			c2 = Color.Lerp(c2, znaczek_data[0], 0.05f);

			TeksturaKolorow.SetPixel(0, l+1, c2);
			TeksturaKolorow.SetPixel(1, l+1, c2);
			TeksturaKolorow.SetPixel(2, l+1, c2);
			TeksturaKolorow.SetPixel(3, l+1, c2);
			TeksturaKolorow.SetPixel(4, l+1, c2);
			TeksturaKolorow.SetPixel(5, l+1, c2);
			TeksturaKolorow.SetPixel(6, l+1, c2);
			TeksturaKolorow.SetPixel(7, l+1, c2);
		}
		
		TeksturaKolorow.Apply(false);
		BakeCamera.instance.Bake();
		
		
		bool ishere = false;
		
		// Counts a colour once even if it is painted many times. After three distinct colours no
		// more are stored and the flag stays true.
		for (int i = 0; i < usedColorsNo; i++)
			if (usedColors[i] == znaczek_data[0])
				ishere = true;
		
		if (ishere == false) {
			if (usedColorsNo < 3) usedColors[usedColorsNo++] = znaczek_data[0];
			if (usedColorsNo == 3) used3DifferentColors = true;
			else used3DifferentColors = false;
		}

	}
	
	public void ClearMarker() 
	{
		// Called from Load before Start has allocated the buffer, so a null buffer must be
		// skipped.
		if (empty_marker == null) return;

		for (int i=0; i!=empty_marker.Length; i++) {
			empty_marker[i] = new Color(0,0,0,0);
		}
		
		TeksturaMarkera.SetPixels(empty_marker);
		TeksturaMarkera.Apply(false);
	}
		
	/// <summary>
	/// Draws rows pos_y up to but not including pos_y+height, capped at 32. PingPong makes the
	/// brightness and alpha pulse between 0.5 and 1.0. podswietlonyPasek ends true only if at least
	/// one row was drawn.
	/// </summary>
	void PasteMarker(int pos_y, int height) 
	{

		if (height == 0) height = 1;
		float pulse = 0.5f + Mathf.PingPong (Time.time, 0.5f);
		Color kolorek = new Color(pulse, pulse, pulse, pulse);

		int poss2 = Mathf.Clamp(pos_y + height, 0, 32);

			podswietlonyPasek = false;
		for (int poss=pos_y; poss<poss2; poss++) {

			podswietlonyPasek = true;

			TeksturaMarkera.SetPixel(0,poss, kolorek);
			TeksturaMarkera.SetPixel(1,poss, kolorek);
			TeksturaMarkera.SetPixel(2,poss, kolorek);
			TeksturaMarkera.SetPixel(3,poss, kolorek);
			TeksturaMarkera.SetPixel(4,poss, kolorek);
			TeksturaMarkera.SetPixel(5,poss, kolorek);
			TeksturaMarkera.SetPixel(6,poss, kolorek);
			TeksturaMarkera.SetPixel(7,poss, kolorek);
			}
		
		TeksturaMarkera.Apply(false);
	}

	/// <summary>
	/// Splits the brush texture over Height stripes. The negative v scale flips each slice. With
	/// Height 2, the first stripe shows v 1 to 0.5 and the next shows 0.5 to 0. Rows outside 0..31
	/// are skipped, but the slice still advances.
	/// </summary>
	void PasteTexture(int pos_y) {
		float uvOffset = 0;
		float uvHeight = 1.0f/wybrany_material.Height;

		for (int i=0; i!=wybrany_material.Height; i++) {
			if (pos_y >= 0 && pos_y <= 31) {
				Stripes [pos_y].material.SetTexture("_MainTex", Znaczek);
				Stripes [pos_y].material.SetTextureOffset("_MainTex", new Vector2(0, 1 - uvOffset));
				Stripes [pos_y].material.SetTextureScale("_MainTex", new Vector2(wybrany_material.TilingX, -uvHeight));
			}
			pos_y++;
			uvOffset += uvHeight;
		}

		BakeCamera.instance.Bake();
	}

	// pod materialy

	void PasteTexturePasek(int pos_y, int pasek_y) {
		float uvOffset = 0;
		float uvHeight = 1.0f/wybrany_material.Height;

		uvOffset += uvHeight*pasek_y;

		if (pos_y >= 0 && pos_y <= 31) {
			Stripes [pos_y].material.SetTexture("_MainTex", Znaczek);
			Stripes [pos_y].material.SetTextureOffset("_MainTex", new Vector2(0, 1 - uvOffset));
			Stripes [pos_y].material.SetTextureScale("_MainTex", new Vector2(wybrany_material.TilingX, -uvHeight));
		}
	}

	/// <summary>
	/// Rebuilds one stripe from a saved slot. It loads the material as the brush first, so
	/// wybrany_material and Znaczek change as a side effect. Version 0 saves sit one row higher and
	/// count slices from the other end, so Height 3 with pasek_y 0 draws slice 2.
	/// </summary>
	public void MakeSaveWzorek(int pozycja_y, int material_id, int pasek_y) {
		if (material_id==-1) material_id = 200;
		Materialy material = Inventory.instance.getInventoryItemByID(material_id);

		SetZnaczek(Inventory.instance.getInventoryItemByID(material_id), false);
		
		
		if (Znaczek == null) return;
		
		int pos_y = pozycja_y;
		if (save.version==0) {
			pos_y--;
		}
		
		if (save.version == 0) {
			PasteTexturePasek(pos_y, material.Height - pasek_y - 1);
		} else {
			PasteTexturePasek(pos_y, pasek_y);
		}
	}



	/// <summary>
	/// With instant true, the clay texture, stripes, colour texture, pattern slots and shape are
	/// all reset at once. Otherwise shaping mode starts an eased reshape, painting or None mode
	/// clears the paint and both histories, and demo mode picks the next demo target.
	/// </summary>
	public void Reset(bool instant) {
		if (instant) {
			if(!wybrana_glina)
				wybrana_glina = Inventory.instance.DefaultGlina;
			
			GlinaMaterial.GetComponent<Renderer>().material.SetTexture("_MainTex", (Texture2D)Resources.Load("_brushes/" + wybrana_glina.TeksturaName));
			GlinaMaterial.GetComponent<Renderer>().material.SetTextureScale("_MainTex", new Vector2(1,1));
			
			for (int i=0; i!=Stripes.Length; i++) 
				Stripes[i].material.SetTexture("_MainTex", null);
			
			usedColors = new Color[3];
			usedColorsNo = 0;
			
			FillTexture(TeksturaKolorow, ClearColor);
			if (save != null) {
				for (int i = 0; i != 32; i++) {
					save.save_wzorkow[i].material_id = -1;
					save.save_wzorkow[i].pasek_y = 0;
				}
				save.historia_wzorkow.Clear();
			}

			// Must run after the wybrana_glina fallback above and after reset_scales_random has
			// been allocated in Start.
			makeRandomDzbanek(instant);

			OrderPreview.instance.UpdatePodobienswo();
			BakeCamera.instance.Bake();
		} else {
			if (!demo_mode) {
				if (tool_mode == ToolMode.Gniecenie) {
					tool_mode = ToolMode.Reset;
					reset_start_time = Time.time;
					makeRandomDzbanek(false);
				}
				
				if (tool_mode == ToolMode.Malowanie || tool_mode == ToolMode.None) {
					for (int i=0; i!=Stripes.Length; i++) 
						Stripes[i].material.SetTexture("_MainTex", null);

					FillTexture(TeksturaKolorow, ClearColor);
					
					if (save != null) {
						for (int i = 0; i != 32; i++) {
							save.save_wzorkow[i].material_id = -1;
							save.save_wzorkow[i].pasek_y = 0;
						}
						save.historia_wzorkow.Clear();
						
						save.historia_farby.Clear();
						BakeCamera.instance.Bake();
					}
				}
			} else {
				tool_mode = ToolMode.Demo;
				reset_start_time = Time.time;
				makeRandomDzbanekDemo(false);
			}

			OrderPreview.instance.UpdatePodobienswo();
		}
	}
	

	Vector3[] reset_scales_random;
    float reset_height_random;
	float reset_start_time;


	/// <summary>
	/// Picks a height of 0.3±0.1 and x/z scales in 0.9..1.1 with y fixed at 1. Instant mode applies
	/// them at once, and otherwise the Update branches ease toward them.
	/// </summary>
	void makeRandomDzbanek(bool instant) {
		reset_height_random = 0.3f + UnityEngine.Random.Range(-0.1f, 0.1f);
		
		if (instant) {
			height_control = reset_height_random;
			height_control_target = reset_height_random;
		}

		for (int i=0; i!=PunktyKontrolne.Length; i++) {
			Vector3 v = new Vector3();
			v.x = UnityEngine.Random.Range(0.9f, 1.1f);
			v.y = 1;
			v.z = UnityEngine.Random.Range(0.9f, 1.1f);
			reset_scales_random[i] = v;
			
			if (instant) {
				PunktyKontrolne[i].localScale = v;			
			}
		}
		
		UpdateHeight();
	}

	float demo_timer;
	int demo_ctrl_point;
	/// <summary>
	/// Each call changes only the target of the point left by the previous call, keeping the
	/// current height. When the index wraps past the last point, a new height in 0.3..0.9 is drawn.
	/// With 5 points, calls renew points 0 to 4 in turn.
	/// </summary>
	void makeRandomDzbanekDemo(bool instant) {
		reset_height_random = height_control;

		int prev_demo_ctrl_pint = demo_ctrl_point;
		demo_ctrl_point++;
		if (demo_ctrl_point == PunktyKontrolne.Length) {
			reset_height_random = 0.5f + UnityEngine.Random.Range(-0.2f, 0.4f);
			demo_ctrl_point = 0;
		}
		
		for (int i=0; i!=PunktyKontrolne.Length; i++) {
			if (i == prev_demo_ctrl_pint) {
				Vector3 v = new Vector3();
				v.x = UnityEngine.Random.Range(0.3f, 2.0f);
				v.y = 1;
				v.z = v.x + UnityEngine.Random.Range(-0.2f, 0.2f);

				reset_scales_random[i] = v;
			}
		}

		UpdateHeight();
	}

	DzbanekSave unDemo_save;
	float undemo_time;

	/// <summary>
	/// Switching on stores the current pot in TempDzban through Save. Switching off reads it back
	/// for the eased UnDemo return.
	/// </summary>
	public void EnableDemoMode(bool onoff) {
		demo_mode = onoff;
		demo_timer = Time.time;

		if (onoff) {
			Save ();
		}

		if (!onoff) {
			tool_mode = ToolMode.UnDemo;
			undemo_time = Time.time;
			unDemo_save = (DzbanekSave)SaveGame.GetObject ("TempDzban", typeof(DzbanekSave));
		}
	}

	public void LosujBumpa() {
		if (save != null) {
			save.bump_id = UnityEngine.Random.Range(0, wybrana_glina.TeksturaBump.Length);
		}
	}

	/// <summary>
	/// Renews the demo target at most once every 0.5 s through Reset(false).
	/// </summary>
	void DemoMode() {
		if (demo_mode) {
			if (Time.time > demo_timer + 0.5f) {
				demo_timer = Time.time;
				Reset(false);
			}
		}
	}


	public void ActivateMode(ToolMode new_mode) {
		tool_mode = new_mode;
	}
	
	/// <summary>
	/// The same selector sets the clay while shaping and the brush while painting. In other modes
	/// it does nothing.
	/// </summary>
	public void onSelectorButton(Materialy selection) {
		if (tool_mode == ToolMode.Gniecenie) {
			SetGlinka(selection);
		} else if (tool_mode == ToolMode.Malowanie) {
			SetZnaczek(selection, true);
		}
	}
	
	public void SetMesh(Materialy_Ornament new_mesh) {
		save.history_updated = false;

		// Only the mesh asset and seam are swapped here. The ornament itself is chosen earlier by
		// SetZnaczek or Load and is applied through ChangeMesh.
		if (new_mesh) {
			MeshFilterDzbanka.sharedMesh = new_mesh.Mesh;
			SkinnedMesh.instance.Szew = new_mesh.GetSzew();
		} else {
			MeshFilterDzbanka.sharedMesh = MeshDefaultowy.Mesh;
			SkinnedMesh.instance.Szew = MeshDefaultowy.GetSzew();
		}
		
		SkinnedMesh.instance.Init();
	}
	
	public void SetGlinka(Materialy nowa_glinka) {
		if (nowa_glinka == null) return;

		save.glinka_id = nowa_glinka.id;
		wybrana_glina = nowa_glinka;
		Wypal(false);
		BakeCamera.instance.Bake();
	}

	public void ClearMemory() {
	}
	
	/// <summary>
	/// Ornaments go to the separate ornament path and do not change the brush. Paint materials
	/// cache their pixels, and PasteFarbe uses pixel 0 of that cache as the brush colour. Passing
	/// null clears both the brush and its texture.
	/// </summary>
	public void SetZnaczek(Materialy nowy_znaczek, bool clear_memory) {
		if (nowy_znaczek != null) {
			if (nowy_znaczek.Kategoria != ShopCategory.Ornaments) {
				wybrany_material = nowy_znaczek;
				Znaczek = (Texture2D)Resources.Load("_brushes/" + nowy_znaczek.TeksturaName);
			
				if (nowy_znaczek.Farba)
					znaczek_data = Znaczek.GetPixels();
			} else {
				new_ornament = nowy_znaczek.GetComponent<Materialy_Ornament>();
				save.ornament_id = nowy_znaczek.id;
				PotterWheel.instance.PodmienDzbanekOrnament();
			}
			
			if (clear_memory) {
				ClearMemory();
			}
		} else {
			wybrany_material = null;
			Znaczek = null;
		}
	}
	
	public void ChangeMesh() {
		SetMesh(new_ornament);
	}

	public DzbanekSave getSave() {
		return save;
	}
	
	/// <summary>
	/// Marks the record as version 1 and keeps one colour per doubled row from column 0, which is
	/// 32 samples. It also copies every control point's scale. Setting QuitWasOK is what lets the
	/// next Start keep TempDzban.
	/// </summary>
	public void Save() {
		if (save != null) {
			save.height = height_control;
			save.version = 1;

			save.save_farby = new Color[32];
			for (int i = 0; i != 32; i++) {
				save.save_farby[i] = TeksturaKolorow.GetPixel(0, i * 2);
			}

			for (int i = 0; i != PunktyKontrolne.Length; i++) {
				save.Skale[i] = PunktyKontrolne[i].localScale;
			}

			SaveGame.SetObject("TempDzban", save);
			PlayerPrefs.SetInt("QuitWasOK", 1);
		}
		
	}

	/// <summary>
	/// With true, the baked texture is shown together with the fired bump and clay textures, using
	/// the saved bump index clamped to each array. With false, the raw clay texture and modelling
	/// bump are restored at their default tiling.
	/// </summary>
	public void Wypal(bool mode) {
		int bump = 0;
		if (save != null) {
			bump = save.bump_id;
		}

		if (mode) {
			MeshZFreezowany.GetComponent<Renderer>().material.SetTexture("_MainTex", BakeCamera.instance.getBakedTexture());
			int bump_id = 0;
			
			bump_id = Mathf.Clamp(bump, 0, wybrana_glina.TeksturaBump.Length - 1);
			MeshZFreezowany.GetComponent<Renderer>().material.SetTexture("_BumpMap", (Texture2D)Resources.Load("_brushes/" + wybrana_glina.TeksturaBump[bump_id]));
			
			bump_id = Mathf.Clamp(bump, 0, wybrana_glina.TeksturaBurnedName.Length - 1);
			GlinaMaterial.GetComponent<Renderer>().material.SetTexture("_MainTex", (Texture2D)Resources.Load("_brushes/" + wybrana_glina.TeksturaBurnedName[bump_id]));
			
			UpdateTextures();
			BakeCamera.instance.Bake();
		} else {
			MeshZFreezowany.GetComponent<Renderer>().material.SetTexture("_MainTex", (Texture2D)Resources.Load("_brushes/" + wybrana_glina.TeksturaName));
			MeshZFreezowany.GetComponent<Renderer>().material.SetTextureOffset("_MainTex", new Vector2(0,0));
			MeshZFreezowany.GetComponent<Renderer>().material.SetTextureScale("_MainTex", new Vector2(1,1));
			
			MeshZFreezowany.GetComponent<Renderer>().material.SetTexture("_BumpMap", ModelowanieBump);
			MeshZFreezowany.GetComponent<Renderer>().material.SetTextureOffset("_BumpMap", new Vector2(0,0));
			MeshZFreezowany.GetComponent<Renderer>().material.SetTextureScale("_BumpMap", new Vector2(1,1));
		}
	}

	/// <summary>
	/// Resets instantly first, so stripes and paint from the previous pot do not remain. Then it
	/// restores clay, ornament mesh, scales, height and history from the named save, falling back
	/// to defaults for unknown ids. A missing save is replaced by a new record.
	/// </summary>
	public void Load(string name) {
		wybrana_glina = Inventory.instance.DefaultGlina;
		
		Reset(true);

		save = (DzbanekSave)SaveGame.GetObject(name, typeof(DzbanekSave));
		if (save!=null) {
			height_control = save.height;
			wybrana_glina = Inventory.instance.getInventoryItemByID(this.save.glinka_id);
			if(wybrana_glina == null)
				wybrana_glina = Inventory.instance.DefaultGlina;
			
			Materialy ornament  = Inventory.instance.getInventoryItemByID(this.save.ornament_id);
			
			if (ornament == null) {
				SetMesh(null);
			} else {
				Materialy_Ornament mo = ornament.GetComponent<Materialy_Ornament>();
				this.new_ornament = mo;
				SetMesh(mo);
			}
			
			for (int i=0; i!=PunktyKontrolne.Length; i++) {
				PunktyKontrolne[i].localScale = save.Skale[i];
			}
			
			height_control_target = height_control;

			UpdateHeight();

			SaveGame.instance.loadHistory(save);

			// Saves under other names are always shown fired. The temporary pot is shown fired
			// only when the create state is 2.
			if (name != "TempDzban") {
				Wypal (true);
			} else {
				if (SaveGame.getCreateState()==2) {
					Wypal (true);
				} else {
					Wypal (false);
				}
			}
		} else {

			Debug.LogError ("Save sie nie wczytal!");
			this.save = new DzbanekSave ();
			Reset (true);
			Wypal (false);
			GlinaMaterial.GetComponent<Renderer>().material.SetTexture("_MainTex", (Texture2D)Resources.Load("_brushes/" + wybrana_glina.TeksturaName));
			
			SetMesh (null);
		}

		height_control_target = height_control;
		UpdateHeight();
		// The brush is cleared after loading, because MakeSaveWzorek and loadHistory may have left
		// one selected.
		wybrany_material = null;
		ClearMarker();
		SkinnedMesh.instance.Freeze();
		Resources.UnloadUnusedAssets();
	}

	/// <summary>
	/// On resume the alert flag is cleared, and the scene may be switched when SaveGame asks for
	/// it. On pause the pot is saved unless the active menu opts out.
	/// </summary>
	void OnApplicationPause(bool aPause) {
		if (!aPause) {
			if (PlayerPrefs.GetString("isAlertPause", string.Empty) != "alert") {
				if (SaveGame.instance != null) {
					if (SaveGame.instance.AppleDemo) {
						PlayerPrefs.SetString("isAlertPause", string.Empty);
						UnityEngine.Application.LoadLevel("AppleDemo");
					}
				}
			}
		}

		if (!aPause)
			PlayerPrefs.SetString ("isAlertPause", string.Empty);

		if (GameMenu.instance)
			if (GameMenu.instance.AktywneMenu.NieZapisujDzbanka) return;

		if (aPause) {
			Save ();
		}
	}

	/// <summary>
	/// Fills the texture one row at a time from a single row buffer and uploads it once at the end,
	/// without mipmaps.
	/// </summary>
	void FillTexture(Texture2D tex, Color col) {
		Color[] colors = new Color[tex.width];
		for (int i=0; i!= tex.width; i++) {
			colors[i] = col;
		}
				
		for (int y=0; y!=tex.height; y++) {
			tex.SetPixels(0, y, tex.width, 1, colors);
		}
		
		tex.Apply(false);
	}
}
