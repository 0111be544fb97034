/*
 * Moves from the menu into a level in timed steps. When UnlockedLevel is above 1 it first shows
 * the level number and level buttons with their animations. It then shows the bottom objects,
 * loads the level and waits for the load to finish, and finally starts the first-level tutorial
 * for new players.
 */
using System.Collections;
using UnityEngine;

public class MenuToLevelTransition {
    // Dependências
    private GameManager _gameManager;

    public MenuToLevelTransition(GameManager gameManager)
    {
        GameManager = gameManager;
    }

    public GameManager GameManager
    {
        get { return _gameManager; }
        set { _gameManager = value; }
    }

    public IEnumerator BeginTransition(MonoBehaviour mono, int level)
    {
        _gameManager.colorManager.UpdateColors();
        if (_gameManager.playerData.UnlockedLevel > 1)
        {
            yield return new WaitForSeconds(0.4f);

            _gameManager.currentLevelText.SetActive(true);

            _gameManager.colorManager.UpdateColors();
            foreach (var obj in _gameManager.objectsFromLevel)
            {
                obj.SetActive(true);
                // The object named "txt_Level" plays the level number animation, and every other
                // level object plays the button animation.
                if (obj.name != "txt_Level")
                    obj.GetComponent<Animator>().Play("ButtonAnim", 0, 0);
                else
                    obj.GetComponent<Animator>().Play("LevelNumberAnim", 0, 0);
            }

            _gameManager.VerifyArrows();
        }

        yield return new WaitForSeconds(0.4f);


        foreach (var obj in _gameManager.bottomObjects)
        {
            obj.SetActive(true);
        }

        _gameManager.colorManager.UpdateColors();

        yield return new WaitForSeconds(0.4f);

        _gameManager.colorManager.UpdateColors();
        //levelName 
        string levelToLoad = _gameManager.levelPackLoader.levelNames[level];
        //read solution
        _gameManager.solutionLoader.ReadSolution(levelToLoad);
        yield return mono.StartCoroutine(_gameManager.loadLevelFromJson.LoadFromJson(levelToLoad, mono));


        yield return new WaitForSeconds(0.5f);

        // Runs only when UnlockedLevel is 0. With the waits above, such a player reaches the
        // tutorial at least 1.3 s plus the load time after the transition starts.
        if (_gameManager.playerData.UnlockedLevel == 0)
        {
            mono.StartCoroutine(_gameManager.tutorialManager.firstLevelTutorial());
        }
    }
}
