/*
 * Plays a one-time gallery tutorial in which an animated hand moves the camera. It runs only while
 * TutorialState is below 4 and the GalleryTutorial pref is 0, and it marks both as done; otherwise
 * the hand hides itself. Each HandMotionNEnd method presses or releases the finger and starts the
 * next clip. While the finger is pressed, Update passes the hand's movement, scaled by speed, to
 * camCotrl.mouse_delta.
 */
using UnityEngine;

public class Hand : MonoBehaviour {
	
	public static Hand instance;
	public GameObject touchPoint;
	public Texture2D finger1;
	public Texture2D finger2;
	public bool touched;
	Vector3 pressPoint;
	public GalleryCameraControl camCotrl;
	public float speed = 10;
	
	void Awake(){
		instance = this;
	}
	
	// Use this for initialization
	void Start () {
		if(SaveGame.TutorialState < 4 && PlayerPrefs.GetInt("GalleryTutorial", 0) == 0){
			release();
			SaveGame.TutorialState = 4;
			PlayerPrefs.SetInt("GalleryTutorial", 1);
			animation.Play("HandMotion0");
		}else{
			gameObject.SetActiveRecursively(false);
		}
	}
	
	void HandMotion0End(){
		press();
		animation.Play("HandMotion1");
	}
	void HandMotion1End(){
		press();
		animation.Play("HandMotion2");
	}
	void HandMotion2End(){
		release();
		animation.Play("HandMotion3");
	}
	void HandMotion3End(){
		gameObject.SetActiveRecursively(false);
	}
	
	// Update is called once per frame
	void Update () {
		if(touched){
			Vector3 delta = transform.localPosition - pressPoint;
			camCotrl.mouse_delta = delta * speed;
			// Resetting pressPoint each frame makes delta the movement since the last frame, not
			// since the press.
			pressPoint = transform.localPosition;
		}else{
			camCotrl.mouse_delta = Vector3.zero;
		}
	}
	
	void press(){
		touched = true;
		pressPoint = transform.localPosition;
		touchPoint.SetActiveRecursively(true);
		renderer.material.SetTexture("_MainTex", finger2);
	}
	
	void release(){
		touched = false;
		touchPoint.SetActiveRecursively(false);
		renderer.material.SetTexture("_MainTex", finger1);
	}
}
