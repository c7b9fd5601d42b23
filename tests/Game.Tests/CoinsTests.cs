/*
 * Drives the game from the Loader scene through TestKit scripts of taps, waits, mouse moves,
 * console buttons and typed text, then checks coins, saved pots, mail progress and unlocks through
 * SaveGame, PlayerPrefs and the menu pages. StartWith writes the player's prefs between
 * TestKit.Start and GameHost.Start, so the scene opens with them. Tests that need no seeded prefs
 * use TestKit.Start("Loader") and play a fresh player. Each test waits a few seconds of game time
 * after each step before asserting.
 */
using System.Globalization;
using UnityEngine;
using Xunit;

public class CoinsTests {
	// A fresh player past the first mail, with these pots in the collection (as Picker saves them), on the main menu.
	static void StartWith(int coins, params DzbanekSave[] pots) {
		TestKit.Start();
		PlayerPrefs.SetInt("FirstEmail", 1);
		// "Kapucha" holds the coin count that SaveGame.getKapucha reads back in the asserts.
		PlayerPrefs.SetInt("Kapucha", coins);
		for (int i = 0; i < pots.Length; i++) SaveGame.SetObject("Dzban" + i, pots[i]);
		// SaveID is the count of stored pots: two pots give keys Dzban0 and Dzban1 and SaveID 2.
		PlayerPrefs.SetInt("SaveID", pots.Length);
		GameHost.Start("Loader");
		TestKit.Play("wait 1");
	}

	static DzbanekSave Pot(float height, float scale) {
		DzbanekSave d = new DzbanekSave { height = height };
		// All eight Skale entries get the same x and z value with y at 1, so a pot differs from
		// another only by height and this one value.
		for (int i = 0; i < 8; i++) d.Skale[i] = new Vector3(scale, 1, scale);
		return d;
	}

	// Press and release over an object that has no name of its own (a selector's item).
	static void Tap(GameObject go) {
		// The centre of the item's collider bounds is projected through the GUI camera into screen
		// pixels, where the mouse goes before the press and release.
		Vector3 p = GameMenu.instance.GUICamera.WorldToScreenPoint(go.collider.bounds.center);
		TestKit.Play(string.Format(CultureInfo.InvariantCulture, "mouse {0} {1}", p.x, p.y), "down", "up");
	}

	[Fact]
	public void AuctionPaysWhatSellPricesAndTakesThePotOut() {
		StartWith(0, Pot(0.5f, 1), Pot(0.6f, 1.2f));
		TestKit.Play("tap YourCollection", "wait 1", "tap Auction", "wait 1");
		// The price is taken from the picked pot while the auction runs, before the six-second
		// wait; the coins must then equal it exactly, and the collection drops from two pots to
		// one.
		int cena = GameMenu.instance.SellPage.GetComponent<Sell>().Wycen(Picker.instance.getSave());
		TestKit.Play("wait 6");
		Assert.Equal(cena, SaveGame.getKapucha());
		Assert.Equal(1, SaveGame.instance.getSavedDzbaneksNo());
		Assert.Equal(1, SaveGame.SoldDzbaneksNo);
		Assert.Equal(MenuState.Collection, GameMenu.instance.menu_state);
	}

	[Fact]
	public void BuyingDebitsMarksAndCountsTheItemThatPaintingThenOffers() {
		StartWith(100);
		TestKit.Play("tap Shop", "wait 1");
		ShopPage shop = GameMenu.instance.ShopPage.GetComponent<ShopPage>();
		// Index 1 of the category selector is the paints, whose first item is id 103.
		Tap(shop.SelektorKategori.itemsy_selectora[1]); // the paints
		TestKit.Play("wait 1");
		Tap(shop.SelektorItemsow.itemsy_selectora[0]);
		TestKit.Play("wait 0.5", "tap Buy", "wait 1");
		// Starting from 100 coins, 80 left means the paint cost 20.
		Assert.Equal(80, SaveGame.getKapucha());
		Assert.Equal(1, PlayerPrefs.GetInt("ItemKupiony103"));
		Assert.Equal(1, SaveGame.FarbyNo);
		Assert.False(shop.BuyButton.activeSelf);
		BrushSelectorPage b = GameMenu.instance.ItemsSelector.GetComponent<BrushSelectorPage>();
		// The selectors are set and filled by hand here, so the brush list is built from the
		// purchases just made.
		Inventory.instance.SetSelectors(b.CategorySelector, b.BrushSelector);
		Inventory.instance.FillColorsSelector();
		Assert.Contains(b.BrushSelector.itemsy_selectora, i => i.GetComponent<MenuSelectorItem>().material.id == 103);
	}

	[Fact]
	public void BuyStaysHiddenWithNothingOrAnUnaffordableItemChosen() {
		StartWith(30);
		TestKit.Play("tap Shop", "wait 1");
		ShopPage shop = GameMenu.instance.ShopPage.GetComponent<ShopPage>();
		Assert.False(shop.BuyButton.activeSelf);
		// The clay costs 50 against 30 coins, so Buy must stay hidden and the tap on it must leave
		// no item to buy and the coins unchanged.
		Tap(shop.SelektorKategori.itemsy_selectora[0]); // clays: 50 coins
		TestKit.Play("wait 1");
		Tap(shop.SelektorItemsow.itemsy_selectora[0]);
		TestKit.Play("wait 0.5", "tap Buy", "wait 0.5");
		Assert.Null(Inventory.instance.getItemToBuy());
		Assert.False(shop.BuyButton.activeSelf);
		Assert.Equal(30, SaveGame.getKapucha());
	}

	[Fact]
	public void MailboxShowsTheCurrentMailAndUnlocksCreating() {
		TestKit.Start("Loader");
		// With no prefs written, this is the first mail; reading it sets FirstEmail to 1, and that
		// shows the Create button.
		TestKit.Play("wait 1", "tap EmailBox", "wait 1.5");
		EmailPage e = GameMenu.instance.EmailBox.GetComponent<EmailPage>();
		Assert.Equal("Grandma Rose", e.From.text);
		Assert.Equal("A pot for my kitchen", e.Topic.text);
		Assert.Contains("50 coins", e.Body.text);
		Assert.Equal(1, SaveGame.FirstEmail);
		TestKit.Play("tap MainMenu", "wait 1");
		Assert.True(GameMenu.instance.MainMenuPage.GetComponent<MainmenuPage>().CreateButton.activeSelf);
	}

	[Fact]
	public void SendingTheOrderedPotPaysDeletesItAndAdvancesTheMail() {
		// A pot of height 0.5 and scale 1 matches the first order, which pays the 50 coins named
		// in the mail body.
		StartWith(0, Pot(0.5f, 1));
		TestKit.Play("tap YourCollection", "wait 1.5", "tap SellOrdered", "wait 4");
		Assert.Equal(50, SaveGame.getKapucha());
		Assert.Equal(0, SaveGame.instance.getSavedDzbaneksNo());
		Assert.Equal(1, SaveGame.MaxMail);
		Assert.Equal(MenuState.MainMenu, GameMenu.instance.menu_state);
	}

	[Fact]
	public void AnUnlikePotEarnsNothingAndTheOrderWaits() {
		// Two wide pots leave one in the collection after the send, so the unmatched pot is
		// removed even though nothing is paid and the mail stays at 0.
		StartWith(0, Pot(0.5f, 3), Pot(0.5f, 3));
		TestKit.Play("tap YourCollection", "wait 1.5", "tap SellOrdered", "wait 4");
		Assert.Equal(0, SaveGame.getKapucha());
		Assert.Equal(-1, SaveGame.isMailReplied);
		Assert.Equal(1, SaveGame.instance.getSavedDzbaneksNo());
		TestKit.Play("tap MainMenu", "wait 1");
		Assert.Equal(0, SaveGame.MaxMail);
	}

	[Fact]
	public void UnpaidPremiumPurchaseAndRestoreLeaveEveryPackLocked() {
		TestKit.Start();
		// MaxMail 5 is set before the start; the premium page then shows two banners.
		PlayerPrefs.SetInt("MaxMail", 5);
		GameHost.Start("Loader");
		TestKit.Play("wait 1", "tap PremiumContent", "wait 2", "tap Banner0(Clone)", "wait 1");
		Assert.True(TestKit.Logged("IABAndroid purchaseProduct pl.lorlarix.pottery.polish: not paid"));
		Assert.True(TestKit.Logged("nothing to restore"));
		Assert.Equal(2, GameMenu.instance.premium_page.mBanersNo);
		foreach (WzorekCategory c in Inventory.instance.Kategorie)
			foreach (Materialy m in c.Lista)
				if (c.Kategoria == ShopCategory.WzorkiPolish || c.Kategoria == ShopCategory.WzorkiHindi) Assert.False(m.isUnlocked());
	}

	[Fact]
	public void ConsoleButtonsSetMoneyAndTheMailAndUnlockThePacks() {
		TestKit.Start("Loader");
		// Typing 9 before Set Quest asks for mail 9, and the result is 5.
		TestKit.Play("wait 1", "gui Console", "gui 100000$", "type 9", "gui Set Quest", "gui Restore tr.", "gui Unlock All", "gui Exit Console");
		Assert.Equal(100000, SaveGame.getKapucha());
		Assert.Equal(5, SaveGame.MaxMail); // clamped to the last mail
		Assert.True(TestKit.Logged("nothing to restore"));
		TestKit.Play("tap Shop", "wait 1"); // the packs' categories show, named
		// Unlock All adds the packs' categories to the shop, giving six entries, and their names
		// show as text.
		Assert.Equal(6, GameMenu.instance.ShopPage.GetComponent<ShopPage>().SelektorKategori.itemsy_selectora.Count);
		Assert.False(TestKit.NoTextShown());
	}
}
