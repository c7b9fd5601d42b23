// Stand-in for the Unity engine: Camera (real perspective and orthographic projection; draws nothing).
using System;
using System.Linq;

namespace UnityEngine {
	public class Camera : Behaviour {
		public float fieldOfView = 60f, nearClipPlane = 0.3f, farClipPlane = 1000f, orthographicSize = 5f, depth;
		public bool orthographic;
		public int cullingMask = -1;
		public Rect rect = new Rect(0, 0, 1, 1);
		public RenderTexture targetTexture;
		float aspectSet;
		public float fov { get { return fieldOfView; } set { fieldOfView = value; } }
		public float aspect { get { Rect r = pixelRect; return aspectSet > 0f ? aspectSet : r.height > 0f ? r.width / r.height : 1f; } set { aspectSet = value; } }
		// The viewport rect in pixels of the target texture, or of the screen.
		public Rect pixelRect {
			get {
				float w = targetTexture != null ? targetTexture.width : Screen.width, h = targetTexture != null ? targetTexture.height : Screen.height;
				return new Rect(rect.x * w, rect.y * h, rect.width * w, rect.height * h);
			}
		}
		// Enabled cameras on active objects, by depth.
		public static Camera[] allCameras { get { return Object.FindObjectsOfType(typeof(Camera)).Cast<Camera>().Where(c => c.enabled && c.gameObject.activeInHierarchy).OrderBy(c => c.depth).ToArray(); } }
		public static Camera main { get { return allCameras.FirstOrDefault(c => c.gameObject.tag == "MainCamera"); } }
		public void Render() {}
		// Half the height of the view at distance z in front of the camera.
		float HalfHeight(float z) { return orthographic ? orthographicSize : z * (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); }
		internal Vector3 ViewportToWorld(float vx, float vy, float z) {
			float hh = HalfHeight(z);
			return transform.position + transform.rotation * new Vector3((vx * 2f - 1f) * hh * aspect, (vy * 2f - 1f) * hh, z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 p) { Rect r = pixelRect; return ViewportToWorld((p.x - r.x) / r.width, (p.y - r.y) / r.height, p.z); }
		public Vector3 WorldToScreenPoint(Vector3 p) {
			Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float hh = HalfHeight(l.z);
			Rect r = pixelRect;
			return new Vector3(r.x + (l.x / (hh * aspect) + 1f) * 0.5f * r.width, r.y + (l.y / hh + 1f) * 0.5f * r.height, l.z);
		}
		// Starts on the near plane, like Unity.
		public Ray ScreenPointToRay(Vector3 p) {
			Vector3 o = ScreenToWorldPoint(new Vector3(p.x, p.y, nearClipPlane));
			return new Ray(o, orthographic ? transform.rotation * Vector3.forward : o - transform.position);
		}
	}
}
