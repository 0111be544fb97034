/*
 * The unlocked level and hint count, turned to and from JSON with Unity's JsonUtility.
 */
using System;
using UnityEngine;

[Serializable]
public class SavedGame
{
	public int UnlockedLevel;
	public int Hints;

	public static string ToJson (SavedGame savedGame)
	{
		return JsonUtility.ToJson (savedGame);
	}

	public static SavedGame FromJson (string json)
	{
		return JsonUtility.FromJson<SavedGame> (json);
	}
}
