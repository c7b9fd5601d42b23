// The main scene's modelling part: the pot (Picker, control points, SkinnedMesh), the modelling, items selector and collection pages, OrderPreview's frame, Tutorial.
using UnityEngine;

static partial class MainScene {
	public const int Punkty = 8; // DzbanekSave.Skale and OrderPreview's shape score count 8 control points
	public const float PunktyOdstep = 0.27f; // the column's gap at the start height 0.3 (UpdateHeight: 0.9 * height)

	public static Picker PickerObj;
	public static GameObject BakeStage; // the clay and the 32 pattern stripes, for the bake camera
	public static OrderPreview OrderPreviewObj;
	public static CollectionPage Collection;

	static partial void BuildModeling(GameObject gui) {
		Kit.Add<AudioMute>(Menu.MainCamera.gameObject);
		BuildPot();
		BuildOrderPreview();
		BuildModelingPage(Menu.ModelingPage.gameObject);
		BuildItemsSelector(Menu.ItemsSelector.gameObject);
		BuildCollectionPage(Menu.CollectionPage.gameObject);
	}

	static void BuildPot() {
		PotterWheel wheel = Menu.Globus.Wheel;
		GameObject root = Kit.Obj("Pot");
		wheel.Dzbanek = root.transform;
		GameObject grip = Kit.Obj("Dzbanek", root, 0, 0.5f, 0); // the layer Picker raycasts: a plane through the axis
		grip.layer = PotLayer;
		Kit.Box(grip, 10, 14, 0.01f);
		Transform[] punkty = new Transform[Punkty];
		for (int i = 0; i < Punkty; i++) punkty[i] = Kit.Obj("Punkt" + i, root, 0, i * PunktyOdstep, 0).transform;

		Mesh mesh = Lathe(Punkty, 3, 16);
		GameObject output = Kit.Obj("DzbanekOutput", wheel.gameObject); // turns with the wheel
		Kit.Add<MeshFilter>(output);
		MeshRenderer outR = Kit.Add<MeshRenderer>(output);
		outR.sharedMaterials = new Material[] { new Material(Shader.Find("Diffuse")), new Material(Shader.Find("Diffuse")) };
		GameObject skinGo = Kit.Obj("DzbanekSkinned", root);
		SkinnedMeshRenderer skin = Kit.Add<SkinnedMeshRenderer>(skinGo);
		skin.sharedMesh = mesh;
		skin.bones = punkty;
		skin.material = new Material(Shader.Find("Diffuse"));
		Kit.Add<SkinnedMesh>(skinGo).Output = outR; // before Picker: Picker's Start uses what SkinnedMesh's Start set
		Materialy_Ornament domyslny = Kit.Add<Materialy_Ornament>(Kit.Obj("DefaultMesh", root));
		domyslny.Mesh = mesh;
		domyslny.Szew = Szew(mesh.vertexCount / 17, 16);

		GameObject shadow = Kit.Obj("Shadow", root, 0, 0.01f, 0);
		Kit.Mat(shadow);
		BakeStage = Kit.Obj("BakeStage", null, 0, -1000, 0);
		GameObject glina = Kit.Obj("Glina", BakeStage);
		Kit.Mat(glina);
		Renderer[] stripes = new Renderer[32];
		for (int i = 0; i < 32; i++) {
			GameObject s = Kit.Obj("Pasek" + i, BakeStage, 0, i, -0.1f);
			Kit.Mat(s);
			stripes[i] = s.renderer;
		}

		Picker p = PickerObj = Kit.Add<Picker>(Kit.Obj("Picker"));
		p.MeshFilterDzbanka = skin;
		p.MeshZFreezowany = outR;
		p.MeshDefaultowy = domyslny;
		p.Shadow = shadow.transform;
		p.PunktyKontrolne = punkty;
		p.Stripes = stripes;
		p.TeksturaKolorow = new Texture2D(8, 64);
		p.TeksturaMarkera = new Texture2D(8, 32);
		p.ModelowanieBump = Kit.Blank();
		p.GlinaMaterial = glina;
		p.ClearColor = new Color(1, 1, 1, 0);
	}

	// A lathed cylinder of radius 1: `sub` rings between neighbouring control points, each ring weighted
	// between its two points; bind poses at the points' start heights.
	static Mesh Lathe(int bones, int sub, int segs) {
		int rings = (bones - 1) * sub + 1, cols = segs + 1;
		Vector3[] v = new Vector3[rings * cols];
		Vector2[] uv = new Vector2[v.Length];
		BoneWeight[] w = new BoneWeight[v.Length];
		int[] t = new int[(rings - 1) * segs * 6];
		for (int r = 0, k = 0; r < rings; r++) {
			int b = System.Math.Min(r / sub, bones - 2);
			float f = (r - b * sub) / (float)sub;
			for (int s = 0; s < cols; s++) {
				float a = s * 2 * Mathf.PI / segs;
				int i = r * cols + s;
				v[i] = new Vector3(Mathf.Cos(a), (b + f) * PunktyOdstep, Mathf.Sin(a));
				uv[i] = new Vector2((float)s / segs, (float)r / (rings - 1));
				w[i] = new BoneWeight { boneIndex0 = b, weight0 = 1 - f, boneIndex1 = b + 1, weight1 = f };
				if (r == rings - 1 || s == segs) continue;
				t[k++] = i; t[k++] = i + cols; t[k++] = i + 1;
				t[k++] = i + 1; t[k++] = i + cols; t[k++] = i + cols + 1;
			}
		}
		Matrix4x4[] bind = new Matrix4x4[bones];
		for (int i = 0; i < bones; i++) bind[i] = Matrix4x4.TRS(new Vector3(0, -i * PunktyOdstep, 0), Quaternion.identity, Vector3.one);
		Mesh m = new Mesh { name = "Dzbanek", vertices = v, uv = uv, boneWeights = w, bindposes = bind, triangles = t };
		m.RecalculateBounds();
		return m;
	}

	// The seam: each ring's last vertex shares the first one's place.
	static int[] Szew(int rings, int segs) {
		int[] s = new int[rings * 3];
		for (int r = 0; r < rings; r++) {
			s[r * 3] = r * (segs + 1) + segs;
			s[r * 3 + 1] = r * (segs + 1);
			s[r * 3 + 2] = -1;
		}
		return s;
	}

	// The order's photo frame follows the GUI camera over the pages, clear of its near plane so that the send
	// button's collider is hit from outside; BuildCoins adds what sending an order uses.
	static void BuildOrderPreview() {
		GameObject go = Kit.Obj("OrderPreview", Menu.GUICamera.gameObject, 0, 0, 50);
		OrderPreview op = OrderPreviewObj = Kit.Add<OrderPreview>(go);
		Menu.OrderPrev = op;
		op.PhotoFrame = Kit.Obj("PhotoFrame", go, -380, -220);
		op.Photo = Kit.Obj("Photo", op.PhotoFrame);
		Kit.Mat(op.Photo);
		op.Slider = Kit.Obj("PhotoSlider", op.PhotoFrame);
		Kit.Box(op.Slider, 200, 200, 10);
		op.SendButton = Btn(op.PhotoFrame, Buttons.SellOrdered, 0, 130, 160, 60);
		op.ProgressBarBox = Kit.Obj("ProgressBarBox", op.PhotoFrame, 0, -130);
		op.ProgressBar = Kit.Obj("ProgressBar", op.ProgressBarBox);
		Kit.Mat(op.ProgressBar);
		op.GwiazdkiKsztaltu = Stars(op.PhotoFrame, "GwiazdkaKsztaltu", -70);
		op.GwiazdkiZnaczkow = Stars(op.PhotoFrame, "GwiazdkaZnaczkow", -100);
	}

	static GameObject[] Stars(GameObject parent, string name, float y) {
		GameObject[] s = new GameObject[5];
		for (int i = 0; i < 5; i++) Kit.Mat(s[i] = Kit.Obj(name + i, parent, -80 + 40 * i, y));
		return s;
	}

	static void BuildModelingPage(GameObject page) {
		Btn(page, Buttons.MainMenu, -400, 320, 160, 80);
		Btn(page, Buttons.GlinkaSelector, 400, 320, 160, 80);
		Btn(page, Buttons.Reset, -400, -320, 160, 80);
		Tutorial t = Kit.Add<Tutorial>(Kit.Obj("Tutorial", page, 0, 250, -1));
		t.Tutorial1 = Hint(t.gameObject, "Tutorial1");
		t.Tutorial2 = Hint(t.gameObject, "Tutorial2");
		t.Tutorial3 = Hint(t.gameObject, "Tutorial3");
	}

	static GameObject Hint(GameObject parent, string name) {
		GameObject go = Kit.Obj(name, parent);
		Kit.Mat(go);
		return go;
	}

	// The items selector that clays (and KILN's brushes) are chosen on: a category strip and an items strip.
	static void BuildItemsSelector(GameObject page) {
		BrushSelectorPage b = Kit.Add<BrushSelectorPage>(page);
		b.CategorySelector = Selector(page, "CategorySelector", 250, 140, SelectorButtonMode.SelectMaterialCategory);
		b.BrushSelector = Selector(page, "BrushSelector", -100, 200, SelectorButtonMode.SelectPotterCategory);
		Btn(page, Buttons.Create, -400, 320, 160, 80, "Back");
		b.UndoButton = Btn(page, Buttons.Undo, 400, 320, 160, 80);
		Kit.Add<IPadTransform>(b.UndoButton);
	}

	// A MenuSelector strip across the page, its items folder and its item prefab (kept off every camera).
	public static MenuSelector Selector(GameObject page, string name, float y, float size, SelectorButtonMode mode) {
		GameObject go = Kit.Obj(name, page, 0, y, -1);
		Kit.Box(go, 1024, size, 10);
		MenuSelector s = Kit.Add<MenuSelector>(go);
		s.ItemsFolder = Kit.Obj("Items", go);
		GameObject item = Kit.Obj("SelectorItem", null, -100000, 0, 0);
		item.layer = SelectorLayer;
		Kit.Mat(item);
		Kit.Box(item, size - 20, size - 20, 4);
		MenuSelectorItem msi = Kit.Add<MenuSelectorItem>(item);
		msi.ButtonMode = mode;
		msi.SelectColor = Color.white;
		GameObject podpis = Kit.Obj("Podpis", item, 0, -size / 2 + 15, -1);
		msi.Podpis = Kit.Add<TextMesh>(podpis);
		Kit.Mat(podpis);
		TextSettings ts = Kit.Add<TextSettings>(podpis);
		ts.textID = "ID_GUI_ITEM"; // an empty text: a category's name or a shop price is written over it, a painting item has none
		ts.mScale = 1;
		s.ItemPrefab = item;
		return s;
	}

	static void BuildCollectionPage(GameObject page) {
		CollectionPage c = Collection = Kit.Add<CollectionPage>(page);
		Menu.collection_page = c;
		c.MenuButton = Btn(page, Buttons.MainMenu, -400, 320, 160, 80);
		c.SellButton = Btn(page, Buttons.Auction, 400, -320, 160, 80);
		Quad(c.SellButton, 160, 80);
		c.PhotoButton = Btn(page, Buttons.Gallery, 400, 320, 160, 80);
		c.Tutorial = Kit.Obj("CollectionTutorial", page, 0, 200, -1);
		c.TutorialText = Kit.Obj("CollectionTutorialText", c.Tutorial);
		foreach (GameObject go in new[] { c.Tutorial, c.TutorialText }) Kit.Add<Animation>(go).clip = Kit.Clip(1f);
		GameObject create = Kit.Obj("CollectionCreateText", page, -400, -320, -1);
		Kit.Add<TextMesh>(create);
		Kit.Mat(create);
		c.CreateButton = Kit.Add<TextSettings>(create);
		c.CreateButton.textID = c.CreateButton.oTextID = "ID_GUI_CREATE"; // CollectionPage's Start restores oTextID before this Start sets it
		c.CreateButton.mScale = 1;
		Selector(page, "CollectionSelector", -120, 200, SelectorButtonMode.CollectionItem).PamietajSelekcje = true;
	}
}
