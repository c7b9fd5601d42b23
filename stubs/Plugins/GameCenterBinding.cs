// Stand-in for the Prime31 Game Center plugin: logs the call.
using UnityEngine;

public static class GameCenterBinding
{
	public static void resetAchievements()
	{
		Debug.Log("GameCenterBinding resetAchievements");
	}
}
