// Stand-in for the Unity engine: Light, GUITexture, ParticleEmitter, Gizmos (nothing is drawn or emitted).
namespace UnityEngine {
	public class Light : Behaviour {
		public Color color = Color.white;
		public float intensity = 1f;
	}

	public class GUITexture : Behaviour {}

	public class ParticleEmitter : Component {
		public bool emit = true;
		public void Emit() {}
	}

	public static class Gizmos {
		public static Color color { get; set; }
		public static void DrawWireCube(Vector3 center, Vector3 size) {}
		public static void DrawWireSphere(Vector3 center, float radius) {}
	}
}
