/*
 * Creates its own object with a Text that is shown only on the level screen, plus three coroutines
 * that set the tutorial line. firstLevelTutorial switches to Tutorial mode and keeps its text
 * until the current level is no longer 0. pressPieceTutorial goes back to Play mode, waits at
 * least one frame, and clears its text once no direction is being selected. secondLevelTutorial
 * sets its text and ends at once.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/*
 * The first two levels' tutorial, shown in a text of its own.
 */
public class TutorialManager : MonoBehaviour
{
	public enum Modes
	{
		Tutorial, Play
	}

	public bool mustPlayFromBeginnig = true;
	public Modes modes = Modes.Play;
	GameManager _gameManager;
	Text _text;

	public static TutorialManager Create (GameManager gameManager, PlayerData playerData)
	{
		var go = new GameObject ("Tutorial");
		var tutorialManager = go.AddComponent<TutorialManager> ();
		tutorialManager._gameManager = gameManager;
		tutorialManager._text = go.AddComponent<Text> ();
		return tutorialManager;
	}

	void Update ()
	{
		_text.enabled = _gameManager.screens == GameManager.Screens.level;
	}

	public IEnumerator firstLevelTutorial ()
	{
		modes = Modes.Tutorial;
		_text.text = "TAP THE BLOCK";
		while (_gameManager.playerData.CurrentLevel == 0)
			yield return null;
		_text.text = string.Empty;
	}

	public IEnumerator pressPieceTutorial ()
	{
		_text.text = "TAP WHERE IT GROWS";
		modes = Modes.Play;
		do {
			yield return null;
		} while (_gameManager.IsSelectingDirection ());
		_text.text = string.Empty;
	}

	public IEnumerator secondLevelTutorial ()
	{
		_text.text = "TAP A BLOCK FIRST";
		yield break;
	}
}
