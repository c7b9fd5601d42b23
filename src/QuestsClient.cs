/*
 * Fetches a daily quest from a web server, caches it, and copies it into an active slot in
 * SaveGame when accepted. CalcQuestDay must run first to set quest_day. PrepareQuest then either
 * reports a complete cache or downloads the quest record, whose p1 and p2 fields select a pot XML
 * and an image that are fetched in parallel. The XML goes to SaveGame.QuestCachedPot and the image
 * to a cache file, and OnQuestDataReady fires once both exist. Network and parse failures go to
 * OnQuestDataError, which this component prints.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Xml.Serialization;
using System.IO;

public class QuestsClient : MonoBehaviour {

	public static QuestsClient singleton;
	string PlayerID = "G:100000001";
	string server_url = "http://quest-server.example/";
	private int _questID;
	private int _price;

	DateTime FirstQuestDay = new DateTime(2013,8,1);

	public static Action OnQuestDataReady;
	public static Action<Exception> OnQuestDataError;

	int quest_day = 0;
	

	void Awake()
	{
		singleton = this;
		OnQuestDataError += Error;
	}
	void OnDestroy()
	{
		OnQuestDataError -= Error;
	}
	void Start () {

	 }

	bool isInternet(){
		if (Application.internetReachability != NetworkReachability.NotReachable) {
			return true;
		}
		return false;
	}

	
	/// <summary>
	/// This is a running-mean update: with prev 4, new 10 and step 3 it returns 4 + 6/3 = 6.
	/// </summary>
	float IncrementalAverage(float prev_value, float new_value, int step){
		return prev_value + (new_value-prev_value)/step;
	}


	public int getQuestDay()
	{
		return quest_day;
	}
	
	public void AcceptQuest()
	{
		// Copies the cached quest into the active slot and resets progress. The image is copied
		// with overwrite, so an older active image is replaced.
		SaveGame.QuestActiveID = SaveGame.QuestCachedID;
		SaveGame.QuestActivePot = SaveGame.QuestCachedPot;
		SaveGame.QuestActiveMail = SaveGame.QuestCachedMail;
		SaveGame.QuestActiveCompleted = 0;
		if(File.Exists(QuestCacheImagePath()))
		{
			File.Copy(QuestCacheImagePath(),QuestActiveImagePath(),true);
		}

		IncQuestCounter("quest:"+getQuestDay().ToString()+":accepted_counter");

	}
	
	public void DisposeQuest()
	{
		SaveGame.QuestActiveID = -1;
		SaveGame.QuestActivePot = String.Empty;
		SaveGame.QuestActiveMail = String.Empty;
		SaveGame.QuestActiveCompleted = 0;
		
			// Clearing the cached ID and deleting the cached image makes the next PrepareQuest
			// download again.
			SaveGame.QuestCachedID = -1;
			if(File.Exists(QuestCacheImagePath()))
			{
				File.Delete(QuestCacheImagePath());
			}
			if(File.Exists(QuestActiveImagePath()))
			{
				File.Delete(QuestActiveImagePath());
			}
		
	}

	void ReportQuest(int questID, int price)
	{
		StartCoroutine("_ReportQuest");
	}

	public void CalcQuestDay()
	{
		DateTime TodayDate = DateTime.Today;
		
		// Counts days since the fixed start date, with a minimum of 1. Ten days after the start
		// gives 10; the start day itself or an earlier clock gives 1.
		quest_day = Mathf.Clamp((TodayDate-FirstQuestDay).Days, 1, 100000);
		
		if(SaveGame.QuestCachedID != quest_day )
		{
			DisposeQuest();
		}
	}

	public void OnApplicationPause(bool pause)
	{
	
	}

	public bool isCurrentDayQuestLoaded()
	{
		if(SaveGame.QuestCachedID == quest_day)
			return true;
		return false;
	}

	public void PrepareQuest()
	{

		
		if(isQuestCached() && isCurrentDayQuestLoaded())
		{
			onQuestReady();
		}else
		{
			cacheQuest(quest_day);
		}
	}

	public bool isQuestAccepted()
	{
		bool accepted = true;
		// An active quest counts only when both its pot text and its image file are present.
		// isQuestCached below applies the same rule to the cached slot.
		if(System.String.IsNullOrEmpty(SaveGame.QuestActivePot)) 
		{
			accepted = false;
		}
		if(File.Exists(QuestActiveImagePath())==false) 
		{
			accepted = false;
		}
		return accepted;
	}
	
	public bool isQuestCached()
	{
		bool cached = true;
		if(System.String.IsNullOrEmpty(SaveGame.QuestCachedPot)) 
		{
			cached = false;
		}
		if(File.Exists(QuestCacheImagePath())==false) 
		{
			cached = false;
		}
		
		
		return cached;
	}


	private void cacheQuest(int questID)
	{
		// Clears the old pot text and image before downloading, so onQuestReady cannot report a
		// half-stale cache while the new parts arrive.
		SaveGame.QuestCachedPot = string.Empty;
		if(File.Exists(QuestCacheImagePath()))
		{
			File.Delete(QuestCacheImagePath());
		}
		
		
		StartCoroutine("_getQuest",questID);

		
	}

	public void GetCounter(string counter_id, Action<int> callback)
	{
		if(isInternet())
		{
			// Starting a coroutine by name passes a single argument, so the counter id and the
			// callback travel packed in an object array.
			StartCoroutine("_GetCounter",new object[]{counter_id, callback});
		}
	}

	IEnumerator _GetCounter(object[] parms)
	{
		string counter_id = (string)parms[0];
		Action<int> callback = (Action<int>)parms[1];

		string QuestURL = server_url+"getcounter/"+counter_id;
		WWW www = new WWW(QuestURL);
		yield return www;
		// The callback runs only for a successful, non-empty reply that parses as an integer. Any
		// other reply reports nothing.
		if(String.IsNullOrEmpty(www.error) && !String.IsNullOrEmpty(www.text))
		{
			int counter = 0;
			if(Int32.TryParse(www.text,out counter))
			{
				if(callback!=null) callback.Invoke(counter);
			}
		}
	}

	/// <summary>
	/// Posts counter_id as the key field and ignores the reply. Nothing is sent when offline.
	/// </summary>
	public void IncQuestCounter(string counter_id)
	{
		if(isInternet())
		{
			StartCoroutine("SendMessageToServer",counter_id);
		}
	}

	IEnumerator SendMessageToServer(string message)
	{
		string QuestURL = server_url+"messagereceiver/";

		WWWForm form = new WWWForm();
		form.AddField("key", message);

		WWW www = new WWW(QuestURL, form);

		yield return www;
	}
	


 
	
	IEnumerator _getQuest(int questID)
	{
			string QuestURL = server_url+"getquest/"+questID.ToString();
			
			// The ID is stored before the request completes. Readiness still depends on
			// isQuestCached, which needs both the pot text and the image.
			SaveGame.QuestCachedID = questID;
			WWW www = new WWW (QuestURL);
			yield return www;
			// check for errors
			if(www.error == null){
				onQuestLoaded(www.text);
			}else{
				if(OnQuestDataError!=null){
					Exception e = new Exception("www.error = "+www.error);
					OnQuestDataError(e);
				}
			}
		

	}
	
	void onQuestLoaded (string www_text)
	{
		bool QuestGetFail = false;		
		string P1 = String.Empty;
		string P2 = String.Empty;
		try{
			
			// Expects a JSON object with string fields p1 and p2. A parse or cast failure is
			// reported through OnQuestDataError and stops the chain.
			Hashtable HTQuest = (Hashtable) MiniJSON.jsonDecode(www_text);
			P1 		 = (string) HTQuest["p1"];
			P2 		 = (string) HTQuest["p2"];
		}catch(Exception e){
			if(OnQuestDataError!=null){
				OnQuestDataError(e);
			}
			return;
		}

		if(QuestGetFail == false)
		{
			getQuestPot(P1,P2);
		}
	}
	
	void getQuestPot(string P1, string P2)
	{
		// When offline, the chain stops silently without raising an error event.
		if(!isInternet())
		{
			return;
		}
		
		// The reward rolls 300 to 1199 because integer Random.Range excludes its upper bound.
		// QuestReplyLos gets 0 to 99999.
		SaveGame.QuestReward  = UnityEngine.Random.Range(300,1200);
		SaveGame.QuestReplyLos= UnityEngine.Random.Range(0,100000);
		
		string xmlurl = string.Format("http://www.pot-archive.example/public/pots/{0}/{1}.xml",P1,P2);      
		string imgurl = string.Format("http://www.pot-archive.example/public/pots/{0}/{0}-{1}-256.jpg",P1,P2);  
		
	
		StartCoroutine("_getQuestPot",xmlurl);
		StartCoroutine("_getQuestImg",imgurl);
	}
	

	IEnumerator _getQuestPot(string url)
	{
	
		WWW www = new WWW (url);
		yield return www;
		// check for errors
		if(www.error == null){
			onQuestPotLoaded(www.text);
		}else{
			if(OnQuestDataError!=null)
			{
				Exception e = new Exception("www.error = "+www.error);
				OnQuestDataError(e);
			}
		}
	}

	void onQuestPotLoaded(string www_text)
	{
		if(!System.String.IsNullOrEmpty(www_text))
		{
			SaveGame.QuestCachedPot = www_text;
			onQuestReady();
		}
		
	}
	
	IEnumerator _getQuestImg(string url)
	{
	
		WWW www = new WWW (url);
		// The request is already running from the moment it is constructed; this wait only delays
		// handling the result by at least two seconds.
		yield return new WaitForSeconds(2);
		yield return www;
		// check for errors
		if(www.error == null){
			onQuestImgLoaded(www.bytes);
		}else{
			if(OnQuestDataError!=null)
			{
				Exception e = new Exception("www.error = "+www.error);
				OnQuestDataError(e);
			}
		}
	}

	void onQuestImgLoaded(byte[] img)
	{
		if(img != null)
		{
			File.WriteAllBytes(QuestCacheImagePath(),img);
			SaveGame.QuestNewLoaded = 1;
			onQuestReady();


			
		}
	}

	void onQuestReady()
	{
	
		// Fires only when both the pot text and the image file exist, so whichever download
		// finishes first does nothing here.
		if(isQuestCached())
		{
			if(OnQuestDataReady != null)
				OnQuestDataReady();

		}
	}

	public Texture2D getQuestImage(bool cached)
	{
		string path = String.Empty;

		if(cached)
		{
			path = QuestCacheImagePath();
		}else
		{
			path = QuestActiveImagePath();
		}


		if(File.Exists(path))
		{
			byte[] _questImgBytes = File.ReadAllBytes(path);      
			// LoadImage resizes the 1x1 texture to the decoded image's size. A missing file
			// returns null instead.
			Texture2D _tQuestTexture = new Texture2D(1,1); 
			_tQuestTexture.LoadImage(_questImgBytes);
			return _tQuestTexture;
		}else return null;
	}
	
	
	public string QuestCacheImagePath()
	{
		
		return SaveGame.GetMasterPath()+"QuestCache.jpg";
	}
	public string QuestActiveImagePath()
	{
	
		return SaveGame.GetMasterPath()+"QuestActive.jpg";
	}

	void Error(Exception e)
	{
		print(e);
	}


	
	public void GiveReward()
	{	
		IncQuestCounter("quest:"+getQuestDay().ToString()+":successful_counter");
		SaveGame.changeKapucha(SaveGame.QuestReward);
		
	}
	


	[ContextMenu("DeleteQuests")]
	void ClearQuests()
	{
		SaveGame.QuestActiveID = -1;
		SaveGame.QuestCachedID = -1;
		SaveGame.QuestActivePot = null;
		
		SaveGame.QuestCachedPot = null;
		
		SaveGame.QuestActiveCompleted = 0;
		if(File.Exists(QuestCacheImagePath()))
		{
			File.Delete(QuestCacheImagePath());
		}
		if(File.Exists(QuestActiveImagePath()))
		{
			File.Delete(QuestActiveImagePath());
		}
	}

	[ContextMenu("Delete Quest Cache")]
	void ClearQuests2()
	{
		if(File.Exists(QuestCacheImagePath()))
		{
			File.Delete(QuestCacheImagePath());
		}
	}


}
