/*
 * Builds a one-triangle mesh whose corners sit at 0, 120 and 240 degrees plus Obrot, each at
 * distance Wielkosc times its own factor (ZmiennaA, B or C). Build creates the arrays and the mesh
 * and must run before UpdateSize or UpdateColors, which only refill vertex positions or alpha on
 * that mesh. Build runs on Awake and again whenever the editor draws gizmos, so inspector edits
 * show up at once.
 */
using UnityEngine;

[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
public class PowerTriangle : MonoBehaviour
{
	public float Obrot;
	public float ZmiennaA;
	public float ZmiennaB;
	public float ZmiennaC;
	public float Wielkosc;
	
    private Vector3[] newVertices;
    private Vector3[] newNormals;
    private int[] newTriangles;
    private Vector2[] newUVs;
	private Color[] newColors;
	
	private Mesh mesh;
	
    void Awake()
    {
        Build();
    }
	
	
	public void Build()
	{
        // Now build the array of vertices
        newVertices = new Vector3[3];
        newUVs = new Vector2[3];
        newTriangles = new int[3];
		newColors = new Color[3];
        newNormals = new Vector3[3];
	
        newTriangles[0] = 0;
        newTriangles[1] = 2;
        newTriangles[2] = 1;
	
        newNormals[0] = Vector3.zero ;
        newNormals[1] = Vector3.zero;
        newNormals[2] = Vector3.zero;

        newUVs[0] = new Vector2 (0.5f , 0);
        newUVs[1] = new Vector2 (1 , 1);
        newUVs[2] = new Vector2 (0 , 1);
		
        // The mesh is made once and then reused by every later Build.
        if (!mesh) {
            mesh = new Mesh();
            GetComponent<MeshFilter>().mesh = mesh;
        }
		// After Clear the mesh has no vertices, so UpdateSize must set all three before
		// SetTriangles refers to indices 0 to 2.
		mesh.Clear();
		
        UpdateSize();
		// The colour array is freshly zeroed on each Build, so only alpha is ever set and the RGB
		// channels stay 0.
		UpdateColors(1);
		
		
		mesh.subMeshCount = 1;
		// And assign them to the mesh
		mesh.SetTriangles(newTriangles, 0);
		mesh.uv = newUVs;
		mesh.normals = newNormals;
		mesh.RecalculateBounds();
	}
	
	public void UpdateColors(float alpha)
	{
		newColors[0].a = alpha;
		newColors[1].a = alpha;
		newColors[2].a = alpha;
		
		mesh.colors = newColors;
	}
	
	public void UpdateSize()
	{
        Vector3 newVertex;
		// Example: with Obrot 0, Wielkosc 2 and a factor of 0.5, this corner lands at (1, 0); the
		// same values on the 120 degree corner give about (-0.5, 0.87).
		newVertex.x = Mathf.Cos(Mathf.Deg2Rad*(0+Obrot)) * Wielkosc * ZmiennaA;
        newVertex.y = Mathf.Sin(Mathf.Deg2Rad*(0+Obrot)) * Wielkosc * ZmiennaA;
        newVertex.z = 0;
		newVertices[0] = newVertex;
		
		newVertex.x = Mathf.Cos(Mathf.Deg2Rad*(120+Obrot)) * Wielkosc * ZmiennaB;
        newVertex.y = Mathf.Sin(Mathf.Deg2Rad*(120+Obrot)) * Wielkosc * ZmiennaB;
        newVertex.z = 0;
		newVertices[1] = newVertex;
		
		newVertex.x = Mathf.Cos(Mathf.Deg2Rad*(240+Obrot)) * Wielkosc * ZmiennaC;
        newVertex.y = Mathf.Sin(Mathf.Deg2Rad*(240+Obrot)) * Wielkosc * ZmiennaC;
        newVertex.z = 0;
		newVertices[2] = newVertex;
		
		// Assign them to the mesh
		mesh.vertices = newVertices;
	}
	
	void OnDrawGizmos()
	{
		Build();
	}
}
