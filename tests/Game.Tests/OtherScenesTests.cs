/*
 * These tests drive individual scenes other than the main game through TestKit command scripts and
 * then inspect scene objects, log lines and files on disk. Most of them run against a local
 * GameServer whose folder and URL are prepared by WithServer; the URL reaches the game through the
 * GAME_SERVER environment variable. The last test swaps the server for a bare HttpListener that
 * takes one request and answers something other than "ok".
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using System.Xml.Serialization;
using UnityEngine;
using Xunit;

public class OtherScenesTests {
	/// <summary>
	/// Any pot XML is written before the scene starts so the pot is already on disk when the scene
	/// runs. The variable is cleared and the server stopped in finally, so a failing play cannot
	/// leak the URL into later tests. The folder is returned after Stop so callers can check
	/// uploaded files.
	/// </summary>
	static string WithServer(string scene, Action<string> play, string potXml = null) {
		string dir = TestKit.Start();
		var srv = GameServer.Server.Start(0, Path.Combine(dir, "server"));
		if (potXml != null) {
			Directory.CreateDirectory(Path.Combine(srv.Folder, "pots", "21519"));
			File.WriteAllText(Path.Combine(srv.Folder, "pots", "21519", "337036.xml"), potXml);
		}
		// Set before GameHost.Start so the scene starts with the server address already in place.
		Environment.SetEnvironmentVariable("GAME_SERVER", srv.Url);
		try {
			GameHost.Start(scene);
			play(srv.Folder);
		} finally {
			Environment.SetEnvironmentVariable("GAME_SERVER", null);
			srv.Stop();
		}
		return srv.Folder;
	}

	[Fact]
	public void AppleDemoStartGrantsItsItemsAndLoadsTheAppleDemoVariant() {
		TestKit.Start("AppleDemo");
		TestKit.Play("wait 0.5");
		Assert.Equal("main MULTIRES", EngineHost.LoadedLevel);
		Assert.True(SaveGame.instance.AppleDemo);
		Assert.Equal(1, PlayerPrefs.GetInt("ItemKupiony335"));
		Assert.Equal(3, SaveGame.FarbyNo);
		Assert.Equal(9, SaveGame.WzorkiNo);
		// A demo limit: the mailbox button waits for the first painted pot.
		Assert.False(UnityEngine.Object.FindObjectOfType<MainmenuPage>().NewMail.activeSelf);
		// A blocked action shows the device's alert; the resume that closing it brings keeps the demo going.
		TestKit.Play("tap Create", "wait 1", "tap GlinkaSelector", "pause", "resume", "wait 0.1");
		Assert.True(TestKit.Logged("Alert: Demo: This is not available in the demo."));
		// Exactly one load so far, even after a pause and resume.
		Assert.Equal(1, TestKit.Log.Count(l => l == "Loading level AppleDemo"));
		TestKit.Play("pause", "resume", "wait 0.1"); // back from the background, the demo starts anew
		Assert.Equal(2, TestKit.Log.Count(l => l == "Loading level AppleDemo"));
	}

	[Fact]
	public void PrintShopShowsTheHeightAndUploadsTheRebuiltPot() {
		MeshFilter mf = null;
		string folder = WithServer("PrintShop", f => {
			TestKit.Play("wait 5.5", "tap PrintButton", "wait 3");
			mf = PrintShopMenu.instance.mf;
		});
		// The height label is 0.8 * 20 formatted with one decimal, so "16.0 cm".
		Assert.Equal((0.8f * 20f).ToString("0.0") + " cm", PrintShopMenu.instance.MiaraWysokosci.Napis.text);
		// The first upload lands under print/1, and each mesh vertex must be written as exactly
		// one "v " line.
		string[] obj = File.ReadAllLines(Path.Combine(folder, "print", "1", "design.obj"));
		Assert.Equal(mf.mesh.vertexCount, obj.Count(l => l.StartsWith("v ")));
		Assert.True(File.Exists(Path.Combine(folder, "print", "1", "design.png")));
		Assert.StartsWith("newmtl", File.ReadAllText(Path.Combine(folder, "print", "1", "design.mtl")));
	}

	// No scene of this version holds PrintShopMenuWEB: the test puts one, with its PrintShop client, in the print shop.
	[Fact]
	public void PrintShopMenuWebPricesTheSizesOfTheUploadedDesignAndOpensCheckout() {
		string[] prices = new string[2];
		WithServer("PrintShop", f => {
			TestKit.Play("wait 0.5");
			PrintShopMenu old = PrintShopMenu.instance;
			GameObject go = new GameObject("PrintShopWEB");
			// The object stays inactive while components are added and wired, so their startup
			// runs only once all fields are set on activation.
			go.SetActive(false);
			PrintShop shop = go.AddComponent<PrintShop>();
			shop.UploadURL = "http://www.print-upload.example/shop/upload.php";
			shop.PriceURL = "http://www.print-upload.example/shop/price/";
			shop.CheckoutURL = "http://www.print-upload.example/shop/checkout/";
			(shop.mf, shop.mtl, shop.Kolor) = (old.mf, old.mtl, new RenderTexture(64, 64, 0));
			PrintShopMenuWEB web = go.AddComponent<PrintShopMenuWEB>();
			web.print_shop = shop;
			web.ButtonEasing = old.ButtonEasing;
			(web.MainCameraPivot, web.MiaraWysokosci) = (old.MainCameraPivot, old.MiaraWysokosci);
			// One placeholder object serves all four GameObject fields.
			web.Size2Button = web.SizeGlowIcon = web.Uploading = web.UploadingProgress = new GameObject("Size");
			web.PriceText = new GameObject("Price").AddComponent<TextMesh>();
			go.SetActive(true);
			shop.UploadDesignWeb();
			TestKit.Play("wait 0.1");
			prices[0] = web.PriceText.text;
			web.OnButtonPushed(eButtonID.Size2PRINT);
			TestKit.Play("wait 0.1");
			prices[1] = web.PriceText.text;
			shop.GoToCheckout();
		});
		// A price reads "number <size=44>EUR</size>". P parses the text before the first space
		// with invariant culture, and the Size2 price must exceed the first one.
		Assert.EndsWith(" <size=44>EUR</size>", prices[0]);
		float P(string s) => float.Parse(s.Split(' ')[0], System.Globalization.CultureInfo.InvariantCulture);
		Assert.True(P(prices[1]) > P(prices[0]));
		// The checkout URL ends with the id of the design uploaded above.
		Assert.True(TestKit.Logged("OpenURL: http://www.print-upload.example/shop/checkout/1"));
	}

	[Fact]
	public void ViewerRebuildsThePotThatTheServerHoldsWithItsOrnament() {
		// A pattern stripe, then one whose pattern the inventory no longer has.
		string stripes = string.Concat(Enumerable.Range(0, 32).Select(i => "<PasekWzorkow><material_id>" + (i == 0 ? 200 : i == 1 ? 999 : -1) + "</material_id></PasekWzorkow>"));
		// The stock pot XML is changed by plain text replacement, so ">0.8<" and ">1000<" must
		// appear in it exactly as written. The stripe block is added just before the closing
		// DzbanekSave tag.
		string xml = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "Other", "pot.xml")).Replace(">0.8<", ">0.5<").Replace(">1000<", ">1002<")
			.Replace("</DzbanekSave>", "<save_wzorkow>" + stripes + "</save_wzorkow></DzbanekSave>");
		WithServer("Viewer", f => TestKit.Play("wait 1"), xml);
		Assert.True(TestKit.Logged("ExternalCall: SayHello"));
		Assert.False(TestKit.Logged("Exception"));
		ViewerLoaderWWW viewer = UnityEngine.Object.FindObjectOfType<ViewerLoaderWWW>();
		// Assert.Same checks reference identity: the pot's shared mesh must be that exact ornament
		// mesh.
		Assert.Same(viewer.PrintMaterials[2].GetComponent<Materialy_Ornament>().Mesh, viewer.MeshFilterDzbanka.sharedMesh);
		Vector3[] v = GameObject.Find("DzbanekFreezed").GetComponent<MeshFilter>().mesh.vertices;
		// The tallest vertex must sit at 0.5 * 0.9 * 7 = 3.15, to four decimal places.
		Assert.Equal(0.5f * 0.9f * 7, v.Max(p => p.y), 4);
		Assert.Equal(1.4f, v.Max(p => p.x), 4); // the ornament is a lathed pot of radius 1
	}

	[Fact]
	public void QuestGeneratorWritesTheDayItLeaves() {
		string dir = TestKit.Start("QuestGenerator");
		TestKit.Play("gui Polski", "type Witaj", "gui +", "gui -");
		string file = Path.Combine(dir, "Questy", "Quest_001.xml");
		Quest q = (Quest)new XmlSerializer(typeof(Quest)).Deserialize(new StringReader(File.ReadAllText(file)));
		// Messages is indexed by the LanguageID value; the English slot keeps "English" because
		// only the Polish text was typed.
		Assert.Equal("Witaj", q.Messages[(int)LanguageID.Polish]);
		Assert.Equal("English", q.Messages[(int)LanguageID.English]);
		Assert.True(File.Exists(Path.Combine(dir, "Questy", "Quest_002.xml")));
		TestKit.Play("gui +", "type Dzien", "quit"); // the day and its quest are kept as the tool is destroyed on quit
		// EditedDay is read after Setup on the same folder, after the sequence +, -, + and quit.
		GameHost.Setup(dir);
		Assert.Equal(2, PlayerPrefs.GetInt("EditedDay"));
		Assert.Contains("Dzien", File.ReadAllText(Path.Combine(dir, "Questy", "Quest_002.xml")));
	}

	[Fact]
	public void RefundIsStoredAndTheTestOfItsIdAnswersTrue() {
		global::Refundator r = null;
		string folder = WithServer("Refundator", f => {
			TestKit.Play("wait 2.5", "type u7", "type 250", "gui Refund", "wait 1.5");
			r = UnityEngine.Object.FindObjectOfType<global::Refundator>();
			// A page counts as shown when its localPosition is zero.
			Assert.Equal(Vector3.zero, r._CompletePage.localPosition);
			TestKit.Play("gui OK", "wait 1.5", "type u7", "gui Test", "wait 1.5");
		});
		// Each refund is stored as one line: uid, a tab, then the amount.
		Assert.Equal("u7\t250\n", File.ReadAllText(Path.Combine(folder, "refunds.txt")));
		Assert.Equal(Vector3.zero, r._TestResultPage.localPosition);
		Assert.True(r._TestTRUE.activeSelf);
		Assert.False(r._TestFALSE.activeSelf);
	}

	// A server that answers anything but "ok": the error page follows; the request carries the JSON data and its hash.
	[Fact]
	public void RefundRequestCarriesTheHashOfItsDataAndAnErrorShowsTheErrorPage() {
		TestKit.Start();
		// The port is taken from a listener on port 0 and then freed, so HttpListener can use it.
		var t = new TcpListener(IPAddress.Loopback, 0);
		t.Start();
		string url = "http://127.0.0.1:" + ((IPEndPoint)t.LocalEndpoint).Port + "/";
		t.Stop();
		var l = new HttpListener();
		l.Prefixes.Add(url);
		l.Start();
		string body = null;
		// The background task serves exactly one request, keeps its body and answers "no".
		Task.Run(() => {
			var c = l.GetContext();
			body = new StreamReader(c.Request.InputStream).ReadToEnd();
			c.Response.Close(new byte[] { (byte)'n', (byte)'o' }, false);
		});
		Environment.SetEnvironmentVariable("GAME_SERVER", url.TrimEnd('/'));
		try {
			GameHost.Start("Refundator");
			TestKit.Play("wait 2.5", "type u9", "type 40", "gui Refund", "wait 1.5");
		} finally {
			Environment.SetEnvironmentVariable("GAME_SERVER", null);
			l.Close();
		}
		// The body is form-encoded. data must be the JSON of a Hashtable with uid and refund_data
		// as strings, and hash must be SHA1.Hash of that same data text.
		var form = System.Web.HttpUtility.ParseQueryString(body);
		Hashtable ht = new Hashtable { { "uid", "u9" }, { "refund_data", "40" } };
		Assert.Equal(Prime31.Json.encode(ht), form["data"]);
		Assert.Equal(SHA1.Hash(form["data"]), form["hash"]);
		Assert.Equal(Vector3.zero, UnityEngine.Object.FindObjectOfType<global::Refundator>()._ErrorPage.localPosition);
	}
}
