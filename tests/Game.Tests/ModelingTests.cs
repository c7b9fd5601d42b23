/*
 * Drives the game through TestKit's player commands and checks the Pottery menu and modeling flow:
 * start pages, page switching, ring dragging, height, reset, clay choice, saving across restarts,
 * wheel spin, sound and tutorial hints. Scales reads every ring scale from Picker's
 * PunktyKontrolne, so most shape checks compare localScale.x before and after a command. Restart
 * sets the engine up again over the same data folder and reruns Loader, so what an earlier session
 * wrote is what the next start finds.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ModelingTests {
	/// <summary>
	/// Vector3 is a struct, so the array keeps the scales as they were at call time and later drags
	/// leave it unchanged.
	/// </summary>
	static Vector3[] Scales() {
		return Picker.instance.PunktyKontrolne.Select(t => t.localScale).ToArray();
	}

	/// <summary>
	/// The one-second wait after Loader matches Begin, giving the game time to reach the menu
	/// before the checks.
	/// </summary>
	static void Restart(string dir) {
		GameHost.Setup(dir);
		GameHost.Start("Loader");
		TestKit.Play("wait 1");
	}

	[Fact]
	public void StartOpensTheMainMenuWithAPotOnTheWheel() {
		TestKit.Begin();
		GameMenu m = GameMenu.instance;
		Assert.Equal(MenuState.MainMenu, m.menu_state);
		// A page counts as shown when the GUI camera's x equals that page's x.
		Assert.Equal(m.MainMenuPage.transform.position.x, m.GUICameraHandler.transform.position.x);
		Assert.Equal(8, Picker.instance.PunktyKontrolne.Length);
		Assert.All(Scales(), s => Assert.InRange(s.x, 0.9f, 1.1f));
		Assert.False(TestKit.Logged("Exception"));
	}

	[Fact]
	public void StartInCollectionWithASavedPotOpensTheCollectionWithThatPot() {
		// Start rather than Begin, so the save and prefs are written before Loader reads them.
		TestKit.Start();
		DzbanekSave pot = new DzbanekSave { height = 0.5f };
		for (int i = 0; i < 8; i++) pot.Skale[i] = new Vector3(1.5f, 1, 1.5f);
		SaveGame.SetObject("Dzban0", pot);
		// SaveID is set one past the highest Dzban slot written, as in the full-collection case
		// below.
		PlayerPrefs.SetInt("SaveID", 1);
		PlayerPrefs.SetInt("Start In Collection", 1);
		GameHost.Start("Loader");
		TestKit.Play("wait 1.5");
		Assert.Equal(MenuState.Collection, GameMenu.instance.menu_state);
		// The flag is cleared once used, so the next start opens the main menu again.
		Assert.Equal(0, PlayerPrefs.GetInt("Start In Collection", 1));
		Assert.All(Scales(), s => Assert.Equal(1.5f, s.x));
	}

	[Fact]
	public void StartInCollectionWithoutSavedPotsOpensTheMainMenu() {
		// No SaveID is set here, so the flag alone does not open the collection.
		TestKit.Begin(("Start In Collection", 1));
		Assert.Equal(MenuState.MainMenu, GameMenu.instance.menu_state);
	}

	[Fact]
	public void CreateMainMenuAndEscapeSwitchPagesAndInputWaitsForTheSwitch() {
		TestKit.Begin();
		// Both commands run before any wait, so Escape arrives while the page is still switching.
		TestKit.Play("tap Create", "key Escape"); // Escape on the main menu quits, but not during the switch
		Assert.False(EngineHost.QuitRequested);
		TestKit.Play("wait 1");
		Assert.Equal(MenuState.Modeling, GameMenu.instance.menu_state);
		Assert.Equal(1, SaveGame.getCreateState());
		TestKit.Play("key Escape", "wait 1");
		Assert.Equal(MenuState.MainMenu, GameMenu.instance.menu_state);
		// A round trip through Create and MainMenu must leave the camera where the start put it.
		TestKit.Play("tap Create", "wait 1", "tap MainMenu", "wait 1");
		Assert.Equal(MenuState.MainMenu, GameMenu.instance.menu_state);
		Assert.Equal(GameMenu.instance.MainMenuPage.transform.position.x, GameMenu.instance.GUICameraHandler.transform.position.x);
		// A collection over its slots: Create shows the alert, which goes a second later, and stays on the menu.
		for (int i = 0; i <= SaveGame.instance.MaxDzbaneksNo; i++) SaveGame.SetObject("Dzban" + i, new DzbanekSave());
		PlayerPrefs.SetInt("SaveID", SaveGame.instance.MaxDzbaneksNo + 1);
		TestKit.Play("tap Create", "wait 0.5");
		Assert.Equal("Collection full", GameObject.Find("CollectionFullText").GetComponent<TextMesh>().text);
		TestKit.Play("wait 1");
		// Find returns null once the alert is gone, and a null GameObject converts to false.
		Assert.False(GameObject.Find("CollectionFullText"));
		Assert.Equal(MenuState.MainMenu, GameMenu.instance.menu_state);
	}

	[Fact]
	public void DragWidensTheNearestRingAndLeavingSavesItsScale() {
		TestKit.Begin();
		TestKit.Play("tap Create", "wait 1");
		Vector3[] before = Scales();
		TestKit.Play("drag Dzbanek 100 0 1");
		Vector3[] after = Scales();
		// The vertical centre of the pot's collider is taken as the height where the drag grips.
		float grip = GameObject.Find("Dzbanek").collider.bounds.center.y;
		Transform[] p = Picker.instance.PunktyKontrolne;
		int[] changed = Enumerable.Range(0, 8).Where(i => after[i] != before[i]).ToArray();
		Assert.InRange(changed.Length, 1, 2); // the nearest ring (the next one too when the pot's rise passes the pointer)
		// A ring counts as near when it lies within one ring spacing of the grip, that spacing
		// measured from ring 0 to ring 1.
		Assert.All(changed, i => Assert.True(after[i].x > before[i].x && Mathf.Abs(p[i].position.y - grip) < p[1].position.y - p[0].position.y));
		// The widening is summed over the changed rings, so a drag split between two rings still
		// has to add more than 0.3 in all.
		Assert.True(changed.Sum(i => after[i].x - before[i].x) > 0.3f);
		TestKit.Play("tap MainMenu", "wait 1");
		DzbanekSave saved = (DzbanekSave)SaveGame.GetObject("TempDzban", typeof(DzbanekSave));
		// Leaving for the menu writes the current shape to TempDzban and sets QuitWasOK to 1.
		Assert.Equal(after, saved.Skale);
		Assert.Equal(1, PlayerPrefs.GetInt("QuitWasOK", 0));
	}

	[Fact]
	public void DragUpRaisesThePotAndResetReshapesIt() {
		TestKit.Begin();
		TestKit.Play("tap Create", "wait 1");
		Assert.NotNull(GameHost.Project(GameObject.Find("Dzbanek")));
		float h = Picker.instance.height_control;
		// The half-second wait after the release lets the height settle before it is read.
		TestKit.Play("drag Dzbanek 0 60 1", "wait 0.5");
		Assert.True(Picker.instance.height_control > h + 0.03f);
		TestKit.Play("drag Punkt2 150 0 1");
		Assert.Contains(Scales(), s => s.x > 1.3f);
		TestKit.Play("tap Reset", "wait 2");
		Assert.All(Scales(), s => Assert.InRange(s.x, 0.89f, 1.11f));
		Assert.InRange(Picker.instance.height_control, 0.19f, 0.41f);
		// At full height (the start height is random, so up to 8 drags) every ring stays on screen and the top one can be widened.
		for (int i = 0; i < 8 && Picker.instance.height_control < 1; i++) TestKit.Play("drag Dzbanek 0 500 2");
		TestKit.Play("wait 1");
		Assert.True(Picker.instance.height_control > 0.99f);
		Assert.All(Picker.instance.PunktyKontrolne, t => Assert.NotNull(GameHost.Project(t.gameObject)));
		// Skale[7] in the saved pot proves the top ring was widened while the pot stood at full
		// height.
		TestKit.Play("drag Punkt7 150 0 1", "tap MainMenu", "wait 1");
		Assert.True(((DzbanekSave)SaveGame.GetObject("TempDzban", typeof(DzbanekSave))).Skale[7].x > 1.3f);
	}

	[Fact]
	public void ClayChosenOnTheItemsSelectorGoesOnThePot() {
		TestKit.Begin();
		TestKit.Play("tap Create", "wait 1", "tap GlinkaSelector", "wait 1.5");
		Assert.Equal(MenuState.ItemsSelector, GameMenu.instance.menu_state);
		Assert.False(TestKit.NoTextShown());
		BrushSelectorPage page = GameMenu.instance.ItemsSelector.GetComponent<BrushSelectorPage>();
		// The selector holds exactly the clays with ids 0 and 1, in that order.
		Assert.Equal(new[] { 0, 1 }, page.BrushSelector.itemsy_selectora.Select(i => i.GetComponent<MenuSelectorItem>().material.id));
		// The item's centre is turned into GUI camera screen coordinates so that a raw mouse press
		// lands on it.
		Vector3 at = GameMenu.instance.GUICamera.WorldToScreenPoint(page.BrushSelector.itemsy_selectora[1].collider.bounds.center);
		TestKit.Play($"mouse {at.x} {at.y}", "down", "up", "wait 0.5");
		Assert.Equal(1, Picker.instance.wybrana_glina.id);
		// The choice reaches getSave as well, so a pot saved from here keeps that clay.
		Assert.Equal(1, Picker.instance.getSave().glinka_id);
		TestKit.Play("tap Back", "wait 1");
		Assert.Equal(MenuState.Modeling, GameMenu.instance.menu_state);
	}

	[Fact]
	public void APotLeftThroughSaveIsOnTheWheelAtTheNextStart() {
		string dir = TestKit.Begin();
		// quit follows the MainMenu save, so the next start restores this shape.
		TestKit.Play("tap Create", "wait 1", "drag Dzbanek 100 0 1", "tap MainMenu", "wait 1", "quit");
		Vector3[] shape = Scales();
		float h = Picker.instance.height_control;
		Restart(dir);
		Assert.Equal(shape, Scales());
		// The height is compared to three decimal places because it comes back through the save.
		Assert.Equal(h, Picker.instance.height_control, 3);
	}

	[Fact]
	public void APotShapedBeforeTheGameWentToTheBackgroundIsOnTheWheelAfterQuitting() {
		string dir = TestKit.Begin();
		TestKit.Play("tap Create", "wait 1", "drag Dzbanek 100 0 1");
		Vector3[] shape = Scales();
		// Pausing before quit must keep the shape even though MainMenu was never tapped.
		TestKit.Play("pause", "quit");
		Restart(dir);
		Assert.Equal(shape, Scales());
	}

	[Fact]
	public void APotOfASessionEndedWithoutSaveIsDropped() {
		string dir = TestKit.Begin();
		TestKit.Play("tap Create", "wait 1", "drag Dzbanek 100 0 1", "tap MainMenu", "wait 1");
		Restart(dir); // this session ends without Save
		Assert.True(PlayerPrefs.HasKey("TempDzban"));
		// Only the start after the unsaved session clears TempDzban, which also resets the create
		// state and the shape.
		Restart(dir);
		Assert.False(PlayerPrefs.HasKey("TempDzban"));
		Assert.Equal(0, SaveGame.getCreateState());
		Assert.All(Scales(), s => Assert.InRange(s.x, 0.9f, 1.1f));
	}

	[Fact]
	public void DraggingTheWheelOnTheMenuSpinsIt() {
		TestKit.Begin();
		Assert.NotNull(GameHost.Project(GameObject.Find("WheelDrag")));
		PotterWheel wheel = GameMenu.instance.Globus.Wheel;
		TestKit.Play("drag WheelDrag -200 0 1");
		Assert.Equal(1, wheel.Mnoznik);
		float a = wheel.transform.eulerAngles.y;
		TestKit.Play("wait 0.03"); // a frame after the release the wheel still turns faster than its own 90 degrees a second
		// Adding 360 before the modulo keeps the angle change positive across the wrap. It must
		// exceed 1.5 times one frame at 90 degrees a second; with a FrameStep of 0.02 that is 2.7
		// degrees.
		Assert.True((wheel.transform.eulerAngles.y - a + 360) % 360 > 1.5f * 90 * EngineHost.FrameStep);
	}

	[Fact]
	public void SoundOffIsAppliedAtStart() {
		TestKit.Begin(("SoundONOFF", 0));
		// The stored 0 is applied as soon as the game starts, and setting the property to 1
		// unpauses the listener at once, without a restart.
		Assert.True(AudioListener.pause);
		SaveGame.SoundONOFF = 1;
		Assert.False(AudioListener.pause);
	}

	[Fact]
	public void TutorialHintsFollowTheHeightThenTheWidth() {
		TestKit.Begin();
		Tutorial t = Tutorial.instance;
		TestKit.Play("tap Create", "wait 1");
		Assert.True(t.Tutorial1.activeSelf);
		// Drags repeat, at most six, until TutorialState leaves 0.
		for (int i = 0; i < 6 && SaveGame.TutorialState == 0; i++) TestKit.Play("drag Dzbanek 0 300 2", "wait 0.5"); // the start height is random
		Assert.Equal(1, SaveGame.TutorialState);
		Assert.True(t.Tutorial2.activeSelf && !t.Tutorial1.activeSelf);
		Transform p = Picker.instance.PunktyKontrolne[3];
		// The scale of ring 3 is set directly: narrowing it to 0.2 brings up the third hint, and
		// widening it to 2 ends the tutorial at state 3.
		p.localScale = new Vector3(0.2f, 1, 0.2f);
		TestKit.Play("wait 0.1");
		Assert.True(t.Tutorial3.activeSelf);
		p.localScale = new Vector3(2f, 1, 2f);
		TestKit.Play("wait 0.1");
		Assert.Equal(3, SaveGame.TutorialState);
		Assert.False(t.Tutorial1.activeSelf || t.Tutorial2.activeSelf || t.Tutorial3.activeSelf);
	}
}
