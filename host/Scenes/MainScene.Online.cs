// The main scene's online and settings parts: e-mail and sharing of a pot, the sign-in object, news, the about page.
using System.Collections.Generic;
using UnityEngine;

static partial class MainScene {
	static partial void BuildOnline(GameObject gui) {
		Menu.MailTopic = "My pot";
		Menu.MailText_Android = Resources.Load<TextAsset>("Online/MailText");
		Kit.Add<Facebook>(Kit.Obj("Facebook"));
		TextManager texts = GameObject.Find("TextManager").GetComponent<TextManager>();
		if (texts.locIDs.Length == 0) LoadTexts(texts); // the one kept from an earlier load has them

		// The collection's e-mail button and its share panel (Comunity, FacebookFeed), with the send result.
		GameObject coll = Menu.CollectionPage.gameObject;
		Collection.MailButton = Btn(coll, Buttons.Email, 420, -80, 160, 70);
		GameObject share = Collection.ShareButton = Kit.Obj("SharePanel", coll, 420, 140);
		Btn(share, Buttons.Comunity, 0, 0, 160, 70);
		Btn(share, Buttons.FacebookFeed, 0, -80, 160, 70);
		GameObject result = Kit.Obj("ComunitySendResult", coll, 0, 300);
		ComunitySendSuccessPage sent = Kit.Add<ComunitySendSuccessPage>(result);
		sent.OkText = OnlineText(result, "OkText", "ID_SEND_OK", 0, 0).gameObject;
		sent.FailedText = OnlineText(result, "FailedText", "ID_SEND_FAILED", 0, 0).gameObject;
		sent.GoToButton = Kit.Obj("GoToButton", result, 0, -40);
		Kit.Mat(sent.GoToButton);
		sent.OkText.SetActive(false);
		sent.FailedText.SetActive(false);
		sent.GoToButton.SetActive(false);

		// The community send page: the pot's picture, the signed-in name, send (Yes), switch user and back (No).
		GameObject send = Menu.ComunitySendPage.gameObject;
		ComunityPage com = Kit.Add<ComunityPage>(send);
		Menu.community_page = com;
		com.CommunityPanel = Kit.Obj("CommunityPanel", send);
		com.Picture = Kit.Obj("Picture", com.CommunityPanel, 0, 60);
		Quad(com.Picture, 256, 256);
		com.name = Kit.Add<TextMesh>(Kit.Obj("UserName", com.CommunityPanel, 0, 230, -2));
		Kit.Mat(com.name.gameObject);
		OnlineText(com.CommunityPanel, "SendQuestion", "ID_SEND_QUESTION", 0, -120);
		Btn(com.CommunityPanel, Buttons.Yes, -150, -250);
		Btn(com.CommunityPanel, Buttons.SwitchUser, 380, 300);
		Btn(send, Buttons.No, 150, -250);

		// News: the banner loads its picture, version and link; showing it marks that version as read. News
		// raycasts at most 100 units, so the banner stands near the GUI camera.
		GameObject newsPage = Menu.NewsPage.gameObject;
		GameObject banner = Kit.Obj("NewsBanner", newsPage, 0, 40, -450);
		Kit.Mat(banner);
		Kit.Box(banner, 600, 400, 10);
		Kit.Anim(banner, ("BanerFadeIn", Kit.Clip(0.4f, (0.4f, "newsRed"))), ("BanerFadeOut", Kit.Clip(0.4f)));
		News news = Kit.Add<News>(banner);
		news.camera = Menu.GUICamera;
		news.PicAdress_Android = "http://news.example/picture.png";
		news.VerAdress_Android = "http://news.example/version.txt";
		news.LnkAdress_Android = "http://news.example/link.txt";
		news.defaultTextureFull = news.defaultTextureDemo = Kit.Blank();
		news.ExclamationSign = Kit.Obj("NewsExclamation", Menu.MainMenuPage.GetComponent<MainmenuPage>().NewsButton, 80, 30);
		Kit.Mat(news.ExclamationSign);
		OnlineText(newsPage, "NewsTitle", "ID_NEWS", 0, 320);
		Btn(newsPage, Buttons.MainMenu, -380, -300);

		// About: title, links and the way back (the language flags are TextManager's, built with it).
		GameObject about = Menu.AboutPage.gameObject;
		OnlineText(about, "AboutTitle", "ID_ABOUT", -200, 320);
		Btn(about, Buttons.OnlineHelp, -350, 150);
		Btn(about, Buttons.MoreGames, -350, 50);
		Btn(about, Buttons.AdresWWW, -350, -50);
		Btn(about, Buttons.MainMenu, -380, -300);
	}

	// The language tables, as the editor imports them (TextManager.ImportLocalization) from one text file a language,
	// then the mail texts (src/Resources/_emails/English/texts: an id line, then the text, blocks split by an empty
	// line), the same in every language.
	static void LoadTexts(TextManager t) {
		string[] files = { "ids", "en", "fr", "it", "es", "de", "jp", "cs", "pl", "ar" };
		LanguageID[] langs = { LanguageID.LanguageIDs, LanguageID.English, LanguageID.French, LanguageID.Italian, LanguageID.Spanish,
			LanguageID.German, LanguageID.Japanese, LanguageID.SimplifiedChinese, LanguageID.Polish, LanguageID.Arabic };
		for (int i = 0; i < files.Length; i++)
			t.ParseLanguage(Resources.Load<TextAsset>("Online/loc_" + files[i]).text.TrimEnd().Replace("\r\n", "\n").Replace("\n", "\r\n"), langs[i]);

		List<string> ids = new List<string>(t.locIDs), texts = new List<string>();
		foreach (string block in Resources.Load<TextAsset>("_emails/English/texts").text.Replace("\r", "").Trim().Split("\n\n")) {
			int nl = block.IndexOf('\n');
			ids.Add(block.Substring(0, nl));
			texts.Add(block.Substring(nl + 1));
		}
		string[] Add(string[] a) {
			List<string> l = new List<string>(a);
			while (l.Count < t.locIDs.Length) l.Add("");
			l.AddRange(texts);
			return l.ToArray();
		}
		t.locEN = Add(t.locEN); t.locFR = Add(t.locFR); t.locIT = Add(t.locIT); t.locES = Add(t.locES); t.locDE = Add(t.locDE);
		t.locJP = Add(t.locJP); t.locCS = Add(t.locCS); t.locPL = Add(t.locPL); t.locAR = Add(t.locAR);
		t.locIDs = ids.ToArray();
	}

	// A localised text; its turn (played when the language changes) swaps the text half way.
	static TextMesh OnlineText(GameObject parent, string name, string id, float x, float y) {
		GameObject go = Kit.Obj(name, parent, x, y, -2);
		Kit.Mat(go);
		TextMesh tm = Kit.Add<TextMesh>(go);
		TextSettings ts = Kit.Add<TextSettings>(go);
		ts.textID = id;
		ts.mScale = 1;
		AnimationClip turn = Kit.Clip(0.5f, (0.25f, "changeLanguageEvent"));
		turn.name = "TextTurn";
		Kit.Add<Animation>(go).clip = turn;
		return tm;
	}
}
