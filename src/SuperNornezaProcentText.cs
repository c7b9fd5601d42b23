/*
 * Places Napis and Procent side by side every frame using their bound half-widths. Procent's
 * half-width is measured once at Start, with 10% extra.
 */
using UnityEngine;

public class SuperNornezaProcentText : MonoBehaviour {

    public GameObject Napis;
    public GameObject Procent;

    private float procent_szerokosc;

    void Start()
    {
        procent_szerokosc = Procent.GetComponent<Renderer>().bounds.extents.x*1.1f;
        
    }

    void Update()
    {
        float szerokosc_napisu = Napis.GetComponent<Renderer>().bounds.extents.x;
        Napis.transform.localPosition = new Vector3(-procent_szerokosc, 0 ,0);
        Procent.transform.localPosition = new Vector3(szerokosc_napisu+procent_szerokosc, 0 , 0);
    }

	

}
