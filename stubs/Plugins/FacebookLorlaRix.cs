// Stand-in for the studio's Facebook sign-in plugin: a plain sign-in stand-in.
using UnityEngine;

public static class FacebookLorlaRix
{
	public static bool isAllowed()
	{
		return true;
	}

	public static void init()
	{
		Debug.Log("FacebookLorlaRix init");
	}
}
