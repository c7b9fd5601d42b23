/*
 * Shows the outcome of a community send: while enabled, it listens to GameMenu's success and error
 * events and toggles the OK text, failure text and go-to button so that exactly one of the two
 * texts is visible.
 */
using UnityEngine;

public class ComunitySendSuccessPage : MonoBehaviour {

	public GameObject OkText;

	public GameObject FailedText;

	public GameObject GoToButton;

	void Awake () {
	
	}

	void OnEnable(){
		GameMenu.onComunitySendSuccess += OnComunitySendSuccessEvent;
		GameMenu.onComunitySendError += OnComunitySendErrorEvent;
	}

	void OnDisable(){
		GameMenu.onComunitySendSuccess -= OnComunitySendSuccessEvent;
		GameMenu.onComunitySendError -= OnComunitySendErrorEvent;

	}

	void Start () {
	
	}

	void OnComunitySendSuccessEvent () {
		GoToButton.SetActive(true);
		OkText.SetActive(true);
		FailedText.SetActive(false);
	}

	
	void OnComunitySendErrorEvent () {
		GoToButton.SetActive(false);
		OkText.SetActive(false);
		FailedText.SetActive(true);
	}
	
	void Update () {
	
	}
}
