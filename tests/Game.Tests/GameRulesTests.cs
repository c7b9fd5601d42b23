/*
 * Checks single rules of the game's classes in isolation: hashing, URL encoding, aspect choice,
 * input edges, slider removal, PNG CRC repair, save persistence, wheel easing, selling, store and
 * login flows, text formatting and page events. Each test first calls TestKit.Start, which returns
 * the data folder. Most tests build only the objects they need, while some start a scene through
 * GameHost or TestKit. Time and input advance only through TestKit.Play scripts and
 * EngineHost.Step or Run, so every assertion reads the state after a known number of frames or
 * seconds.
 */
using System;
using System.Text;
using UnityEngine;
using Xunit;

// The rules the jobs rest on, in the game's own classes, built directly (no scene) unless a job needs the main scene.
public class GameRulesTests {
	[Fact]
	public void Sha1GivesLowercaseHexAndHashPrependsTheSalt() {
		// HashPure hashes the text alone and returns the digest as lowercase hex.
		Assert.Equal("a9993e364706816aba3e25717850c26c9cd0d89d", SHA1.HashPure("abc"));
		Assert.Equal("da39a3ee5e6b4b0d3255bfef95601890afd80709", SHA1.HashPure(""));
		string data = "{\"uid\":\"zażółć\"}"; // Refundator's hash: UTF-8 of the salt and the data
		// The expected value is computed independently from the UTF-8 bytes of the salt followed
		// by the data. The non-ASCII characters check that Hash encodes the text as UTF-8.
		byte[] salted = Encoding.UTF8.GetBytes("YOUR_SALT_HERE" + data);
		Assert.Equal(Convert.ToHexStringLower(System.Security.Cryptography.SHA1.HashData(salted)), SHA1.Hash(data));
	}

	[Fact]
	public void UrlEncodeKeepsSafeCharsAndEscapesTheRest() {
		// Letters, digits and "-_.~" stay as they are, and everything else becomes %XX with
		// uppercase hex per UTF-8 byte. So a space becomes %20, é becomes the two bytes %C3%A9,
		// and 中 becomes the three bytes %E4%B8%AD.
		Assert.Equal("a%20b%26c%3Dd%2F~-_.Z9%C3%A9%E4%B8%AD", HTTP.URL.Encode("a b&c=d/~-_.Z9é中"));
		// A null input throws instead of producing an empty string.
		Assert.Throws<NullReferenceException>(() => HTTP.URL.Encode(null));
	}

	// Platform picks the listed aspect nearest the screen's, which IPadTransform keeps a layout for.
	[Fact]
	public void AspectIsAListedOneAndIPadTransformSavesTheLayoutOfEach() {
		TestKit.Start();
		// A 2400×1080 screen has a height-to-width ratio of 0.45, and the listed aspect nearest to
		// it is 0.56.
		EngineHost.SetScreen(2400, 1080, 160);
		GameHost.Start("Pottery");
		Assert.Equal(0.56, Platform.PickedAspect);
		// 480/720 is about 0.667, which picks 0.67; the short wait lets Platform notice the new
		// screen size while the game is running.
		EngineHost.SetScreen(720, 480, 160);
		TestKit.Play("wait 0.1");
		Assert.Equal(0.67, Platform.PickedAspect);
		IPadTransform t = UnityEngine.Object.FindObjectOfType<IPadTransform>();
		t.transform.localPosition = new Vector3(3, 2, 1);
		// Save copies the current local position into the entry for the aspect that was picked,
		// here Aspect_0_67.
		t.Save();
		Assert.Equal(new Vector3(3, 2, 1), t.Aspect_0_67.origPosition);
	}

	[Fact]
	public void AutoResolutionScalesTheOffsetFromRootByScreenWidthAndItsStretch() {
		TestKit.Start();
		EngineHost.SetScreen(512, 384, 160);
		GameObject go = new GameObject("Icon");
		// The object stays inactive until Root is set, because Unity runs a component's start-up
		// as soon as it is added to an active object.
		go.SetActive(false);
		go.transform.position = new Vector3(3, 1, 0);
		AutoResolutionGUI a = go.AddComponent<AutoResolutionGUI>();
		a.Root = new GameObject("Root").transform;
		a.Root.position = new Vector3(1, 0, 0);
		go.SetActive(true);
		TestKit.Play("wait 0.1");
		// Root is at 1 and the icon at 3, an offset of 2; ending at 2 means the offset was halved
		// at a screen width of 512.
		Assert.Equal(2f, go.transform.position.x, 4);
		a.StrechX = 3;
		TestKit.Play("wait 0.1");
		// With StrechX 3 the halved offset is multiplied by 3, giving 1 + 2 × 0.5 × 3 = 4.
		Assert.Equal(4f, go.transform.position.x, 4);
	}

	[Fact]
	public void Input3ReportsAPressOnItsFrameAndTheHoldAfter() {
		TestKit.Start();
		new GameObject("Input3").AddComponent<Input3>();
		// The press shows as ButtonDown on the frame it happens, as Button while held afterwards,
		// and as ButtonUp on release.
		TestKit.Play("mouse 10 10", "down");
		Assert.True(Input3.ButtonDown(0));
		TestKit.Play("wait 0.1");
		Assert.True(Input3.Button(0));
		TestKit.Play("up");
		Assert.True(Input3.ButtonUp(0));
	}

	[Fact]
	public void NewSliderRemovingTheSelectedItemTwiceRemovesItOnce() {
		TestKit.Start();
		NewSlider s = new GameObject("Slider").AddComponent<NewSlider>();
		s.SliderParent = new GameObject("Items").transform;
		s.AppendItem(new GameObject("Banner").transform);
		s.RemoveSelectedItem();
		// The second call with nothing left must not remove anything else or fail; the wait lets
		// Unity's deferred Destroy take effect before children are counted.
		s.RemoveSelectedItem();
		TestKit.Play("wait 0.1");
		Assert.Equal(0, s.SliderParent.childCount);
	}

	[Fact]
	public void PngCrcFixRewritesBrokenChunkCrcs() {
		TestKit.Start();
		Texture2D tex = new Texture2D(8, 8);
		// A gradient gives the image varied pixel data instead of one flat colour.
		for (int i = 0; i < 64; i++) tex.SetPixel(i % 8, i / 8, new Color(i / 64f, 0.5f, 1 - i / 64f, 1));
		tex.Apply();
		byte[] good = tex.EncodeToPNG(), bad = (byte[])good.Clone();
		// The 8-byte signature, IHDR's length and type (4 + 4) and its 13 data bytes come to 29,
		// the first byte of IHDR's CRC.
		bad[29] ^= 0xFF; // IHDR's CRC
		bad[bad.Length - 1] ^= 0x55; // IEND's CRC
		// The bytes are repaired in place, so the damaged copy has to match the original encoding
		// byte for byte.
		PNG.correctCRCsInPNG(bad);
		Assert.Equal(good, bad);
		Assert.Equal(good, PNG.IDEncodeToPNG(tex));
	}

	[Fact]
	public void CoinsAndCountersPersistAcrossRuns() {
		string dir = TestKit.Start();
		SaveGame.changeKapucha(250);
		SaveGame.changeKapucha(-100);
		Assert.Equal(150, SaveGame.getKapucha());
		Assert.Equal(150, PlayerPrefs.GetInt("Kapucha")); // the key StartingPottery and Console use
		SaveGame.SoldDzbaneksNo++;
		int told = 0;
		Action count = () => told++;
		SaveGame.onSoundONOFF += count;
		SaveGame.SoundONOFF = 0;
		// The handler is removed before the restart, so the count of 1 covers only the single
		// sound change.
		SaveGame.onSoundONOFF -= count;
		// Setup on the same folder starts a new run, so everything asserted after it must have
		// been stored on disk.
		GameHost.Setup(dir); // a new run on the same data folder
		Assert.Equal(150, SaveGame.getKapucha());
		Assert.Equal(1, SaveGame.SoldDzbaneksNo);
		Assert.Equal(0, SaveGame.SoundONOFF);
		Assert.Equal(1, told);
	}

	[Fact]
	public void SavedPotsReadBackAndDeletingOneDropsItFromCountAndSelector() {
		TestKit.Start("Pottery");
		SaveGame save = SaveGame.instance;
		// Only control point 3 is widened, so the first pot differs from the second and reloading
		// it can be recognised.
		Transform punkt = Picker.instance.PunktyKontrolne[3];
		Vector3 shaped = new Vector3(1.4f, 1, 1.4f);
		punkt.localScale = shaped;
		// The two saves take ids 0 and 1 from SaveID.
		save.SaveDzbanek();
		punkt.localScale = Vector3.one;
		save.SaveDzbanek();
		Assert.Equal(2, save.getSavedDzbaneksNo());
		DzbanekSave first = (DzbanekSave)SaveGame.GetObject("Dzban0", typeof(DzbanekSave));
		Assert.Equal(shaped, first.Skale[3]);
		Assert.Equal(32, first.save_wzorkow.Length);
		save.SheduleLoadCollectionDzban(0);
		save.LoadCollectionDzban();
		// Scheduling and then loading id 0 puts the widened control point back on the wheel.
		Assert.Equal(shaped, punkt.localScale);
		save.DeleteDzbanek(0);
		Assert.Equal(1, save.getSavedDzbaneksNo());
		// Deleting id 0 leaves id 1 as it is; ids are not renumbered.
		Assert.Equal(1, save.getLastCollectionID());
		MenuSelector selector = (MenuSelector)GameMenu.instance.CollectionPage.GetComponentInChildren(typeof(MenuSelector));
		save.FillCollectionSelector(selector);
		// One frame lets the selector create the items that FillCollectionSelector added.
		EngineHost.Step();
		MenuSelectorItem[] items = selector.ItemsFolder.GetComponentsInChildren<MenuSelectorItem>(true);
		Assert.Equal(new[] { 1 }, Array.ConvertAll(items, i => i.saveID));
	}

	[Fact]
	public void PotterWheelEasesToTheSetSpeedTimesMnoznik() {
		TestKit.Start();
		PotterWheel wheel = new GameObject("PotterWheel").AddComponent<PotterWheel>();
		wheel.Obroty = 90;
		wheel.setPredkoscObrotu(2);
		Func<float> turn = () => {
			float y = wheel.transform.eulerAngles.y;
			EngineHost.Step();
			// Degrees turned per second for one frame. Adding 540, taking the remainder by 360 and
			// subtracting 180 keeps the step between -180 and 180, so 359 to 1 reads as (1 - 359 +
			// 540) % 360 - 180 = 2.
			return ((wheel.transform.eulerAngles.y - y + 540) % 360 - 180) / Time.deltaTime;
		};
		// The target is 2 × 90 = 180 degrees a second, and the first frame closes a tenth of the
		// gap, so it turns about 18.
		Assert.InRange(turn(), 17, 19); // a tenth of the way to 2 * 90 degrees a second
		EngineHost.Run(3);
		Assert.InRange(turn(), 178, 181);
		wheel.Mnoznik = 0; // a released drag: the wheel slows down, it does not stop at once
		// The target drops to 0, so the first frame closes a tenth of the 180 gap and turns about
		// 162.
		Assert.InRange(turn(), 160, 164);
		EngineHost.Run(3);
		Assert.InRange(turn(), 0, 1);
	}

	[Fact]
	public void SellBidsUpToThePotsPriceAndPaysIt() {
		TestKit.Start("Pottery"); // the main scene's Inventory prices the materials
		DzbanekSave pot = new DzbanekSave { glinka_id = 1, ornament_id = 1001 };
		// Two stripes with pattern 201 are added to the price only once, so the price is 10 plus
		// the clay, the ornament and each distinct pattern.
		pot.save_wzorkow[0].material_id = pot.save_wzorkow[5].material_id = 201; // one pattern counts once
		pot.save_wzorkow[9].material_id = 202;
		SaveGame.SetObject("Dzban0", pot);
		Inventory inv = Inventory.instance;
		int price = 10 + inv.getInventoryItemByID(1).Cena + inv.getInventoryItemByID(1001).Cena + inv.getInventoryItemByID(201).Cena + inv.getInventoryItemByID(202).Cena;
		GameObject item = new GameObject("Item");
		item.SetActive(false);
		item.AddComponent<MenuSelectorItem>().saveID = 0;
		inv.SetCollectionItem(item.GetComponent<MenuSelectorItem>());
		GameObject soldText = new GameObject("SoldText");
		soldText.AddComponent<AudioSource>();
		GameObject go = new GameObject("Sell");
		Sell sell = go.AddComponent<Sell>();
		sell.SoldText = soldText;
		sell.CenaText = go.AddComponent<TextMesh>();
		sell.CzasAukcji = 1;
		sell.CzasPoSprzedazy = 60;
		int coins = SaveGame.getKapucha();
		go.SendMessage("EnterAuction", false, SendMessageOptions.RequireReceiver);
		Assert.False(soldText.activeSelf);
		go.SendMessage("onWlotEnd", SendMessageOptions.RequireReceiver);
		// Halfway through a one-second auction the shown bid lies between a third and two thirds
		// of the price, and nothing has been paid yet.
		EngineHost.Run(0.5f);
		Assert.InRange(int.Parse(sell.CenaText.text), price / 3, price * 2 / 3);
		Assert.Equal(coins, SaveGame.getKapucha());
		// At 1.1 s the auction is over: the full price is shown and paid, the sold counter rises,
		// the pot's key is removed and the sold text appears.
		EngineHost.Run(0.6f);
		Assert.Equal(price.ToString(), sell.CenaText.text);
		Assert.Equal(coins + price, SaveGame.getKapucha());
		Assert.Equal(1, SaveGame.SoldDzbaneksNo);
		Assert.False(PlayerPrefs.HasKey("Dzban0"));
		Assert.True(soldText.activeSelf);
	}

	[Fact]
	public void PrintShopMenuShowsItsLogoAfterTheEventDelay() {
		TestKit.Start();
		GameObject logo = new GameObject("Logo");
		logo.SetActive(false);
		PrintShopMenu menu = new GameObject("PrintShopMenu").AddComponent<PrintShopMenu>();
		menu.MainCameraPivot = new GameObject("Pivot");
		menu.Logo = logo;
		menu.HeightEasing = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
		menu.PivotMidPos = 10;
		// The logo is still hidden at 0.45 s and visible by 0.55 s.
		EngineHost.Run(0.45f);
		Assert.False(logo.activeSelf);
		EngineHost.Run(0.1f);
		Assert.True(logo.activeSelf);
		// Over the same time the camera pivot has moved part of the way toward PivotMidPos 10.
		Assert.InRange(menu.MainCameraPivot.transform.position.y, 3, 6); // gliding up meanwhile
	}

	[Fact]
	public void OldStoreListenerSetsBillingAndOnlyAPaidPurchaseUnlocks() {
		TestKit.Start();
		new GameObject("SaveGame").AddComponent<SaveGame>();
		GameObject go = new GameObject("Store");
		go.AddComponent<IAPEventListener>();
		Store store = go.AddComponent<Store>();
		// The listener records billing support within the first frames after the store starts.
		EngineHost.Run(0.1f);
		Assert.Equal(1, PlayerPrefs.GetInt("billingSupported"));
		const string product = "pl.lorlarix.pottery.hindu";
		store.BuyItem(product);
		EngineHost.Run(0.1f);
		// An unpaid purchase never writes the product's key.
		Assert.False(PlayerPrefs.HasKey(product));
		IABAndroid.TestAnswerPaid = true;
		// The flag is reset in finally so that later tests get unpaid answers again even if this
		// step fails.
		try { store.BuyItem(product); EngineHost.Run(0.1f); } finally { IABAndroid.TestAnswerPaid = false; }
		Assert.Equal(1, PlayerPrefs.GetInt(product));
	}

	[Fact]
	public void GooglePlayFlowEndsUnbought() {
		TestKit.Start();
		GameObject go = new GameObject("IAP");
		go.SetActive(false);
		go.AddComponent<IAPAndroid>();
		IAPStore store = go.AddComponent<IAPStore>();
		store.IAPItems = new[] { new IAPs { ProductID = "pl.lorlarix.pottery.hindu", Items = new[] { new GameObject("hindu_1") }, Mails = new GameObject[0] } };
		go.SetActive(true);
		EngineHost.Run(0.2f);
		// Prices replace the "---" text only after billing support has been reported.
		Assert.NotEqual("---", store.GetPrice("pl.lorlarix.pottery.hindu")); // prices come once billing is supported
		store.BuyItem(0);
		store.restoreCompletedTransactions();
		EngineHost.Run(0.2f);
		// Restoring with nothing owned shows a toast and leaves the item locked and still counted
		// as left to buy.
		Assert.True(TestKit.Logged("Toast: You do not own any items."));
		Assert.False(PlayerPrefs.HasKey("hindu_1"));
		Assert.Equal(1, store.itemsLeftToBuy());
	}

	[Fact]
	public void FacebookLoginReachesStatusAndUserKeys() {
		TestKit.Start();
		Environment.SetEnvironmentVariable("FB_USER", "Ala Garncarz");
		try {
			Facebook fb = new GameObject("Facebook").AddComponent<Facebook>();
			// Logging out first makes the status start at -1 whatever an earlier run left behind.
			fb.Logout();
			fb.init();
			Assert.Equal(-1, fb.GetStatus());
			fb.Login();
			// Login reports 0 at once and 1 only after a frame, when the account's name and uid
			// are stored.
			Assert.Equal(0, fb.GetStatus());
			EngineHost.Run(0.1f);
			Assert.Equal(1, fb.GetStatus());
			Assert.Equal("Ala Garncarz", PlayerPrefs.GetString("FBNAME"));
			Assert.NotEqual("", PlayerPrefs.GetString("FBUID"));
			FacebookAndroid.TestLoginFails = true;
			fb.Login();
			EngineHost.Run(0.1f);
			// A failed login sets the status back to -1.
			Assert.Equal(-1, fb.GetStatus());
		} finally {
			FacebookAndroid.TestLoginFails = false;
			Environment.SetEnvironmentVariable("FB_USER", null);
		}
	}

	[Fact]
	public void FormatTextFillsTheShownText() {
		TestKit.Start();
		GameObject go = new GameObject("Reply");
		TextMesh text = go.AddComponent<TextMesh>();
		text.text = "Your reward: {0} coins"; // as UpdateLanguage left it
		// FormatText inserts its argument into the {0} of the text that is currently shown.
		go.AddComponent<TextSettings>().FormatText("450");
		Assert.Equal("Your reward: 450 coins", text.text);
	}

	[Fact]
	public void ComunitySendSuccessPageShowsTheSendsOutcomeWhileEnabled() {
		TestKit.Start();
		// Both events are cleared first, so only the page's handlers are subscribed and the null
		// check at the end is meaningful.
		GameMenu.onComunitySendSuccess = GameMenu.onComunitySendError = null;
		GameObject go = new GameObject("ComunitySendSuccessPage");
		ComunitySendSuccessPage page = go.AddComponent<ComunitySendSuccessPage>();
		page.OkText = new GameObject("Ok");
		page.FailedText = new GameObject("Failed");
		page.GoToButton = new GameObject("GoTo");
		GameMenu.onComunitySendError();
		Assert.True(page.FailedText.activeSelf);
		Assert.False(page.OkText.activeSelf || page.GoToButton.activeSelf);
		GameMenu.onComunitySendSuccess();
		Assert.False(page.FailedText.activeSelf);
		Assert.True(page.OkText.activeSelf && page.GoToButton.activeSelf);
		// Disabling the page unsubscribes its handlers, which leaves the event null again.
		go.SetActive(false);
		Assert.Null(GameMenu.onComunitySendError);
	}
}
