/*
 * Records whether the device reports a carrier or local-network connection, deactivates its game
 * object in demo mode, and parses comma-separated records of the form "name value". The static
 * instance is set in Awake, and reachability is sampled there and again only on later
 * checkInternet calls.
 */
using UnityEngine;


public class GameCenterObject : MonoBehaviour {

	private bool showLeaderBoards;
	private bool showAchievements;
	private bool loggingInProgress;
	private bool submitHighscore;
	private bool submittingHighscoreInProgress;
	private string submitHighScoresList = string.Empty;
	private bool submitAchievement;
	private bool submitingAchievementInProgress;
	private string submitAchievementsList = string.Empty;
	public bool internetReachability;
	public int HackPoints;
	public static GameCenterObject instance;
	
	void Awake(){ 
		instance = this;
		checkInternet();
	}
	
	void Start () {
		instance = this;
		// Awake has already run, so instance and the reachability flag stay set on a demo object
		// that is deactivated here.
		if(SaveGame.instance.Demo == true){
			gameObject.SetActiveRecursively(false);
			return;	
		}
	}
	
	public void checkInternet(){
		if((iPhoneSettings.internetReachability == iPhoneNetworkReachability.ReachableViaCarrierDataNetwork)
		||(iPhoneSettings.internetReachability == iPhoneNetworkReachability.ReachableViaLocalAreaNetwork)){
			internetReachability = true;
		}else{
			internetReachability = false;
		}
	}
	
	private void Login()
	{
	}
	
	
	
	public void ShowLeaderBoards(){
	}
	public void ShowAchievements(){
	}
	
	public void SubmitHighscore( string leaderboardID, int score){
	}
	
	public void SubmitAchievement(string achievementID){
	}

	
	
	
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Returns the text before the first comma, or all of it when there is no comma: "coins 12,gems
	/// 3" gives "coins 12".
	/// </summary>
	public string parseGetFirstLabel(string text){
		string res = string.Empty;
		
		for(int i = 0; i<text.Length; i++)
		{
			if(text[i] == ',')
			{
				break;
			}
			res += text[i].ToString();
			
		}
		
		return res;
	}
	
	/// <summary>
	/// Returns the text after the first comma, or an empty string without one: the same input gives
	/// "gems 3".
	/// </summary>
	public string parseCutFirstLabel(string text){
		string res = string.Empty;
		bool copy = false;
		for(int i = 0; i<text.Length; i++)
		{
			if(copy)
			{
				res += text[i].ToString();
			}
			if(text[i] == ',')
			{
				copy=true;
			}					
		}
		return res;
	}
	
	/// <summary>
	/// Returns the part of the first label before its first space, e.g. "coins".
	/// </summary>
	public string parseGetName(string text){
		
		string first_label = string.Empty;
		first_label = parseGetFirstLabel(text);
		
		string res = string.Empty;
		
		for(int i = 0; i<first_label.Length; i++)
		{
			if(text[i] == ' ')
			{
				break;
			}
			res += text[i].ToString();
			
		}
		
		return res;
	}
	/// <summary>
	/// Parses what follows the first space of the first label: "coins 12" gives 12, a label with no
	/// space gives 0, and a non-numeric remainder makes int.Parse throw.
	/// </summary>
	public int parseGetValue(string text){
		string first_label = string.Empty;
		first_label = parseGetFirstLabel(text);
		
		string res = string.Empty;
		bool copy = false;
		for(int i = 0; i<first_label.Length; i++)
		{
			if(copy)
			{
				res += first_label[i].ToString();
			}
			if(first_label[i] == ' ')
			{
				copy = true;
			}
		}	
		int r =0;
		
		if(res.Length>0)
		{
			r = int.Parse(res);
		}
		
		return r;
	}
}
