/*
 * Level designer's tool: swaps two levels in the game's order.
 */
public class SwitchLevelPosition
{
	GameManager _gameManager;
	int _level1, _level2;

	public SwitchLevelPosition (GameManager gameManager)
	{
		_gameManager = gameManager;
	}

	public void GetLevel1Pos (int level)
	{
		_level1 = level;
	}

	public void GetLevel2Pos (int level)
	{
		_level2 = level;
	}

	/// <summary>
	/// Swaps, in place in the loader's list, the two names chosen through GetLevel1Pos and
	/// GetLevel2Pos, then loads the given level; if both are still 0, nothing moves.
	/// </summary>
	public void ReplaceLevel (int level)
	{
		var levelNames = _gameManager.levelPackLoader.levelNames;
		var levelName = levelNames [_level1];
		levelNames [_level1] = levelNames [_level2];
		levelNames [_level2] = levelName;
		_gameManager.uiButtons.LoadLevel (level);
	}

	public void ResetValues ()
	{
		// Sets both positions back to 0, the first level.
		_level1 = _level2 = 0;
	}
}
