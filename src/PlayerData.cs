/*
 * Reads and writes the current level, unlocked level and hint count through PlayerPrefs on every
 * access, so nothing is cached. With nothing stored, hints start at 3 and both levels at 0.
 * MaxLevel is the loader's level count, so the last level index is MaxLevel - 1.
 * UpdateFromSavedGame overwrites both stored values and reports whether either one differed.
 */
using UnityEngine;

/*
 * The player's progress, kept in PlayerPrefs.
 */
public class PlayerData
{
	const int STARTING_HINTS = 3;
	LevelPackLoader _levelPackLoader;

	public PlayerData (LevelPackLoader levelPackLoader, RemoteConfig remoteConfig)
	{
		_levelPackLoader = levelPackLoader;
	}

	public int CurrentLevel
	{
		get { return PlayerPrefs.GetInt ("CurrentLevel"); }
		set { PlayerPrefs.SetInt ("CurrentLevel", value); }
	}

	public int UnlockedLevel
	{
		get { return PlayerPrefs.GetInt ("UnlockedLevel"); }
		set { PlayerPrefs.SetInt ("UnlockedLevel", value); }
	}

	public int Hints
	{
		get { return PlayerPrefs.GetInt ("Hints", STARTING_HINTS); }
		set { PlayerPrefs.SetInt ("Hints", value); }
	}

	public int MaxLevel
	{
		get { return _levelPackLoader.CountLevels (); }
	}

	public bool IsLastLevel ()
	{
		return CurrentLevel == MaxLevel - 1;
	}

	public bool UpdateFromSavedGame (SavedGame savedGame)
	{
		var changed = savedGame.UnlockedLevel != UnlockedLevel || savedGame.Hints != Hints;
		UnlockedLevel = savedGame.UnlockedLevel;
		Hints = savedGame.Hints;
		return changed;
	}
}
