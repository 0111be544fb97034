/*
 * Creates and removes the board's background tiles, keeping two parallel lists: the
 * BackgroundElement components and their GameObjects. CreateBackground is a coroutine that builds
 * the whole grid at z 1 under the GameManager's holder before its single yield.
 * CleanBackgroundPieces empties the component list and hands the object list to
 * GameManager.CleanList.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BackgroundElementManager
{
	GameManager _gameManager;
	public List<BackgroundElement> backgroundElements = new List<BackgroundElement> ();
	public List<GameObject> backgroundElementGameObjects = new List<GameObject> ();

	public BackgroundElementManager (GameManager gameManager)
	{
		_gameManager = gameManager;
	}

	// A tile a cell of the board.
	public IEnumerator CreateBackground (int width)
	{
		for (int x = 0; x < width; x++) {
			// y also runs up to width, so the grid is always square: width 4 gives 16 tiles.
			for (int y = 0; y < width; y++) {
				var go = new GameObject ("BackgroundElement");
				go.transform.position = new Vector3 (x, y, 1);
				go.transform.parent = _gameManager.backgroundGameObjectsHolder.transform;
				backgroundElements.Add (go.AddComponent<BackgroundElement> ());
				backgroundElementGameObjects.Add (go);
			}
		}
		yield return null;
	}

	public void CleanBackgroundPieces ()
	{
		backgroundElements.Clear ();
		_gameManager.CleanList (backgroundElementGameObjects);
	}

	public void RemoveBackgroundElement (BackgroundElement element)
	{
		backgroundElements.Remove (element);
		Object.Destroy (element.gameObject);
	}

	// A new list, so that a foreach over the old one goes on.
	public void RemoveFromBackgroundGameObjectsList (GameObject go)
	{
		backgroundElementGameObjects = new List<GameObject> (backgroundElementGameObjects);
		backgroundElementGameObjects.Remove (go);
	}
}
