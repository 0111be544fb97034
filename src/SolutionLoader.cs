/*
 * Loads a level's steps from Resources/Solutions by level name; a missing file gives an empty list
 * rather than null.
 */
using System.Collections.Generic;
using UnityEngine;

public class SolutionLoader
{
	public List<Step> steps = new List<Step> ();

	public SolutionLoader (GameManager gameManager)
	{
	}

	public void ReadSolution (string levelName)
	{
		var solution = Resources.Load<TextAsset> ("Solutions/" + levelName);
		steps = solution == null ? new List<Step> () : JsonUtility.FromJson<Solution> (solution.text).steps;
	}
}
