/*
 * Destroys its own game object one second after it starts.
 */
using UnityEngine;

public class CollectionFullAlert : MonoBehaviour
{
	void Start ()
	{
		Destroy(this.gameObject, 1);

	}

	void Update ()
	{
	
	}
}
