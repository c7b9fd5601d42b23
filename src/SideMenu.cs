using UnityEngine;

/// <summary>
/// Holds a list of objects set in the inspector; no behaviour is attached here.
/// </summary>
public class SideMenu : MonoBehaviour
{
		public GameObject[] Items;	

		// Use this for initialization
		void Start ()
		{
		
		}
	
		// Update is called once per frame
		void Update ()
		{
	
		}
}
