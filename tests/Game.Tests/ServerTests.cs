/*
 * Runs the game's web clients against a local GameServer over a fresh folder: counters, the day's
 * quest and the print shop upload. WithServer hands that folder to the test body and puts the
 * server's address in GAME_SERVER. Afterwards it clears the variable and stops the server, even
 * when an assert throws. Put writes files into the folder, and the tests expect the server to
 * answer requests with them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;
using Xunit;

// The game's own WWW calls reaching the local stand-in server (stubs/GameServer).
public class ServerTests {
	static void WithServer(Action<string> body) {
		// The server folder sits beside the game data folder, its name ending in -server.
		string dir = TestKit.Start() + "-server";
		GameServer.Server srv = GameServer.Server.Start(0, dir);
		Environment.SetEnvironmentVariable("GAME_SERVER", srv.Url);
		try { body(dir); } finally { Environment.SetEnvironmentVariable("GAME_SERVER", null); srv.Stop(); }
	}

	static void Put(string dir, string path, byte[] data) {
		string f = Path.Combine(dir, path);
		Directory.CreateDirectory(Path.GetDirectoryName(f));
		File.WriteAllBytes(f, data);
	}

	[Fact]
	public void WebCountersRaiseTheServersCounter() {
		WithServer(dir => {
			WebCounters counters = new GameObject("WebCounters").AddComponent<WebCounters>();
			// Two calls for id 7 start before any frame runs, so the counter file must read 2, one
			// per call.
			counters.StartCoroutine("_Add", 7);
			counters.StartCoroutine("_Add", 7);
			// Run advances the engine a tenth of a second so that both coroutines' requests can
			// finish.
			EngineHost.Run(0.1f);
			Assert.Equal("2", File.ReadAllText(Path.Combine(dir, "counters", "7")));
		});
	}

	[Fact]
	public void QuestsClientCachesTheDaysQuestAndCountsItsAcceptance() {
		WithServer(dir => {
			QuestsClient client = new GameObject("QuestsClient").AddComponent<QuestsClient>();
			int ready = 0;
			var errors = new List<Exception>();
			QuestsClient.OnQuestDataReady = () => ready++;
			QuestsClient.OnQuestDataError = e => errors.Add(e);
			try {
				client.CalcQuestDay();
				int day = client.getQuestDay();
				client.PrepareQuest();
				EngineHost.Run(0.1f);
				// With no quest file for the day, PrepareQuest reports exactly one error and
				// caches nothing.
				Assert.Single(errors); // no quest placed for the day yet
				Assert.False(client.isQuestCached());

				const string pot = "<?xml version=\"1.0\"?><DzbanekSave><save_id>42</save_id></DzbanekSave>";
				Texture2D picture = new Texture2D(4, 3);
				// The quest file points to user u5 and pot 42, which lead to the two files put
				// under pots/u5.
				Put(dir, "quests/" + day + ".json", System.Text.Encoding.UTF8.GetBytes("{\"p1\":\"u5\",\"p2\":\"42\"}"));
				Put(dir, "pots/u5/42.xml", System.Text.Encoding.UTF8.GetBytes(pot));
				// PNG bytes go under a .jpg name, and only the width of 4 is checked after
				// loading.
				Put(dir, "pots/u5/u5-42-256.jpg", picture.EncodeToPNG());
				client.PrepareQuest();
				EngineHost.Run(2.5f);
				// errors still holds only the first failure, so the second attempt raised none.
				Assert.Single(errors);
				Assert.Equal(1, ready);
				Assert.Equal(pot, SaveGame.QuestCachedPot);
				Assert.Equal(4, client.getQuestImage(true).width);

				client.AcceptQuest();
				EngineHost.Run(0.1f);
				Assert.True(client.isQuestAccepted());
				int accepted = -1;
				// The counter key is built from the day, and one AcceptQuest brings it to 1.
				client.GetCounter("quest:" + day + ":accepted_counter", n => accepted = n);
				EngineHost.Run(0.1f);
				Assert.Equal(1, accepted);
			} finally {
				// The callbacks are static, so they are cleared to keep later tests from calling
				// this test's closures.
				QuestsClient.OnQuestDataReady = null;
				QuestsClient.OnQuestDataError = null;
			}
		});
	}

	[Fact]
	public void PrintShopReportsAFailedUploadAndAsksNoPrice() {
		WithServer(dir => {
			File.WriteAllText(Path.Combine(dir, "design.txt"), "newmtl clay\n");
			EngineHost.ResourcesPath = dir; // the scene's design.mtl TextAsset
			GameObject go = new GameObject("PrintShop");
			PrintShop shop = go.AddComponent<PrintShop>();
			// This upload is expected to fail, and the test checks how the shop reacts to that.
			shop.UploadURL = "http://www.print-upload.example/shop/missing.php";
			shop.PriceURL = "http://www.print-upload.example/shop/price/";
			shop.mtl = Resources.Load<TextAsset>("design");
			shop.Kolor = new RenderTexture(16, 16, 24);
			shop.mf = go.AddComponent<MeshFilter>();
			Mesh mesh = new Mesh();
			mesh.vertices = new[] { Vector3.zero, new Vector3(1, 0, 0), new Vector3(0, 2, 0) };
			mesh.triangles = new[] { 0, 1, 2 };
			shop.mf.mesh = mesh;
			int uploaded = 0, failed = 0, prices = 0;
			shop.onUploadModelSuccessful += () => uploaded++;
			shop.onUploadModelFailed += () => failed++;
			shop.onPriceRecived += json => prices++;
			shop.UploadDesignWeb();
			EngineHost.Run(0.1f);
			// One failure, no success and no price: after a failed upload the price is never
			// requested.
			Assert.Equal((0, 1, 0), (uploaded, failed, prices));
			Assert.False(Directory.Exists(Path.Combine(dir, "print")));
		});
	}
}
