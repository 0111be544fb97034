using System.IO;
using UnityEngine;

/*
 * Level designer's tool: writes the edited board to the level's file.
 */
public class SaveLevelChanges
{
	public void SaveLevel (GameObject[,] board, LevelEditor levelEditor, string levelName)
	{
		File.WriteAllText (Path.Combine (Application.dataPath, "Resources", levelName + ".json"), JsonUtility.ToJson (levelEditor.ConvertBoardToPuzzle ()));
	}
}
