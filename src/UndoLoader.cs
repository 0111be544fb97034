using System.Collections.Generic;

/*
 * Remembers the extensions of the level in order and takes back the last.
 */
public class UndoLoader
{
	GameManager _gameManager;
	Stack<Box> _extendedBoxes = new Stack<Box> ();

	public UndoLoader (GameManager gameManager)
	{
		_gameManager = gameManager;
	}

	public void Add (Box box)
	{
		_extendedBoxes.Push (box);
	}

	public void Undo ()
	{
		if (_extendedBoxes.Count == 0)
			return;
		_gameManager.RemovePreviews ();
		_gameManager.SetSelected (null);
		_gameManager.SetSelectingDirection (false);
		_extendedBoxes.Pop ().Undo ();
		_gameManager.NoPiecesPlayRestartAnimation ();
	}
}
