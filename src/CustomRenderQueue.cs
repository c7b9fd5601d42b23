/*
 * On Start, shifts this renderer's material render queue by PrzesuniecieKolejki; for example, 3000
 * plus 10 gives 3010.
 */
using UnityEngine;

public class CustomRenderQueue : MonoBehaviour {
    public int PrzesuniecieKolejki;
    int orginal_queue;

	// Use this for initialization
	void Start () {
        orginal_queue = renderer.material.renderQueue;
        renderer.material.renderQueue = orginal_queue + PrzesuniecieKolejki;
	}
}
