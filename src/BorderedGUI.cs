/*
 * Builds a 16-vertex mesh laid out as a 4x4 grid of nine quads, so the corners keep the fixed
 * BorderWidth while the middle stretches to Wymiary. UVs cut the same layout out of a texture
 * rectangle given by UvStart, UvWidth and BorderWidthUV. Build allocates the arrays, creates the
 * mesh once, then calls UpdateSize and UpdateUVs to fill positions and UVs. UpdateSize shifts the
 * grid so that Pozycja lands on the corner chosen by Zaczepienie. UpdateSize and UpdateUVs write
 * into arrays that Build creates, so Build must run first; Awake and every gizmo draw call it.
 */
using UnityEngine;

[AddComponentMenu("Scripts/GUI/BorderedGUI")]
[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
public class BorderedGUI : MonoBehaviour 
{
	
	
	/// <summary>
	/// Local-space thickness of the side strips (x) and the top/bottom strips (y); the inner grid
	/// lines sit at BorderWidth and Wymiary - BorderWidth, so they cross if BorderWidth exceeds
	/// half of Wymiary.
	/// </summary>
	public Vector2 BorderWidth;
	public Vector2 BorderWidthUV;
	/// <summary>
	/// UvStart.y is measured down from the top of the texture, because UpdateUVs uses 1 -
	/// UvStart.y.
	/// </summary>
	public Vector2 UvStart = new Vector2( 0, 0 );
	public Vector2 UvWidth = new Vector2( 0, 0 );
	
	[HideInInspector] public Vector2 Pozycja = new Vector2( 0, 0 );
	public Vector2 Wymiary = new Vector2( 0, 0 );
	/// <summary>
	/// Center subtracts half the size from Pozycja, and PrawyGorny subtracts the full width.
	/// LewyDolny and PrawyDolny add Wymiary.y to y. LewyGorny leaves Pozycja unchanged.
	/// </summary>
	public eZaczepienie Zaczepienie;
	
	private Vector3[] newVertices;
	private Vector3[] newNormals;
	private int[] newTriangles;
	private Vector2[] newUVs;
	private Mesh mesh;
	
	public enum eZaczepienie
	{
		LewyGorny,
		PrawyGorny,
		LewyDolny,
		PrawyDolny,
		Center
	};
	
	void Awake()
	{
		Build();
	}
	
	private float org_pos;
	
	public void Build()
	{
		// Vertex index is row * 4 + column; rows 0..3 run from y = 0 up to y = Wymiary.y.
		newVertices = new Vector3[16];
		newNormals = new Vector3[16];
		newUVs = new Vector2[16];
		
		// Two triangles per cell: the cell whose top-left vertex is i uses (i, i+5, i+1) and (i,
		// i+4, i+5). For example, the first cell is 0,5,1 and 0,4,5.
		newTriangles = new int[]
		{
			0, 5, 1, // set 1 -> gorny rzad
			0, 4, 5,
			1, 6, 2,
			1, 5, 6,
			2, 7, 3,
			2, 6, 7,
			
			4, 9, 5, // set 2 -> srodkowy rzad
			4, 8, 9,
			5, 10, 6,
			5, 9, 10,
			6, 11, 7,
			6, 10, 11,
			
			8, 13, 9, // set 3 -> dolny rzad
			8, 12, 13,
			9, 14, 10,
			9, 13, 14,
			10, 15, 11,
			10, 14, 15,
		};
		
		// The mesh is created once and reused. Clear drops the old triangles before new arrays are
		// assigned.
		if( !mesh )
		{
			mesh = new Mesh();
			( GetComponent(typeof(MeshFilter)) as MeshFilter).mesh = mesh;
		}
		
		mesh.Clear();
		
		// Vertices are set before UpdateUVs runs, because mesh.uv must match the vertex count.
		// Normals stay zero vectors, since newNormals is never filled.
		mesh.vertices = newVertices;
		mesh.normals = newNormals;
		
		UpdateSize();
		UpdateUVs();
		
		mesh.subMeshCount = 1;
		// Triangles are set only after all 16 vertices exist, so every index refers to a valid
		// vertex.
		mesh.SetTriangles(newTriangles, 0);
		
		Color[] colors = new Color[ mesh.vertexCount ];
		
		for( int i = 0; i < mesh.vertexCount; i++ )
		{
			colors[i] = Color.white;
		}
		
		mesh.colors = colors;
		mesh.RecalculateBounds();
	}
	
	public void UpdateUVs()
	{
		// Vertex row 0 (y = 0) gets the top UV row. Example: UvStart (0.25, 0.5), UvWidth (0.5,
		// 0.25) and BorderWidthUV (0.05, 0.05) give UV rows 0.5, 0.45, 0.3, 0.25 and columns 0.25,
		// 0.3, 0.7, 0.75.
		float yy = 1 - UvStart.y;
		
		newUVs[0] = new Vector2( UvStart.x, yy );
		newUVs[1] = new Vector2( UvStart.x + BorderWidthUV.x, yy );
		newUVs[2] = new Vector2( UvStart.x + UvWidth.x - BorderWidthUV.x, yy );
		newUVs[3] = new Vector2( UvStart.x + UvWidth.x, yy );
		
		yy = 1 - UvStart.y - BorderWidthUV.y;
		
		newUVs[4] = new Vector2( UvStart.x, yy );
		newUVs[5] = new Vector2( UvStart.x + BorderWidthUV.x, yy );
		newUVs[6] = new Vector2( UvStart.x + UvWidth.x - BorderWidthUV.x, yy );
		newUVs[7] = new Vector2( UvStart.x + UvWidth.x, yy );
		
		yy = 1 - UvStart.y - UvWidth.y + BorderWidthUV.y;
		
		newUVs[8] = new Vector2( UvStart.x, yy );
		newUVs[9] = new Vector2( UvStart.x + BorderWidthUV.x, yy );
		newUVs[10] = new Vector2( UvStart.x + UvWidth.x - BorderWidthUV.x, yy );
		newUVs[11] = new Vector2( UvStart.x + UvWidth.x, yy );
		
		yy = 1 - UvStart.y - UvWidth.y;
		
		newUVs[12] = new Vector2( UvStart.x, yy );
		newUVs[13] = new Vector2( UvStart.x + BorderWidthUV.x, yy );
		newUVs[14] = new Vector2( UvStart.x + UvWidth.x - BorderWidthUV.x, yy );
		newUVs[15] = new Vector2( UvStart.x + UvWidth.x, yy );
		
		
		mesh.uv = newUVs;
		
	}
	
	public void UpdateSize()
	{
		// Example: Wymiary (100, 40) with BorderWidth (8, 8) gives columns 0, 8, 92, 100 and rows
		// 0, 8, 32, 40 before the anchor offset.
		float yy = 0;
		
		newVertices[0] = new Vector3( 0, yy, 0 );
		newVertices[1] = new Vector3( BorderWidth.x, yy, 0 );
		newVertices[2] = new Vector3( Wymiary.x - BorderWidth.x, yy, 0 );
		newVertices[3] = new Vector3( Wymiary.x, yy, 0 );
		
		yy = BorderWidth.y;
		
		newVertices[4] = new Vector3( 0, yy, 0 );
		newVertices[5] = new Vector3( BorderWidth.x, yy, 0 );
		newVertices[6] = new Vector3( Wymiary.x - BorderWidth.x, yy, 0 );
		newVertices[7] = new Vector3( Wymiary.x, yy, 0 );
		
		yy = Wymiary.y - BorderWidth.y;
		newVertices[8] = new Vector3( 0, yy, 0 );
		newVertices[9] = new Vector3( BorderWidth.x, yy, 0 );
		newVertices[10] = new Vector3( Wymiary.x - BorderWidth.x, yy, 0 );
		newVertices[11] = new Vector3( Wymiary.x, yy, 0 );
		
		yy = Wymiary.y;
		
		newVertices[12] = new Vector3( 0, yy, 0 );
		newVertices[13] = new Vector3( BorderWidth.x, yy, 0 );
		newVertices[14] = new Vector3( Wymiary.x - BorderWidth.x, yy, 0 );
		newVertices[15] = new Vector3( Wymiary.x, yy, 0 );
		
		// Example: Center with Pozycja (0, 0) and Wymiary (100, 40) gives poz (-50, -20), so the
		// mesh spans -50..50 by -20..20.
		Vector2 poz = Pozycja;
		
		if( Zaczepienie == eZaczepienie.Center )
		{
			poz.x -= Wymiary.x / 2;
			poz.y -= Wymiary.y / 2;
		}
		
		if( Zaczepienie == eZaczepienie.PrawyGorny )
		{
			poz.x -= Wymiary.x;
		}
		
		if( Zaczepienie == eZaczepienie.LewyDolny )
		{
			poz.y += Wymiary.y;
		}
		
		if( Zaczepienie == eZaczepienie.PrawyDolny )
		{
			poz.x -= Wymiary.x;
			poz.y += Wymiary.y;
		}
		
		for( int i = 0; i != 16; i++ )
		{
			newVertices[i].x += poz.x;
			newVertices[i].y += poz.y;
		}
		
		// UpdateSize pushes the vertices itself, so it can be called on its own after Build to
		// move or resize the mesh.
		mesh.vertices = newVertices;
	}
	
	
	/// <summary>
	/// Rebuilding on every gizmo draw keeps the mesh in step with edited inspector values.
	/// </summary>
	void OnDrawGizmos()
	{
		Build();
	}
}
