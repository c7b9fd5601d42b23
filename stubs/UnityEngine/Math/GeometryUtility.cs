// Stand-in for the Unity engine: GeometryUtility.
namespace UnityEngine {
	public static class GeometryUtility {
		// Left, right, bottom, top, near, far; normals point into the frustum.
		public static Plane[] CalculateFrustumPlanes(Camera cam) {
			float n = cam.nearClipPlane, f = cam.farClipPlane;
			Vector3 n00 = cam.ViewportToWorld(0, 0, n), n01 = cam.ViewportToWorld(0, 1, n), n10 = cam.ViewportToWorld(1, 0, n), n11 = cam.ViewportToWorld(1, 1, n);
			Vector3 f00 = cam.ViewportToWorld(0, 0, f), f01 = cam.ViewportToWorld(0, 1, f), f10 = cam.ViewportToWorld(1, 0, f);
			Vector3 inside = cam.ViewportToWorld(0.5f, 0.5f, (n + f) * 0.5f);
			return new[] { P(n00, n01, f00, inside), P(n10, n11, f10, inside), P(n00, n10, f00, inside), P(n01, n11, f01, inside), P(n00, n01, n10, inside), P(f00, f01, f10, inside) };
		}
		static Plane P(Vector3 a, Vector3 b, Vector3 c, Vector3 inside) {
			Plane p = new Plane(a, b, c);
			if (p.GetDistanceToPoint(inside) < 0f) { p.normal = -p.normal; p.distance = -p.distance; }
			return p;
		}
		// True when the box is not wholly behind any plane.
		internal static bool Inside(Plane[] planes, Bounds b) {
			foreach (Plane p in planes) {
				Vector3 n = p.normal, e = b.extents;
				if (p.GetDistanceToPoint(b.center) + System.Math.Abs(n.x) * e.x + System.Math.Abs(n.y) * e.y + System.Math.Abs(n.z) * e.z < 0f) return false;
			}
			return true;
		}
	}
}
