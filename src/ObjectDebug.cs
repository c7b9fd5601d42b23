using UnityEngine;

public class ObjectDebug : MonoBehaviour {
    

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
        // Logs the world position every frame.
        print(transform.position);
	}
}
