/*
 * Wraps the Android Facebook plugin for login, profile lookup and feed posts, with the latest
 * instance kept in a static field set in Awake. The login status is stored in PlayerPrefs under
 * "FBError": 0 while the login dialog is open, 1 on success or a valid session, and -1 on failure.
 * GetStatus reads 1 when nothing is stored. Plugin events are hooked only while the component is
 * enabled. After a successful login, a graph request for "me" stores the user's id and name in
 * PlayerPrefs.
 */
using UnityEngine;
using System.Collections.Generic;

public class Facebook : MonoBehaviour
{
	
	public static Facebook instance;
	
	public static bool logging = false;
	public string appId = "YOUR_FACEBOOK_APP_ID";
#region MonoBehaviour inherited methods
	
	void Awake()
   	{
   		instance = this;
     	// init runs here in Awake, before OnEnable subscribes to the plugin events.
     	init();	
   	}

	void OnEnable()
	{
		FacebookManager.loginSucceededEvent += loginSucceeded;
		FacebookManager.loginFailedEvent += loginFailed;
		FacebookManager.graphRequestCompletedEvent += graphRequestCompleted;
	}

	void OnDisable()
	{
		FacebookManager.loginSucceededEvent -= loginSucceeded;
		FacebookManager.loginFailedEvent -= loginFailed;
		FacebookManager.graphRequestCompletedEvent -= graphRequestCompleted;
	}
#endregion

	// Login answers: the status goes to 1 or -1, and the user's id and name are asked for the
	// community upload.
	void loginSucceeded()
	{
		SetStatus(1);
		FacebookAndroid.graphRequest("me", "GET", new Dictionary<string, object>());
	}

	void loginFailed(string error)
	{
		SetStatus(-1);
	}

	void graphRequestCompleted(object result)
	{
		// Only "me" is asked, so the answer holds its "id" and "name".
		Dictionary<string, object> me = (Dictionary<string, object>)result;
		PlayerPrefs.SetString("FBUID", me["id"].ToString());
		PlayerPrefs.SetString("FBNAME", me["name"].ToString());
	}
	
	#region public methods
	public void init()
	{
		FacebookAndroid.init(appId);
		// The stored status follows the session found at start, so a saved login reads as 1
		// without showing a dialog.
		if(isSessionValid())
		{
			SetStatus(1);
		}
		else
		{
			SetStatus(-1);
		}
			
	}
	
	public void Login() 
	{
		SetStatus(0);
		FacebookAndroid.showLoginDialog();
	}
	
	public void Logout() 
	{
		FacebookAndroid.logout();
	}
	
	public bool isSessionValid()
	{
		return FacebookAndroid.isSessionValid();
	}
	
    public void SetStatus(int status)
	{
		PlayerPrefs.SetInt("FBError", status);
	}
	
	public int GetStatus()
	{
		return PlayerPrefs.GetInt("FBError", 1);
	}
	
	/// <summary>
	/// Posts only with a valid session; the picture address uses the file name stored under
	/// "FBWallPost".
	/// </summary>
	public void PostWall()
	{
		if(isSessionValid())
		{
			string filename = PlayerPrefs.GetString("FBWallPost");
			
			Dictionary<string, string> dict = new Dictionary<string, string>();
			
			dict["app_id"] = appId;
			dict["link"]   = "http://www.studio.example/Pottery";
			dict["picture"]= "http://media.studio.example/data2/"+filename+".jpg";
			dict["name"]   = "Check out my new pottery item! I did it by myself in Let's Create: Pottery";
			dict["caption"]   = "Let's Create Pottery";
			
			FacebookAndroid.showDialog("feed", dict);
		}
	
	}
	
	public void CloseLoggingDialog() {
	}
	
		
	#endregion
	
	public int IsLoggedIn()
	{
		return 0;
	}
	public int IsDialogVisible()
	{
		return 0;
	}
	
	
		
	void OnGUI() {
		if(instance.IsDialogVisible() == 1) {
     		if(instance.IsLoggedIn() == 0) {
				//check if user pressed outside the login window and therefore killed it 
				if (GUI.Button (new Rect (-100f, -100f, 3000f, 3000f), " ")) 
				{
					logging = false;
					Invoke("SwitchToCollection",1f);
				}
			}
			
		}
			
	}

	
};
