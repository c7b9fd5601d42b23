/*
 * Plays the full game through scripted taps, drags and waits to check firing, painting with paints
 * and patterns, ornaments, the gallery and choosing pots in the collection. Painting starts a run
 * with CreateState 2 so that Create opens the painting page directly. Choose opens a selector and
 * taps one of its items at its position on screen. Gallery seeds a finished pot before the Loader
 * scene starts. Prefs given to these helpers are written before the game starts, so they decide
 * what the player owns.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class KilnTests {
	// A fired pot waiting for paint (create state 2): Create opens the painting page.
	static void Painting(params (string key, int value)[] prefs) {
		// The fixed prefs are appended after the caller's, so every painting test starts with a
		// fired pot.
		TestKit.Begin(prefs.Concat(new[] { ("CreateState", 2), ("QuitWasOK", 1), ("GameVersion", 1) }).ToArray());
		TestKit.Play("tap Create", "wait 1.5");
	}

	// Opens the painting page's selector and taps its n-th item (the items have no names of their own).
	static void Choose(string selector, int n) {
		TestKit.Play("tap " + selector, "wait 1.5");
		// Selector items are reached by their index because they have no names of their own.
		GameObject item = GameMenu.instance.ItemsSelector.GetComponent<BrushSelectorPage>().BrushSelector.itemsy_selectora[n];
		Vector3 p = GameMenu.instance.GUICamera.WorldToScreenPoint(item.collider.bounds.center);
		// The invariant culture writes the coordinates with a decimal point whatever the machine's
		// locale.
		TestKit.Play(string.Format(CultureInfo.InvariantCulture, "mouse {0} {1}", p.x, p.y), "down", "up", "wait 0.5");
	}

	static Texture2D Brush(string name) {
		return (Texture2D)Resources.Load("_brushes/" + name);
	}

	[Fact]
	public void FiringWithAPaintOwnedGoesOnToPaintingAndThePaintedPotIsSaved() {
		string dir = TestKit.Begin(("FarbyNo", 1));
		// FarbyNo 1 means a paint is owned, so after firing the game moves on to painting instead
		// of finishing the pot.
		TestKit.Play("tap Create", "wait 1", "tap Burn", "wait 2");
		TextMesh label = GameObject.Find("ProgressLabel").GetComponent<TextMesh>();
		// Two seconds into firing, the progress label reads a percentage strictly between 0 and
		// 100.
		Assert.InRange(int.Parse(label.text.Split(' ')[0]), 1, 99);
		TestKit.Play("wait 4");
		Assert.Equal("100 %", label.text);
		Assert.Equal(MenuState.Painting, GameMenu.instance.menu_state);
		Assert.Equal(2, SaveGame.getCreateState());
		Assert.Equal(1, SaveGame.TotalDzbaneksNo);
		// Firing swaps the clay's texture for its burned version.
		Assert.Same(Brush("Glinki_0_burned"), Picker.instance.GlinaMaterial.renderer.material.mainTexture);
		Choose("ColorsSelector", 0);
		// The drag paints, and Ready saves the pot and opens the gallery scene.
		TestKit.Play("drag Dzbanek 0 -40 1", "tap Back", "wait 1.5", "tap Ready", "wait 3");
		Assert.Equal("GalleryTest", EngineHost.LoadedLevel);
		DzbanekSave pot = (DzbanekSave)SaveGame.GetObject("Dzban0", typeof(DzbanekSave));
		// Some saved stripe colour is visibly red, showing that the stroke blended toward the red
		// paint.
		Assert.Contains(pot.save_farby, c => c.a > 0.2f && c.r > c.g + 0.2f); // blended toward the red paint
		// The create state returns to 0 once the pot is saved.
		Assert.Equal(0, SaveGame.getCreateState());
	}

	[Fact]
	public void FiringWithNothingToPaintFinishesThePotAndTakePhotoSavesItsPicture() {
		string dir = TestKit.Begin();
		// With nothing owned, firing goes straight on to the gallery scene.
		TestKit.Play("tap Create", "wait 1", "tap Burn", "wait 6");
		Assert.Equal("GalleryTest", EngineHost.LoadedLevel);
		DzbanekSave pot = (DzbanekSave)SaveGame.GetObject("Dzban0", typeof(DzbanekSave));
		// The gallery shapes its pot from the saved Skale, one scale per control point.
		Assert.Equal(pot.Skale, Object.FindObjectOfType<LoaderGalerii>().PunktyKontrolne.Select(t => t.localScale));
		Assert.False(GameObject.Find("ExitGallery")); // the first photo is obligatory
		TestKit.Play("tap TakePhoto", "wait 2");
		// The photo is written into the data folder under the pot's id.
		Assert.True(File.Exists(Path.Combine(dir, "Dzban0.png")));
		Assert.Equal("main MULTIRES", EngineHost.LoadedLevel);
		Assert.Equal(MenuState.Collection, GameMenu.instance.menu_state);
		Assert.Equal(1, SaveGame.instance.getSavedDzbaneksNo());
		Assert.Equal(1, SaveGame.TotalDzbaneksNo);
	}

	[Fact]
	public void EachPaintBlendsTowardItsColourAndUndoTakesTheStrokeBack() {
		// A paint count of 1 plus one bought paint gives four paints, with ids 100 to 103.
		Painting(("FarbyNo", 1), ("ItemKupiony103", 1));
		Color[] before = Picker.instance.TeksturaKolorow.GetPixels(), last = before;
		for (int n = 0; n < 4; n++) {
			Choose("ColorsSelector", n);
			Assert.Equal(100 + n, Picker.instance.wybrany_material.id);
			Assert.False(TestKit.NoTextShown());
			TestKit.Play("drag Dzbanek 0 -40 1");
			// The first argument is evaluated before the assignment, so each stroke is compared
			// with the previous pixels and the new pixels are then kept for the next round.
			Assert.NotEqual(last, last = Picker.instance.TeksturaKolorow.GetPixels());
			TestKit.Play("tap Back", "wait 1.5");
		}
		Assert.False(TestKit.Logged("Exception"));
		Assert.Equal(4, Picker.instance.getSave().historia_farby.Count);
		// Four Undos take back the four strokes, restoring the original pixels exactly and
		// emptying the colour history.
		TestKit.Play("tap ColorsSelector", "wait 1.5", "tap Undo", "wait 0.5", "tap Undo", "wait 0.5", "tap Undo", "wait 0.5", "tap Undo", "wait 0.5");
		Assert.Equal(before, Picker.instance.TeksturaKolorow.GetPixels());
		Assert.Empty(Picker.instance.getSave().historia_farby);
	}

	[Fact]
	public void PatternGoesOnTheStripesOnReleaseAndUndoRestoresThem() {
		Painting(("WzorkiNo", 1));
		Choose("BrushesSelector", 1);
		Assert.Equal(200, Picker.instance.wybrany_material.id);
		TestKit.Play("drag Dzbanek 0 -40 1");
		// The same array is read again after the second drag, which shows that the stripes are
		// changed in place.
		PasekWzorkow[] first = Picker.instance.getSave().save_wzorkow;
		int row = System.Array.FindIndex(first, w => w.material_id == 200);
		Assert.True(row >= 0);
		Assert.Same(Brush("WzorkiBasic_0"), Picker.instance.Stripes[row].material.mainTexture);
		string once = string.Join(",", first.Select(w => w.material_id));
		// A second drag in the other direction puts the pattern on one more stripe.
		TestKit.Play("drag Dzbanek 0 40 1");
		Assert.Equal(2, first.Count(w => w.material_id == 200));
		TestKit.Play("tap Undo", "wait 0.5");
		// Undo returns the stripes to their state after the first drag and leaves one history
		// entry.
		Assert.Equal(once, string.Join(",", Picker.instance.getSave().save_wzorkow.Select(w => w.material_id)));
		Assert.Single(Picker.instance.getSave().historia_wzorkow);
	}

	[Fact]
	public void OrnamentSwapsThePotsMeshAndItsIdIsSaved() {
		Painting(("OrnamentsNo", 1), ("ItemKupiony1001", 1));
		Mesh plain = Picker.instance.MeshFilterDzbanka.sharedMesh;
		Choose("OrnametSelector", 0);
		TestKit.Play("wait 1");
		Assert.False(TestKit.NoTextShown());
		Mesh ornament = Inventory.instance.getInventoryItemByID(1001).GetComponent<Materialy_Ornament>().Mesh;
		// Checks that the ornament really has a mesh different from the plain one, so the swap
		// below can be seen.
		Assert.NotSame(plain, ornament);
		Assert.Same(ornament, Picker.instance.MeshFilterDzbanka.sharedMesh);
		TestKit.Play("tap Back", "wait 1.5", "tap MainMenu", "wait 1");
		// Going back to the main menu stores the pot in progress under TempDzban with its ornament
		// id.
		Assert.Equal(1001, ((DzbanekSave)SaveGame.GetObject("TempDzban", typeof(DzbanekSave))).ornament_id);
	}

	// The last finished pot (PhotoShoot keeps it as "Gallery Dzban") opened in the gallery again from the collection.
	static string Gallery(params (string key, int value)[] prefs) {
		// Every control point is widened and the ornament is set, so the gallery's shape and mesh
		// can be checked.
		DzbanekSave pot = new DzbanekSave { height = 0.4f, ornament_id = 1002 };
		for (int i = 0; i < 8; i++) pot.Skale[i] = new Vector3(1.2f, 1, 1.2f);
		pot.save_wzorkow[0].material_id = 200;
		pot.save_wzorkow[1].material_id = 999; // a pattern that the inventory no longer has
		string dir = TestKit.Start();
		SaveGame.SetObject("Dzban0", pot);
		// The raw XML is copied unchanged, so the gallery and the collection read the same pot.
		PlayerPrefs.SetString("Gallery Dzban", PlayerPrefs.GetString("Dzban0"));
		// With SaveID 1 the collection scan finds Dzban0.
		PlayerPrefs.SetInt("SaveID", 1);
		foreach (var p in prefs) PlayerPrefs.SetInt(p.key, p.value);
		GameHost.Start("Loader");
		TestKit.Play("wait 1", "tap YourCollection", "wait 1.5", "tap Gallery", "wait 3");
		return dir;
	}

	[Fact]
	public void FromTheCollectionTheAlbumPhotoGoesToTheDeviceAndExitReturns() {
		// TutorialState 4 skips the hint hand.
		string dir = Gallery(("TutorialState", 4));
		Assert.Equal("GalleryTest", EngineHost.LoadedLevel);
		Assert.False(TestKit.Logged("Exception"));
		Assert.Same(Inventory.instance.getInventoryItemByID(1002).GetComponent<Materialy_Ornament>().Mesh, Object.FindObjectOfType<LoaderGalerii>().MeshFilterDzbanka.sharedMesh);
		Assert.False(GameObject.Find("ChangeBackground")); // no themes purchase
		Assert.False(GameObject.Find("Hand"));
		TestKit.Play("tap TakePhoto2", "wait 1.5"); // the flash ends in the collection
		// The album file is named from the PictureName counter, which then moves from 1 to 2.
		Assert.True(File.Exists(Path.Combine(dir, "Album", "Pottery 1.png")));
		Assert.Equal(2, PlayerPrefs.GetInt("PictureName"));
		Assert.Null(RenderTexture.active); // the photo's render target let go
		Assert.Equal(MenuState.Collection, GameMenu.instance.menu_state);
		TestKit.Play("tap Gallery", "wait 3", "tap ExitGallery", "wait 1.5");
		Assert.Equal(MenuState.Collection, GameMenu.instance.menu_state);
	}

	[Fact]
	public void ThemesPurchaseShowsChangeBackgroundAndTheHandHintPlaysOnce() {
		Gallery(("pl.lorlarix.pottery.themes", 1));
		Theme2 room = Theme2.instance;
		// Each room has a "_blue" wall, a plain wall and a "_ground" floor, all built from the
		// same base name.
		void Room(string p) => Assert.Equal(new[] { p + "_blue", p, p + "_ground" }, new[] { room.wall1, room.wall2, room.ground }.Select(w => w.renderer.material.mainTexture.name));
		Room("bkg_preview");
		TestKit.Play("tap ChangeBackground", "wait 0.5");
		Room("bkg_cottage_preview");
		// The tutorial state stays 4 while the hand hint plays on its own timer and hides after
		// four seconds.
		Assert.Equal(4, SaveGame.TutorialState);
		Assert.True(Hand.instance.gameObject.activeSelf);
		TestKit.Play("wait 4");
		Assert.False(Hand.instance.gameObject.activeSelf);
		// Seven rooms in a loop: after the sixth tap the first room is back.
		foreach (string r in new[] { "bkg_gallery_", "bkg_hall_", "bkg_hangings_", "bkg_japan_", "bkg_neandertal_", "bkg_" }) {
			TestKit.Play("tap ChangeBackground", "wait 0.5");
			Room(r + "preview");
		}
		TestKit.Play("tap ExitGallery", "wait 1", "tap Gallery", "wait 3");
		// On a second visit the hand is no longer shown.
		Assert.False(GameObject.Find("Hand"));
	}

	[Fact]
	public void TappingAnotherPotInTheCollectionPutsItOnTheWheel() {
		TestKit.Start();
		for (int i = 0; i < 2; i++) {
			DzbanekSave pot = new DzbanekSave { height = 0.3f + i * 0.3f };
			// Pot 1 is wider, at 1.5, so loading it onto the wheel can be told apart from pot 0.
			for (int k = 0; k < 8; k++) pot.Skale[k] = new Vector3(1 + i * 0.5f, 1, 1 + i * 0.5f);
			SaveGame.SetObject("Dzban" + i, pot);
		}
		PlayerPrefs.SetInt("SaveID", 2);
		GameHost.Start("Loader");
		TestKit.Play("wait 1", "tap YourCollection", "wait 2");
		MenuSelector s = (MenuSelector)GameMenu.instance.CollectionPage.GetComponentInChildren(typeof(MenuSelector));
		Assert.Equal(new[] { 0, 1 }, s.itemsy_selectora.Select(g => g.GetComponent<MenuSelectorItem>().saveID));
		// The first item, id 0, starts selected.
		Assert.Equal(0, s.getSelectionID());
		Vector3 p = GameMenu.instance.GUICamera.WorldToScreenPoint(s.itemsy_selectora[1].collider.bounds.center);
		TestKit.Play(string.Format(CultureInfo.InvariantCulture, "mouse {0} {1}", p.x, p.y), "down", "up", "wait 1");
		Assert.Equal(1, SaveGame.getLastEditedSaveID());
		// Tapping the second item records id 1 as last edited and puts its shape on the wheel.
		Assert.Equal(1.5f, Picker.instance.PunktyKontrolne[0].localScale.x);
	}
}
