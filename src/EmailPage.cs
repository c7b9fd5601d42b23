/*
 * Shows one mail from Inventory's mailbox at index current, which runs from 0 to SaveGame.MaxMail.
 * It fills sender, topic, body, an optional reply and a picture, sizes the scroll sliders from
 * newline counts, and enables the next and previous buttons by position. OpenNormal jumps to the
 * newest mail; NextMail and PrevMail step and clamp before redrawing. Each redraw marks all mail
 * read and, a second later, sets the first-mail flags.
 */
using UnityEngine;
using System.Text.RegularExpressions;

public class EmailPage : MonoBehaviour {

	public GameObject Picture;
	
	public TextMesh From;
	public TextMesh Topic;
	public TextMesh Body;
	public TextMesh Reply;
	
	public TextMesh MessageNumber;
	public GameObject NextButton;
	public GameObject PrevButton;
	public GameObject ExitButton;
	
	public UniversalSlider BodySlider;
	public UniversalSlider ReplySlider;
	
	string messnum_org;
	
	int current;
	int max_mail;
	
	bool normal_mode;
	
	// Use this for initialization
	void Start () {
		max_mail = SaveGame.MaxMail;
		messnum_org = MessageNumber.text;
		// Appends the format slots when missing, so string.Format in UpdateMailView always has
		// somewhere to put the counter.
		if(messnum_org.LastIndexOf("{0}/{1}") == -1 ) {
			messnum_org = messnum_org + " {0}/{1}";
		}
		current = max_mail;
		normal_mode = true;
	}
	
	void OpenNormal() {
		normal_mode = true;
		ExitButton.SetActiveRecursively(true);
		NextButton.SetActiveRecursively(false);
		PrevButton.SetActiveRecursively(false);
		Reply.gameObject.SetActiveRecursively(false);
		current = SaveGame.MaxMail;
		UpdateMailView();
	}
	
	int getTextLinesNo(string aText) {
		Regex rx = new Regex("\n",RegexOptions.IgnoreCase);
		MatchCollection mc = rx.Matches(aText);
		return mc.Count;
	}
	
	float getTextHeight(string aText) {
		Regex rx = new Regex("\n",RegexOptions.IgnoreCase);
		MatchCollection mc = rx.Matches(aText);
		// Only newlines beyond seven add height: 10 newlines give (3+0.09)*0.14 = 0.4326, and
		// seven or fewer give 0.0126.
		float h = ( Mathf.Clamp(mc.Count-7,0,1000)+0.09f)*(0.14f);
		return h;
	}
	
	void UpdateMailView(){
		Invoke("FirstMailHelper",1f);
		
		
		SaveGame.ReadedMail = SaveGame.MaxMail;
		
		BodySlider.Rewind();
		ReplySlider.Rewind();
		
		Email e = Inventory.instance.mailbox.getMail(current);
		

		string q = e.getTresc();
		float h = getTextHeight(q);
		ReplySlider.SetMaxLen(h-0.5f);
		BodySlider.SetMaxLen(h-0.5f);
				
		From.text = e.getFrom();
		From.font = TextManager.instance.getMailFont();
		From.renderer.material = TextManager.instance.getMailMaterial();
		
		Topic.text = e.getTopic();
		Topic.font = TextManager.instance.getMailFont();
		Topic.renderer.material = TextManager.instance.getMailMaterial();
		
		string text = e.getTresc();
		Body.text = text;
		Body.font = TextManager.instance.getMailFont();
		Body.renderer.material = TextManager.instance.getScrollMaterial();
		
		// For mails older than the newest, the positive reply wins whenever isReply is set; the
		// negative reply is reached only for the newest mail with isMailReplied at -1.
		if((SaveGame.isMailReplied == 1 || current<SaveGame.MaxMail) && e.isReply) {
			Reply.gameObject.SetActiveRecursively(true);
			text = e.getOdpowiedz();
			Reply.text = text;
			// Reply scroll length is 0.055 per newline, e.g. 12 newlines give 0.66.
			h = this.getTextLinesNo(text)*0.055f;
			ReplySlider.SetMaxLen(h);
		} else
		if((SaveGame.isMailReplied == -1 || current<SaveGame.MaxMail) && e.isReply) {
			Reply.gameObject.SetActiveRecursively(true);
			text = e.getOdpowiedzNegatywna();
			Reply.text = text;
			h = this.getTextLinesNo(text)*0.055f;
			ReplySlider.SetMaxLen(h);
		} else {
			Reply.gameObject.SetActiveRecursively(false);
		}
		Reply.font = TextManager.instance.getMailFont();
		Reply.renderer.material = TextManager.instance.getScrollMaterial();
		
		
		// The texture goes on the shared material, so every renderer using that material changes
		// too.
		Picture.renderer.sharedMaterial.SetTexture("_MainTex",(Texture2D)Resources.Load("_emails/"+e.PictureName));
		
		max_mail = SaveGame.MaxMail;
		
		// The display is 1-based: current 2 with max 4 shows 3/5.
		MessageNumber.text = string.Format(messnum_org,(current+1),(max_mail+1));
		NextButton.SetActiveRecursively(true);
		PrevButton.SetActiveRecursively(true);
		if(current == 0) PrevButton.SetActiveRecursively(false);
		if(current == max_mail) NextButton.SetActiveRecursively(false);		
		
	}
	
	void NextMail() {
		current+=1;
		if(current > max_mail) current = max_mail;
		if(current < 0) current = 0; 
		UpdateMailView();
	}
	void PrevMail() {
		current-=1;
		if(current > max_mail) current = max_mail;
		if(current < 0) current = 0; 
		UpdateMailView();
	}
	
	void FirstMailHelper() {
		SaveGame.FirstEmail = 1;
		SaveGame.ReplyEmail = 0;
	}

}
