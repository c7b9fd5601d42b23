// The other starts: the Apple demo, the print shop, the web viewer and the tool scenes.
using UnityEngine;

static partial class OtherScenes {
	public static void AppleDemo() {
	}

	public static void PrintShop() {
	}

	public static void Viewer() {
	}

	public static void QuestGenerator() {
	}

	public static void Refundator() {
	}
}
