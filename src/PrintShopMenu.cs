/*
 * Drives a menu's camera-pivot animation and button flow with a small state machine, then uploads
 * the shown mesh, a material and a texture as a form post. Update runs queued MenuEvents first,
 * then advances the current sequence with sequence_timer. Transitions set height and call
 * SetPivotHeight, and they schedule show or hide events on scene objects. PushButton instances
 * call OnButtonPushed through the static instance, which switches the sequence. On entering
 * Uploading, StartUpload runs the UploadSculpteo coroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PrintShopMenu : MonoBehaviour {

	public enum eMenuSequence {
		gotoWelcome,
		Welcome,

		gotoNormal,
		Normal,

		gotoGravityWarning,
		GravityWarning,

		gotoUploading,
		Uploading,

	}
	
	/// <summary>
	/// Set in Awake, so PushButton can only reach it after this object has woken.
	/// </summary>
	public static PrintShopMenu instance;

	public Camera GUICamera;
	public GameObject MainCameraPivot;

	public float PivotStartPos;
	public float PivotMidPos;
	public float PivotEndPos;

	float height;
	eMenuSequence sequence;

	float sequence_timer;

	public AnimationCurve HeightEasing;
	public AnimationCurve ButtonEasing;
	public AnimationCurve PushButtonEasing;

	public GameObject Logo;

	public GameObject Ramka;

	public GameObject ExitWelcomeButton;
	public GameObject HelpButton;
	public GameObject HelpButton2;
	public GameObject PrintButton;

	public GameObject BiggerButton;

	public GameObject GravityWarning;
	public GameObject AcceptButton;

	public GameObject Uploading;

	public Linijka MiaraWysokosci;

	/// <summary>
	/// Pending show and hide actions. Each delay counts down in seconds in HandleMenuEvents.
	/// </summary>
	List<MenuEvent> events = new List<MenuEvent>();

	void Awake() {
		instance = this;
	}

	// Use this for initialization
	void Start () {
		height = PivotStartPos;
		SetPivotHeight();

		sequence_timer = 0;
		sequence = eMenuSequence.gotoWelcome;

		events.Add( new MenuEvent(Logo, 0.5f, eEventType.Show) );
	}
	
	// Update is called once per frame
	void Update () {

		HandleMenuEvents();

		switch (sequence) {
		case eMenuSequence.gotoWelcome:
			// sequence_timer grows by 0.8 per second, so each timed transition takes 1.25 s. For
			// example, at 60 fps, 0.8/60 per frame reaches 1 after about 75 frames.
			if (sequence_timer >= 1f) {
				sequence_timer = 0;

				sequence = eMenuSequence.Welcome;

				// The Welcome value is overwritten at once, so the pivot goes straight on to the
				// mid-to-end move.
				sequence = eMenuSequence.gotoNormal;
				return;
			} else {
				// Eased height from start to mid. The curve maps timer 0..1 to the blend factor.
				height = Mathf.Lerp(PivotStartPos, PivotMidPos, HeightEasing.Evaluate(sequence_timer));
				SetPivotHeight();
			}
			break;

		case eMenuSequence.gotoNormal:
			
			if (sequence_timer >= 1f) {
				sequence_timer = 0;

				sequence = eMenuSequence.Normal;
				MainCameraPivot.animation.Play();

				events.Add( new MenuEvent(PrintButton, 2.4f, eEventType.Show) );
				events.Add( new MenuEvent(BiggerButton, 2.6f, eEventType.Show) );
				events.Add( new MenuEvent(HelpButton2, 3.0f, eEventType.Show) );
				events.Add( new MenuEvent(MiaraWysokosci.gameObject, 0.8f, eEventType.ShowRuler) );
				// Returning skips the timer increment, so the next state starts at exactly 0.
				return;
			}
			else {
				height = Mathf.Lerp(PivotMidPos, PivotEndPos, HeightEasing.Evaluate(sequence_timer));
				SetPivotHeight();
			}
			break;

		// Only waits out the timer before showing Uploading. Sequences with no case, such as
		// Normal, just let the timer keep growing.
		case eMenuSequence.gotoUploading:
			if (sequence_timer >= 1f) {
				sequence_timer = 0;
				sequence = eMenuSequence.Uploading;

				events.Add( new MenuEvent(Uploading, 0, eEventType.Show) );

				StartUpload();
				return;
			}
			break;
		}

		sequence_timer += Time.deltaTime * 0.8f;

	}

	void HandleMenuEvents () {
		if (events.Count > 0) {
			// Walks backwards so RemoveAt does not shift unvisited entries. Each due event runs
			// once and is removed.
			for (int e=events.Count-1; e>=0; e--) {
				events[e].delay -= Time.deltaTime;
				if (events[e].delay <= 0) {
					switch (events[e].type) {
					case eEventType.Show:
						events[e].target.SetActiveRecursively(true);
						events[e].target.SendMessage("Show", SendMessageOptions.DontRequireReceiver);
						events.RemoveAt(e);
						break;
					case eEventType.Hide:
						// Hide only sends a message and does not deactivate the target, unlike
						// Show, which activates it first.
						events[e].target.SendMessage("Hide", SendMessageOptions.DontRequireReceiver);
						events.RemoveAt(e);
						break;
					case eEventType.ShowRuler:
						// The ruler gets DzbanekHeight as its Show argument, read when the event
						// fires.
						events[e].target.SendMessage("Show", DzbanekHeight, SendMessageOptions.DontRequireReceiver);
						events.RemoveAt(e);
						break;

					}
				}
			}
		}
	}

	void SetPivotHeight () {
		// x and z are always zero, so only the world y of the pivot moves.
		Vector3 pos = Vector3.zero;
		pos.y = height;
		MainCameraPivot.transform.position = pos;
	}

	public void OnButtonPushed (eButtonID button_id) {
		print ("button " + button_id);

		if (button_id == eButtonID.ExitHelp) {
			// wyjd z ekranu powitalnego
			events.Add( new MenuEvent(Ramka, 0.1f, eEventType.Hide) );
			events.Add( new MenuEvent(HelpButton, 0.01f, eEventType.Hide) );
			events.Add( new MenuEvent(ExitWelcomeButton, 0.01f, eEventType.Hide) );
			sequence_timer = 0;
			// Restarts the mid-to-end height move from timer 0.
			sequence = eMenuSequence.gotoNormal;
			return;
		}

		if (button_id == eButtonID.Print) {
			// drukuj
			events.Add( new MenuEvent(PrintButton, 0.1f, eEventType.Hide) );
			events.Add( new MenuEvent(BiggerButton, 0.2f, eEventType.Hide) );
			events.Add( new MenuEvent(HelpButton2, 0.4f, eEventType.Hide) );
			sequence_timer = 0;
			sequence = eMenuSequence.gotoUploading;
			return;
		}

		if (button_id == eButtonID.ShowHelp) {
			Application.OpenURL("https://tinkercad.com/about/");
			return;
		}

	}

	void UploadingDone () {

	}

	public MeshFilter mf;

	void StartUpload () {
		StartCoroutine(UploadSculpteo());
	}

	IEnumerator UploadSculpteo () {
		Debug.Log ("a");

		RenderTexture.active = Kolor;
		
		// Copies the lower-left 1024x1024 pixels of Kolor, which must be the active render texture
		// while ReadPixels runs.
		Texture2D output = new Texture2D(1024, 1024);
		output.ReadPixels(new Rect(0, 0, 1024, 1024), 0, 0);
		output.Apply();
		
		RenderTexture.active = null;
		
		// ASCII turns any non-ASCII character in the material or mesh text into a question mark.
		System.Text.ASCIIEncoding encoding = new System.Text.ASCIIEncoding();
		
		WWWForm form = new WWWForm();
		form.AddBinaryData("Material", encoding.GetBytes(mtl.text), "design.mtl", "text/plain");
		form.AddBinaryData("Obiekt", encoding.GetBytes(ObjExporter.MeshToString(mf, 18.5f)), "design.obj", "text/plain");
		form.AddBinaryData("Tekstura", output.EncodeToPNG(), "design.png", "image/png");
		
		string url = "http://www.print-upload.example/shop/upload.php";
		
		WWW w = new WWW(url, form);
		// Suspends the coroutine until the post finishes or fails. The error and response are only
		// logged.
		yield return w;
		
		Debug.Log( w.error );
		Debug.Log( w.text );
		
		yield return null;
		
		Debug.Log ("poszlo");
	}


	public TextAsset mtl;

	[HideInInspector]
	public float DzbanekHeight;
	public RenderTexture Kolor;
}
