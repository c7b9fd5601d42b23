// Stand-in for the Unity engine: Bounds (axis-aligned box).
using System;

namespace UnityEngine {
	public struct Bounds {
		public Vector3 center, extents;
		public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }
		public Vector3 size { get { return extents * 2f; } set { extents = value * 0.5f; } }
		public Vector3 min { get { return center - extents; } }
		public Vector3 max { get { return center + extents; } }
		// The box around this one after the matrix m (world bounds of a local box).
		internal static Bounds ToWorld(Bounds b, Matrix4x4 m) {
			Vector3 e = b.extents, r = Vector3.zero;
			for (int i = 0; i < 3; i++) r[i] = Math.Abs(m[i, 0]) * e.x + Math.Abs(m[i, 1]) * e.y + Math.Abs(m[i, 2]) * e.z;
			return new Bounds { center = m.MultiplyPoint3x4(b.center), extents = r };
		}
		public override string ToString() { return "Center: " + center + ", Extents: " + extents; }
	}
}
