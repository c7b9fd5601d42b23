// Stand-in for the Unity engine: Mesh and MeshFilter.
using System;
using System.Linq;

namespace UnityEngine {
	// Arrays are never changed in place (getters and setters copy), so copies of a Mesh may share them.
	public class Mesh : Object {
		internal Vector3[] verts = new Vector3[0];
		Vector3[] norms = new Vector3[0];
		Vector2[] uvs = new Vector2[0];
		Color[] cols = new Color[0];
		BoneWeight[] weights = new BoneWeight[0];
		Matrix4x4[] binds = new Matrix4x4[0];
		internal int[][] subs = { new int[0] };
		public Bounds bounds { get; set; }
		public Mesh() { name = ""; }
		static T[] C<T>(T[] a) { return a == null ? new T[0] : (T[])a.Clone(); }
		public Vector3[] vertices { get { return C(verts); } set { verts = C(value); } }
		public Vector3[] normals { get { return C(norms); } set { norms = C(value); } }
		public Vector2[] uv { get { return C(uvs); } set { uvs = C(value); } }
		public Color[] colors { get { return C(cols); } set { cols = C(value); } }
		public BoneWeight[] boneWeights { get { return C(weights); } set { weights = C(value); } }
		public Matrix4x4[] bindposes { get { return C(binds); } set { binds = C(value); } }
		public int vertexCount { get { return verts.Length; } }
		public int subMeshCount {
			get { return subs.Length; }
			set { int[][] s = new int[value][]; for (int i = 0; i < value; i++) s[i] = i < subs.Length ? subs[i] : new int[0]; subs = s; }
		}
		/// <summary>
		/// Indices are not checked against vertexCount, where Unity rejects triangles that point
		/// past the vertices.
		/// </summary>
		public int[] triangles { get { return subs.SelectMany(s => s).ToArray(); } set { subs = new[] { C(value) }; RecalculateBounds(); } }
		public void SetTriangles(int[] triangles, int submesh) { subs = (int[][])subs.Clone(); subs[submesh] = C(triangles); RecalculateBounds(); }
		public void RecalculateBounds() {
			if (verts.Length == 0) { bounds = new Bounds(); return; }
			Vector3 a = verts[0], b = verts[0];
			foreach (Vector3 v in verts) { a = Vector3.Min(a, v); b = Vector3.Max(b, v); }
			bounds = new Bounds((a + b) * 0.5f, b - a);
		}
		public void Clear() { verts = new Vector3[0]; norms = new Vector3[0]; uvs = new Vector2[0]; cols = new Color[0]; weights = new BoneWeight[0]; subs = new[] { new int[0] }; bounds = new Bounds(); }
		internal Mesh Copy() {
			return new Mesh { name = name + " Instance", verts = verts, norms = norms, uvs = uvs, cols = cols, weights = weights, binds = binds, subs = subs, bounds = bounds };
		}
	}

	public class MeshFilter : Component {
		public Mesh sharedMesh;
		Mesh own;
		// Like Unity: the first read of `mesh` gives this filter its own copy of the shared mesh.
		public Mesh mesh {
			get { if (sharedMesh != null && !ReferenceEquals(sharedMesh, own)) sharedMesh = own = sharedMesh.Copy(); return sharedMesh; }
			set { sharedMesh = own = value; }
		}
		internal override void OnEngineCloned(Component source) { own = null; }
	}
}
