using UnityEngine;
using Xunit;

public class LoaderTests {
	[Fact]
	public void StartRunsLoaderThenLoadsTheMainScene() {
		TestKit.Start("Loader");
		Assert.True(TestKit.Logged("Loader Awake"));
		Assert.True(TestKit.Logged("Loader Start"));
		TestKit.Play("wait 0.5");
		Assert.Equal("Pottery", EngineHost.LoadedLevel);
		Assert.NotNull(GameMenu.instance);
	}
}
