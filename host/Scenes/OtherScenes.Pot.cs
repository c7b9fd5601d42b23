// The print shop and the web viewer: a pot rebuilt from its XML, and the print shop's menu.
using System;
using UnityEngine;

static partial class OtherScenes {
	const int PotLayer = 8, GuiLayer = 9;

	// The pot that the web page asks the viewer for (its "user/pot"); the server holds its XML.
	public static string PagePot = "21519/337036";

	public static void PrintShop() {
		RenderTexture kolor = new RenderTexture(1024, 1024, 24);
		var pot = Pot(kolor);
		ViewerLoader loader = Kit.Add<ViewerLoader>(Kit.Obj("Viewer"));
		loader.data = Resources.Load<TextAsset>("Other/pot").text;
		loader.PunktyKontrolne = pot.punkty;
		loader.MeshFilterDzbanka = pot.skin;
		loader.MeshZFreezowany = pot.output;
		loader.GlinaMaterial = pot.glina;
		loader.Stripes = pot.stripes;
		loader.PrintMaterial = pot.print[0];
		loader.TeksturaKolorow = new Texture2D(8, 64);

		GameObject pivot = Kit.Obj("Camera Pivot");
		Kit.Anim(pivot).clip = Kit.Clip(2f);
		Kit.Cam(Kit.Obj("Main Camera", pivot, 0, 1, -8), 0, 1 << PotLayer).gameObject.tag = "MainCamera";
		GameObject gui = Kit.Obj("GUI", null, 100);
		gui.layer = GuiLayer;
		PrintShopMenu menu = Kit.Add<PrintShopMenu>(Kit.Obj("PrintShopMenu"));
		menu.GUICamera = Kit.Cam(Kit.Obj("GUI Camera", gui, 0, 0, -10), 1, 1 << GuiLayer, 5);
		menu.MainCameraPivot = pivot;
		menu.PivotStartPos = 5;
		menu.PivotMidPos = 2;
		menu.HeightEasing = menu.ButtonEasing = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
		menu.PushButtonEasing = new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, 0.85f));
		menu.Logo = Popup(gui, "Logo", 0, 4);
		menu.Ramka = Popup(gui, "Ramka", 0, 0);
		menu.ExitWelcomeButton = Popup(gui, "ExitWelcomeButton", 0, -2, eButtonID.ExitHelp);
		menu.HelpButton = Popup(gui, "HelpButton", 2, -2, eButtonID.ShowHelp);
		menu.HelpButton2 = Popup(gui, "HelpButton2", 5, -4, eButtonID.ShowHelp);
		menu.PrintButton = Popup(gui, "PrintButton", 5, -2, eButtonID.Print);
		menu.BiggerButton = Popup(gui, "BiggerButton", 5, 0, eButtonID.Bigger);
		menu.GravityWarning = Popup(gui, "GravityWarning", 0, 0);
		menu.AcceptButton = Popup(gui, "AcceptButton", 0, -2);
		menu.Uploading = Popup(gui, "Uploading", 0, 0);
		GameObject miara = Kit.Obj("Linijka", gui, -5, 0); // shown from the start: the menu's ShowRuler reaches only active objects
		menu.MiaraWysokosci = Kit.Add<Linijka>(miara);
		menu.MiaraWysokosci.Napis = Kit.Add<TextMesh>(Kit.Obj("Napis", miara));
		menu.mf = pot.output.GetComponent<MeshFilter>();
		menu.mtl = Resources.Load<TextAsset>("Other/design");
		menu.Kolor = kolor;
	}

	// A print shop element that the menu shows and hides; a button when it has an id.
	static GameObject Popup(GameObject gui, string name, float x, float y, eButtonID? id = null) {
		GameObject go = Kit.Obj(name, gui, x, y);
		Kit.Add<PopupElement>(go);
		if (id != null) {
			Kit.Add<PushButton>(go).ButtonID = id.Value;
			Kit.Box(go, 1.5f, 0.8f, 0.2f);
		}
		go.SetActive(false);
		return go;
	}

	public static void Viewer() {
		var pot = Pot(new RenderTexture(512, 512, 24));
		Kit.Cam(Kit.Obj("Main Camera", null, 0, 1, -8), 0, 1 << PotLayer).gameObject.tag = "MainCamera";
		GameObject go = Kit.Obj("Viewer");
		ViewerLoaderWWW loader = Kit.Add<ViewerLoaderWWW>(go);
		loader.PunktyKontrolne = pot.punkty;
		loader.MeshFilterDzbanka = pot.skin;
		loader.MeshZFreezowany = pot.output;
		loader.GlinaMaterial = pot.glina;
		loader.Stripes = pot.stripes;
		loader.PrintMaterials = pot.print;
		loader.TeksturaKolorow = new Texture2D(8, 64);
		// The web page: it answers the player's SayHello with the pot to show.
		Action<string> log = EngineHost.Log;
		EngineHost.Log = line => {
			log(line);
			if (!line.StartsWith("ExternalCall: SayHello")) return;
			EngineHost.Log = log;
			go.SendMessage("LoadPot", PagePot, SendMessageOptions.RequireReceiver);
		};
	}

	// The pot as a viewer scene holds it: eight control points (bones), a ring mesh skinned a ring a bone (placeholder
	// for the plain pot's mesh), the frozen output, the bake camera, 32 stripes, one clay (id 0) and the ornaments.
	static (Transform[] punkty, SkinnedMeshRenderer skin, MeshRenderer output, Material glina, Renderer[] stripes, Materialy[] print) Pot(RenderTexture bake) {
		const int rings = 8, seg = 12;
		GameObject root = Kit.Obj("Dzbanek");
		root.layer = PotLayer;
		Transform[] punkty = new Transform[rings];
		Matrix4x4[] binds = new Matrix4x4[rings];
		for (int i = 0; i < rings; i++) {
			punkty[i] = Kit.Obj("Punkt" + i, root, 0, i * 0.1f).transform;
			binds[i] = Matrix4x4.identity;
		}
		Vector3[] v = new Vector3[rings * seg];
		BoneWeight[] w = new BoneWeight[v.Length];
		int[] t = new int[(rings - 1) * seg * 6];
		for (int i = 0, k = 0; i < v.Length; i++) {
			float a = i % seg * Mathf.PI * 2 / seg;
			v[i] = new Vector3(Mathf.Cos(a) * 0.5f, 0, Mathf.Sin(a) * 0.5f);
			w[i] = new BoneWeight { boneIndex0 = i / seg, weight0 = 1 };
			if (i >= v.Length - seg) continue;
			int n = i / seg * seg + (i + 1) % seg;
			t[k++] = i; t[k++] = i + seg; t[k++] = n; t[k++] = n; t[k++] = i + seg; t[k++] = n + seg;
		}
		Mesh mesh = new Mesh { vertices = v, boneWeights = w, bindposes = binds, triangles = t };

		GameObject outGo = Kit.Obj("DzbanekFreezed", root);
		Kit.Mat(outGo);
		GameObject skinGo = Kit.Obj("DzbanekSkinned", root);
		SkinnedMeshRenderer skin = Kit.Add<SkinnedMeshRenderer>(skinGo);
		skin.sharedMesh = mesh;
		skin.bones = punkty;
		Material glina = skin.material = new Material(Shader.Find("Diffuse"));
		Kit.Add<SkinnedMesh>(skinGo).Output = outGo.GetComponent<MeshRenderer>();
		GameObject bakeGo = Kit.Obj("BakeCamera", root);
		Kit.Add<BakeCamera>(bakeGo).BakeCam = Kit.Cam(bakeGo, -1, 1 << PotLayer);
		bakeGo.GetComponent<Camera>().targetTexture = bake;
		Renderer[] stripes = new Renderer[32];
		for (int i = 0; i < stripes.Length; i++) {
			GameObject s = Kit.Obj("Pasek" + i, root);
			Kit.Mat(s);
			stripes[i] = s.GetComponent<MeshRenderer>();
		}

		GameObject invGo = Kit.Obj("Inventory");
		Materialy clay = Kit.Add<Materialy>(Kit.Obj("Glina0", invGo));
		clay.TeksturaName = "Glinki_0"; // the main scene's first clay and its pictures
		clay.TeksturaBurnedName = new string[] { "Glinki_0_burned" };
		clay.TeksturaBump = new string[] { "bump_0" };
		Inventory inv = Kit.Add<Inventory>(invGo);
		inv.Kategorie = new WzorekCategory[] { new WzorekCategory { Kategoria = ShopCategory.Glinki, NazwaKategori = "ID_CAT_CLAY", Lista = new Materialy[] { clay } },
			MainScene.Category(invGo, ShopCategory.WzorkiBasic, "ID_CAT_BASIC", 200, 0, 30, 30) }; // the main scene's patterns that a saved pot names
		inv.DefaultGlina = clay;
		Materialy[] print = new Materialy[3]; // at id - 1000: the plain pot, then the main scene's two ornaments
		for (int i = 0; i < print.Length; i++) {
			print[i] = Kit.Add<Materialy>(Kit.Obj("Ornament" + (1000 + i), invGo));
			print[i].id = 1000 + i;
			print[i].Kategoria = ShopCategory.Ornaments;
			if (i == 0) Kit.Add<Materialy_Ornament>(print[i].gameObject).Mesh = mesh;
			else MainScene.Ornament(print[i].gameObject, i - 1);
		}
		return (punkty, skin, outGo.GetComponent<MeshRenderer>(), glina, stripes, print);
	}
}
