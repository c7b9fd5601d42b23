// The main scene's kiln, painting and photo parts: the burn page (Burn and its "Progressbar" clip), the Burn and Ready
// slide-out buttons, the painting page, the bake camera, the ornaments' meshes, the photo page (PhotoShoot), the sounds.
using UnityEngine;

static partial class MainScene {
	static partial void BuildKiln(GameObject gui) {
		if (!GameObject.Find("Sounds")) GalleryScene.BuildSounds();
		Ornaments(GameObject.Find("Inventory").GetComponent<Inventory>());

		// The bake camera draws the clay and the pattern stripes (BakeStage) into the pot's texture.
		GameObject bakeGo = Kit.Obj("BakeCamera", BakeStage, 0, 16, -20);
		Camera bakeCam = Kit.Cam(bakeGo, -2, 0);
		bakeCam.enabled = false;
		bakeCam.targetTexture = new RenderTexture(256, 256, 0);
		Kit.Add<BakeCamera>(bakeGo).BakeCam = bakeCam;

		// The kiln: the progress bar and its texts, the fire effects, and the clip that fills the bar and whose events end the firing.
		GameObject page = Menu.BurnPage.gameObject;
		Burn burn = Menu.burnController = Kit.Add<Burn>(page);
		AnimationClip progressbar = Kit.Clip(4f, (3f, "Ready"), (3.3f, "DisableFireFX"), (4f, "EndBurning"));
		progressbar.SetCurve("", typeof(Burn), "Progress", new AnimationCurve(new Keyframe(0, 0), new Keyframe(2.9f, 1)));
		Kit.Anim(page, ("Progressbar", progressbar));
		burn.Texts = Kit.Obj("Texts", page, 0, -250, -1);
		burn.progressText = Text(burn.Texts, "ProgressText", "Firing", 0);
		burn.labelText = Text(burn.Texts, "ProgressLabel", "0 %", 150);
		burn.ProgressBar = Kit.Obj("ProgressBar", page, 0, -300, -1);
		Kit.Mat(burn.ProgressBar);
		burn.ReadyObject = Kit.Obj("BurnReady", page, 0, 250, -1);
		Kit.Mat(burn.ReadyObject);
		burn.NormalFX = Fx("NormalFX");
		burn.BurnFX = Fx("BurnFX");
		burn.BurnFingerFX = Fx("BurnFingerFX");

		// The modelling page's Burn is the slide-out kind that lights the fire under the finger.
		Slide(Menu.ModelingPage.gameObject, Buttons.Burn, burn);

		// Painting: the selectors of patterns, colours and ornaments (hidden in the demo), reset, back, and Ready.
		page = Menu.PaintingPage.gameObject;
		Btn(page, Buttons.MainMenu, -400, 320, 160, 80);
		Btn(page, Buttons.Reset, -400, -320, 160, 80);
		Btn(page, Buttons.BrushesSelector, 400, 220, 160, 80);
		Btn(page, Buttons.ColorsSelector, 400, 120, 160, 80);
		Kit.Add<Ornaments>(Btn(page, Buttons.OrnametSelector, 400, 20, 160, 80));
		Slide(page, Buttons.Ready, burn);

		Kit.Add<PhotoShoot>(Menu.PhotoPage.gameObject);
	}

	// The Inventory of the gallery scene: the same mailbox and items as the main scene's.
	public static void BuildStore() {
		MailBox box = BuildMailBox();
		Inventory inv = BuildInventory();
		inv.mailbox = box;
		Ornaments(inv);
	}

	public static Mesh PotMesh() {
		return Lathe(Punkty, 3, 16);
	}

	// Clays, paints and ornaments have selectors of their own, so the "All" patterns view leaves them out. Each
	// ornament is a pot mesh of its own (placeholder: fewer sides) on the same 8 control points.
	static void Ornaments(Inventory inv) {
		foreach (WzorekCategory c in inv.Kategorie) {
			c.Specjalna = c.Kategoria == ShopCategory.Glinki || c.Kategoria == ShopCategory.Farby || c.Kategoria == ShopCategory.Ornaments;
			if (c.Kategoria == ShopCategory.Ornaments)
				for (int i = 0; i < c.Lista.Length; i++) Ornament(c.Lista[i].gameObject, i);
		}
	}

	// The n-th ornament's mesh (ids from 1001 on: 1000 is the plain pot), also for the viewers' PrintMaterials.
	public static void Ornament(GameObject go, int n) {
		Materialy_Ornament o = Kit.Add<Materialy_Ornament>(go);
		o.Mesh = Lathe(Punkty, 3, 6 + 2 * n);
		o.Szew = Szew(o.Mesh.vertexCount / (7 + 2 * n), 6 + 2 * n);
	}

	static TextMesh Text(GameObject parent, string name, string text, float x) {
		GameObject go = Kit.Obj(name, parent, x, 0);
		Kit.Mat(go);
		TextMesh t = Kit.Add<TextMesh>(go);
		t.text = text;
		return t;
	}

	static GameObject Fx(string name) {
		GameObject go = Kit.Obj(name, null, 0, 0.5f, 0);
		Kit.Add<ParticleEmitter>(Kit.Obj(name + "Emitter", go));
		return go;
	}

	// A WlatujacyButton: the tab (colliders 0 and 1) slides it out, the button itself (collider 2) acts. It casts
	// its rays 100 units far, so it sits near the GUI camera.
	static void Slide(GameObject page, Buttons id, Burn burn) {
		GameObject go = Kit.Obj(id + "Slide", page, 400, -320, -450);
		Quad(go, 160, 80);
		Kit.Add<IPadTransform>(go);
		go.SendMessage("Initialize", SendMessageOptions.RequireReceiver); // the layout the editor stored for every aspect
		WlatujacyButton w = Kit.Add<WlatujacyButton>(go);
		w.ButtonId = id;
		w.burnControll = burn;
		w.DlugoscWylotu = 100;
		GameObject tab = Kit.Obj(id + "Tab", go, 100, 0);
		Kit.Box(tab, 40, 80, 10);
		GameObject button = Kit.Obj(id.ToString(), go);
		Kit.Box(button, 160, 80, 10);
		w.colliders = new GameObject[] { tab, tab, button };
	}
}
