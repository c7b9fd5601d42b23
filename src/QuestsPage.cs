/*
 * Shows the daily quest page. onWlotStart resets it, shows a reply when SaveGame marks a finished
 * quest, starts a countdown to local midnight and requests two counters from QuestsClient, then
 * short Invoke delays fade the picture in and reveal the accept button and reward. onWylot fades
 * the picture out and stops the countdown. The tweens animate picture_alpha by name, and the
 * counter callbacks share cached counts so the percentage is computed whichever arrives last.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class QuestsPage : MonoBehaviour {


    public GameObject QuestPicture;

    public GameObject QuestPictureRamka;
    

    public GameObject ReplyRamka;

    public GameObject Gazeta;

    public GameObject RewardRoot;
    public TextMesh RewardValue;

    public GameObject AcceptButton;

    public TextMesh TimerText;

    public TextMesh AcceptedText;
    public TextMesh SuccessfulText;
    

    public string[] ReplyPositive;

    public string[] ReplyNegative;

    public TextSettings Reply;

    float _picture_alpha;

    /// <summary>
    /// Named as a string in the floatProp tweens, so renaming it breaks the fades; the setter
    /// applies white with this alpha to both materials.
    /// </summary>
    public float picture_alpha{
        set{
            _picture_alpha = value;

            Color temp = Color.white;
            temp.a = _picture_alpha;

            QuestPicture.GetComponent<Renderer>().material.color = temp;
            QuestPictureRamka.GetComponent<Renderer>().material.color = temp;
        }

        get{
            return _picture_alpha;
        }
    }

    void Start () {
        ReplyRamka.SetActive(false);
        RewardRoot.SetActive(false);
    }

    void OnEnable(){
        // The paired unsubscribe in OnDisable keeps the static event from calling a disabled page.
        QuestsClient.OnQuestDataReady += OnQuestReadyData;
    }

    void OnDisable(){
        QuestsClient.OnQuestDataReady -= OnQuestReadyData;
    }

    void onWlotStart ( ) {
        
        picture_alpha = 0;
        RewardRoot.SetActive(false);

        AcceptButton.SetActive(false);


        ReplyRamka.SetActive(false);
        
        if(SaveGame.QuestActiveCompleted == 1){
            ReplyRamka.SetActive(true);
            // Value 1 picks a negative and 2 a positive reply; the modulo keeps the index in
            // range, e.g. 7 with 3 replies gives 1.
            Reply.textID = ReplyNegative[SaveGame.QuestReplyLos % ReplyNegative.Length ];
            Reply.UpdateLanguage();
            Reply.FormatText( SaveGame.QuestReward.ToString() );
            SaveGame.QuestNewReply = 0;
        }
        if(SaveGame.QuestActiveCompleted == 2){
            ReplyRamka.SetActive(true);
            Reply.textID = ReplyPositive[SaveGame.QuestReplyLos % ReplyPositive.Length ];
            Reply.UpdateLanguage();
            Reply.FormatText( SaveGame.QuestReward.ToString() );
            SaveGame.QuestNewReply = 0;
        }
        
        


        // This 0.1 s delay, and another in InitPaper, start the fade-in before the accept button
        // and reward appear.
        Invoke("InitPaper", 0.1f);


        SaveGame.QuestNewLoaded = 0;

        DateTime today = DateTime.Now;
        // Start of tomorrow in local time is the countdown's end.
        dday = new DateTime(today.Year, today.Month, today.Day );
        dday = dday.AddDays(1);

        InvokeRepeating("UpdateTimer", 0, 1);


        RewardValue.text = SaveGame.QuestReward.ToString();

        SetRankingTexts("---","---");


        QuestsClient.singleton.GetCounter( "quest:"+QuestsClient.singleton.getQuestDay().ToString() + ":accepted_counter", OnAcceptedCounter);
        QuestsClient.singleton.GetCounter( "quest:"+QuestsClient.singleton.getQuestDay().ToString() + ":successful_counter", OnSuccessfulCounter);

    }




    void onWylot ( ) {

        GoTweenFlow gaseta = new GoTweenFlow();
        gaseta.insert(0, new GoTween(this, 0.7f, new GoTweenConfig().floatProp("picture_alpha",0f,false).setEaseType(GoEaseType.CubicOut)));
        gaseta.play();


        CancelInvoke("UpdateTimer");
        
	}
    

    private DateTime dday;

    void UpdateTimer(){
        DateTime today = DateTime.Now;
        TimeSpan t = dday.Subtract(today);


        // With dday under a day away, Hours stays within 0 to 23.
        if (t.TotalSeconds > 0) {
            TimerText.text = "<color=#191919>" + t.Hours.ToString("00") + ":" + t.Minutes.ToString("00") + ":" + t.Seconds.ToString("00") + "</color>";
        } else {
            TimerText.text = "<color=#191919>00:00:00</color>";
        }
    }




    void InitPaper (){
        GoTweenFlow gaseta = new GoTweenFlow();
        gaseta.insert(0, new GoTween(this, 0.8f, new GoTweenConfig().floatProp("picture_alpha",1f,false).setEaseType(GoEaseType.CubicOut)));
        gaseta.play();
        
        
        if ( QuestsClient.singleton.isQuestCached() ) {

            QuestPicture.GetComponent<Renderer>().sharedMaterial.SetTexture("_MainTex", QuestsClient.singleton.getQuestImage(true) );

        }
            
        Invoke("_EnableAcceptButton", 0.1f);


    }

    void _EnableAcceptButton(){
        // Shown only while the quest is not yet accepted.
        if ( QuestsClient.singleton.isQuestAccepted() ) {
            AcceptButton.SetActive(false);
        } else {
            AcceptButton.SetActive(true);
        }

        RewardRoot.SetActive(true);
    }


    void OnQuestReadyData () {
    }


    void SetRankingTexts(string accepted, string completed){
        AcceptedText.text = "<color=#191919>"+accepted+"</color>";
        SuccessfulText.text = "<color=#191919>"+completed+"</color>";
    }

	int current_accepted_counter;
	int current_successful_counter;

    void OnAcceptedCounter ( int value ) {
    	current_accepted_counter = value;
        AcceptedText.text = "<color=#191919>"+value+"</color>";
        // Replays a success count that arrived first, since OnSuccessfulCounter does nothing while
        // the accepted count is zero.
        if (current_successful_counter > 0) OnSuccessfulCounter(current_successful_counter);
    }

    void OnSuccessfulCounter ( int value ) {
    	current_successful_counter = value;
    	if (current_accepted_counter == 0) return;
    	// 37 of 120 gives 30.83, rounded to 31; the clamp raises 0 to 1 and caps at 100.
    	int proc = Mathf.RoundToInt((float)current_successful_counter  / (float)current_accepted_counter  * 100f);
    	proc = Mathf.Clamp(proc, 1,100);
        SuccessfulText.text = "<color=#191919>"+proc.ToString()+"</color>";
    }



}
