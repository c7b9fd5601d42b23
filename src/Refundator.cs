/*
 * Drives a refund screen. Coins spawn at random spots every 0.1 s and vanish after 3.5 s, and a
 * strip scrolls left and loops. Pages slide in from x=1000 to zero and leave toward x=-1000. The
 * ID page appears two seconds after start. Its confirm or test button slides it away and posts the
 * entered id, plus the coin amount for confirm, to the server; the reply picks the complete,
 * test-result or error page. Closing those pages resets everything and shows the ID page again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Refundator : MonoBehaviour 
{

	public GameObject 	_CoinPrefab;
	
	public RectTransform _CoinsRoot;
	public RectTransform _Scroll;
	
	public RectTransform _IDPage;
	public RectTransform _CompletePage;
	public RectTransform _ErrorPage;
	public RectTransform _TestResultPage;
	
	public UnityEngine.UI.InputField _IDInput;
	public UnityEngine.UI.InputField _CoinsInput;
	
	public GameObject _TestTRUE;
	public GameObject _TestFALSE;
	
	Vector3 org_scroll_pos;
	Vector3 scroll_pos;

	// Use this for initialization
	
	void Start () 
	{
		org_scroll_pos = _Scroll.localPosition;
		scroll_pos = org_scroll_pos;
		
		Reset();
		
		InvokeRepeating("SpawnCoin", 0, 0.1f);
		
		Invoke("ShowIDPage", 2);
	}
	
	void Reset()
	{
		// Parking every page at x=1000 is what lets the Show methods slide them in to zero. The
		// inputs are emptied so a new entry starts blank.
		_IDPage.localPosition = Vector3.right*1000;
		_CompletePage.localPosition = Vector3.right*1000;
		_ErrorPage.localPosition = Vector3.right*1000;
		_TestResultPage.localPosition = Vector3.right*1000;
		_IDInput.text = string.Empty;
		_CoinsInput.text = string.Empty;
	}
	
	List<Transform> text = new List<Transform>();
	string 			scroll_text = string.Empty;
	// Update is called once per frame
	void Update () 
	{
		scroll_pos.x -= 100f*Time.deltaTime;
		// The test uses the absolute x, so with a start x of 0 and width 800 at 100 units per
		// second, the strip loops about every 8 seconds.
		if (scroll_pos.x < -_Scroll.rect.width)
		{
			scroll_pos = org_scroll_pos;
		}
		_Scroll.localPosition = scroll_pos;
	}
	
	void SpawnCoin()
	{
		GameObject coin = Instantiate(_CoinPrefab) as GameObject;
		coin.transform.SetParent(_CoinsRoot, false);
		// The spot is uniform within the root's rect, centred on its origin. SetParent with false
		// keeps local values rather than world pose.
		Vector3 pos = new Vector3(Random.Range(-_CoinsRoot.rect.width*0.5f, _CoinsRoot.rect.width*0.5f), Random.Range(-_CoinsRoot.rect.height*0.5f, _CoinsRoot.rect.height*0.5f), 0f);
		coin.SetActive(true);
		coin.transform.localPosition = pos;
		coin.transform.localScale = Vector3.one*Random.Range(0.8f, 1.2f);
		Destroy(coin, 3.5f);
	}
	
	public void onIDConfimButton()
	{
		Go.to(_IDPage, 0.7f, new GoTweenConfig().localPosition (-Vector3.right*1000f).setEaseType(GoEaseType.BackIn));
		StartCoroutine(SendRefundData());
		
	}
	
	public void onIDTestButton()
	{
		Go.to(_IDPage, 0.7f, new GoTweenConfig().localPosition (-Vector3.right*1000f).setEaseType(GoEaseType.BackIn));
		StartCoroutine(TestRefundData());
	}
	
	public void onCompleteButton()
	{
		// Reset and ShowIDPage run in the completion handler, so the page jumps back to x=1000
		// only after it has finished leaving.
		Go.to(_CompletePage, 0.7f, new GoTweenConfig().localPosition (-Vector3.right*1000f).setEaseType(GoEaseType.BackIn)).setOnCompleteHandler((f) =>
		{
			Reset();
			
			ShowIDPage();
		});
	}
	
	public void onCloseTestResultButton()
	{
		Go.to(_TestResultPage, 0.7f, new GoTweenConfig().localPosition (-Vector3.right*1000f).setEaseType(GoEaseType.BackIn)).setOnCompleteHandler((f) =>
		{
			Reset();
			
			ShowIDPage();
		});
	}
	
	void ShowIDPage()
	{
		Go.to(_IDPage, 0.7f, new GoTweenConfig().localPosition (Vector3.zero).setEaseType(GoEaseType.BackOut));		
	}
	
	void ShowCompletePage()
	{
		Go.to(_CompletePage, 0.7f, new GoTweenConfig().localPosition (Vector3.zero).setEaseType(GoEaseType.BackOut));
	}
	
	void ShowErrorPage()
	{
		Go.to(_ErrorPage, 0.7f, new GoTweenConfig().localPosition (Vector3.zero).setEaseType(GoEaseType.BackOut));	
	}
	
	void ShowTestResultPage()
	{
		Go.to(_TestResultPage, 0.7f, new GoTweenConfig().localPosition (Vector3.zero).setEaseType(GoEaseType.BackOut));	
	}
	
	IEnumerator SendRefundData()
	{
		string server_url = "http://game-server.example/";
		string URL = server_url + "set_refund";
		
		Hashtable ht = new Hashtable ();
		ht.Add ("uid", _IDInput.text);
		ht.Add ("refund_data", _CoinsInput.text);

		string _Data = Prime31.Json.encode (ht);

		WWWForm form = new WWWForm ();
		form.AddField ("data", _Data);
		// The hash is taken over the exact JSON string sent, so both fields must come from the
		// same _Data.
		form.AddField ("hash", SHA1.Hash (_Data));
		
        WWW www = new WWW(URL, form);
        yield return www;
		
		// Only an error-free reply whose body is exactly "ok" counts as success. Any other text or
		// a network error shows the error page.
		if (string.IsNullOrEmpty(www.error) && www.text == "ok")
		{
			Invoke("ShowCompletePage", 0.1f);			
		}
		else
		{
			Invoke("ShowErrorPage", 0.1f);
		}		
	}
	
	IEnumerator TestRefundData()
	{
		string server_url = "http://game-server.example/";
		string URL = server_url + "test_refund";
		
		Hashtable ht = new Hashtable ();
		ht.Add ("uid", _IDInput.text);
		
		string _Data = Prime31.Json.encode (ht);

		WWWForm form = new WWWForm ();
		form.AddField ("data", _Data);
		form.AddField ("hash", SHA1.Hash (_Data));
        WWW www = new WWW(URL, form);
        yield return www;
		
		// Any error-free reply shows the result page. A body of exactly "TRUE" enables the TRUE
		// marker; any other body enables the FALSE one.
		if (string.IsNullOrEmpty(www.error))
		{
			if (www.text == "TRUE")
			{
				_TestTRUE.SetActive(true);
				_TestFALSE.SetActive(false);
			}
			else
			{
				_TestTRUE.SetActive(false);
				_TestFALSE.SetActive(true);
			}
			
			Invoke("ShowTestResultPage", 0.1f);			
		}
		else
		{
			Invoke("ShowErrorPage", 0.1f);
		}		
	}
	
}
