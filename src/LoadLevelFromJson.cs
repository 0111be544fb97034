/*
 * Rebuilds the board for a named level. It clears the previous level, parses a Puzzle from a
 * Resources text asset and sizes GameManager.board from it. It then instantiates range blocks and
 * goals one at a time, so they appear in sequence. Gameplay input stays off for the whole load and
 * is switched back on at the end, when the time tracker starts.
 */
using System.Collections;
using UnityEngine;

/* 
 * Class for generating the level board from a JSON and loading the board on the screen.
 */
public class LoadLevelFromJson
{
    private GameManager _gameManager;
    public Color goalColor;
    /// <summary>
    /// Name of the last fully loaded level; the background and camera are rebuilt only when a
    /// different level is requested.
    /// </summary>
    public string loadedLevelName = string.Empty;

    public LoadLevelFromJson(GameManager gameManager)
    {
        _gameManager = gameManager;

    }

    public IEnumerator LoadFromJson(string levelName, MonoBehaviour mono)
    {
        _gameManager.solutionRecorder.numberOfLevel = levelName;
        _gameManager.colorManager.UpdateColors();

        _gameManager.inputHandler.SetInputEnabled(false);
        _gameManager.CleanLevel();

        Puzzle puzzle = JsonUtility.FromJson<Puzzle>(Resources.Load<TextAsset>(levelName).ToString());

        // rows becomes the first board index, which matches the x coordinate used for block
        // positions.
        int widthBoard = puzzle.rows;
        int heightBoard = puzzle.columns;
        _gameManager.board = new GameObject[widthBoard, heightBoard];

        _gameManager.undo = new UndoLoader(_gameManager);

        if (puzzle != null)
        {
            if (!_gameManager.currentLevelText.activeSelf && _gameManager.playerData.UnlockedLevel > 1)
            {
                _gameManager.currentLevelText.SetActive(true);
            }
            _gameManager.CleanBoard(widthBoard, heightBoard);
            _gameManager.CleanList(_gameManager.previewGameObjects);
            _gameManager.isSelectingDirection = false;
            _gameManager.selectedTransform = null;
            if (loadedLevelName != levelName)
            {
                _gameManager.backgroundElementManager.CleanBackgroundPieces();
                _gameManager.cameraCalculation.CameraOrtAndPosition(widthBoard);
                // Yields on the nested coroutine, so blocks are placed only after the background
                // has been created.
                yield return mono.StartCoroutine(_gameManager.backgroundElementManager.CreateBackground(widthBoard));
            }


            foreach (var rangeElmt in puzzle.rangeElements)
            {
                int x = (int)rangeElmt.position.x;
                int y = (int)rangeElmt.position.y;
                int rangeidx = rangeElmt.range;

                GameObject GO = Object.Instantiate(_gameManager.rangeElementBlock_prefab, new Vector3(x, y, 0), Quaternion.identity);
                _gameManager.colorManager.SetColorForObjectsOFLevel(GO.GetComponent<SpriteRenderer>());

                GO.GetComponent<Box>().Init(rangeidx);
                GO.transform.parent = _gameManager.levelGameObjectsHolder.transform;
                _gameManager.board[x, y] = GO;

                // There is a 0.05 s pause between blocks, so a level with 8 range elements and 2
                // goals takes at least 0.5 s to appear.
                yield return new WaitForSeconds(0.05f);
            }

            foreach (var goal in puzzle.goals)
            {
                int x = (int)goal.position.x;
                int y = (int)goal.position.y;
                var finish = Object.Instantiate(_gameManager.finish_prefab,
                    new Vector3(x, y, 0), Quaternion.identity);
                // goalColor keeps the colour of the last goal created.
                goalColor = finish.GetComponent<SpriteRenderer>().color;
                finish.transform.parent = _gameManager.levelGameObjectsHolder.transform;
                _gameManager.board[x, y] = finish;
                yield return new WaitForSeconds(0.05f);
            }
        }
        _gameManager.inputHandler.SetInputEnabled(true);
        loadedLevelName = levelName;
        //Alfa principal do background quando ja esta no level;
        BackgroundElement.INITIAL_ALPHA = 0.15f;
        _gameManager._timeTracker.Start();
    }
}
