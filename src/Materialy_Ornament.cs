/*
 * Editor command that finds vertices of Mesh sharing a position (closer than 0.01) and stores them
 * as groups in Szew.
 */
using UnityEngine;
using System.Collections.Generic;


public class Materialy_Ornament : MonoBehaviour {
	
	public Mesh Mesh;
	
	public int[] Szew;

	[ContextMenu ("Find Szew")]
	void FindSzew ()
	{
		Vector3[] vertices = Mesh.vertices;
		
		int[] vertexFound;
		List<int> szwLista = new List<int> ();
		
		vertexFound = new int[vertices.Length];
		for (int i = 0; i != vertexFound.Length; i++)
			vertexFound[i] = 0;
		
		for (int i = 0; i != vertices.Length; i++)
		{
			if (vertexFound[i] == 0)
			{
				Vector3 v1 = vertices[i];
				bool vFirstFound = false;
				for (int j = 0; j != vertices.Length; j++)
				{
					Vector3 v2 = vertices[j];
					if (i != j && Vector3.Distance(v1,v2) < 0.01f)
					{
						// Each group lists the matches, then i, then -1: if vertices 2, 7 and 9
						// coincide it gives 7, 9, 2, -1, and 7 and 9 are marked so they never
						// start a group.
						szwLista.Add (j);
						vFirstFound = true;
						vertexFound[j] = 1;
					}
				}
				if (vFirstFound)
				{
					szwLista.Add (i);
					szwLista.Add (-1);
				}
			}
		}
		
		Szew = new int[szwLista.Count];
		
		for (int i = 0; i != szwLista.Count; i++)
		{
			Szew[i] = szwLista[i];
		}
	}
	
	public int[] GetSzew ()
	{
		return Szew; 
	}
}
