// Stand-in for the ObjExporter script: writes a mesh as Wavefront OBJ text.
using System.Globalization;
using System.Text;
using UnityEngine;

public class ObjExporter
{
	public static string MeshToString(MeshFilter mf, float scale)
	{
		Mesh m = mf.mesh;
		Vector3[] normals = m.normals;
		Vector2[] uv = m.uv;
		bool hasNormals = normals != null && normals.Length > 0, hasUV = uv != null && uv.Length > 0;
		StringBuilder sb = new StringBuilder();
		sb.Append("g ").Append(mf.name).Append('\n');
		foreach (Vector3 v in m.vertices)
			sb.Append(string.Format(CultureInfo.InvariantCulture, "v {0} {1} {2}\n", v.x * scale, v.y * scale, v.z * scale));
		if (hasUV)
			foreach (Vector2 t in uv)
				sb.Append(string.Format(CultureInfo.InvariantCulture, "vt {0} {1}\n", t.x, t.y));
		if (hasNormals)
			foreach (Vector3 n in normals)
				sb.Append(string.Format(CultureInfo.InvariantCulture, "vn {0} {1} {2}\n", n.x, n.y, n.z));
		// Writes every triangle in one block with no usemtl lines; the ObjExporter script writes
		// faces per submesh under each material's name.
		int[] tris = m.triangles;
		for (int i = 0; i + 2 < tris.Length; i += 3)
		{
			sb.Append('f');
			for (int k = 0; k < 3; k++)
			{
				int j = tris[i + k] + 1;
				sb.Append(' ').Append(j);
				if (hasUV || hasNormals) sb.Append('/').Append(hasUV ? j.ToString() : "");
				if (hasNormals) sb.Append('/').Append(j);
			}
			sb.Append('\n');
		}
		return sb.ToString();
	}
}
