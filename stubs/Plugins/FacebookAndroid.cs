// Stand-in for the Prime31 Facebook plugin: a sign-in stand-in that signs in a local user (environment variable FB_USER).
using System;
using System.Collections.Generic;
using UnityEngine;

public static class FacebookAndroid
{
	// Only a test's own call may set this; then login fails.
	public static bool TestLoginFails;
	static bool signedIn;

	public static void init(string appId)
	{
		Debug.Log("FacebookAndroid init " + appId);
	}

	public static bool isSessionValid()
	{
		return signedIn;
	}

	public static void showLoginDialog()
	{
		signedIn = !TestLoginFails;
		Debug.Log("FacebookAndroid login " + (signedIn ? userName() : "failed"));
		FacebookManager.login(signedIn);
	}

	public static void logout()
	{
		signedIn = false;
		Debug.Log("FacebookAndroid logout");
	}

	public static void showDialog(string dialogType, Dictionary<string, string> parameters)
	{
		// Shows no dialog and always reports it as completed.
		List<string> pairs = new List<string>();
		foreach (KeyValuePair<string, string> p in parameters)
			pairs.Add(p.Key + "=" + p.Value);
		Debug.Log("FacebookAndroid " + dialogType + " dialog: " + string.Join(", ", pairs));
		FacebookManager.dialogDone(dialogType);
	}

	public static void graphRequest(string graphPath, string httpMethod, Dictionary<string, object> parameters)
	{
		// Ignores httpMethod and parameters and answers only the path "me", with an id and name,
		// while signed in; every other request fails, whereas the Prime31 plugin sends it to the
		// Graph API.
		Dictionary<string, object> me = null;
		if (signedIn && graphPath == "me")
			me = new Dictionary<string, object> { { "id", userId() }, { "name", userName() } };
		FacebookManager.graphDone(me, graphPath);
	}

	static string userName()
	{
		string name = Environment.GetEnvironmentVariable("FB_USER");
		return string.IsNullOrEmpty(name) ? "Local Player" : name;
	}

	static string userId()
	{
		uint h = 2166136261;
		foreach (char c in userName())
			h = (h ^ c) * 16777619;
		return "1000" + h;
	}
}

public static class FacebookManager
{
	public static event Action loginSucceededEvent;
	public static event Action<string> loginFailedEvent;
	public static event Action<object> graphRequestCompletedEvent;
	public static event Action<string> graphRequestFailedEvent;
	public static event Action<string> dialogCompletedWithUrlEvent;
	public static event Action<string> dialogFailedEvent;

	internal static void login(bool ok)
	{
		PluginCallbacks.Post(() => { if (ok) loginSucceededEvent?.Invoke(); else loginFailedEvent?.Invoke("Login failed"); });
	}

	internal static void graphDone(object result, string graphPath)
	{
		PluginCallbacks.Post(() => { if (result != null) graphRequestCompletedEvent?.Invoke(result); else graphRequestFailedEvent?.Invoke("Graph request failed: " + graphPath); });
	}

	internal static void dialogDone(string dialogType)
	{
		PluginCallbacks.Post(() => dialogCompletedWithUrlEvent?.Invoke("fbconnect://success?" + dialogType));
	}
}
