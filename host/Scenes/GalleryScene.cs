// The gallery scene ("GalleryTest"): the finished pot rebuilt from "Gallery Dzban" in a room, photographed.
using UnityEngine;

static class GalleryScene {
	/// <summary>
	/// BakeLayer is left out of the main camera's mask, so the bake quads draw only into the bake
	/// texture.
	/// </summary>
	const int GuiLayer = MainScene.GuiLayer, BakeLayer = 13;

	public static void Build() {
		Kit.Add<SaveGame>(Kit.Obj("SaveGame"));
		MainScene.BuildStore();
		Kit.Add<iADs>(Kit.Obj("iADs"));
		Kit.Add<GameCenterObject>(Kit.Obj("GameCenterObject"));
		BuildSounds();

		// The room: four walls and the floor that Theme2 dresses, the pot in the middle, the orbiting camera.
		GameObject room = Kit.Obj("Room");
		Theme2 theme = Kit.Add<Theme2>(room);
		// The walls stand 20 units out on x and z, and the ground lies just below 0.
		theme.wall1 = Wall(room, "Wall1", 0, 3, 20);
		theme.wall2 = Wall(room, "Wall2", 20, 3, 0);
		theme.wall3 = Wall(room, "Wall3", 0, 3, -20);
		theme.wall4 = Wall(room, "Wall4", -20, 3, 0);
		theme.ground = Wall(room, "Ground", 0, -0.1f, 0);
		// Each room's pictures (src/Resources/_photothemes) are named as their fields without "_name": bkg_hall_preview_blue, ...
		foreach (System.Reflection.FieldInfo f in typeof(Theme2).GetFields())
			if (f.Name.EndsWith("_name")) f.SetValue(theme, f.Name.Substring(0, f.Name.Length - 5));

		// The camera is a child of the pivot at z -15, so it keeps 15 units from the pivot's point
		// at height 1.
		GameObject pivot = Kit.Obj("Camera Pivot", null, 0, 1, 0);
		GalleryCameraControl orbit = Kit.Add<GalleryCameraControl>(pivot);
		orbit.TheCamera = Kit.Obj("Main Camera", pivot, 0, 0, -15);
		orbit.TheCamera.tag = "MainCamera";
		// The main camera at depth 0 sees every layer except the GUI and bake layers.
		Camera mainCam = Kit.Cam(orbit.TheCamera, 0, ~((1 << GuiLayer) | (1 << BakeLayer)));
		mainCam.fov = 30;
		GameObject shotGo = Kit.Obj("PhotoShootCamera", orbit.TheCamera);
		// The photo camera is a child of the main camera, so it shares its view and mask. At depth
		// -1 and disabled, it does not draw every frame.
		Camera shot = Kit.Cam(shotGo, -1, mainCam.cullingMask);
		shot.enabled = false;

		LoaderGalerii loader = Kit.Add<LoaderGalerii>(Kit.Obj("Gallery Dzban"));
		Pot(loader);
		// The shadow sits 0.01 above the pot's base. LoaderGalerii holds both its transform and
		// its ShadowControl.
		GameObject shadow = Kit.Obj("Shadow", loader.gameObject, 0, 0.01f, 0);
		Kit.Mat(shadow);
		loader.Shadow = shadow.transform;
		loader.shadow = Kit.Add<ShadowControl>(shadow);

		// The GUI: the control page (photo, exit, album, background) and the photo frame page.
		GameObject holder = Kit.Obj("GUI Camera Holder", null, 0, 10000, -500);
		holder.layer = GuiLayer;
		GameObject guiCamGo = Kit.Obj("GUI Camera", holder);
		// Orthographic size Screen.height/2 is 384 for a height of 768, so one unit is one pixel
		// and button offsets like (420, 320) fall inside the ±512 by ±384 view. Depth 1 makes
		// Project choose this camera for GUI-layer objects.
		Camera guiCam = Kit.Cam(guiCamGo, 1, 1 << GuiLayer, Screen.height / 2f);
		Kit.Add<Commons>(Kit.Obj("Commons")).GUICamera = guiCam;
		GameObject gui = Kit.Obj("GUI");
		gui.layer = GuiLayer;
		// Each 0.3 s clip fires its event at its very end, calling onWylotEnd or onWlotEnd on the
		// GUI object.
		Kit.Anim(gui, ("Gallery Fade In", Kit.Clip(0.3f, (0.3f, "onWylotEnd"))), ("Gallery Fade Out", Kit.Clip(0.3f, (0.3f, "onWlotEnd"))));
		GalleryMenu menu = Kit.Add<GalleryMenu>(gui);
		menu.GUICameraHandler = holder;
		menu.GUICamera = guiCam;
		menu.MainCamera = mainCam;
		menu.PhotoShootCamera = shot;
		menu.FadeMaterials = new Material[] { Kit.Mat(Kit.Obj("Fade", guiCamGo, 0, 0, 10)) };
		GameObject flash = Kit.Obj("Flash", guiCamGo, 0, 0, 5);
		Kit.Mat(flash);
		menu.FlashFade = Kit.Add<GalleryScreenFader>(flash);
		// The pages sit 2000 units apart on x. ControlPage is the one set active first.
		menu.ControlPage = Page(gui, "ControlPage", MenuState.GalleryControl, 0);
		menu.PhotoFramePage = Page(gui, "PhotoFramePage", MenuState.GalleryPhotoFrame, 2000);
		menu.AktywneMenu = menu.ControlPage;
		GameObject page = menu.ControlPage.gameObject;
		MainScene.Btn(page, Buttons.TakePhoto, 0, -300);
		menu.ExitButton = MainScene.Btn(page, Buttons.ExitGallery, 420, 320, 120, 80);
		menu.PhotoAlbumButton = MainScene.Btn(page, Buttons.TakePhoto2, 300, -300);
		theme.backgroundButton = MainScene.Btn(page, Buttons.ChangeBackground, -300, -300);
		page = menu.PhotoFramePage.gameObject;
		menu.ThePhoto = Kit.Obj("ThePhoto", page, 0, 50, 0);
		Kit.Mat(menu.ThePhoto);
		MainScene.Btn(page, Buttons.AcceptPhoto, 200, -300);
		MainScene.Btn(page, Buttons.DiscardPhoto, -200, -300);

		// The tutorial hand that drags the camera round once (SaveGame.TutorialState below 4).
		GameObject handGo = Kit.Obj("Hand", holder, 0, 0, 20);
		Kit.Mat(handGo);
		Hand hand = Kit.Add<Hand>(handGo);
		hand.camCotrl = orbit;
		hand.touchPoint = Kit.Obj("TouchPoint", handGo);
		hand.finger1 = Kit.Blank();
		hand.finger2 = Kit.Blank();
		Kit.Anim(handGo, ("HandMotion0", Kit.Clip(1, (1, "HandMotion0End"))), ("HandMotion1", Kit.Clip(1, (1, "HandMotion1End"))),
			("HandMotion2", Kit.Clip(1, (1, "HandMotion2End"))), ("HandMotion3", Kit.Clip(1, (1, "HandMotion3End"))));
	}

	/// <summary>
	/// The main scene's kiln builder also calls this when no "Sounds" object exists yet.
	/// </summary>
	public static void BuildSounds() {
		Sounds s = Kit.Add<Sounds>(Kit.Obj("Sounds"));
		s.PhotoShot = Kit.Add<AudioSource>(Kit.Obj("PhotoShot", s.gameObject));
		s.Sell = Kit.Add<AudioSource>(Kit.Obj("Sell", s.gameObject));
		s.Sold = Kit.Add<AudioSource>(Kit.Obj("Sold", s.gameObject));
		s.FireingStart = Kit.Add<AudioSource>(Kit.Obj("FireingStart", s.gameObject));
	}

	static GameObject Wall(GameObject room, string name, float x, float y, float z) {
		GameObject go = Kit.Obj(name, room, x, y, z);
		Kit.Mat(go);
		return go;
	}

	static MenuPage Page(GameObject gui, string name, MenuState id, float x) {
		MenuPage p = Kit.Add<MenuPage>(Kit.Obj(name, gui, x, 10000, 0));
		p.IdentyfikatorMenu = id;
		return p;
	}

	// The pot as the scripts see it: the main scene's lathed cylinder skinned to 8 control points, the frozen copy
	// SkinnedMesh writes, and the bake camera that draws the 8x64 colour texture and the 32 pattern stripes.
	static void Pot(LoaderGalerii l) {
		GameObject root = l.gameObject;
		l.PunktyKontrolne = new Transform[MainScene.Punkty];
		// Eight points spaced PunktyOdstep apart put the top one at 7 × 0.27 = 1.89. They serve as
		// the skin's bones.
		for (int i = 0; i < MainScene.Punkty; i++) l.PunktyKontrolne[i] = Kit.Obj("Punkt" + i, root, 0, i * MainScene.PunktyOdstep, 0).transform;
		GameObject skinGo = Kit.Obj("Dzbanek", root);
		SkinnedMeshRenderer skin = l.MeshFilterDzbanka = Kit.Add<SkinnedMeshRenderer>(skinGo);
		skin.sharedMesh = MainScene.PotMesh();
		skin.bones = l.PunktyKontrolne;
		skin.material = new Material(Shader.Find("Diffuse"));
		GameObject frozenGo = Kit.Obj("Dzbanek Freezed", root);
		// The frozen renderer starts on the same shared mesh as the skin, and SkinnedMesh on the
		// skin object has it as its Output.
		Kit.Add<MeshFilter>(frozenGo).sharedMesh = skin.sharedMesh;
		l.MeshZFreezowany = Kit.Add<MeshRenderer>(frozenGo);
		l.MeshZFreezowany.sharedMaterials = new Material[] { new Material(Shader.Find("Bumped Specular")), new Material(Shader.Find("Marker")) };
		l.Freezed = Kit.Add<SkinnedMesh>(skinGo);
		l.Freezed.Output = l.MeshZFreezowany;
		l.GlinaMaterial = new Material(Shader.Find("Diffuse"));

		// The bake camera is on BakeLayer and sees only that layer. Its children inherit the layer
		// through Kit.Obj. It is disabled and renders into a 256×256 texture, never to the screen.
		GameObject bake = Kit.Obj("BakeCamera", null, 0, 100, -10);
		bake.layer = BakeLayer;
		Camera cam = Kit.Cam(bake, -2, 1 << BakeLayer, 1);
		cam.enabled = false;
		cam.targetTexture = new RenderTexture(256, 256, 0);
		Kit.Add<BakeCamera>(bake).BakeCam = cam;
		l.TeksturaKolorow = new Texture2D(8, 64, TextureFormat.ARGB32, false);
		Kit.Mat(Kit.Obj("Kolory", bake, 0, 0, 10)).mainTexture = l.TeksturaKolorow;
		l.Stripes = new Renderer[32];
		for (int i = 0; i < 32; i++) {
			// y = i/16 - 1 runs from -1 for stripe 0 to 0.9375 for stripe 31, inside the
			// orthographic size 1. At z 9 the stripes lie nearer the camera than the colour quad
			// at z 10.
			GameObject s = Kit.Obj("Stripe" + i, bake, 0, i / 16f - 1, 9);
			Kit.Mat(s);
			l.Stripes[i] = s.renderer;
		}
	}
}
