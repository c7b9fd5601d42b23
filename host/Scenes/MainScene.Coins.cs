// The main scene's coin parts: the auction, the shop, the mailbox and its orders, the premium store, the developer console.
using System.Collections.Generic;
using UnityEngine;

static partial class MainScene {
	static partial void BuildCoins(GameObject gui) {
		Inventory inv = GameObject.Find("Inventory").GetComponent<Inventory>();
		GameObject[][] packs = { PremiumCategory(inv, ShopCategory.WzorkiPolish, 500), PremiumCategory(inv, ShopCategory.WzorkiHindi, 600) };

		// The auction: the price counts up, then SOLD with its sound, and SellDone.
		GameObject sp = Menu.SellPage.gameObject;
		Sell sell = Kit.Add<Sell>(sp);
		sell.SoldText = Kit.Obj("SoldText", sp, 0, 150, -1);
		Kit.Add<TextMesh>(sell.SoldText).text = "SOLD";
		Kit.Add<AudioSource>(sell.SoldText);
		sell.CenaText = Kit.Add<TextMesh>(Kit.Obj("Cena", sp, 0, 250, -1));

		// The shop: categories, the items still for sale with their prices, Buy, the coins.
		GameObject shop = Menu.ShopPage.gameObject;
		ShopPage s = Kit.Add<ShopPage>(shop);
		s.SelektorKategori = Selector(shop, "ShopCategorySelector", 250, 140, SelectorButtonMode.SelectShopCategory);
		s.SelektorItemsow = Selector(shop, "ShopItemSelector", 0, 200, SelectorButtonMode.SelectShopItem);
		s.SelektorItemsow.ItemPrefab.GetComponent<MenuSelectorItem>().Podpis.text = "{0}";
		s.BuyButton = Btn(shop, Buttons.Buy, 300, -250);
		Kit.Add<IPadTransform>(s.BuyButton);
		s.Money = Kit.Add<TextMesh>(Kit.Obj("Money", shop, 300, 320, -1));
		s.Money.text = "{0}";
		Btn(shop, Buttons.MainMenu, -400, 320, 160, 80);

		// The mailbox: sender, topic, body and reply on sliders, the order's picture, paging and the way back.
		GameObject eb = Menu.EmailBox.gameObject;
		EmailPage e = Kit.Add<EmailPage>(eb);
		e.Picture = Kit.Obj("MailPicture", eb, -300, 100, -1);
		Kit.Mat(e.Picture);
		e.From = Text(eb, "From", 0, 300);
		e.Topic = Text(eb, "Topic", 0, 260);
		e.MessageNumber = Text(eb, "MessageNumber", 300, 320);
		e.BodySlider = MailSlider(eb, "BodySlider", 100, out e.Body);
		e.ReplySlider = MailSlider(eb, "ReplySlider", -150, out e.Reply);
		e.NextButton = Btn(eb, Buttons.NextMail, 400, -320, 160, 80);
		e.PrevButton = Btn(eb, Buttons.PrevMail, 200, -320, 160, 80);
		e.ExitButton = Btn(eb, Buttons.MainMenu, -400, 320, 160, 80);

		// Sending an order fills the progress bar; its end reports the answer.
		AnimationClip progressbarMail = Kit.Clip(2f, (2f, "OrderSent"));
		progressbarMail.SetCurve("", typeof(OrderPreview), "Progress", new AnimationCurve(new Keyframe(0, 0), new Keyframe(2f, 1)));
		Kit.Anim(OrderPreviewObj.gameObject, ("ProgressbarMail", progressbarMail));

		// The premium store (GameMenu's): one banner a pack on a slider; the billing answers through Store.
		GameObject pp = Menu.PremiumContentPage.gameObject;
		PremiumContentScript p = Kit.Add<PremiumContentScript>(pp);
		Menu.premium_page = p;
		p.mSlider = Kit.Obj("PremiumSlider", pp, 0, 100, -1);
		p.mSlider.transform.localScale = Vector3.one * 100; // the banners stand 2 units apart
		Kit.Box(p.mSlider, 6, 6, 0.1f);
		GameObject templates = Kit.Obj("PremiumBanners", null, -100000, 0, 0);
		templates.SetActive(false);
		string[] ids = { "pl.lorlarix.pottery.polish", "pl.lorlarix.pottery.hindu" };
		p.mItemy = new GameObject[ids.Length];
		for (int i = 0; i < ids.Length; i++) {
			GameObject b = p.mItemy[i] = Kit.Obj("Banner" + i, templates);
			b.layer = GuiLayer;
			Kit.Mat(b);
			Kit.Box(b, 4, 1.6f, 0.1f);
			StoreItem si = Kit.Add<StoreItem>(b);
			si.mProductID_Universal = ids[i];
			si.mProvidedProducts = packs[i];
		}
		Btn(pp, Buttons.MainMenu, -400, 320, 160, 80);
		GameObject store = Kit.Obj("Store");
		Kit.Add<IAPEventListener>(store);
		Kit.Add<Store>(store);

		Kit.Add<Console>(Kit.Obj("Console"));
	}

	static TextMesh Text(GameObject parent, string name, float x, float y) {
		GameObject go = Kit.Obj(name, parent, x, y, -1);
		Kit.Mat(go);
		return Kit.Add<TextMesh>(go);
	}

	// A text that UniversalSlider scrolls, dragged on the slider's own area.
	static UniversalSlider MailSlider(GameObject page, string name, float y, out TextMesh text) {
		GameObject go = Kit.Obj(name, page, 100, y, -1);
		Kit.Mat(go);
		Kit.Box(go, 600, 200, 10);
		UniversalSlider u = Kit.Add<UniversalSlider>(go);
		u.camera = Menu.GUICamera;
		text = Text(go, name + "Text", 0, 0);
		u.ObjectToSlide = text.gameObject;
		return u;
	}

	// A category of locked patterns that a premium pack provides (each unlocks by its object's name), before "All".
	static GameObject[] PremiumCategory(Inventory inv, ShopCategory cat, int firstId) {
		WzorekCategory c = Category(inv.gameObject, cat, "ID_CAT_" + cat.ToString().ToUpper(), firstId, 60, 60);
		GameObject[] products = new GameObject[c.Lista.Length];
		for (int i = 0; i < products.Length; i++) {
			c.Lista[i].Unlocked = false;
			products[i] = c.Lista[i].gameObject;
		}
		List<WzorekCategory> k = new List<WzorekCategory>(inv.Kategorie);
		k.Insert(k.Count - 1, c);
		inv.Kategorie = k.ToArray();
		return products;
	}
}
