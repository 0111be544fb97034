/*
 * Turns mouse clicks into edits of the GameManager's board while gameplay input is switched off,
 * and converts the board back into a Puzzle. Clicks are rounded to whole world coordinates, which
 * serve as board indices. Alt-click shrinks or removes, A-click places a goal, and a plain click
 * places a range block or raises its range. EditLevel toggles between playing and editing, and
 * ConvertBoardToPuzzle reads every occupied cell back.
 */
using UnityEngine;

public class LevelEditor : MonoBehaviour
{
    GameManager _gameManager;

    int width;
    int height;

    /// <summary>
    /// Mirrors whether gameplay input is enabled, and clicks edit the board only while it is false.
    /// It starts true, so editing stays off until EditLevel is called.
    /// </summary>
    bool input;

    public static LevelEditor Create(GameManager gameManager)
    {
        var gameObject = new GameObject();
        gameObject.name = "LevelEditor";
        var levelEditor = gameObject.AddComponent<LevelEditor>();
        levelEditor._gameManager = gameManager;
        return levelEditor;
    }

    void Start()
    {
        input = true;
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0) && !input)
        {
            Vector3 touchPosition = CheckTouchPosition(Input.mousePosition);
            // Rounding maps a click at world (2.4, 3.6) to cell (2, 3), and clicks outside the
            // board's bounds are ignored.
            int x = (int)Mathf.Round(touchPosition.x);
            int y = (int)Mathf.Round(touchPosition.y);
            width = _gameManager.board.GetLength(0);
            height = _gameManager.board.GetLength(1);

            if (x >= 0 && x < width && y >= 0 && y < height)
            {

                if (Input.GetKey(KeyCode.LeftAlt))
                {
                    //remover meta
                    if (_gameManager.board[x, y] != null && _gameManager.board[x, y].tag == "Finish")
                    {
                        Destroy(_gameManager.board[x, y]);
                    } else if (_gameManager.board[x, y] != null && _gameManager.board[x, y].tag == "touchable") //remover
                    {
                        var range = _gameManager.board[x, y].GetComponent<Box>().extendBox;
                        range--;
                        _gameManager.board[x, y].GetComponent<Box>().extendBox = range;
                        _gameManager.board[x, y].GetComponent<Box>().text.text = range.ToString();
                        // A block whose range drops below 1 is destroyed. Unity reports a
                        // destroyed object as == null, so the cell then counts as empty for later
                        // clicks.
                        if (range < 1)
                        {
                            Destroy(_gameManager.board[x, y]);
                        }
                    }
                } else if (Input.GetKey(KeyCode.A) ) // adicionar meta
                {
                    if (_gameManager.board[x, y] == null)
                    {
                        var gm = Instantiate(_gameManager.finish_prefab,
                            new Vector3(x, y, 0), Quaternion.identity);
                        gm.transform.parent = _gameManager.levelGameObjectsHolder.transform;
                        _gameManager.board[x, y] = gm;
                    }
                }else // adicionar
                {
                    if (_gameManager.board[x, y] == null)
                    {
                        var range = 1;
                        var go = Instantiate(_gameManager.rangeElementBlock_prefab,
                            new Vector3(x, y, 0), Quaternion.identity);
                        go.GetComponent<Box>().Init(range);
                        go.transform.parent = _gameManager.levelGameObjectsHolder.transform;
                        _gameManager.board[x, y] = go;
                    } else
                    {
                        // Clicking an occupied cell raises that block's range by one and updates
                        // its label.
                        var range = _gameManager.board[x, y].GetComponent<Box>().extendBox;
                        range++;
                        _gameManager.board[x, y].GetComponent<Box>().extendBox = range;
                        _gameManager.board[x, y].GetComponent<Box>().text.text = range.ToString();
                    }
                }
                

            }
        }
    }

    public void EditLevel()
    {
        // Flips the mode: when gameplay input was on, input becomes false and the handler is
        // disabled, which turns editing on. The next call reverses it.
        input = !_gameManager.inputHandler.inputEnabled;
        _gameManager.inputHandler.SetInputEnabled(input);
    }

    public Puzzle ConvertBoardToPuzzle()
    {
        width = _gameManager.board.GetLength(0);
        height = _gameManager.board.GetLength(1);
        var puzzle = new Puzzle(width, height);
        for (int x = 0; x < width; x++)
        {
            for (int y = 0; y < height; y++)
            {
                var go = _gameManager.board[x, y];

                if (go != null)
                {
                    // Cells tagged "Finish" become goals, and any other object is read as a range
                    // element using its Box.extendBox.
                    if (go.tag == "Finish")
                    {
                        puzzle.AddGoal(new Goal(new Vector2(x, y)));
                    }
                    else
                    {
                        var range = go.GetComponent<Box>().extendBox;
                        puzzle.AddRangeElement(new RangeElement(new Vector2(x, y), range));
                    }
                }
            }
        }
        return puzzle;
    }

    Vector3 CheckTouchPosition(Vector3 touchPosition)
    {
        // Converts screen to world coordinates through the main camera; Update uses only x and y.
        return Camera.main.ScreenToWorldPoint(touchPosition);
    }
}
