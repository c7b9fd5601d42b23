/*
 * Empty class whose only member is a constructor doing nothing.
 */
using UnityEngine;

public class Dupa {

	public Dupa () {
	
	}

}
