/*
 * Checks sharing, news and link flows against a local game server that each test starts in a
 * temporary folder, with GAME_SERVER pointing the game at it. Assertions read the files the server
 * wrote in its subfolders (mail, pots, data2) and the log lines that record external actions such
 * as the email composer, the feed dialog and OpenURL. StartInCollection seeds one pot with its
 * picture and opens the game on the collection page.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class OnlineTests {
	// A fresh game with the stand-in server (its folder returned) and GAME_SERVER pointing at it; not answering, an
	// address where no server answers.
	static void WithServer(Action<string> body, bool answering = true) {
		string server = Path.Combine(TestKit.Start(), "server");
		// Port 0 lets the system choose a free port; the resulting address comes from srv.Url.
		GameServer.Server srv = GameServer.Server.Start(0, server);
		// Stopping the server at once leaves an address where nothing answers, which is used for
		// the failure case.
		if (!answering) srv.Stop();
		Environment.SetEnvironmentVariable("GAME_SERVER", srv.Url);
		try { body(server); }
		finally {
			srv.Stop();
			// The variable is cleared so that later tests do not reach a stopped server.
			Environment.SetEnvironmentVariable("GAME_SERVER", null);
		}
	}

	// One pot saved as the game saves it, and the game started in the collection.
	static void StartInCollection() {
		SaveGame.SetObject("Dzban0", new DzbanekSave());
		PlayerPrefs.SetInt("SaveID", 1);
		PlayerPrefs.SetInt("Start In Collection", 1);
		// A small real PNG is saved as the pot's picture so there is something to upload.
		File.WriteAllBytes(SaveGame.GetMasterPath() + "Dzban0.png", new Texture2D(8, 8).EncodeToPNG());
		GameHost.Start("Loader");
		TestKit.Play("wait 1.5");
	}

	static string[] Files(string dir, string sub) {
		string d = Path.Combine(dir, sub);
		// An absent subfolder counts as no files, so Assert.Empty works before anything is sent.
		return Directory.Exists(d) ? Directory.GetFiles(d, "*", SearchOption.AllDirectories) : new string[0];
	}

	[Fact]
	public void EmailUploadsThePictureAndOpensTheComposerWithItsAddress() {
		WithServer(server => {
			StartInCollection();
			TestKit.Play("tap Email", "wait 0.5");
			string upload = Assert.Single(Files(server, "mail"));
			Assert.Equal(File.ReadAllBytes(SaveGame.GetMasterPath() + "Dzban0.png"), File.ReadAllBytes(upload));
			// The expected link is built from the folder and file name the server stored the
			// upload under.
			string address = "http://www.ceramics-app.example/PotteryCodersStuff/" + Path.GetFileName(Path.GetDirectoryName(upload)) + "/" + Path.GetFileName(upload);
			Assert.True(TestKit.Logged("Email composer") && TestKit.Logged(address));
		});
	}

	[Fact]
	public void ComunitySendsThePotXmlAndPictureAndPostsTheFeed() {
		WithServer(server => {
			StartInCollection();
			TestKit.Play("tap Comunity", "wait 1.5", "tap Yes", "wait 1.5");
			string xml = Assert.Single(Files(server, "pots"), f => f.EndsWith(".xml"));
			// The uploaded XML must match the stored pot text exactly.
			Assert.Equal(PlayerPrefs.GetString("Dzban0"), File.ReadAllText(xml));
			Assert.Single(Files(server, "data2"));
			Assert.True(TestKit.Logged("feed dialog"));
			Assert.True(((ComunitySendSuccessPage)UnityEngine.Object.FindObjectOfType(typeof(ComunitySendSuccessPage))).OkText.activeSelf);
			// After one successful send the published count reads 2.
			Assert.Equal(2, SaveGame.PublishedDzbaneksNo);
			Assert.Equal(MenuState.Collection, GameMenu.instance.menu_state);
		});
	}

	// Sent where no server answers: the page tells of the failure, and nothing counts as shared or gets posted.
	[Fact]
	public void AFailedSendIsNeitherCountedNorPosted() {
		WithServer(server => {
			StartInCollection();
			TestKit.Play("tap Comunity", "wait 1.5");
			// The count is read after the page opens but before Yes, so only the send itself is
			// measured.
			int shared = SaveGame.PublishedDzbaneksNo;
			TestKit.Play("tap Yes", "wait 1.5");
			Assert.True(((ComunitySendSuccessPage)UnityEngine.Object.FindObjectOfType(typeof(ComunitySendSuccessPage))).FailedText.activeSelf);
			Assert.Equal(shared, SaveGame.PublishedDzbaneksNo);
			Assert.False(TestKit.Logged("feed dialog"));
		}, answering: false);
	}

	[Fact]
	public void FacebookFeedPostsOnlyTheWallPicture() {
		WithServer(server => {
			StartInCollection();
			TestKit.Play("tap FacebookFeed", "wait 1");
			Assert.Single(Files(server, "data2"));
			Assert.Empty(Files(server, "pots"));
			Assert.True(TestKit.Logged("feed dialog"));
		});
	}

	[Fact]
	public void FailedSignInSendsNothing() {
		// The failing login is switched on before the game starts and switched off in finally.
		FacebookAndroid.TestLoginFails = true;
		try {
			WithServer(server => {
				StartInCollection();
				TestKit.Play("tap Comunity", "wait 1");
				Assert.Equal(-1, Facebook.instance.GetStatus());
				Assert.Empty(Files(server, "pots"));
				Assert.Empty(Files(server, "data2"));
			});
		} finally { FacebookAndroid.TestLoginFails = false; }
	}

	[Fact]
	public void NewsShowsTheServersBannerOpensItsLinkAndRemembersTheVersion() {
		WithServer(server => {
			Directory.CreateDirectory(Path.Combine(server, "news"));
			File.WriteAllBytes(Path.Combine(server, "news", "picture.png"), new Texture2D(8, 8).EncodeToPNG());
			File.WriteAllText(Path.Combine(server, "news", "version.txt"), "3");
			File.WriteAllText(Path.Combine(server, "news", "link.txt"), "http://www.studio.example/news");
			// MaxMail 4 is set before the Loader scene starts.
			PlayerPrefs.SetInt("MaxMail", 4);
			GameHost.Start("Loader");
			TestKit.Play("wait 1");
			Assert.True(GameHost.Find("NewsExclamation").renderer.enabled);
			TestKit.Play("tap News", "wait 1.5", "tap NewsBanner");
			// Tapping the banner hides the marker, stores version 3 and opens the server's link.
			Assert.False(GameHost.Find("NewsExclamation").renderer.enabled);
			Assert.Equal(3, PlayerPrefs.GetInt("NewsVersion", 0));
			Assert.True(TestKit.Logged("OpenURL: http://www.studio.example/news"));
			File.WriteAllText(Path.Combine(server, "news", "version.txt"), "4");
			GameHost.Start("Loader");
			TestKit.Play("wait 1");
			// A server version above the stored 3 shows the marker again on the next start.
			Assert.True(GameHost.Find("NewsExclamation").renderer.enabled);
		});
	}

	[Fact]
	public void NewsWithoutServerFilesOpensNothingAndStoresNoVersion() {
		WithServer(server => {
			PlayerPrefs.SetInt("MaxMail", 4);
			GameHost.Start("Loader");
			TestKit.Play("wait 1", "tap News", "wait 1.5", "tap NewsBanner");
			Assert.False(PlayerPrefs.HasKey("NewsVersion"));
			Assert.False(TestKit.Logged("OpenURL"));
		});
	}

	[Fact]
	public void LanguageFlagRelocalisesTheTextsAndPersists() {
		string dir = TestKit.Start("Loader");
		TestKit.Play("wait 1", "tap About", "wait 1.5", "tap MainFlag", "tap Flag1", "wait 1.5");
		Assert.Equal(LanguageID.French, TextManager.instance.selectedLanguage);
		Assert.Equal("À propos", GameObject.Find("AboutTitle").GetComponent<TextMesh>().text);
		Assert.False(TestKit.NoTextShown());
		// Setup followed by Start restarts on the same folder, so the French title has to come
		// from the saved choice.
		GameHost.Setup(dir);
		GameHost.Start("Loader");
		TestKit.Play("wait 1");
		Assert.Equal("À propos", GameObject.Find("AboutTitle").GetComponent<TextMesh>().text);
	}

	[Fact]
	public void AboutAndStoreLinksOpenTheirAddresses() {
		TestKit.Start();
		PlayerPrefs.SetInt("MaxMail", 4);
		GameHost.Start("Loader");
		TestKit.Play("wait 1", "tap PottryPage", "wait 0.5");
		// Called directly because the button is shown only in the demo variants.
		GameMenu.instance.HandleButton(Buttons.BuyFull); // shown only in the demo variants
		TestKit.Play("tap About", "wait 1.5", "tap OnlineHelp", "tap MoreGames", "tap AdresWWW", "wait 0.5");
		// Each link tapped above has to appear among the logged OpenURL calls.
		foreach (string url in new[] { "http://www.ceramics-app.example", "market://details?id=com.example.pottery",
			"http://www.studio.example/Pottery/onlinehelp/", "http://www.studio.example/MoreGames", "http://www.studio.example" })
			Assert.Contains("OpenURL: " + url, TestKit.Log);
	}
}
