/*
 * Lays the Stripes objects out as adjacent bands along local z, each DeltaZ deep, with the first
 * band centred half a band below StartZ and the rest stepping down from there.
 */
using UnityEngine;

public class PositionStripes : MonoBehaviour {
	public GameObject[] Stripes;
	public float StartZ = 5.0f;
	public double DeltaZ = 0.315f;
	
	[ContextMenu("UpdateStripes")]
	void UpdateStripes()
	{
		double z = StartZ - DeltaZ/2;
		for(int i=0; i!=Stripes.Length; i++)
		{
			Vector3 key = Vector3.zero;
			key.x = 0;
			key.z = (float)z;
			Stripes[i].transform.localPosition = key;
			// The negative y scale mirrors each stripe vertically, and its size matches the DeltaZ
			// spacing so neighbouring bands touch.
			Stripes[i].transform.localScale = new Vector3(10,-(float)DeltaZ,1);
			z -= DeltaZ;
		}
	}
	
}
