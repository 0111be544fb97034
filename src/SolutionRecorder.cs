using System.IO;
using UnityEngine;

/*
 * Records the moves played while GameManager.SaveSolutionSteps is on, and writes them as the level's solution.
 */
public class SolutionRecorder
{
	string _numberOfLevel;
	Solution _solution;

	public string numberOfLevel
	{
		set {
			_numberOfLevel = value;
			_solution = new Solution ();
		}
	}

	public void AddStep (Vector2 position, Vector2 direction)
	{
		_solution.steps.Add (new Step { position = position, direction = direction });
	}

	public void SaveInJson ()
	{
		File.WriteAllText (Path.Combine (Application.dataPath, "Resources/Solutions", _numberOfLevel + ".json"), JsonUtility.ToJson (_solution));
	}
}
