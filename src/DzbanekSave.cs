using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One pot as XML: shape, clay, ornament (1000 none), 32 stripe colours and patterns, undo history.
/// </summary>
public class DzbanekSave {
	public int version;
	public int save_id;
	public string guid_name;
	public float height;
	public Vector3[] Skale = new Vector3[8];	/**< skala kazdego punktu kontrolnego */
	public int glinka_id;
	public int bump_id;
	public int ornament_id = 1000;
	public Color[] save_farby = new Color[32];
	public PasekWzorkow[] save_wzorkow = new PasekWzorkow[32];
	public List<Color[]> historia_farby = new List<Color[]>();
	public List<PasekWzorkow[]> historia_wzorkow = new List<PasekWzorkow[]>();
	public bool history_updated;

	public DzbanekSave() {
		for (int i=0; i!=save_wzorkow.Length; i++) save_wzorkow[i] = new PasekWzorkow();
	}
}
