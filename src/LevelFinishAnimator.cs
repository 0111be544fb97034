/*
 * Plays the end of a regular level and loads the next one. AnimEndLevel resets the background
 * elements and retags goals and touchable blocks to "Blocks", then opens a short window in which a
 * tap skips the remaining wait. Either path reaches RemoveExpandedBlocksAndStartNextLevel. It
 * plays each block's exit animation in turn, clears the background and calls LoadNextLevel, which
 * advances the player's progress and loads the next level's JSON.
 */
using System.Collections;
using UnityEngine;

/*
 * Responsible for the behavior and style of the level end animation
 */
public class LevelFinishAnimator : MonoBehaviour, ILevelFinishAnimator
{
    private const float BACKGROUND_DISAPPEAR_TIME_SECS = 0.3f;
    private const float BLOCKS_DISAPPEAR_TIME_SECS = 0.66f;
    private const float WAIT_TIME_AFTER_FINISH_LEVEL_SECS = 0.25f;
    private const float PAUSE_TIME_BEFORE_NEXT_LEVEL_LOAD_SECS = 0.5f;

    /// <summary>
    /// True only during the wait in AnimEndLevel, so a tap at any other time is ignored.
    /// </summary>
    private bool _waitingForTap;
    private IEnumerator _animationCoroutine;

    // Dependencies
    private GameManager _gameManager;
    private BackgroundElementManager _backgroundElementManager;

    #region Setters e Getters

    public GameManager GameManager
    {
        get { return _gameManager; }
        set { _gameManager = value; }
    }
    public BackgroundElementManager BackgroundElementManager
    {
        get { return _backgroundElementManager; }
        set { _backgroundElementManager = value; }
    }

    #endregion

    public static LevelFinishAnimator Create(GameManager gameManager, BackgroundElementManager backgroundElementManager)
    {
        var gob =  new GameObject();
        var levelFinishAnimator = gob.AddComponent<LevelFinishAnimator>();
        levelFinishAnimator.GameManager = gameManager;
        levelFinishAnimator.BackgroundElementManager = backgroundElementManager;
        return levelFinishAnimator;
    }

    void ILevelFinishAnimator.ProcessInput()
    {
        if (Input.GetMouseButton(0) && _waitingForTap)
        {
            _waitingForTap = false;
            // Stopping the main coroutine keeps it from also starting the removal when its wait
            // ends, so the removal runs once.
            StopCoroutine(_animationCoroutine);
            StartCoroutine(RemoveExpandedBlocksAndStartNextLevel());
        }
    }

    void ILevelFinishAnimator.Animate()
    {
        StopAllCoroutines();
        _waitingForTap = false;
        _animationCoroutine = AnimEndLevel();
        StartCoroutine(_animationCoroutine);
    }
    
    public IEnumerator AnimEndLevel()
    {

        foreach (var bgElementGameObject in _backgroundElementManager.backgroundElementGameObjects)
        {
            bgElementGameObject.GetComponent<BackgroundElement>().ResetToInitialAlphaAndStopAnimating();
        }

        var goals = GameObject.FindGameObjectsWithTag("Finish");

        foreach (var goal in goals)
        {

            // From here goals and touchable blocks share the "Blocks" tag, so one lookup collects
            // them all for the exit animation.
            goal.tag = "Blocks";

        }

        var tochableBlocks = GameObject.FindGameObjectsWithTag("touchable");
        for (var i = 0; i < tochableBlocks.Length; i++)
        {
            tochableBlocks[i].tag = "Blocks";
        }
        _waitingForTap = true;

        yield return new WaitForSeconds(WAIT_TIME_AFTER_FINISH_LEVEL_SECS);

        _waitingForTap = false;

        StartCoroutine(RemoveExpandedBlocksAndStartNextLevel());
    }

    private IEnumerator RemoveExpandedBlocksAndStartNextLevel()
    {
        GameObject[] blocks = GameObject.FindGameObjectsWithTag("Blocks");
        // The exit animations are spread over BLOCKS_DISAPPEAR_TIME_SECS, so 11 blocks get 0.06 s
        // each. The counter starts at one slot so the first block leaves at once, and time lost to
        // long waits lets later blocks skip their wait.
        float timePerElement = BLOCKS_DISAPPEAR_TIME_SECS / blocks.Length;
        var lastTimeCheckPoint = Time.realtimeSinceStartup;
        var timeCounter = timePerElement;
        var waitForTimePerElementSeconds = new WaitForSeconds(timePerElement);

        foreach (var block in blocks)
        {
            timeCounter += Time.realtimeSinceStartup - lastTimeCheckPoint;
            lastTimeCheckPoint = Time.realtimeSinceStartup;
            if (timeCounter < timePerElement)
            {
                yield return waitForTimePerElementSeconds;
            }

            // Restarts the "Saida" state of layer 0 from its beginning.
            block.GetComponent<Animator>().Play("Saida", 0, 0f);
            if (block.GetComponent<Box>() != null)
            {
                block.GetComponent<Box>().DisableText(false);

            }
            timeCounter -= timePerElement;
        }
        yield return new WaitForSeconds(PAUSE_TIME_BEFORE_NEXT_LEVEL_LOAD_SECS);
        foreach (var bgElementGameObject in _backgroundElementManager.backgroundElementGameObjects)
        {
            _backgroundElementManager.RemoveBackgroundElement(bgElementGameObject.GetComponent<BackgroundElement>());
            _backgroundElementManager.RemoveFromBackgroundGameObjectsList(bgElementGameObject);
        }
        LoadNextLevel();
    }

    private void LoadNextLevel()
    {
        _gameManager.inputHandler.SetInputEnabled(false);
        // Example: CurrentLevel 4, MaxLevel 5 and UnlockedLevel 4 give CurrentLevel 5 and
        // UnlockedLevel 5. When CurrentLevel already equals MaxLevel nothing loads, but the arrow
        // check and saving still run.
        if (_gameManager.playerData.CurrentLevel + 1 <= _gameManager.playerData.MaxLevel)
        {
            _gameManager.playerData.CurrentLevel++;
            if (_gameManager.playerData.CurrentLevel > _gameManager.playerData.UnlockedLevel)
            {
                _gameManager.playerData.UnlockedLevel++;
            }
            // Clears coroutines on this component before starting the level load on it, so
            // LoadFromJson's nested coroutines run with this component as host.
            StopAllCoroutines();
            string levelToLoad = _gameManager.levelPackLoader.levelNames[_gameManager.playerData.CurrentLevel];
            _gameManager.solutionLoader.ReadSolution(levelToLoad);
            StartCoroutine(_gameManager.loadLevelFromJson.LoadFromJson(levelToLoad, this));
        }
        if (_gameManager.playerData.UnlockedLevel > 1)
        {
            _gameManager.VerifyArrows();
        }
        _gameManager.SaveState();
    }
}
