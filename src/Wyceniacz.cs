/*
 * Loads the saves "dzban1" and "dzban2" and sums their absolute height difference and, per control
 * point, the difference in scale magnitude.
 */
using UnityEngine;


public class Wyceniacz : MonoBehaviour {
	
	
	// Use this for initialization
	void Start () {
	
	}
	
	public void Wycen()
	{
		DzbanekSave save1,save2;
		float odl_suma = 0;
		float odl_suma_skali = 0;
		save1 = (DzbanekSave)SaveGame.GetObject("dzban1", typeof(DzbanekSave));
		save2 = (DzbanekSave)SaveGame.GetObject("dzban2", typeof(DzbanekSave));
		odl_suma = Mathf.Abs(save1.height-save2.height);
		// save2.Skale must be at least as long as save1.Skale.
		for(int i=0;i!=save1.Skale.Length;i++)
		{
			odl_suma_skali += Mathf.Abs( save1.Skale[i].magnitude - save2.Skale[i].magnitude);
		}
	}
}
