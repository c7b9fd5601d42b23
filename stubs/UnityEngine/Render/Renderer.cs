// Stand-in for the Unity engine: Renderer, MeshRenderer, SkinnedMeshRenderer.
namespace UnityEngine {
	public class Renderer : Component {
		public bool enabled = true;
		Material[] mats = new Material[0];
		Material[] own = new Material[0];
		public Material[] sharedMaterials { get { return (Material[])mats.Clone(); } set { mats = (Material[])value.Clone(); } }
		public Material sharedMaterial {
			get { return mats.Length > 0 ? mats[0] : null; }
			set { if (mats.Length == 0) mats = new Material[1]; else mats = (Material[])mats.Clone(); mats[0] = value; }
		}
		// Like Unity: reading material(s) gives this renderer its own copies of the shared materials.
		public Material[] materials { get { for (int i = 0; i < mats.Length; i++) Own(i); return (Material[])mats.Clone(); } }
		public Material material { get { if (mats.Length == 0) return null; Own(0); return mats[0]; } set { sharedMaterial = value; } }
		void Own(int i) {
			if (mats[i] == null) return;
			if (own.Length < mats.Length) System.Array.Resize(ref own, mats.Length);
			if (ReferenceEquals(mats[i], own[i])) return;
			mats = (Material[])mats.Clone();
			mats[i] = own[i] = new Material(mats[i]) { name = mats[i].name + " (Instance)" };
		}
		internal override void OnEngineCloned(Component source) { own = new Material[0]; }
		internal virtual Mesh BoundsMesh { get { return null; } }
		public Bounds bounds {
			get { Mesh m = BoundsMesh; return m != null ? Bounds.ToWorld(m.bounds, transform.localToWorldMatrix) : new Bounds(transform.position, Vector3.zero); }
		}
		// Seen when enabled, active and inside the view of an enabled camera that draws its layer.
		public bool isVisible {
			get {
				if (!enabled || !gameObject.activeInHierarchy) return false;
				Bounds b = bounds;
				foreach (Camera c in Camera.allCameras)
					if ((c.cullingMask & (1 << gameObject.layer)) != 0 && GeometryUtility.Inside(GeometryUtility.CalculateFrustumPlanes(c), b)) return true;
				return false;
			}
		}
	}

	public class MeshRenderer : Renderer {
		internal override Mesh BoundsMesh { get { MeshFilter f = GetComponent<MeshFilter>(); return f != null ? f.sharedMesh : null; } }
	}

	public class SkinnedMeshRenderer : Renderer {
		public Mesh sharedMesh;
		public Transform[] bones = new Transform[0];
		internal override Mesh BoundsMesh { get { return sharedMesh; } }
	}
}
