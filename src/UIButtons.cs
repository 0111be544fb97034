/*
 * Carries out what the menu, pack, level and store buttons do on the shared GameManager. Screen
 * changes are coroutines: each starts the fade, waits, then toggles objects and sets
 * GameManager.screens to match. This class is not a MonoBehaviour, so the coroutines it starts run
 * on the one passed to the constructor.
 */
using System.Collections;
using UnityEngine;

/*
 * What the buttons of the menu, the packs, the level and the store do.
 */
public class UIButtons
{
	const float TIME_OF_FADE = 0.5f;
	GameManager _gameManager;
	MonoBehaviour _mono;
	HintManager _hintManager = new HintManager ();

	public UIButtons (GameManager gameManager, MonoBehaviour mono)
	{
		_gameManager = gameManager;
		_mono = mono;
	}

	// Screens are switched at the fade's peak, TIME_OF_FADE / 2 later.
	public void FadeAnimation ()
	{
		_gameManager.fadeBetweenModes.PlayFade (_gameManager.colorManager.SecundaryColor (), TIME_OF_FADE);
	}

	public IEnumerator PlayUnlockedLevel ()
	{
		FadeAnimation ();
		yield return new WaitForSeconds (TIME_OF_FADE / 2);
		// Playing always resumes at the highest unlocked level, not the last one viewed.
		_gameManager.playerData.CurrentLevel = _gameManager.playerData.UnlockedLevel;
		_gameManager.objectFromMenu.SetActive (false);
		_gameManager.konamiManager.OnOffKonamiObjects ();
		_gameManager.screens = GameManager.Screens.level;
		// Yielding on the started coroutine makes this coroutine end only when the transition has
		// finished.
		yield return _mono.StartCoroutine (_gameManager.menuToLevelTransition.BeginTransition (_mono, _gameManager.playerData.CurrentLevel));
	}

	public IEnumerator GoToPackSelection ()
	{
		FadeAnimation ();
		yield return new WaitForSeconds (TIME_OF_FADE / 2);
		_gameManager.packs.gameObject.SetActive (true);
		_gameManager.packs.InitPacks ();
	}

	public IEnumerator PackBack ()
	{
		FadeAnimation ();
		yield return new WaitForSeconds (TIME_OF_FADE / 2);
		var packs = _gameManager.packs;
		// If niveis is true, a level list is showing and back returns to the pack list. Otherwise
		// back leaves pack selection for the menu.
		if (packs.niveis) {
			packs.InitPacks ();
			_gameManager.screens = GameManager.Screens.packSelection;
		} else {
			packs.gameObject.SetActive (false);
			_gameManager.screens = GameManager.Screens.menu;
		}
	}

	public IEnumerator GoToMenu ()
	{
		FadeAnimation ();
		yield return new WaitForSeconds (TIME_OF_FADE / 2);
		_gameManager.CleanLevel ();
		_gameManager.RemovePreviews ();
		_gameManager.backgroundElementManager.CleanBackgroundPieces ();
		_gameManager.loadLevelFromJson.loadedLevelName = string.Empty;
		foreach (var go in _gameManager.objectsFromLevel)
			go.SetActive (false);
		_gameManager.objectFromMenu.SetActive (true);
		_gameManager.konamiManager.OnOffKonamiObjects ();
		_gameManager.screens = GameManager.Screens.menu;
		_gameManager.inputHandler.SetInputEnabled (true);
		_gameManager.UpdateFillAndText ();
	}

	public void BackLevel ()
	{
		// The arrows keep CurrentLevel within 0 .. UnlockedLevel. At either end a press does
		// nothing.
		if (_gameManager.playerData.CurrentLevel > 0)
			LoadLevel (_gameManager.playerData.CurrentLevel - 1);
	}

	public void NextLevel ()
	{
		if (_gameManager.playerData.CurrentLevel < _gameManager.playerData.UnlockedLevel)
			LoadLevel (_gameManager.playerData.CurrentLevel + 1);
	}

	public void LoadLevel (int level)
	{
		_gameManager.playerData.CurrentLevel = level;
		// levelNames maps the progress index to a file name, so reordering the list changes which
		// file an index loads.
		var levelName = _gameManager.levelPackLoader.levelNames [level];
		// The solution is read first so that a hint on the new level uses that level's steps.
		_gameManager.solutionLoader.ReadSolution (levelName);
		_mono.StartCoroutine (_gameManager.loadLevelFromJson.LoadFromJson (levelName, _mono));
		_gameManager.VerifyArrows ();
	}

	public IEnumerator RestartLevel ()
	{
		var levelName = _gameManager.levelPackLoader.levelNames [_gameManager.playerData.CurrentLevel];
		yield return _mono.StartCoroutine (_gameManager.loadLevelFromJson.LoadFromJson (levelName, _mono));
	}

	public void ClickUndo ()
	{
		_gameManager.undo.Undo ();
	}

	// The first steps of the level's solution that the hints bought for it reveal, for boxes that have not grown yet.
	public IEnumerator ShowHint ()
	{
		var playerData = _gameManager.playerData;
		// With no hints left, the store opens and no hint is spent.
		if (playerData.Hints <= 0) {
			_gameManager.OpenPanelBuy ();
			yield break;
		}
		playerData.Hints--;
		_gameManager.UpdateHintText ();
		var steps = _gameManager.solutionLoader.steps;
		// The loop is bounded by both this count and steps.Count. A step whose box has already
		// extended is skipped without the 0.3 s pause.
		var revealed = _hintManager.GetHintPersistance (playerData.CurrentLevel);
		for (int i = 0; i < revealed && i < steps.Count; i++) {
			var box = _gameManager.board [(int)steps [i].position.x, (int)steps [i].position.y].GetComponent<Box> ();
			if (!box.DidExtension) {
				box.Extend (steps [i].direction);
				yield return new WaitForSeconds (0.3f);
			}
		}
	}

	public void OpenPanelBuy ()
	{
		_gameManager.panelBuy.SetActive (true);
		_gameManager.backgroundPanelBuy.SetActive (true);
		_gameManager.UpdateHintText ();
	}

	public IEnumerator ClosePanelBuy ()
	{
		_gameManager.panelBuy.SetActive (false);
		_gameManager.backgroundPanelBuy.SetActive (false);
		yield break;
	}

	public void ManageSound ()
	{
		var soundOn = !_gameManager.soundManager.IsSoundOn ();
		// IsSoundOn is read before the write, so the stored 1 or 0 is its opposite, and the sprite
		// follows the new state.
		PlayerPrefs.SetInt (SoundManager.SOUND_KEY, soundOn ? 1 : 0);
		_gameManager.toggleSound.sprite = soundOn ? _gameManager.soundOn : _gameManager.soundOff;
	}
}
