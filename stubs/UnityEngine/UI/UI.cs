// Stand-in for the Unity engine: the uGUI parts that the tool scenes use (RectTransform, InputField).
namespace UnityEngine
{
	public class RectTransform : Transform
	{
		public Rect rect { get; set; }
	}
}

namespace UnityEngine.UI
{
	public class InputField : MonoBehaviour
	{
		public string text = "";

		// A text that the host typed fills the first empty input field on the next frame.
		internal override void OnEngineFrame()
		{
			if (EngineHost.TypedText == null || !string.IsNullOrEmpty(text)) return;
			text = EngineHost.TypedText;
			EngineHost.TypedText = null;
		}
	}
}
