/*
 * Copies a skinned mesh into a separate output mesh and deforms that copy with a reduced skin: per
 * vertex, blended per-bone factors scale x and z and shift y, with no rotation. Init must run
 * first; it caches the source data, precomputes per-vertex reciprocal triangle counts and starts
 * the BakeNormals coroutine. Update then calls Freeze, which rewrites vertices only when the bones
 * have moved. On the first movement it bakes normals at once; after that it sets a 10-frame timer
 * during which BakeNormals rebuilds target normals a few hundred triangles per frame and Update
 * eases the displayed normals toward them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SkinnedMesh : MonoBehaviour {
	private Mesh mesh;	
	private SkinnedMeshRenderer skin;
	
	private int vertexCount;
	private Vector3[] vertices; 
	private Vector3[] normals, normals_target, normals_calculations;
	/// <summary>
	/// Per vertex, 1 divided by the number of triangle corners that use it, which turns a summed
	/// normal into a mean.
	/// </summary>
	private float[] dzielniki;	
	
	private BoneWeight[] bone_weights;
	private Vector3[] vertices_in;
	/// <summary>
	/// Per bone, the m00, m22 and m13 entries of bone-to-world times bind pose, used as x scale, z
	/// scale and y shift.
	/// </summary>
	private Vector3[] boneMatrices;
	private Vector3[] boneMatrices_prev;
	
	/// <summary>
	/// Vertex indices in groups, each group ending with -1; every group's normals are replaced by
	/// their mean, and indices after the last -1 are left unaveraged.
	/// </summary>
	public int[] Szew;
	private float[] ww0;
	private float[] ww1;
	private float[] ww2;
	private float[] ww3;
	private int[] triangles;
	
	public Renderer Output;
	
	private MeshFilter output_mesh;
	
	public static SkinnedMesh instance;
	public bool freezed = false;
	/// <summary>
	/// Frames left for easing normals; while it is above 0, BakeNormals also recomputes the
	/// targets.
	/// </summary>
	private int normal_adjust_timer = 0;
	
	private List<int> indeksy = new List<int>();
	
	private bool first_time=true;
	
	
	void Awake()
	{	
		// A second instance only logs the message, and the newer one still replaces instance.
		if(instance != null)
		{
			Debug.Log("Error:  Already an instance of a manager.  Should only be one", this);
		}
		instance = this;
	}
	
	void Start ()
	{		
		skin = (SkinnedMeshRenderer) GetComponent(typeof(SkinnedMeshRenderer));
		output_mesh = (MeshFilter) Output.GetComponent(typeof(MeshFilter));	
		initialized = false;
	}	
	
	private bool initialized =false;
	public void Init()
	{
		// Stops any running bake so that only the restarted coroutine reads the arrays reallocated
		// below.
		StopCoroutine("BakeNormals");
		
		// Destroys the output copy left by an earlier Init before a new copy replaces it.
		if(output_mesh.mesh)
		{
			GameObject.Destroy(output_mesh.mesh);
		}
		
		// The output renderer gets its own copy, so writing vertices never alters the shared
		// source mesh.
		output_mesh.mesh = (Mesh)GameObject.Instantiate( skin.sharedMesh);
		mesh = skin.sharedMesh;
		vertexCount = mesh.vertexCount;
		vertices = new Vector3[vertexCount];
		normals = new Vector3[vertexCount];
		normals_target = new Vector3[vertexCount];
		normals_calculations = new Vector3[vertexCount];
		dzielniki = new float[vertexCount];
		bone_weights = mesh.boneWeights;
		vertices_in = mesh.vertices;
		triangles = mesh.triangles;
		boneMatrices = new Vector3[skin.bones.Length];
		boneMatrices_prev = new Vector3[skin.bones.Length];
		ww0 = new float[vertices_in.Length];
		ww1 = new float[vertices_in.Length];
		ww2 = new float[vertices_in.Length];
		ww3 = new float[vertices_in.Length];
		for(int i=0; i<vertices_in.Length; i++)
		{
			ww0[i] = bone_weights[i].weight0;
			ww1[i] = bone_weights[i].weight1;
			ww2[i] = bone_weights[i].weight2;
			ww3[i] = bone_weights[i].weight3;
		}
		
		for(int i=0; i<boneMatrices.Length; i++)
		{			
			Vector3 boneVector3 = Vector3.zero;
			Matrix4x4 boneMatrix = skin.bones[i].localToWorldMatrix * mesh.bindposes[i];
			boneVector3.x = boneMatrix[0];
			boneVector3.y = boneMatrix[10];
			boneVector3.z = boneMatrix[13];
			// Starting the previous values at (-1,-1,-1) gives the first Freeze a large change, so
			// it deforms and bakes straight away.
			boneMatrices_prev[i] = -Vector3.one;
		}
		
		PrecalcNormals();
		first_time = true;
		StartCoroutine("BakeNormals");
		normal_adjust_timer=0;
		
		initialized =true;
	}
	
	void Update () 
	{
		// This runs before the initialized check and returns at once until Init has set
		// vertices_in.
		PrecalcNormals();
		
		if(!initialized) return;
		
		Freeze();
		if(normal_adjust_timer>0)
		{
			// Each frame closes 10% of the remaining gap, so after the 10 timed frames about 35%
			// of the first gap is left (0.9^10 ≈ 0.35).
			for(int i=0;i!=normals.Length; i++)
				normals[i] = Vector3.Lerp(normals[i], normals_target[i], 0.1f);
			output_mesh.mesh.normals = normals;
			normal_adjust_timer--;
		}
	}
	
	void PrecalcNormals()
	{
		if(vertices_in==null) return;
		
		for(int i=0; i!=vertices_in.Length; i++)
		{
			dzielniki[i] = 0;
		}
		
		for(int i=0; i!=triangles.Length; i++)
		{
			// Each corner of each triangle counts once; a vertex shared by 4 triangles reaches 4
			// and then becomes 0.25.
			dzielniki[triangles[i]] +=1;
		}
		
		for(int i=0; i!=vertices_in.Length; i++)
		{
			// A vertex used by no triangle divides by 0 and gets float Infinity.
			dzielniki[i] = 1/dzielniki[i];
		}
		
	}
	
	[ContextMenu("Freeze")]
	public void Freeze () 
	{
		float move_speed=0; 
		
		// move_speed sums, over all bones, how far each bone's three factors moved since the last
		// Freeze; below 0.001 the vertices are left unchanged.
		for(int i=0; i<boneMatrices.Length; i++)
		{			
			Vector3 boneVector3 = Vector3.zero;
			Matrix4x4 boneMatrix = skin.bones[i].localToWorldMatrix * mesh.bindposes[i];
			// The single-index Matrix4x4 indexer is column-major, so 0 is m00, 10 is m22 and 13 is
			// m13.
			boneVector3.x = boneMatrix[0];
			boneVector3.y = boneMatrix[10];
			boneVector3.z = boneMatrix[13];			
			boneMatrices[i] = boneVector3;
			move_speed+= Vector3.Distance(boneMatrices[i], boneMatrices_prev[i]);
			boneMatrices_prev[i] = boneVector3;			
		}		
		
		if( move_speed>0.001f)
		{
			float ic,ic1,ic2,ic3;		
			Vector3 vert;
			for(int i=0; i<vertices_in.Length; i++)
			{	
				
				float w0 = ww0[i];
				float w1 = ww1[i];
				float w2 = ww2[i];
				float w3 = ww3[i];
				
				vert = vertices_in[i];
				
				int bone0 = bone_weights[i].boneIndex0;
				int bone1 = bone_weights[i].boneIndex1;
				int bone2 = bone_weights[i].boneIndex2;
				int bone3 = bone_weights[i].boneIndex3;
				
				ic = boneMatrices[bone0].x;
				ic1 = boneMatrices[bone1].x;
				ic2 = boneMatrices[bone2].x;
				ic3 = boneMatrices[bone3].x;			
				// The x factor is a weighted blend over up to four bones; for example weights 0.75
				// and 0.25 on scales 2 and 1 give 1.75.
				vert.x *= ic*w0 + ic1*w1 + ic2*w2 + ic3*w3;
					
				ic = boneMatrices[bone0].y;
				ic1 = boneMatrices[bone1].y;
				ic2 = boneMatrices[bone2].y;
				ic3 = boneMatrices[bone3].y;			
				vert.z *= ic*w0 + ic1*w1 + ic2*w2 + ic3*w3;
				
				ic = boneMatrices[bone0].z;
				ic1 = boneMatrices[bone1].z;
				ic2 = boneMatrices[bone2].z;
				ic3 = boneMatrices[bone3].z;			
				// Unlike x and z, y is shifted by the blended value rather than scaled.
				vert.y += ic*w0 + ic1*w1 + ic2*w2 + ic3*w3;
				
				vertices[i] = vert;
			}		
			
			output_mesh.mesh.vertices = vertices;
			
			// The first movement after Init bakes normals immediately; later movements hand the
			// work to BakeNormals and the easing in Update.
			if(first_time==true)
			{
				first_time = false;
				InstantBakeNormals();
			}			
			else 
			{
				normal_adjust_timer = 10;
			}
		}
		
		// Hides the skinned renderer so that only the deformed output mesh is drawn.
		skin.renderer.enabled = false;
		output_mesh.mesh.RecalculateBounds();
	}
	
	
	
	/// <summary>
	/// Loops for the component's lifetime; each time the timer is above 0 it runs one full pass
	/// over all triangles, spread across several frames, and then publishes the results as targets.
	/// </summary>
	IEnumerator BakeNormals()
	{
		int index = 0;
		while(true)
		{
			if(normal_adjust_timer>0)
			{
				int len = triangles.Length/3;
				index = 0;
				for(int i=0; i!=normals_calculations.Length; i++)
				{
					normals_calculations[i] = Vector3.zero;
				}
				yield return null;
				
				int len_full = len;
				while(index<len*3)
				{
					// Handles 300 triangles per frame; for example 1000 triangles go in steps of
					// 300, 300, 300 and 100 over four frames.
					int step = 300;
					if(len_full<300)
					{
						step = len_full;
					}
					
					len_full-=step;	
					for(int i=0; i!=step; i++)
					{
						// Normals for triangles
						int a = triangles[index++];
						int b = triangles[index++];
						int c = triangles[index++];
						Vector3 va = vertices[a];
						Vector3 vb = vertices[b];
						Vector3 vc = vertices[c];
						// Each face normal is unit length, so every face adds equal weight
						// whatever its area.
						Vector3 normal = Vector3.Cross(vc-vb, va-vb).normalized;
						normals_calculations[a] += normal;
						normals_calculations[b] += normal;
						normals_calculations[c] += normal;
					}
					yield return null;
				}
				
				for(int i=0; i!=normals_target.Length; i++)
				{
					// This gives the mean of unit face normals, which is not renormalised.
					normals_calculations[i] = normals_calculations[i]*dzielniki[i] ;
				}
							
				if(Szew!=null)
				{
					int i=0;
					Vector3 average = Vector3.zero;
					indeksy.Clear();
					while(i<Szew.Length)
					{
						if(Szew[i]!=-1)
						{
							average += normals_calculations[Szew[i]];
							indeksy.Add(Szew[i]);
						}
						else
						{
							if(indeksy.Count>0)
							{
								average /= indeksy.Count;
								for(int j=0;j!=indeksy.Count;j++)
								{
									normals_calculations[ indeksy[j] ] = average;
								}
							}
							indeksy.Clear();
							average = Vector3.zero;
						}		
						i++;
					}
				}
				
				// Targets are copied only after the full pass and seam averaging, so Update never
				// eases toward half-summed normals.
				for(int i=0; i!=normals_target.Length; i++)
				{
					normals_target[i] =normals_calculations[i];
				}
				yield return null;
			}
			yield return null;
		}
	}
	
	
	/// <summary>
	/// Bounds of the output mesh as the cylinder it sweeps when turned about its y axis: the widest
	/// radius of any vertex and the full height, so they hold at any angle of the turn.
	/// </summary>
	public void CalcPerfectBounds()
	{
		Vector3[] v = output_mesh.mesh.vertices;
		if(v.Length == 0) return;
		float r = 0, min_y = Mathf.Infinity, max_y = -Mathf.Infinity;
		for(int i=0; i!=v.Length; i++)
		{
			r = Mathf.Max(r, Mathf.Sqrt(v[i].x*v[i].x + v[i].z*v[i].z));
			if(v[i].y < min_y) min_y = v[i].y;
			if(v[i].y > max_y) max_y = v[i].y;
		}
		// Example: vertices (1,0,0) and (0,2,1) give r 1, centre (0,1,0) and size (2,2,2).
		output_mesh.mesh.bounds = new Bounds(new Vector3(0, (min_y+max_y)/2, 0), new Vector3(r*2, max_y-min_y, r*2));
	}
	
	/// <summary>
	/// Does the same pass as BakeNormals in a single call and writes the result to both normals and
	/// normals_target, so the easing in Update has nothing left to move.
	/// </summary>
	[ContextMenu("Recalc Normals")]        
	public void InstantBakeNormals()
	{
		Vector3 a,b,c,resN;
		int index = 0;
		int a_i, b_i, c_i;
		int len = triangles.Length/3;
		index = 0;
		for(int i=0; i!=normals_calculations.Length; i++)
		{
			normals[i] = Vector3.zero;
		}
		
		for(int j=len, i=0; i!=j; i++)
		{
			// Normals for triangles
			a_i = triangles[index++];
			b_i = triangles[index++];
			c_i = triangles[index++];
			a = vertices[a_i];
			b = vertices[b_i];
			c = vertices[c_i];
			resN = Vector3.Cross(c-b, a-b).normalized;
			normals[a_i] += resN;
			normals[b_i] += resN;
			normals[c_i] += resN;
		}
		
		for(int i=0; i!=dzielniki.Length; i++)
		{
			normals[i] = normals[i]*dzielniki[i];
		}
					
		if(Szew!=null)
		{
			int i=0;
			Vector3 average = Vector3.zero;
			indeksy.Clear();
			while(i<Szew.Length)
			{
				if(Szew[i]!=-1)
				{
					average += normals[Szew[i]];
					indeksy.Add(Szew[i]);
				}
				else
				{
					if(indeksy.Count>0)
					{
						average /= indeksy.Count;
						for(int j=0; j!=indeksy.Count; j++)
						{
							normals[ indeksy[j] ] = average;
						}
					}
					indeksy.Clear();
					average = Vector3.zero;
				}		
				i++;
			}
		}
		
		for(int i=0; i!=normals.Length; i++)
		{
			normals_target[i] = normals[i];
		}
		
		output_mesh.mesh.normals = normals;
	}
		
}
