/*
 * Runs the closing sequence after the final level as a chain of coroutines, each stage starting
 * the next with StartCoroutine instead of yielding to it. Background elements are removed one by
 * one and touchable blocks are retagged. Every "Blocks" object then flies away and is destroyed a
 * second later, a colour fade hides the level objects, and the winning object's animation plays
 * before a second fade brings back the menu. Because every stage runs on this component, the
 * StopAllCoroutines in Animate cancels whichever stage is active.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/*
 * Responsible for the behavior and style of the odyssey end animation
 */
public class LastLevelFinishAnimator : MonoBehaviour, ILevelFinishAnimator
{
    private const float BACKGROUND_DISAPPEAR_TIME_SECS = 0.3f;
    private const float BLOCKS_DISAPPEAR_TIME_SECS = 0.66f;
    private static Vector2 THE_END_OFFSET = new Vector2(1.5f, 5.5f);
    private static List<Vector2> THE_END_BLOCK_POSITIONS = new List<Vector2>();
    private const float WAIT_TIME_AFTER_FINISH_LEVEL_SECS = 0;
    private const float PAUSE_TIME_BEFORE_NEXT_LEVEL_LOAD_SECS = 1f;

    private bool _isShowingEnd;
    private bool _isShowingCredits;
    private IEnumerator _animationCoroutine;
    /// <summary>
    /// A fade lasts timeOfFade seconds and the objects are swapped timeBetweenFade seconds after it
    /// starts, so with 0.5 and 0.25 the swap lands halfway through the fade.
    /// </summary>
    float timeBetweenFade = 0.25f;
    float timeOfFade = 0.5f;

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

    /// <summary>
    /// Creates a GameObject that hosts this component and sets both dependencies, which the
    /// coroutine stages below read directly.
    /// </summary>
    public static LastLevelFinishAnimator Create(GameManager gameManager, BackgroundElementManager backgroundElementManager)
    {
        var gob =  new GameObject();
        var levelFinishAnimator = gob.AddComponent<LastLevelFinishAnimator>();
        levelFinishAnimator.GameManager = gameManager;
        levelFinishAnimator.BackgroundElementManager = backgroundElementManager;
        return levelFinishAnimator;
    }

    void ILevelFinishAnimator.ProcessInput()
    {
        // GetMouseButton is true on every frame the button is held, not only on the press.
        // StartShowingCredits clears _isShowingEnd and sets _isShowingCredits before its first
        // yield, so on a following held frame the credits branch is taken.
        if (Input.GetMouseButton(0))
        {
            if (_isShowingEnd)
            {
                StartCoroutine(StartShowingCredits());
                Debug.Log("Show Credits!");
            }
            else if (_isShowingCredits)
            {
                StartCoroutine(GoToHome());
                Debug.Log("Go back to home!");
            }
        }
    }

    void ILevelFinishAnimator.Animate()
    {
        StopAllCoroutines();
        _animationCoroutine = AnimEndLevel();
        StartCoroutine(_animationCoroutine);
    }

    public IEnumerator AnimEndLevel()
    {
        StartCoroutine(FadeOutControls());

        var bgElementCount = _backgroundElementManager.backgroundElements.Count;
        // Spreads the whole removal over BACKGROUND_DISAPPEAR_TIME_SECS: with 6 elements each slot
        // is 0.05 s.
        var timePerElement = BACKGROUND_DISAPPEAR_TIME_SECS / bgElementCount;
        var lastTimeCheckPoint = Time.realtimeSinceStartup;
        var timeCounter = timePerElement;
        var waitForTimePerElementSeconds = new WaitForSeconds(timePerElement);
        foreach (var bgElementGameObject in _backgroundElementManager.backgroundElementGameObjects)
        {
            // The counter gains real elapsed time and loses one slot per removal, and it starts at
            // one full slot, so the first element goes without waiting. If a wait overshoots, for
            // example 0.12 s for a 0.05 s slot, the surplus lets the next iterations skip their
            // wait. WaitForSeconds uses scaled time while realtimeSinceStartup is unscaled.
            timeCounter += Time.realtimeSinceStartup - lastTimeCheckPoint;
            lastTimeCheckPoint = Time.realtimeSinceStartup;
            if (timeCounter < timePerElement)
            {
                yield return waitForTimePerElementSeconds;
            }
            _backgroundElementManager.RemoveBackgroundElement(bgElementGameObject.GetComponent<BackgroundElement>());
            _backgroundElementManager.RemoveFromBackgroundGameObjectsList(bgElementGameObject);
            timeCounter -= timePerElement;
        }

        // Retagging makes these blocks part of the later FindGameObjectsWithTag("Blocks") lookups.
        var levelBlocks = GameObject.FindGameObjectsWithTag("touchable");
        for (var i = 0; i < levelBlocks.Length; i++)
        {
            levelBlocks[i].tag = "Blocks";
        }
        yield return new WaitForSeconds(WAIT_TIME_AFTER_FINISH_LEVEL_SECS);

        // Started rather than yielded, so this coroutine ends here and the next stage runs on its
        // own.
        StartCoroutine(RemoveExpandedBlocksAndShowEndState());
    }

    private IEnumerator StartShowingCredits()
    {
        _isShowingEnd = false;
        _isShowingCredits = true;
        yield return new WaitForEndOfFrame();
    }

    private IEnumerator FadeOutControls()
    {
        yield return new WaitForEndOfFrame();
    }

    private IEnumerator GoToHome()
    {
        yield return new WaitForEndOfFrame();
    }


    private IEnumerator RemoveExpandedBlocksAndShowEndState()
    {
        var blocks = GameObject.FindGameObjectsWithTag("Blocks");

        foreach (var block in blocks)
        {
            AnimateFlyAwayExit(block);
            if (block.GetComponent<Box>() != null)
            {
                block.GetComponent<Box>().DisableText(false);
            }
        }
        // The one-second wait lets the fly-away animations play before RemoveLevelBlocks destroys
        // the same tagged objects.
        yield return new WaitForSeconds(1);

        StartCoroutine(RemoveLevelBlocks());
    }

    private IEnumerator ShowEndBlocks()
    {
        foreach (var blockPosition in THE_END_BLOCK_POSITIONS)
        {
            var block = Instantiate(_gameManager.extensionBlock_prefab, new Vector3( blockPosition.x, blockPosition.y, 0), Quaternion.identity);
            block.tag = "End";
            AnimateFlyInEntrance(block);
        }
        yield return new WaitForSeconds(1);
        _isShowingEnd = true;
        yield return new WaitForEndOfFrame();
    }

    private IEnumerator RemoveLevelBlocks()
    {
        var blocksToDelete = GameObject.FindGameObjectsWithTag("Blocks");
        foreach (var blockToDelete in blocksToDelete)
        {
            Destroy(blockToDelete);
        }
        yield return new WaitForEndOfFrame();


        _gameManager.fadeBetweenModes.PlayFade(_gameManager.colorManager.SecundaryColor(), timeOfFade);

        yield return new WaitForSeconds(timeBetweenFade);

        foreach (var obj in _gameManager.objectsFromLevel)
        {
            obj.SetActive(false);
        }

        StartCoroutine(FinalAnimationWithCredits());

    }

    private void AnimateFlyAwayExit(GameObject gameObject)
    {
        var animator = gameObject.AddComponent<FlyAwayExitAnimation>();
        animator.StartAnimating();
    }
    private void AnimateFlyInEntrance(GameObject gameObject)
    {
        var animator = gameObject.AddComponent<FlyInEntranceAnimation>();
        animator.StartAnimating();
    }

    private IEnumerator FinalAnimationWithCredits()
    {
        _gameManager.colorManager.UpdateColors();
        var winning = _gameManager.winning;
        var anim = winning.GetComponent<Animator>();

        winning.SetActive(true);
        // The do-while yields at least one frame before reading the state, so the Animator has
        // updated after SetActive(true). A normalizedTime of 1 means the current state of layer 0
        // has played once through.
        do
        {
            yield return null;
        } while (anim.GetCurrentAnimatorStateInfo(0).normalizedTime < 1);
        _gameManager.fadeBetweenModes.PlayFade(_gameManager.colorManager.SecundaryColor(), timeOfFade);

        yield return new WaitForSeconds(timeBetweenFade);

        _gameManager.objectFromMenu.SetActive(true);
        winning.SetActive(false);

        
    }
}
