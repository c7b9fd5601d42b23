/*
 * Builds a single textured quad mesh for GUI use. Build allocates the arrays, creates or clears
 * the mesh, and fills vertices, UVs and white colors before setting the triangles. UpdateSize
 * places the quad from Pozycja and Wymiary according to the chosen anchor, UpdateUVs maps a
 * sub-rectangle of the texture onto it, and UpdateColors sets the alpha of all four corners. Build
 * runs in Awake and again on every gizmo draw.
 */
using UnityEngine;

[AddComponentMenu("Scripts/GUI/FastGUITextureC")]
[RequireComponent(typeof(MeshRenderer), typeof(MeshFilter))]

public class FastGUITextureC : MonoBehaviour {
    /// <summary>
    /// Anchor point that Pozycja refers to. LewyGorny applies no shift, because the quad is built
    /// right and down from its origin.
    /// </summary>
    public enum eZaczepienie {LewyGorny,PrawyGorny,LewyDolny,PrawyDolny,Center};

	public Vector2 UvStart = new Vector2(0, 0);
	public Vector2 UvEnd = new Vector2(0, 0);
    public Vector2 Pozycja = new Vector2(0, 0);
    public Vector2 Wymiary = new Vector2(0, 0);
    public eZaczepienie Zaczepienie;
    
	Vector3[] newVertices;
	int[] newTriangles;
	Vector2[] newUVs;
    Color[] newColors;
    Mesh mesh;
    float org_pos;

	void Awake() {
        Build();
	}

    public void Build()
    {
        newVertices = new Vector3[4];
        newUVs = new Vector2[4];
        newTriangles = new int[6];
        newColors = new Color[4];
        // Two triangles, 0-1-3 and 1-2-3, over corners ordered top-left, top-right, bottom-right,
        // bottom-left.
        newTriangles[0] = 0;
        newTriangles[1] = 1;
        newTriangles[2] = 3;
        newTriangles[3] = 1;
        newTriangles[4] = 2;
        newTriangles[5] = 3;
        newColors[0] = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        newColors[1] = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        newColors[2] = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        newColors[3] = new Color(1.0f, 1.0f, 1.0f, 1.0f);

        if (!mesh)
        {
            mesh = new Mesh();
            (GetComponent(typeof(MeshFilter)) as MeshFilter).mesh = mesh;
        }

        // Clear empties the old vertices, so the triangles are set only after the new vertices
        // exist; Unity rejects indices past the vertex count.
        mesh.Clear();

        UpdateSize();
        UpdateUVs();
		UpdateColors(1.0f);
        
        mesh.subMeshCount = 1;
        mesh.SetTriangles(newTriangles, 0);
        mesh.RecalculateBounds();
    }

	/// <summary>
	/// Needs Build to have run first so that newColors and mesh exist. Only alpha changes; RGB
	/// stays white.
	/// </summary>
	public void UpdateColors(float alpha)
	{
        newColors[0].a = alpha;
        newColors[1].a = alpha;
        newColors[2].a = alpha;
        newColors[3].a = alpha;
        mesh.colors = newColors;
	}
	
	public void UpdateUVs() 
    {
        // V is flipped so that UvStart and UvEnd are measured from the top of the texture; UvStart
        // (0,0) maps to V 1.
        newUVs[0] = new Vector2(UvStart.x, 1.0f - UvStart.y);
        newUVs[1] = new Vector2(UvEnd.x  , 1.0f - UvStart.y);
        newUVs[2] = new Vector2(UvEnd.x  , 1.0f - UvEnd.y);
        newUVs[3] = new Vector2(UvStart.x, 1.0f - UvEnd.y);

		mesh.uv = newUVs;
	}
	
	public void UpdateSize()
	{
        newVertices[0] = new Vector3(0, 0, 0);
        newVertices[1] = new Vector3(Wymiary.x, 0.0f, 0);
        newVertices[2] = new Vector3(Wymiary.x, -Wymiary.y, 0);
        newVertices[3] = new Vector3(0, -Wymiary.y, 0);

        Vector2 pozycja = Pozycja;
        // For example, Pozycja (10,20) and Wymiary (4,2) with Center give an offset of (8,21), so
        // the quad spans x 8 to 12 and y 19 to 21, centred on (10,20).
        switch(Zaczepienie)
        {
            case eZaczepienie.Center:
                pozycja.x -= Wymiary.x / 2.0f;
                pozycja.y += Wymiary.y / 2.0f;
                break;
      		case eZaczepienie.PrawyGorny:
                pozycja.x -= Wymiary.x;
                break;
      		case eZaczepienie.LewyDolny:
                pozycja.y += Wymiary.y;
                break;
      		case eZaczepienie.PrawyDolny:
                pozycja.x -= Wymiary.x;
                pozycja.y += Wymiary.y;
                break;
        };
        newVertices[0].x += pozycja.x;
        newVertices[0].y += pozycja.y;
        newVertices[1].x += pozycja.x;
        newVertices[1].y += pozycja.y;
        newVertices[2].x += pozycja.x;
        newVertices[2].y += pozycja.y;
        newVertices[3].x += pozycja.x;
        newVertices[3].y += pozycja.y;

        mesh.vertices = newVertices;
    }

    /// <summary>
    /// Rebuilds on every gizmo draw so that changed fields show in the editor without entering play
    /// mode.
    /// </summary>
    void OnDrawGizmos()
    {
        Build();
    }
}
