// Stand-in for the Unity engine: Transform (local values, world values through the parent chain, children).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Vector3 lp, ls = Vector3.one;
		internal Quaternion lr = Quaternion.identity;
		internal Transform par;
		internal List<Transform> kids = new List<Transform>();

		public Vector3 localPosition { get => lp; set => lp = value; }
		public Quaternion localRotation { get => lr; set => lr = value; }
		public Vector3 localScale { get => ls; set => ls = value; }
		public Vector3 localEulerAngles { get => lr.eulerAngles; set => lr = Quaternion.Euler(value.x, value.y, value.z); }

		public Vector3 position
		{
			get => par != null ? par.TransformPoint(lp) : lp;
			set => lp = par != null ? par.InverseTransformPoint(value) : value;
		}
		public Quaternion rotation
		{
			get => par != null ? par.rotation * lr : lr;
			set => lr = par != null ? Quaternion.Inverse(par.rotation) * value : value;
		}
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value.x, value.y, value.z); }
		public Vector3 lossyScale => par != null ? Vector3.Scale(par.lossyScale, ls) : ls;
		public Vector3 forward => rotation * Vector3.forward;
		public Vector3 right => rotation * Vector3.right;
		public Vector3 up => rotation * Vector3.up;
		public Matrix4x4 localToWorldMatrix => par != null ? par.localToWorldMatrix * Matrix4x4.TRS(lp, lr, ls) : Matrix4x4.TRS(lp, lr, ls);
		public Matrix4x4 worldToLocalMatrix => localToWorldMatrix.inverse;

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 v = lp + lr * Vector3.Scale(ls, p);
			return par != null ? par.TransformPoint(v) : v;
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 v = Quaternion.Inverse(lr) * ((par != null ? par.InverseTransformPoint(p) : p) - lp);
			return Div(v, ls);
		}
		public Vector3 TransformDirection(Vector3 d) => rotation * d;
		static Vector3 Div(Vector3 a, Vector3 b) => new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);

		public void Rotate(Vector3 eulerAngles) => Rotate(eulerAngles.x, eulerAngles.y, eulerAngles.z);
		public void Rotate(float xAngle, float yAngle, float zAngle) => lr = lr * Quaternion.Euler(xAngle, yAngle, zAngle);
		public void Translate(Vector3 translation) => position += TransformDirection(translation);
		public void LookAt(Transform target) => LookAt(target.position);
		public void LookAt(Vector3 worldPosition) => rotation = Quaternion.LookRotation(worldPosition - position, Vector3.up);

		// Unity's `parent =` keeps the world position, rotation and scale; SetParent(p, false) keeps the local values.
		public Transform parent { get => par; set => SetParent(value, true); }
		public void SetParent(Transform p) => SetParent(p, true);
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if ((object)p == par) return;
			for (Transform t = p; t != null; t = t.par) if (t == this) return;
			Vector3 wp = position, ws = lossyScale;
			Quaternion wr = rotation;
			gameObject.ChangeActive(() =>
			{
				par?.kids.Remove(this);
				par = p;
				p?.kids.Add(this);
				if (!worldPositionStays) return;
				position = wp; rotation = wr;
				ls = p != null ? Div(ws, p.lossyScale) : ws;
			});
		}

		public int childCount => kids.Count;
		/// <summary>
		/// An index out of range throws the list's ArgumentOutOfRangeException here, while Unity
		/// throws a UnityException for a child out of bounds.
		/// </summary>
		public Transform GetChild(int index) => kids[index];
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (var n in name.Split('/')) if ((t = t.kids.Find(k => k.gameObject.name == n)) == null) return null;
			return t;
		}
		public IEnumerator GetEnumerator() => kids.ToArray().GetEnumerator();
	}
}
