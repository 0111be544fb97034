/*
 * Plays the game end to end by feeding command lines to Host.Run and writing its text to the
 * console. The tests then assert on that captured text, on the game objects and on what was saved.
 * The constructor redirects Console output, deletes persistentDataPath and clears Store.paid
 * before building, so saved games and payments from one test do not reach the next. Parallel runs
 * are turned off assembly-wide because this static state and GameManager.instance are shared.
 */
using System;
using System.IO;
using Billing;
using PlayGames;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

// Each test starts the game from a fresh scene and fresh PlayerPrefs, then plays it through the example's commands.
public class GameTests
{
	readonly StringWriter _output = new StringWriter ();
	/// <summary>
	/// Read on every access rather than cached, so a test sees whatever instance the latest
	/// Host.Build left.
	/// </summary>
	GameManager Gm { get { return GameManager.instance; } }

	public GameTests ()
	{
		Console.SetOut (_output);
		// PlayGamesPlatform.Save writes its files under this path, so deleting it recursively
		// starts each test with no saved game. Directory.Delete throws if the directory does not
		// exist.
		Directory.Delete (Application.persistentDataPath, true);
		// Store.Buy hands this flag to its callback, so purchases stay unpaid until a test sets
		// it.
		Store.paid = false;
		Host.Build ();
	}

	// Starts the game again with this progress.
	void Restart (int unlockedLevel, int hints = 3)
	{
		// Progress is set in PlayerPrefs before the rebuild reads it. The values are zero-based
		// indices, so Restart (1) plays level 2 and shows "unlocked 2".
		PlayerPrefs.SetInt ("UnlockedLevel", unlockedLevel);
		PlayerPrefs.SetInt ("Hints", hints);
		Host.Build ();
	}

	string Play (string commands)
	{
		// Clearing first makes the result hold only this call's output. The constructor's output
		// stays in the writer until the first Play.
		_output.GetStringBuilder ().Clear ();
		foreach (var line in commands.Split ('\n'))
			Console.Write (Host.Run (line));
		return _output.ToString ();
	}

	[Fact]
	public void StartShowsTheMenu ()
	{
		// The status line shows the one-based current level, the unlocked count out of 100 and the
		// hints, followed by the menu texts.
		Assert.Equal ("screen menu, level 1, unlocked 1 of 100, hints 3\nnumberOfLevelMenu: 1\nhintText: HINT(3)\n", Play ("show"));
	}

	[Fact]
	public void PlayShowsTheFirstLevel ()
	{
		Assert.Contains ("screen level, level 1, unlocked 1 of 100, hints 3\n...\n2.G\n...\n", Play ("press PlayUnlockedLevelButton\nwait 3\nshow"));
	}

	[Fact]
	public void TappingABoxPreviewsItsGrowthAndASecondTapTakesItBack ()
	{
		Play ("press PlayUnlockedLevelButton\nwait 3");
		// Rows print top first, with x across and y up, so 0 1 is the 2 in the middle row. The
		// first tap surrounds it with o marks, and a second tap on it clears them.
		Assert.Contains ("o..\n2oG\no..\n", Play ("tap 0 1\nshow"));
		Assert.True (Gm.board [2, 1].GetComponent<Animator> ().enabled);
		Assert.Contains ("...\n2.G\n...\n", Play ("tap 0 1\nshow"));
	}

	[Fact]
	public void CoveringEveryGoalLoadsTheNextLevelAndKeepsTheProgress ()
	{
		var output = Play ("press PlayUnlockedLevelButton\nwait 3\ntap 0 1\ntap 2 1\nshow\nwait 4\nshow");
		// The box at 0 1 has grown right through 1 1 onto the goal at 2 1.
		Assert.Contains ("2#*\n", output);
		Assert.Contains ("sound: UITouch\n", output);
		Assert.Contains ("sound: ExtendedBox\n", output);
		Assert.Contains ("screen level, level 2, unlocked 2 of 100", output);
		// Rebuilding without resetting PlayerPrefs shows that the progress was stored: the menu
		// resumes at level 2.
		Host.Build ();
		Assert.StartsWith ("screen menu, level 2, unlocked 2 of 100", Play ("show"));
	}

	[Fact]
	public void AMoveThatLeavesAGoalUncoveredDoesNotFinishAndTheLastPlaysTheRestartAnimation ()
	{
		Restart (1);
		// On level 2's board ".1.\n...\n.1G", tapping 1 2 selects the top box and tapping 0 2
		// extends it left, giving "#1.". The restart animation is still idle at that point.
		Play ("press PlayUnlockedLevelButton\nwait 3\ntap 1 2\ntap 0 2");
		Assert.Equal ("idle", Gm.restart.state);
		// The bottom box extended left leaves G uncovered, so the level is not finished and the
		// restart animation runs.
		Assert.Contains ("#1.\n...\n#1G\n", Play ("tap 1 0\ntap 0 0\nwait 2\nshow"));
		Assert.Equal ("Restart", Gm.restart.state);
		Assert.False (Gm.finishLevel);
	}

	[Fact]
	public void TheTutorialGuidesTheFirstTwoLevels ()
	{
		Assert.Contains ("Tutorial: TAP THE BLOCK", Play ("press PlayUnlockedLevelButton\nwait 3\nshow"));
		Assert.Contains ("Tutorial: TAP WHERE IT GROWS", Play ("tap 0 1\nshow"));
		Restart (1);
		// Tapping the empty cell 2 2 before any box brings up level 2's prompt.
		Assert.Contains ("Tutorial: TAP A BLOCK FIRST", Play ("press PlayUnlockedLevelButton\nwait 3\ntap 2 2\nshow"));
	}

	[Fact]
	public void ABoxPassesOverBoxesAndBlocksAndStopsAtTheEdge ()
	{
		Restart (81);
		Play ("press PlayUnlockedLevelButton\nwait 3\ntap 5 1\ntap 5 6");
		Assert.Contains (".....#.\n...1.#.\n.....*.\n.....#.\n.....#.\n.....2.\n.....5.\n", Play ("tap 5 0\ntap 5 6\nshow"));
		Assert.True (Gm.finishLevel);
	}

	[Fact]
	public void TheArrowsGoBackAndNextUpToTheUnlockedLevel ()
	{
		Restart (2);
		// Starting at index 2, back gives 1 with the next arrow showing. Two presses of next stop
		// at 2, which equals UnlockedLevel, and hide it. Two presses of back stop at 0 and hide
		// back.
		Play ("press PlayUnlockedLevelButton\nwait 3\npress ButtonBackLevel\nwait 1");
		Assert.Equal (1, Gm.playerData.CurrentLevel);
		Assert.True (Gm.nextArrow.activeSelf);
		Play ("press ButtonNextLevel\nwait 1\npress ButtonNextLevel\nwait 1");
		Assert.Equal (2, Gm.playerData.CurrentLevel);
		Assert.False (Gm.nextArrow.activeSelf);
		Play ("press ButtonBackLevel\npress ButtonBackLevel\nwait 1");
		Assert.Equal (0, Gm.playerData.CurrentLevel);
		Assert.False (Gm.backArrow.activeSelf);
	}

	[Fact]
	public void RestartGivesTheLevelBack ()
	{
		Restart (1);
		Play ("press PlayUnlockedLevelButton\nwait 3\ntap 1 2\ntap 0 2");
		Assert.Contains (".1.\n...\n.1G\n", Play ("press ButtonRestartLevel\nwait 1\nshow"));
	}

	[Fact]
	public void UndoTakesBackTheLastMoveOnly ()
	{
		Restart (1);
		Play ("press PlayUnlockedLevelButton\nwait 3\ntap 1 2\ntap 0 2\ntap 1 0\ntap 0 0");
		// Undo pops only the second extension, so the bottom row returns to ".1G". A different
		// second move then finishes level 2.
		Assert.Contains ("#1.\n...\n.1G\n", Play ("press ButtonDoUndo\nshow"));
		Assert.Contains ("screen level, level 3", Play ("tap 1 0\ntap 2 0\nwait 4\nshow"));
	}

	[Fact]
	public void HomeClearsTheLevelAndShowsTheMenu ()
	{
		var output = Play ("press PlayUnlockedLevelButton\nwait 3\ntap 0 1\ntap 2 1\nwait 4\npress ButtonHome\nwait 1\nshow");
		Assert.EndsWith ("screen menu, level 2, unlocked 2 of 100, hints 3\nnumberOfLevelMenu: 2\nhintText: HINT(3)\n", output);
		// FindGameObjectsWithTag returns only active objects, so after Home no touchable piece is
		// left and the three Konami objects are active again.
		Assert.Empty (GameObject.FindGameObjectsWithTag ("touchable"));
		Assert.Equal (3, GameObject.FindGameObjectsWithTag ("Konami").Length);
	}

	[Fact]
	public void PacksAndLevelsOpenTheUnlockedOnes ()
	{
		Restart (1);
		var packs = Play ("press LevelSelection\nwait 1\nshow");
		// With index 1 unlocked, two levels are open: pack 1 shows 2/20 and pack 2 shows 0/20.
		Assert.Contains ("PackButton: PACK 1\nPackButton: 2/20\n", packs);
		Assert.Contains ("PackButton: PACK 2\nPackButton: 0/20\n", packs);
		Assert.Equal (20, Play ("pack 1\nwait 1\npack 0\nwait 1\nshow").Split ("LevelButton:").Length - 1);
		// Level 3 is past the unlocked index 1, so the screen stays on level selection, while
		// level 2 opens.
		Assert.Contains ("screen levelSelection", Play ("level 3\nwait 1\nshow"));
		Assert.True (Gm.packs.niveis);
		Assert.Contains ("screen level, level 2, unlocked 2 of 100", Play ("level 2\nwait 3\nshow"));
		Play ("press ButtonHome\nwait 1");
		Assert.Equal (3, GameObject.FindGameObjectsWithTag ("Konami").Length);
		Host.Build ();
		// After a rebuild, PackBack from a level list returns to the pack buttons, and a second
		// PackBack returns to the menu, following the niveis branch.
		Play ("press LevelSelection\nwait 1\npack 0\nwait 1\npress PackBack\nwait 1");
		Assert.Contains ("PackButton: PACK 1", Play ("show"));
		Assert.Contains ("screen menu", Play ("press PackBack\nwait 1\nshow"));
	}

	[Fact]
	public void TheKonamiCodeUnlocksLevel98 ()
	{
		var code = "tap -3 0\ntap -3 4\ntap -3 2\ntap -3 0\ntap -3 2\ntap -3 2\ntap -3 4\ntap -3 4\ntap -3 0\nshow";
		// The same nine taps at x = -3 leave level 1 when led by "tap -3 4", but set level 98 when
		// led by "tap 5 5".
		Assert.Contains ("numberOfLevelMenu: 1\n", Play ("tap -3 4\n" + code));
		Assert.Contains ("numberOfLevelMenu: 98\n", Play ("tap 5 5\n" + code));
	}

	[Fact]
	public void SolvingTheLastLevelRunsTheEndAnimationThenTheMenu ()
	{
		Restart (99);
		// Index 99 is the last level. Two seconds after solving it, the winning object shows and
		// no Blocks remain; 1.5 s later the menu is back and CurrentLevel stays 99.
		Play ("press PlayUnlockedLevelButton\nwait 3\ntap 2 0\ntap 2 6\ntap 3 2\ntap 0 2\nwait 2");
		Assert.True (Gm.winning.activeSelf);
		Assert.Empty (GameObject.FindGameObjectsWithTag ("Blocks"));
		Play ("wait 1.5");
		Assert.False (Gm.winning.activeSelf);
		Assert.True (Gm.objectFromMenu.activeSelf);
		Assert.Equal (99, Gm.playerData.CurrentLevel);
	}

	[Fact]
	public void TheSoundButtonTurnsTheSoundsOffAndOn ()
	{
		// With sound off, LevelSelection plays no UITouch. After a rebuild it is still silent,
		// because the setting lives in PlayerPrefs.
		Assert.DoesNotContain ("sound:", Play ("press ManageSound\npress LevelSelection"));
		Assert.Equal ("soundOff", Gm.toggleSound.sprite.name);
		Host.Build ();
		Assert.DoesNotContain ("sound:", Play ("press LevelSelection"));
		Assert.Contains ("sound: UITouch", Play ("press ManageSound\npress LevelSelection"));
		Assert.Equal ("soundOn", Gm.toggleSound.sprite.name);
	}

	[Fact]
	public void EscapeQuitsOnTheMenuOnly ()
	{
		// Escape on a level leaves Engine.quit false. Back on the menu it becomes true.
		Play ("press PlayUnlockedLevelButton\nwait 3\nkey Escape");
		Assert.False (Engine.quit);
		Play ("press ButtonHome\nwait 1\nkey Escape");
		Assert.True (Engine.quit);
	}

	[Fact]
	public void HintsPlayTheSolutionsFirstStepsUntilTheLevelIsSolved ()
	{
		Restart (59);
		// On level 60, one hint spends one of the three hints and leaves the level unsolved; a
		// second hint solves it.
		Assert.Contains ("hintText: HINT(2)", Play ("press PlayUnlockedLevelButton\nwait 3\npress LoadStepSolution\nwait 1\nshow"));
		Assert.False (Gm.finishLevel);
		Play ("press LoadStepSolution\nwait 1");
		Assert.True (Gm.finishLevel);
	}

	[Fact]
	public void NoHintsLeftOpensTheStore ()
	{
		// Zero hints makes ShowHint open the store instead.
		Restart (0, 0);
		Play ("press PlayUnlockedLevelButton\nwait 3\npress LoadStepSolution");
		Assert.True (Gm.panelBuy.activeSelf);
	}

	[Fact]
	public void TheStoreShowsTheHintsAndClosesBackToItsScreen ()
	{
		var store = Play ("press OpenPanelBuy\nshow");
		Assert.Contains ("screen store", store);
		// The pack amounts are RemoteConfig's 5, 15 and 40, and the ad amount comes from
		// GetNumberOfHintsAd.
		Assert.Contains ("numberOfHintsOnStore: 3 HINTS.\nnHintsPack1: 5 HINTS\nnHintsPack2: 15 HINTS\nnHintsPack3: 40 HINTS\nnHintsAd: 2 HINTS\n", store);
		Assert.DoesNotContain ("HINTS", Play ("press ClosePanelBuy\nshow"));
		Assert.Equal (GameManager.Screens.menu, Gm.screens);
	}

	[Fact]
	public void BuyingAddsTheHintsOnlyWhenPaid ()
	{
		// An unpaid purchase keeps 3 hints. When paid, "pack2"[4] - '1' gives index 1, which adds
		// 15, and the resulting 18 survives the rebuild.
		Assert.Contains ("hints 3", Play ("press BuyPack1\nshow"));
		Store.paid = true;
		Assert.Contains ("HintAlert: +15 HINTS", Play ("press BuyPack2\nshow"));
		Host.Build ();
		Assert.Contains ("hintText: HINT(18)", Play ("show"));
	}

	[Fact]
	public void ARewardedAdAddsHints ()
	{
		// Advertisement.Show calls back with true, so 2 hints are added: 3 + 2 = 5, kept after the
		// rebuild.
		Assert.Contains ("HintAlert: +2 HINTS", Play ("press WatchAdHint\nshow"));
		Host.Build ();
		Assert.Contains ("hintText: HINT(5)", Play ("show"));
	}

	[Fact]
	public void AnInterstitialIsShownEveryFewFinishedLevels ()
	{
		Restart (2);
		// Three finishes in a row always include one count divisible by LEVELS_BETWEEN_ADS, so the
		// video appears whatever the counter started at. Indices 2, 3 and 4 are solved, leaving 5
		// unlocked.
		Assert.Contains ("ad: video", Play ("press PlayUnlockedLevelButton\nwait 3\ntap 0 0\ntap 2 0\nwait 4\ntap 1 0\ntap 1 2\nwait 4\ntap 2 0\ntap 0 0\nwait 4"));
		Assert.Equal (5, Gm.playerData.UnlockedLevel);
	}

	[Fact]
	public void ARecordedSolutionIsPlayedByTheHints ()
	{
		var file = Path.Combine (Application.dataPath, "Resources/Solutions/2.json");
		var shipped = File.ReadAllText (file);
		// Recording and editing write into the project's Resources, so finally puts the file's
		// earlier text back for later tests.
		try {
			Restart (1);
			// With recording on, the four taps on level 2 are stored as steps and written to
			// 2.json after finishing. Going back, a hint replays the first of them.
			Play ("press PlayUnlockedLevelButton\nwait 3\npress EnableOrDisableSaveSolution\ntap 1 2\ntap 0 2\ntap 1 0\ntap 2 0\npress SaveSolution\nwait 4");
			Assert.Equal (Color.green, Gm.saveSolutionsBtn.color);
			Assert.Contains ("#1.\n...\n.1G\n", Play ("press ButtonBackLevel\nwait 1\npress LoadStepSolution\nwait 1\nshow"));
		} finally {
			File.WriteAllText (file, shipped);
		}
	}

	[Fact]
	public void TheLevelEditorAddsAndRemovesBoxesAndGoalsThenSavesTheLevel ()
	{
		var file = Path.Combine (Application.dataPath, "Resources/1.json");
		var shipped = File.ReadAllText (file);
		try {
			Play ("press PlayUnlockedLevelButton\nwait 3\npress ActivateLevelEditor");
			Assert.False (Gm.inputHandler.inputEnabled);
			var edited = ".1.\n2G.\n1..\n";
			var screen = Play ("tap 1 2\ntap 1 2\ntap 1 2 LeftAlt\ntap 2 2\ntap 2 2 LeftAlt\ntap 1 1 A\ntap 2 1 LeftAlt\ntap 2.6 1\ntap 0 0\nshow");
			Assert.Contains (edited, screen);
			Assert.DoesNotContain ("Exception", screen);
			// Turning the editor off turns input back on, and SaveLevelChanges writes 1.json from
			// ConvertBoardToPuzzle. The edited level then loads and can still be solved.
			Play ("press ActivateLevelEditor\npress SaveLevelChanges\nwait 1");
			Assert.True (Gm.inputHandler.inputEnabled);
			Assert.Contains (edited, Play ("show"));
			Assert.Contains ("screen level, level 2", Play ("tap 0 1\ntap 2 1\nwait 4\nshow"));
		} finally {
			File.WriteAllText (file, shipped);
		}
	}

	[Fact]
	public void TwoLevelsSwitchPlaces ()
	{
		Restart (2);
		Play ("press PlayUnlockedLevelButton\nwait 3\npress ButtonBackLevel\nwait 1\npress SaveLevel1Position\npress ButtonNextLevel\nwait 1\npress SaveLevel2Position");
		// After swapping indices 1 and 2, index 2 shows the former level-2 board and index 1 the
		// former level-3 board. A later swap on a new play leaves levelNames[1] as "3".
		Assert.Contains ("level 3, unlocked 3 of 100, hints 3\n.1.\n...\n.1G\n", Play ("press ReplaceLevelPosition\nwait 1\nshow"));
		Assert.Contains ("level 2, unlocked 3 of 100, hints 3\n...\n...\n2.G\n", Play ("press ButtonBackLevel\nwait 1\nshow"));
		Play ("press ButtonHome\nwait 1\npress PlayUnlockedLevelButton\nwait 3\npress ReplaceLevelPosition\nwait 1");
		Assert.Equal ("3", Gm.levelPackLoader.levelNames [1]);
	}

	[Fact]
	public void SigningInRestoresASavedGameWithMoreProgress ()
	{
		// Signed in, one hint and a finish save unlocked 1 and hints 2. After DeleteAll, sign-in
		// restores them. With local progress at 5 the restore is refused.
		Play ("press LoginPlayServices\npress PlayUnlockedLevelButton\nwait 3\npress LoadStepSolution\nwait 4");
		PlayerPrefs.DeleteAll ();
		Host.Build ();
		Assert.Contains ("unlocked 2 of 100, hints 2\nnumberOfLevelMenu: 2\nhintText: HINT(2)\n", Play ("press LoginPlayServices\nshow"));
		Restart (5);
		Assert.Contains ("Could not restore", Play ("press LoginPlayServices"));
		Assert.Equal (5, Gm.playerData.UnlockedLevel);
	}

	[Fact]
	public void EachFinishedLevelIsSavedOnceSignedInAndLogged ()
	{
		// This is the constructor's output, which is still present because Play has not yet
		// cleared the writer.
		Assert.Contains ("analytics: app version 1.0\n", _output.ToString ());
		var output = Play ("press PlayUnlockedLevelButton\nwait 3\ntap 0 1\ntap 2 1\nwait 4");
		// Before sign-in, finishing saves no "progress" game. After it, the next finish saves
		// UnlockedLevel 2, the zero-based index after two finishes.
		Assert.Null (PlayGamesPlatform.Load ("progress"));
		Assert.Contains ("analytics: level finished 1\n", output);
		Assert.Contains ("analytics: unlocked level 2, hints 3\n", output);
		Play ("press LoginPlayServices\ntap 1 0\ntap 2 0\nwait 4");
		Assert.Equal ("{\"UnlockedLevel\":2,\"Hints\":3}", PlayGamesPlatform.Load ("progress"));
	}
}
