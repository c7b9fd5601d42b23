// The other starts: the Apple demo, the print shop, the web viewer and the tool scenes.
using UnityEngine;
using UnityEngine.UI;

static partial class OtherScenes {
	// The Apple demo build: its start scene grants the starter items and loads its own main scene, the main scene
	// whose SaveGame is set to the Apple demo variant (and whose mailbox holds the demo's mails).
	public static void AppleDemo() {
		Kit.Add<global::AppleDemo>(Kit.Obj("AppleDemo"));
		EngineHost.RegisterScene("main MULTIRES", () => {
			EngineHost.Log("Loading level main MULTIRES");
			MainScene.Build();
			Object.FindObjectOfType<SaveGame>().AppleDemo = true;
			MailBox box = Object.FindObjectOfType<MailBox>();
			box.AppleDemoMails = box.Mails;
		});
	}

	public static void QuestGenerator() {
		Kit.Add<global::QuestGenerator>(Kit.Obj("QuestGenerator"));
	}

	// The refund tool's canvas: pages off screen until shown, the two input fields (id first), the coin rain.
	public static void Refundator() {
		GameObject canvas = Kit.Obj("Canvas");
		global::Refundator r = Kit.Add<global::Refundator>(canvas);
		r._IDPage = Rect(canvas, "IDPage");
		r._CompletePage = Rect(canvas, "CompletePage");
		r._ErrorPage = Rect(canvas, "ErrorPage");
		r._TestResultPage = Rect(canvas, "TestResultPage");
		r._IDInput = Kit.Add<InputField>(Kit.Obj("IDInput", r._IDPage.gameObject));
		r._CoinsInput = Kit.Add<InputField>(Kit.Obj("CoinsInput", r._IDPage.gameObject));
		Button(r, r._IDPage, "Refund", "onIDConfimButton");
		Button(r, r._IDPage, "Test", "onIDTestButton");
		Button(r, r._CompletePage, "OK", "onCompleteButton");
		Button(r, r._TestResultPage, "Close", "onCloseTestResultButton");
		r._TestTRUE = Kit.Obj("TestTRUE", r._TestResultPage.gameObject);
		r._TestFALSE = Kit.Obj("TestFALSE", r._TestResultPage.gameObject);
		r._CoinsRoot = Rect(canvas, "CoinsRoot");
		r._Scroll = Rect(canvas, "Scroll");
		r._CoinPrefab = Kit.Obj("Coin");
		r._CoinPrefab.SetActive(false);
	}

	static RectTransform Rect(GameObject parent, string name) {
		RectTransform t = Kit.Add<RectTransform>(Kit.Obj(name, parent));
		t.rect = new Rect(-512, -384, 1024, 768);
		return t;
	}

	static void Button(MonoBehaviour target, RectTransform page, string text, string onClick) {
		UIButton b = Kit.Add<UIButton>(Kit.Obj(text + "Button", page.gameObject));
		b.Text = text;
		b.Target = target;
		b.OnClick = onClick;
	}
}

// Stand-in for a uGUI Button: the host's `gui TEXT` presses it and it calls the handler the scene wires to its onClick.
class UIButton : MonoBehaviour {
	public string Text, OnClick;
	public MonoBehaviour Target;

	void OnGUI() {
		if (GUI.Button(new Rect(), Text)) Target.SendMessage(OnClick, SendMessageOptions.RequireReceiver);
	}
}
