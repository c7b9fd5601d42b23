/*
 * Shows a saved picture on a community panel and uploads it to a remote gallery, and can also post
 * a photo to a Facebook wall. OpenNormal loads the texture that SendToComunity later uploads, so
 * OpenNormal must run before a send. OpenForFacebook hides the panel and makes Update poll
 * Facebook.instance.GetStatus each frame until a status either starts an upload or closes the page
 * through GameMenu.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Serialization;
using System.IO;

public class ComunityPage : MonoBehaviour {

	public GameObject Picture;
	public GameObject CommunityPanel;
	/// <summary>
	/// Set only by OpenNormal; it stays null until then.
	/// </summary>
	Texture2D texture;
	public TextMesh name;
	
	/// <summary>
	/// While false, Update only refills the name label; while true, it polls the Facebook status
	/// instead.
	/// </summary>
	bool facebook_mode;
	
	/// <summary>
	/// Selects the polling branch: when true, a status of 1 reopens the send page with the stored
	/// wall photo name instead of uploading.
	/// </summary>
	public bool community_send_mode;
	
	private string sol3 = "SALT_PLACEHOLDER_3";
	private string sol1 = "SALT_PLACEHOLDER_1";
	private string sol4 = "SALT_PLACEHOLDER_4"; 
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Escape is checked before anything else, so it cancels from either mode and stops
		// polling.
		if(Input.GetKeyUp(KeyCode.Escape)) {
			GameMenu.instance.HandleButton(Buttons.No);
			facebook_mode = false;
			return;
		}
		if(!facebook_mode) {
			// OpenNormal clears the label, so the stored name is filled back in on the next frame.
			if(name.text == string.Empty) {
				name.text = PlayerPrefs.GetString("FBNAME",string.Empty);
			}
		} else {
			if(community_send_mode) {
				int status =0;
				status = Facebook.instance.GetStatus();
				if(status == 1) {
					GameMenu.instance.ComunitySendPage.SendMessage("OpenNormal",PlayerPrefs.GetString("UploadWallPhotoName"),SendMessageOptions.DontRequireReceiver);
				} else
				if(status < 0) {
					GameMenu.instance.HandleButton(Buttons.No);
					facebook_mode = false;
				} 
				
				
			} else {
				int status =0;
				status = Facebook.instance.GetStatus();
				if(status == 1) {
					// Resetting the status to 0 before the upload starts stops later frames from
					// starting a second upload.
					Facebook.instance.SetStatus(0);
					StartCoroutine(UploadWallPhoto(PlayerPrefs.GetString("UploadWallPhotoName")));
				} else
				if(status == 2) {
					GameMenu.instance.HandleButton(Buttons.No);
					facebook_mode = false;
				} else
				if(status < 0) {
					GameMenu.instance.HandleButton(Buttons.No);
					facebook_mode = false;
				} 
			}
		}
	}
	
	void OpenForFacebook() {
		CommunityPanel.SetActiveRecursively(false);
		facebook_mode = true;
	}
	
	void OpenNormal(string PictureName) {
		facebook_mode = false;
		CommunityPanel.SetActiveRecursively(true);
		texture = SaveGame.GetExternalPNG(PictureName);
		Picture.renderer.sharedMaterial.SetTexture("_MainTex",texture);
		name.text = string.Empty;
	}

	void SendToComunity() {
		StartCoroutine(UploadComunityPhoto(texture));
		StartCoroutine(UploadWallPhoto(PlayerPrefs.GetString("UploadWallPhotoName")));
	}
	
	IEnumerator UploadWallPhoto(string photo_name) {
		
		
		string imagePath = SaveGame.GetMasterPath()+photo_name+".png";
		
		// If the file is absent, a single zero byte is corrected and uploaded.
		byte[] bytess = new byte[1];
		if (File.Exists(imagePath)) { 
        	FileStream fs = new FileStream(imagePath, FileMode.Open, FileAccess.Read);
        	bytess = new byte[fs.Length];
           	fs.Read(bytess, 0, (int)fs.Length);
        	fs.Close();
        }
		PNG.correctCRCsInPNG(bytess);
		// A fresh GUID names each upload and is saved under FBWallPost before the request is
		// awaited.
		string name =System.Guid.NewGuid().ToString();
		
		WWWForm form = new WWWForm();
		form.AddBinaryData("fileUpload", bytess, name, "image/png");
		string url = "http://www.gallery-host.example/uploads/upload2.php";
		WWW w = new WWW(url, form);
		
		PlayerPrefs.SetString("FBWallPost",name);
		
		yield return w;
		
		if (string.IsNullOrEmpty(w.error)) Facebook.instance.PostWall();
		
		bytess = null;
		
	}
	
	IEnumerator UploadComunityPhoto(Texture2D photo) {
		string UID = PlayerPrefs.GetString("FBUID",string.Empty);
		string FBNAME = PlayerPrefs.GetString("FBNAME",string.Empty);
		
		
		byte[] bytess = PNG.IDEncodeToPNG(photo);
		
		// The stored save string is sent as the XML part and is encoded as ASCII bytes.
		string save = PlayerPrefs.GetString("Dzban"+Picker.instance.getSave().save_id);
		byte[] save_bytes = Encoding.ASCII.GetBytes(save);
		
		string name = Picker.instance.getSave().guid_name+".png";
		string data_name = Picker.instance.getSave().guid_name+".xml";
		
		const string sol2 = "SALT_PLACEHOLDER_2";
		string key = name;
		// Each inner digest is 40 hex characters, so a 120-character string is hashed. This ties
		// the hash to the PNG file name.
		string hash = sha1(sha1(sol1)+sha1(key)+sha1(sol2));
		
		WWWForm form = new WWWForm();
		
		form.AddBinaryData("pot", bytess, name, "image/png");
		form.AddBinaryData("potdata", save_bytes, data_name, "text/xml");
		
		form.AddField("facebook_id",UID);
		form.AddField("name",FBNAME);
		form.AddField("hash",hash);
		
		
		string url = "http://www.gallery-host.example/user/add-pot";
		WWW w = new WWW(url, form);
		
		yield return w;
		// One of the two callbacks runs whatever the result, while the published count and the
		// score submission happen only after a success.
		Action done = string.IsNullOrEmpty(w.error) ? GameMenu.onComunitySendSuccess : GameMenu.onComunitySendError;
		if (done != null) done();
		if (!string.IsNullOrEmpty(w.error)) yield break;
		
		SaveGame.PublishedDzbaneksNo += 1;
		if(!SaveGame.instance.Demo) GameCenterObject.instance.SubmitHighscore("id.lcp.SharedTotal",SaveGame.PublishedDzbaneksNo);
		
	}	
	
	/// <summary>
	/// Hashes the ASCII bytes of the string and returns 40 lowercase hex characters; "x2" keeps
	/// leading zeros, so byte 10 becomes "0a".
	/// </summary>
	public string sha1(string unhashed) {
		byte[] bytes = Encoding.ASCII.GetBytes(unhashed);
		System.Security.Cryptography.SHA1 sha = new SHA1CryptoServiceProvider();
		byte[] result = sha.ComputeHash(bytes);

   
		StringBuilder sb = new StringBuilder();
		for (int i = 0; i < result.Length; i++)
		{
			sb.Append(result[i].ToString("x2"));
		}

		return sb.ToString();
	}
	
}
