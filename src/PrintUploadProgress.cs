/*
 * Animates a row of dots once Show starts it. Every half second the cycle advances and dims one
 * dot to 0.1 alpha while the others return to 1. Each frame, every alpha eases a tenth of the way
 * toward its target.
 */
using UnityEngine;

public class PrintUploadProgress : MonoBehaviour 
{
	public GameObject[] 	Dots;	
	bool					running;
	int						cycle;
	float					timer;
	float[]					alphas;
	float[]					alphas_target;
	// Use this for initialization
	void Start () 
	{
		cycle = 0;
		alphas = new float[Dots.Length];
		alphas_target = new float[Dots.Length];
		for (int i = 0; i != alphas.Length; i++)
		{
			alphas[i] = 1f;
			alphas_target[i] = 1f;
		}
		UpdateColors();
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (running)
		{
			timer -= Time.deltaTime;
			if (timer <= 0f)
			{
				timer = 0.5f;
				cycle++;
				// The cycle always runs 0 to 4 whatever Dots.Length is. With three dots, steps 3
				// and 4 dim none, and dots past index 4 never dim.
				cycle = cycle%5;
				UpdateDots();
			}
			UpdateColors();
		}
	}
	
	void UpdateColors()
	{
		for (int i = 0; i != Dots.Length; i++)
		{
			alphas[i] = Mathf.Lerp(alphas[i], alphas_target[i], 0.1f);
			Color c = Color.white;
			c.a = alphas[i];
			Dots[i].GetComponent<Renderer>().material.SetColor("_Color", c);
		} 
	}
	
	void UpdateDots()
	{
		for (int i = 0; i != Dots.Length; i++)
		{
			if (i == cycle)
			{
				alphas_target[i] = 0.1f;
			}
			else
			{
				alphas_target[i] = 1f;
			}
		}
	}
	
	void Show()
	{
		running = true;
		timer = 0.5f;
		cycle = 0;
	}
}
