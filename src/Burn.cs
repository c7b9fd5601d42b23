/*
 * Drives a burning progress display. While burning, each frame clamps Progress and turns it into a
 * progress-bar texture offset, a percentage label and a per-language position for the text group.
 * StartBurning and EndBurning toggle the flag and the fire effects, Ready counts the finished item
 * and reports scores, and StartFire fires a one-off effect at a screen point.
 */
using UnityEngine;

public class Burn : MonoBehaviour {
	
	bool burning;
	[HideInInspector]
	public float Progress = 0.0f;
	
	public TextMesh labelText = null;
	public TextMesh progressText = null;
	public GameObject ProgressBar = null;
	public GameObject ReadyObject = null;
	public GameObject NormalFX = null;
	public GameObject BurnFX = null;
	public GameObject BurnFingerFX = null;
	public GameObject Texts;
	
	// Use this for initialization
	void Start () {
		
		burning = false;
		
	}
	
	// Update is called once per frame
	void Update () {
		if (burning) {
			// Clamping keeps the offset and percent in range, e.g. a Progress of 1.2 is treated as
			// 1.
			Progress = Mathf.Clamp01( Progress );
			
			// The bar fills as the offset drops: Progress 0.25 gives an x offset of 0.75.
			ProgressBar.renderer.sharedMaterial.SetTextureOffset("_MainTex", new Vector2( 1.0f - Progress, 0.0f ));
			
			// Rounds up, so 0.421 shows "43 %" and any progress above zero shows at least 1.
			labelText.text = Mathf.Clamp (Mathf.CeilToInt (Progress * 100.0f), 0, 100).ToString ( ) + " %";
			
			switch (TextManager.instance.selectedLanguage)
			{
				case LanguageID.English:
					Texts.transform.localPosition = new Vector3(-1.064173f, -1.640715f, 0);
					break;
				case LanguageID.French:
					Texts.transform.localPosition = new Vector3(-1.178474f, -1.640715f, 0);
					break;
				case LanguageID.German:
					Texts.transform.localPosition = new Vector3(-0.9532039f, -1.640715f, 0);
					break;
				case LanguageID.Italian:
					Texts.transform.localPosition = new Vector3(-1.08832f, -1.640715f, 0);
					break;
				case LanguageID.Spanish:
					Texts.transform.localPosition = new Vector3(-1.084697f, -1.640715f, 0);
					break;
				case LanguageID.Japanese:
					Texts.transform.localPosition = new Vector3(-1.123238f, -1.640715f, 0);
					break;
				case LanguageID.SimplifiedChinese:
					Texts.transform.localPosition = new Vector3(-1.064339f, -1.640715f, 0);
					break;
				case LanguageID.Polish:
					Texts.transform.localPosition = new Vector3(-1.098925f, -1.640715f, 0);
					break;
				case LanguageID.Arabic:
					Texts.transform.localPosition = new Vector3(-1.098925f, -1.640715f, 0);
					break;
				default:
					// Languages not listed fall back to x 0.
					Texts.transform.localPosition = new Vector3(0f, -1.640715f, 0);
					break;
			}
			
			Vector3 p = progressText.transform.position;
			// The label width terms cancel, so the label sits half the progress text's width plus
			// 0.67375 to the right of it.
			p.x += progressText.renderer.bounds.size.x / 2.0f + labelText.renderer.bounds.size.x + 0.1f +
					(0.57375f - labelText.renderer.bounds.size.x);
			labelText.transform.position = p;
			
		}
	}
	
	void StartBurning() {
		ReadyObject.SetActiveRecursively( false );
		burning = true;
		animation.Play( "Progressbar" );
		SwitchFXEmitters( BurnFX, true );
		
		// Update replaces this with the percent text on the next frame while burning.
		labelText.text = "0";
	}
	
	public void StartFire(Vector3 pos) {
		// ScreenToWorldPoint uses z as distance from the camera, placing the effect 15 units in
		// front.
		pos.z = 15f;
		pos = Camera.main.ScreenToWorldPoint( pos );
		Picker.instance.Save( );
		BurnFingerFX.transform.position = pos;
		EmitFXEmitters( BurnFingerFX );
	}
	
	
	void EmitFXEmitters( GameObject root ) {
		if (root) {
			// Passing true also collects emitters on inactive children.
			ParticleEmitter[] emitters = root.GetComponentsInChildren<ParticleEmitter>( true );
			for (int i = 0; i != emitters.Length; ++i)
				emitters[i].Emit( );
		}
	}
	
	public void SwitchFXEmitters( GameObject root, bool new_mode ) {
		if (root) {
			ParticleEmitter[] emitters = root.GetComponentsInChildren<ParticleEmitter>( true );
			for (int i = 0; i != emitters.Length; ++i)
				emitters[i].emit = new_mode;
		}
	}
	
	void Ready() {
		burning = false;
		ReadyObject.SetActiveRecursively( true );
		
		SaveGame.TotalDzbaneksNo++;
		if (!SaveGame.instance.Demo) {
			GameCenterObject.instance.SubmitHighscore("id.lcp.PotsTotal", SaveGame.TotalDzbaneksNo);
			
			// Nested, since reaching 100 implies reaching 3.
			if (SaveGame.TotalDzbaneksNo >= 3) { 
				GameCenterObject.instance.SubmitAchievement("LCP_E01");
				
				if (SaveGame.TotalDzbaneksNo >= 100) {
					GameCenterObject.instance.SubmitAchievement("LCP_H02");
				}
			}
		}
	}
	
	void DisableFireFX() {
		SwitchFXEmitters( BurnFX, false );
	}
	
	void EndBurning() {
		burning = false;
		GameMenu.instance.HandleBurning( Buttons.BurnDone );
		Picker.instance.Save( );
		SwitchFXEmitters( NormalFX, true );
	}
}
