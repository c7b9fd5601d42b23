/*
 * Starts Loader and checks that it moves a stray picture into the data folder, writes its log
 * lines, then loads Pottery with the menu.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class LoaderTests {
	[Fact]
	public void StartRunsLoaderThenLoadsTheMainScene() {
		string dir = TestKit.Start();
		// dir has no trailing separator, so this path lies beside the folder rather than inside
		// it.
		File.WriteAllBytes(dir + "Dzban0.png", new byte[] { 1 }); // an older build's picture beside the data folder
		GameHost.Start("Loader");
		Assert.True(File.Exists(Path.Combine(dir, "Dzban0.png")) && !File.Exists(dir + "Dzban0.png"));
		Assert.True(TestKit.Logged("Loader Awake"));
		Assert.True(TestKit.Logged("Loader Start"));
		TestKit.Play("wait 0.5");
		Assert.Equal("Pottery", EngineHost.LoadedLevel);
		Assert.NotNull(GameMenu.instance);
	}
}
