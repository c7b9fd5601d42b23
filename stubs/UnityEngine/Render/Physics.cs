// Stand-in for the Unity engine: Physics raycasts, RaycastHit, Collider, BoxCollider, SphereCollider, MeshCollider.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public struct RaycastHit {
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public Collider collider { get; internal set; }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public static class Physics {
		public static RaycastHit[] RaycastAll(Ray ray, float distance, int layerMask) {
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Collider c in Object.FindObjectsOfType(typeof(Collider))) {
				RaycastHit h;
				if ((layerMask & (1 << c.gameObject.layer)) != 0 && c.Raycast(ray, out h, distance)) hits.Add(h);
			}
			// Hits come sorted nearest first here; Unity returns RaycastAll hits in no set order.
			return hits.OrderBy(h => h.distance).ToArray();
		}
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask) {
			RaycastHit[] hits = RaycastAll(ray, distance, layerMask);
			hitInfo = hits.FirstOrDefault();
			return hits.Length > 0;
		}
	}

	// A ray that starts inside a box or sphere does not hit it, like Unity; mesh colliders are hit on front faces only.
	public abstract class Collider : Component {
		public bool enabled = true;
		public Bounds bounds { get { return WorldBounds(); } }
		internal abstract Bounds WorldBounds();
		internal abstract bool Hit(Ray ray, out float distance, out Vector3 normal);
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) {
			hitInfo = new RaycastHit();
			float d; Vector3 n;
			if (!enabled || !gameObject.activeInHierarchy || !Hit(ray, out d, out n) || d > maxDistance) return false;
			hitInfo = new RaycastHit { point = ray.GetPoint(d), normal = n, distance = d, collider = this };
			return true;
		}
	}

	public class BoxCollider : Collider {
		public Vector3 center, size = Vector3.one;
		internal override Bounds WorldBounds() { return Bounds.ToWorld(new Bounds(center, size), transform.localToWorldMatrix); }
		// Slab test in the box's own space; the ray parameter there is the world distance.
		internal override bool Hit(Ray ray, out float distance, out Vector3 normal) {
			Matrix4x4 m = transform.worldToLocalMatrix;
			Vector3 o = m.MultiplyPoint3x4(ray.origin), d = m.MultiplyVector(ray.direction), a = center - size * 0.5f, b = center + size * 0.5f;
			float t0 = float.NegativeInfinity, t1 = float.PositiveInfinity;
			int axis = 0; float sign = 0f;
			distance = 0f; normal = Vector3.zero;
			for (int i = 0; i < 3; i++) {
				if (Math.Abs(d[i]) < 1e-12f) { if (o[i] < a[i] || o[i] > b[i]) return false; continue; }
				float n = (a[i] - o[i]) / d[i], f = (b[i] - o[i]) / d[i];
				if (n > f) { float t = n; n = f; f = t; }
				if (n > t0) { t0 = n; axis = i; sign = -Math.Sign(d[i]); }
				t1 = Math.Min(t1, f);
			}
			if (t0 > t1 || t0 < 0f) return false;
			Vector3 ln = Vector3.zero; ln[axis] = sign;
			normal = new Vector3(m[0, 0] * ln.x + m[1, 0] * ln.y + m[2, 0] * ln.z, m[0, 1] * ln.x + m[1, 1] * ln.y + m[2, 1] * ln.z, m[0, 2] * ln.x + m[1, 2] * ln.y + m[2, 2] * ln.z).normalized;
			distance = t0;
			return true;
		}
	}

	public class SphereCollider : Collider {
		public Vector3 center;
		public float radius = 0.5f;
		float WorldRadius { get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); } }
		internal override Bounds WorldBounds() { float r = WorldRadius; return new Bounds(transform.TransformPoint(center), Vector3.one * (2f * r)); }
		internal override bool Hit(Ray ray, out float distance, out Vector3 normal) {
			Vector3 c = transform.TransformPoint(center), oc = ray.origin - c;
			float r = WorldRadius, bq = Vector3.Dot(oc, ray.direction), disc = bq * bq - (oc.sqrMagnitude - r * r);
			distance = -bq - (float)Math.Sqrt(Math.Max(disc, 0f));
			normal = (ray.GetPoint(distance) - c).normalized;
			return disc >= 0f && distance >= 0f;
		}
	}

	public class MeshCollider : Collider {
		public Mesh sharedMesh;
		internal override Bounds WorldBounds() { return sharedMesh != null ? Bounds.ToWorld(sharedMesh.bounds, transform.localToWorldMatrix) : new Bounds(transform.position, Vector3.zero); }
		// Möller–Trumbore on the world-space triangles; the nearest front face wins.
		internal override bool Hit(Ray ray, out float distance, out Vector3 normal) {
			distance = float.PositiveInfinity; normal = Vector3.zero;
			if (sharedMesh == null) return false;
			Matrix4x4 m = transform.localToWorldMatrix;
			Vector3[] v = sharedMesh.verts.Select(p => m.MultiplyPoint3x4(p)).ToArray();
			Vector3 dir = ray.direction;
			foreach (int[] tris in sharedMesh.subs)
				for (int i = 0; i + 2 < tris.Length; i += 3) {
					Vector3 a = v[tris[i]], e1 = v[tris[i + 1]] - a, e2 = v[tris[i + 2]] - a, n = Vector3.Cross(e1, e2);
					if (Vector3.Dot(n, dir) >= 0f) continue;
					Vector3 p = Vector3.Cross(dir, e2), s = ray.origin - a, q = Vector3.Cross(s, e1);
					float det = Vector3.Dot(e1, p), u = Vector3.Dot(s, p) / det, w = Vector3.Dot(dir, q) / det, t = Vector3.Dot(e2, q) / det;
					if (u < 0f || w < 0f || u + w > 1f || t < 0f || t >= distance) continue;
					distance = t; normal = n.normalized;
				}
			return !float.IsPositiveInfinity(distance);
		}
	}
}
