// The main scene ("Pottery", also loaded as "main MULTIRES"): wheel, cameras, managers and the GUI pages.
using UnityEngine;

static partial class MainScene {
	public const int GuiLayer = 9, SelectorLayer = 11, PotLayer = 8, WheelLayer = 12;
	const float PageStep = 2000, PagesY = 10000;

	public static GameMenu Menu;
	static int pageNo;

	public static void Build() {
		pageNo = 0;
		// The save first: the other scripts read SaveGame.instance from their Awake and Start on.
		Kit.Add<SaveGame>(Kit.Obj("SaveGame")); // the full Google Play variant: its defaults
		Kit.Add<Platform>(Kit.Obj("Platform")); // the screen aspect that IPadTransform layouts follow

		// Cameras: the main one flies between the side ("wylot") and the centre ("wlot") pose. It sits where
		// PremiumContentScript keeps it and faces the wheel's axis at half the tallest pot (y 3.15), so the whole column shows.
		GameObject pivot = Kit.Obj("Camera Pivot");
		Kit.Anim(pivot);
		CameraMoveControl camMove = Kit.Add<CameraMoveControl>(pivot);
		camMove.AnimacjaWlotu = Kit.Clip(1f, (1f, "WlotEnd"));
		camMove.AnimacjaWylotu = Kit.Clip(1f, (1f, "WylotEnd"));
		GameObject mainCamGo = Kit.Obj("Main Camera", pivot, 3.4f, 9.05f, -19.42f);
		mainCamGo.transform.localRotation = Quaternion.Euler(16.7f, -9.9f, 0);
		mainCamGo.tag = "MainCamera";
		Camera mainCam = Kit.Cam(mainCamGo, 0, ~((1 << GuiLayer) | (1 << SelectorLayer)));
		mainCam.fov = 23;

		GameObject holder = Kit.Obj("GUI Camera Holder", null, 0, PagesY, -500);
		holder.layer = GuiLayer;
		GameObject guiCamGo = Kit.Obj("GUI Camera", holder);
		Camera guiCam = Kit.Cam(guiCamGo, 1, (1 << GuiLayer) | (1 << SelectorLayer), Screen.height / 2f);
		Kit.Add<Commons>(Kit.Obj("Commons")).GUICamera = guiCam;

		// The wheel, the drag area that spins it on the menu, the background and the theme lights.
		GameObject wheelGo = Kit.Obj("PotterWheel");
		PotterWheel wheel = Kit.Add<PotterWheel>(wheelGo);
		Material wheelMat = Kit.Mat(wheelGo);
		GameObject globus = Kit.Obj("Globus");
		WheelControl wheelControl = Kit.Add<WheelControl>(globus);
		wheelControl.Wheel = wheel;
		GameObject wheelArea = Kit.Obj("WheelDrag", globus, 0, -0.1f, 0);
		wheelArea.layer = WheelLayer;
		Kit.Box(wheelArea, 3, 0.2f, 3);
		GameObject bkg = Kit.Obj("Background", null, 0, 2, 20);
		Kit.Mat(bkg);
		GameObject themeGo = Kit.Obj("ThemeControl");
		Kit.Add<AudioSource>(themeGo);
		ThemeControl theme = Kit.Add<ThemeControl>(themeGo);
		theme.WheelMaterial = wheelMat;
		theme.Background = bkg;
		theme.Light1 = Kit.Add<Light>(Kit.Obj("Light1", null, -3, 4, -3));
		theme.Light2 = Kit.Add<Light>(Kit.Obj("Light2", null, 3, 2, -3));
		theme.GniecenieTheme = Theme("bkg_forest", "wheel_wood", 0.5f);
		theme.MalowanieTheme = Theme("bkg_forest", "wheel_wood", 0.5f);
		theme.WypalanieTheme = Theme("bkg_kiln", "wheel_stone", 0.3f);
		theme.KolekcjaTheme = Theme("bkg_collection", "wheel_stone", 0.3f);
		theme.AukcjaTheme = Theme("bkg_auction", "wheel_stone", 0.4f);
		theme.PhotoTheme = Theme("bkg_photo", "wheel_stone", 0f);

		Kit.Add<iADs>(Kit.Obj("iADs"));
		Kit.Add<GameCenterObject>(Kit.Obj("GameCenterObject"));
		MailBox mailbox = BuildMailBox();
		Inventory inventory = BuildInventory();
		inventory.mailbox = mailbox;

		// The GUI: GameMenu with its fade clips, and one MenuPage a screen, side by side for the GUI camera.
		GameObject gui = Kit.Obj("GUI");
		gui.layer = GuiLayer;
		Kit.Anim(gui, ("Fade In", Kit.Clip(0.4f, (0.4f, "onWylotEnd"))), ("Fade Out", Kit.Clip(0.4f, (0.4f, "onWlotEnd"))));
		Menu = Kit.Add<GameMenu>(gui);
		GameObject fade = Kit.Obj("Fade", guiCamGo, 0, 0, 10);
		Menu.FadeMaterials = new Material[] { Kit.Mat(fade) };
		Menu.GUICameraHandler = holder;
		Menu.GUICamera = guiCam;
		Menu.MainCamera = mainCam;
		Menu.CameraControl = camMove;
		Menu.Globus = wheelControl;
		Menu.MainMenuPage = Page(gui, "MainMenuPage", MenuState.MainMenu, false);
		Menu.ModelingPage = Page(gui, "ModelingPage", MenuState.Modeling, true);
		Menu.PaintingPage = Page(gui, "PaintingPage", MenuState.Painting, true);
		Menu.CollectionPage = Page(gui, "CollectionPage", MenuState.Collection, true);
		Menu.ShopPage = Page(gui, "ShopPage", MenuState.Shop, false);
		Menu.YesNo = Page(gui, "YesNo", MenuState.ResetYESNO, true);
		Menu.ItemsSelector = Page(gui, "GUI-BrushSelector-iPhone", MenuState.ItemsSelector, false);
		Menu.AboutPage = Page(gui, "AboutPage", MenuState.About, false);
		Menu.BurnPage = Page(gui, "BurnPage", MenuState.Burn, true);
		Menu.SellPage = Page(gui, "SellPage", MenuState.Auction, true);
		Menu.EmailBox = Page(gui, "EmailBoxPage", MenuState.EmailBox, false);
		Menu.PhotoPage = Page(gui, "PhotoPage", MenuState.PhotoPage, true);
		Menu.ComunitySendPage = Page(gui, "ComunitySendPage", MenuState.PotteryPageSend, false);
		Menu.PremiumContentPage = Page(gui, "PremiumContentPage", MenuState.PremiumContent, false);
		Menu.NewsPage = Page(gui, "NewsPage", MenuState.News, false);
		Menu.AktywneMenu = Menu.MainMenuPage;
		BuildMainMenu(Menu.MainMenuPage.gameObject);
		BuildTextManager(gui, holder);
		// Each area's objects, in this order (a later one may use what an earlier one made).
		BuildModeling(gui);
		BuildCoins(gui);
		BuildKiln(gui);
		BuildOnline(gui);
	}

	static partial void BuildModeling(GameObject gui);
	static partial void BuildCoins(GameObject gui);
	static partial void BuildKiln(GameObject gui);
	static partial void BuildOnline(GameObject gui);

	static ThemeControl.Theme Theme(string background, string wheel, float fade) {
		return new ThemeControl.Theme { BackgroundTextureName = background, WheelTextureName = wheel,
			Color1 = new Color(1, 0.95f, 0.85f, 1), Color2 = new Color(0.5f, 0.55f, 0.7f, 1), Ambient = new Color(0.3f, 0.3f, 0.3f, 1),
			FadeInTime = fade, FadeOutTime = fade, FadeColor = Color.black, SoundVolume = 0.5f };
	}

	static MenuPage Page(GameObject gui, string name, MenuState id, bool centre) {
		MenuPage p = Kit.Add<MenuPage>(Kit.Obj(name, gui, pageNo++ * PageStep, PagesY, 0));
		p.IdentyfikatorMenu = id;
		p.DzbanekCentrum = centre;
		return p;
	}

	// A GUI button: Button with its id and a collider that the GUI camera sees (sizes in screen pixels).
	public static GameObject Btn(GameObject page, Buttons id, float x, float y, float w = 200, float h = 80, string name = null) {
		GameObject go = Kit.Obj(name ?? id.ToString(), page, x, y, -1);
		Kit.Add<Button>(go).ButtonID = id;
		Kit.Box(go, w, h, 10);
		return go;
	}

	public static FastGUITextureC Quad(GameObject go, float w, float h) {
		Kit.Mat(go);
		FastGUITextureC q = Kit.Add<FastGUITextureC>(go);
		q.Wymiary = new Vector2(w, h);
		q.Zaczepienie = FastGUITextureC.eZaczepienie.Center;
		return q;
	}

	static void BuildMainMenu(GameObject page) {
		MainmenuPage m = Kit.Add<MainmenuPage>(page);
		m.CreateButton = Btn(page, Buttons.Create, -300, 200);
		GameObject flash = Kit.Obj("CreateFlash", m.CreateButton);
		Kit.Mat(flash);
		Kit.Add<ButtonFlash>(m.CreateButton).FlashIcon = flash;
		m.CreateFlashIcon = m.CreateButton;
		m.CreateFlashIconColorRed = new Color(1, 0.2f, 0.2f, 1);
		m.CollectionButton = Btn(page, Buttons.YourCollection, -300, 100);
		Quad(m.CollectionButton, 200, 80);
		m.NewMail = Btn(page, Buttons.EmailBox, -300, 0);
		Quad(m.NewMail, 200, 80);
		m.ShopButton = Btn(page, Buttons.Shop, -300, -100);
		m.AboutButton = Btn(page, Buttons.About, -300, -200);
		m.PageButton = Btn(page, Buttons.PottryPage, 300, 200);
		m.PageTutorial = Kit.Obj("PageTutorial", m.PageButton, -120, 0);
		m.NewsButton = Btn(page, Buttons.News, 300, 100);
		m.PremiumContentButton = Btn(page, Buttons.PremiumContent, 300, 0);
		m.GameCenterButton = Btn(page, Buttons.GameCenter, 300, -100);
		m.GameCenterAchievementsButton = Btn(page, Buttons.GameCenter_Achievements, 300, -200);
		m.BuyFull = Btn(page, Buttons.BuyFull, 0, -300);
		m.ExitButton = Btn(page, Buttons.QuitGame, 420, 320, 120, 80);
		m.Buyfullversion = Btn(page, Buttons.BuyFull, 0, 300, name: "Buyfullversion");
		m.Buyfullversion.SetActive(false);
		m.CollectionFullAlert = Kit.Obj("CollectionFullAlert", page, 0, 0, -2);
		m.CollectionFullAlert.SetActive(false);
		Kit.Add<CollectionFullAlert>(m.CollectionFullAlert);
		Kit.Mat(m.CollectionFullAlert);
		OnlineText(m.CollectionFullAlert, "CollectionFullText", "ID_COLLECTION_FULL", 0, 0);
		m.UnlockingPremiumContentQuest = 5;
	}

	// Six mails: orders (a picture, a pot to copy, a reply, coins) and errands (sell a pot), then a last one.
	static MailBox BuildMailBox() {
		GameObject go = Kit.Obj("MailBox");
		MailBox box = Kit.Add<MailBox>(go);
		int[] kasa = { 50, 0, 80, 0, 120, 0 };
		box.Mails = new Email[kasa.Length];
		for (int i = 0; i < box.Mails.Length; i++) {
			Email e = Kit.Add<Email>(Kit.Obj("Mail" + i, go));
			e.TrescID = "ID_MAIL_" + i;
			e.isPhoto = e.isReply = kasa[i] > 0;
			e.PictureName = e.isPhoto ? "order" : "";
			e.KasaZaZamowienie = kasa[i];
			e.WarunekWyslanychDzbankow = e.isPhoto ? 1 : 0;
			e.WarunekSprzedanychDzbankow = i == 1 || i == 3 ? 1 : 0;
			box.Mails[i] = e;
		}
		return box;
	}

	static Inventory BuildInventory() {
		GameObject go = Kit.Obj("Inventory");
		Inventory inv = Kit.Add<Inventory>(go);
		inv.Kategorie = new WzorekCategory[] {
			Category(go, ShopCategory.Glinki, "ID_CAT_CLAY", 0, 0, 0, 50),
			Category(go, ShopCategory.Farby, "ID_CAT_COLORS", 100, 0, 0, 0, 20),
			Category(go, ShopCategory.WzorkiBasic, "ID_CAT_BASIC", 200, 0, 30, 30),
			Category(go, ShopCategory.Ornaments, "ID_CAT_ORNAMENTS", 1001, 40, 40),
			Category(go, ShopCategory.All, "ID_CAT_ALL", 400, 0),
		};
		inv.DefaultGlina = inv.Kategorie[0].Lista[0];
		return inv;
	}

	// A category whose items (Materialy under the Inventory) have ids from firstId on and these prices.
	internal static WzorekCategory Category(GameObject inv, ShopCategory cat, string name, int firstId, params int[] prices) {
		WzorekCategory c = new WzorekCategory { Kategoria = cat, NazwaKategori = name, Icon = Kit.Blank(), Lista = new Materialy[prices.Length] };
		for (int i = 0; i < prices.Length; i++) {
			Materialy m = Kit.Add<Materialy>(Kit.Obj(cat + "_" + i, inv));
			m.id = firstId + i;
			m.Cena = prices[i];
			m.Farba = cat == ShopCategory.Farby;
			m.TeksturaName = m.IkonaSklepowaName = cat + "_" + i;
			m.TeksturaBurnedName = new string[] { m.TeksturaName + "_burned" };
			m.TeksturaBump = new string[] { "bump_" + i };
			c.Lista[i] = m;
		}
		return c;
	}

	// TextManager with the language flags (on the about page) and the GUI roots it tells to update texts.
	static void BuildTextManager(GameObject gui, GameObject holder) {
		TextManager t = Kit.Add<TextManager>(Kit.Obj("TextManager"));
		t.guiPaths = new GameObject[] { gui, holder };
		LanguageID[] langs = { LanguageID.English, LanguageID.French, LanguageID.Italian, LanguageID.Spanish, LanguageID.German,
			LanguageID.Japanese, LanguageID.SimplifiedChinese, LanguageID.Polish, LanguageID.Arabic };
		t.buttonsPics = new Flag[langs.Length];
		GameObject about = Menu.AboutPage.gameObject;
		GameObject slider = Kit.Obj("LanguageSlider", about, 0, 0, -1);
		Kit.Add<IPadTransform>(slider);
		t.slider = Kit.Add<Slider>(slider);
		for (int i = 0; i < langs.Length; i++) {
			GameObject go = i == 0 ? Btn(about, Buttons.LanguageMenuButton, 300, 250, 100, 100, "MainFlag")
				: Btn(about, Buttons.LanguageButton1 + i - 1, 300 - 110 * ((i - 1) % 4), 130 - 110 * ((i - 1) / 4), 100, 100, "Flag" + i);
			Kit.Mat(go);
			Flag f = Kit.Add<Flag>(go);
			f.mLanguage = f.mNewLanguage = langs[i];
			f.mButtonName = go.name;
			t.buttonsPics[i] = f;
		}
	}
}
