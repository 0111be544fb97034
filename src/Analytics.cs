using UnityEngine;

/*
 * No analytics service here: each event is written to the log.
 */
public class Analytics
{
	public void Init ()
	{
	}

	public void LogLevelFinish (int level)
	{
		Debug.Log ("analytics: level finished " + (level + 1));
	}

	public void SetCoreUserProperties (PlayerData playerData)
	{
		Debug.Log ("analytics: unlocked level " + (playerData.UnlockedLevel + 1) + ", hints " + playerData.Hints);
	}

	public void SetAppVersionProperty (string version)
	{
		Debug.Log ("analytics: app version " + version);
	}
}
