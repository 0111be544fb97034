/*
 * A numbered box lays extension blocks on free cells in one chosen direction, up to its number,
 * and then checks whether every goal is covered. Preview puts preview copies in all four
 * directions and runs the animators of goals in line with it. Extend clears previews, lays the
 * real blocks, retags the box from touchable to Blocks, pushes it on the undo stack, and then
 * either finishes the level or plays the restart animation. Undo destroys its blocks and makes it
 * touchable again. Init and the text field must be set before use.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/*
 * A numbered block: it grows once, in one direction, by its number of cells.
 */
public class Box : MonoBehaviour
{
	public Text text;
	public int extendBox;
	public bool DidExtension;
	List<GameObject> _blocks = new List<GameObject> ();

	public void Init (int range)
	{
		extendBox = range;
		text.text = range.ToString ();
	}

	public void DisableText (bool enabled)
	{
		text.enabled = enabled;
	}

	public void Preview ()
	{
		var gameManager = GameManager.instance;
		gameManager.CancelFinishBlockAnimation ();
		foreach (var direction in new[] { Vector3.left, Vector3.right, Vector3.up, Vector3.down })
			foreach (var cell in FreeCells (direction))
				gameManager.previewGameObjects.Add (Instantiate (gameManager.extensionBlock_prefab, cell, Quaternion.identity));
		// A RangeElement built from the box's position and number lets Goal.IsInline decide, goal
		// by goal, whether its animator runs.
		var rangeElement = new RangeElement (transform.position, extendBox);
		foreach (var goal in GameObject.FindGameObjectsWithTag ("Finish"))
			goal.GetComponent<Animator> ().enabled = new Goal (goal.transform.position).IsInline (rangeElement);
	}

	public void Extend (Vector3 direction)
	{
		var gameManager = GameManager.instance;
		// RemovePreviews runs before FreeCells, which looks at the blocks already on the board.
		gameManager.RemovePreviews ();
		gameManager.CancelFinishBlockAnimation ();
		foreach (var cell in FreeCells (direction)) {
			var block = Instantiate (gameManager.extensionBlock_prefab, cell, Quaternion.identity);
			gameManager.colorManager.SetColorForObjectsOFLevel (block.GetComponent<SpriteRenderer> ());
			block.transform.parent = gameManager.levelGameObjectsHolder.transform;
			_blocks.Add (block);
		}
		DidExtension = true;
		tag = "Blocks";
		gameManager.undo.Add (this);
		if (gameManager.SaveSolutionSteps)
			gameManager.solutionRecorder.AddStep (transform.position, direction);
		// HasBlock looks at objects tagged Blocks, so the blocks just laid count; the first
		// uncovered goal ends the check.
		foreach (var goal in GameObject.FindGameObjectsWithTag ("Finish"))
			if (!HasBlock (goal.transform.position)) {
				gameManager.NoPiecesPlayRestartAnimation ();
				return;
			}
		gameManager.FinishLevel ();
	}

	public void Undo ()
	{
		GameManager.instance.CleanList (_blocks);
		DidExtension = false;
		tag = "touchable";
	}

	// Walking from the box: boxes and laid blocks are passed over, empty and goal cells are taken, up to the board's edge.
	List<Vector3> FreeCells (Vector3 direction)
	{
		var board = GameManager.instance.board;
		var cells = new List<Vector3> ();
		// Only cells that are taken use up range: a 2 pointing right past one box fills the first
		// two free cells beyond it. The walk stops at the board's edge, so fewer cells can come
		// back.
		for (var cell = transform.position + direction; cells.Count < extendBox && cell.x >= 0 && cell.y >= 0
			&& cell.x < board.GetLength (0) && cell.y < board.GetLength (1); cell += direction) {
			var go = board [(int)cell.x, (int)cell.y];
			// A cell holding a box fails the first test; a goal cell is free unless a block
			// already covers it.
			if ((go == null || go.tag == "Finish") && !HasBlock (cell))
				cells.Add (cell);
		}
		return cells;
	}

	static bool HasBlock (Vector3 cell)
	{
		foreach (var block in GameObject.FindGameObjectsWithTag ("Blocks"))
			if (block.transform.position.x == cell.x && block.transform.position.y == cell.y && block.GetComponent<Box> () == null)
				return true;
		return false;
	}
}
