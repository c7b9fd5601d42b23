/*
 * Shows a downloaded news picture on this object's renderer and opens a downloaded link when the
 * picture is tapped. Awake picks the address set (the test set when test is on) and shows a
 * default texture that depends on the demo flag. If the network is reachable, Start runs three
 * separate coroutines that fetch the picture, a version number and a link. Each coroutine calls
 * updateTextureAndLink when it ends, and the downloaded picture appears only once all three have
 * succeeded. The exclamation sign appears when the downloaded version differs from the one stored
 * under "NewsVersion", and SetExclamation(false) stores the current version so the sign stays
 * hidden until a different version arrives.
 */
using UnityEngine;
using System.Collections;

public class News : MonoBehaviour {
	
	
	/// <summary>
	/// Set in Awake, and newsRed reads its state through this reference.
	/// </summary>
	public static News instance;
	
	/// <summary>
	/// Only DownloadPic uses this field; the other two coroutines declare their own local of the
	/// same name.
	/// </summary>
	WWW www;
	public Texture2D texture;
	public Texture2D defaultTextureFull;
	public Texture2D defaultTextureDemo;
	
	public int version;
	public string linkAddress;
	
	public bool test;
	
	public string PicAdress;
	public string VerAdress;
	public string LnkAdress;
	
	
	public string PicAdress_Android;
	public string VerAdress_Android;
	public string LnkAdress_Android;
	
	public string PicAdress_TEST;
	public string VerAdress_TEST;
	public string LnkAdress_TEST;
	
	public Camera camera;
	
	public GameObject ExclamationSign;
	
	void Awake()
	{
		instance = this;
		
		// Until DownloadVer finishes, version holds the stored value, or 0 when nothing is stored.
		version = PlayerPrefs.GetInt("NewsVersion", 0);
		
		PicAdress = PicAdress_Android;
		VerAdress = VerAdress_Android;
		LnkAdress = LnkAdress_Android;
		
		if(test)
		{
			PicAdress = PicAdress_TEST;
			VerAdress = VerAdress_TEST;
			LnkAdress = LnkAdress_TEST;
		}		
		
		if(SaveGame.instance.Demo)
		{
			renderer.material.SetTexture("_MainTex", defaultTextureDemo);
		}
		else
		{
			renderer.material.SetTexture("_MainTex", defaultTextureFull);
		}
	}
	
	// Use this for initialization
	void Start () {
		
		NetworkReachability nr = Application.internetReachability;
		
		if(nr != NetworkReachability.NotReachable)
		{
			StartCoroutine(DownloadPic());
			StartCoroutine(DownloadVer());
			StartCoroutine(DownloadLnk());
		}
		else
		{
			texture = null;
		}
	}
	
	// Update is called once per frame
	void Update () {
		
		if(Input.GetMouseButtonDown(0))
		{
			RaycastHit hit;
			hit = new RaycastHit();
			
			// Tests only this object's collider, up to 100 units along the camera ray.
			if (collider.Raycast(camera.ScreenPointToRay(Input.mousePosition), out hit, 100.0f))
			{
				// A tap acts only when both the picture and the link downloaded, so a failed fetch
				// leaves the default texture inert.
				if(texture != null && linkAddress != null)
				{
					string itunes = "http://itunes.apple.com";
					
					string appl="";
					
					if(itunes.Length <= linkAddress.Length)
					{
						appl = linkAddress.Substring( 0, itunes.Length);
					}
					
					
					
					if(IsWebLink(linkAddress))
					{
						Application.OpenURL(linkAddress);
					}
				}
			}
		}
	}
	
	private static bool IsWebLink(string aAddress)
	{
		System.Uri uri;
		if(!System.Uri.TryCreate(aAddress.Trim(), System.UriKind.Absolute, out uri))
		{
			return false;
		}
		return uri.Scheme == System.Uri.UriSchemeHttp || uri.Scheme == System.Uri.UriSchemeHttps;
	}
	
	
	IEnumerator DownloadPic()
	{
		
		// The query changes with Time.time, so each request has a different URL and a cache keyed
		// on the URL cannot return an older copy.
		string nocache = PicAdress+"?dummy="+Time.time;
		
		www = new WWW(nocache);
		
		yield return www;
		
		if(www.error == null)
		{
			texture = www.texture;
		}
		else
		{
			texture = null;
			Debug.Log(www.error);
		}
		
		www=null;
		
		// The other two downloads may still be running, so this call may find data missing and
		// only hide the sign.
		updateTextureAndLink();
		
		yield return null;
	}
	
	IEnumerator DownloadVer()
	{
		
		string nocache = VerAdress+"?dummy="+Time.time;
		
		WWW www = new WWW(nocache);
		
		yield return www;
		
		if(www.error == null)
		{			
			// -1 marks a failed download or a reply that is not a plain integer.
			if(!int.TryParse(www.text, out version)) version = -1;
		}
		else
		{
			version = -1;
			Debug.Log(www.error);
		}
		
		www = null;
		
		updateTextureAndLink();
		
		yield return null;
	}
	
	IEnumerator DownloadLnk()
	{
		
		string nocache = LnkAdress+"?dummy="+Time.time;
		
		WWW www = new WWW(nocache);
		
		yield return www;
		
		if(www.error == null)
		{
			linkAddress = www.text;
		}
		else
		{
			linkAddress = null;
			Debug.Log(www.error);
		}
		
		www = null;
		
		updateTextureAndLink();
		
		yield return null;
	}
	
	void updateTextureAndLink()
	{
		ExclamationSign.renderer.enabled = false;
		
		// version > -1 excludes a failed or unparsable version download.
		if(texture != null && linkAddress != null && version > -1)
		{
			renderer.material.SetTexture("_MainTex", texture);
			
			// The default -1 means that when nothing is stored, any downloaded version shows the
			// sign. Example: stored 3, downloaded 4 gives the sign, and hiding it stores 4.
			if(version != PlayerPrefs.GetInt("NewsVersion", -1))
			{
				SetExclamation(true);
			}
		}
	}
	
	
	public void SetExclamation(bool aEnabled)
	{
		ExclamationSign.renderer.enabled = aEnabled;
		if(aEnabled)
		{
		}
		else
		{
			PlayerPrefs.SetInt("NewsVersion", version);
		}
	}
	
	public void newsRed()
	{
		// Skipped at -1 so a failed download never overwrites the stored version.
		if(instance.version != -1)
		{
			instance.SetExclamation(false);
		}
	}
	
}
