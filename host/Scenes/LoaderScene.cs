// The start scene "Loader": the splash logo, Loader (which loads the main scene), ScreenManager and AndroidStuff.
using UnityEngine;

static class LoaderScene {
	public static void Build() {
		GameObject cam = Kit.Obj("Main Camera", null, 0, 1, -10);
		cam.tag = "MainCamera";
		Kit.Add<Camera>(cam);
		GameObject logo = Kit.Obj("LogoID", null, 0.5f, 0.5f);
		Kit.Add<Loader>(Kit.Obj("Loader")).logoIdRenderer = Kit.Add<GUITexture>(logo);
		Kit.Add<ScreenManager>(Kit.Obj("ScreenManager"));
		Kit.Add<AndroidStuff>(Kit.Obj("AndroidStuff"));
	}
}
