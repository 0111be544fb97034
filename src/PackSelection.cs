/*
 * Builds the pack and level choice screen. InitPacks destroys any earlier buttons and creates one
 * pack button per pack. InitLevels hides the pack list and creates one button per level of the
 * chosen pack. Both lists are kept so that GameManager.CleanList can remove them on the next
 * build, and niveis records whether the level list is the one showing.
 */
using System.Collections.Generic;
using UnityEngine;

/*
 * The pack selection screen: a button a pack, then a button a level of the chosen pack.
 */
public class PackSelection : MonoBehaviour
{
	public static PackSelection packsScript;
	public GameObject packButton_prefab, levelButton_prefab;
	public Transform contentPacks, contentNiveis;
	public bool niveis;
	List<GameObject> _packButtons = new List<GameObject> ();
	List<GameObject> _levelButtons = new List<GameObject> ();

	void Awake ()
	{
		packsScript = this;
	}

	public void InitPacks ()
	{
		var gameManager = GameManager.instance;
		// Level buttons are also removed here, because the level list is hidden just below and a
		// later InitLevels would otherwise add to them.
		DeleteLevelSelectionButtons ();
		gameManager.CleanList (_packButtons);
		niveis = false;
		contentNiveis.gameObject.SetActive (false);
		contentPacks.gameObject.SetActive (true);
		for (int id = 0; id < gameManager.levelPackLoader.GetPacksCount (); id++) {
			var button = Add (packButton_prefab, contentPacks, _packButtons).GetComponent<PackButton> ();
			button.Init ("PACK " + (id + 1), id, gameManager.levelPackLoader.LoadLevelPackConfig (id).levels.Count, gameManager.playerData.UnlockedLevel);
		}
	}

	public void InitLevels (int id)
	{
		var gameManager = GameManager.instance;
		niveis = true;
		contentPacks.gameObject.SetActive (false);
		contentNiveis.gameObject.SetActive (true);
		// The global index of the pack's first level is the sum of the level counts of all earlier
		// packs. For example, with packs of 20 levels, pack 2 starts at 40.
		var first = 0;
		for (int pack = 0; pack < id; pack++)
			first += gameManager.levelPackLoader.LoadLevelPackConfig (pack).levels.Count;
		var levels = gameManager.levelPackLoader.LoadLevelPackConfig (id).levels.Count;
		for (int i = 0; i < levels; i++)
			Add (levelButton_prefab, contentNiveis, _levelButtons).GetComponent<LevelButton> ().Init (first + i, gameManager.playerData.UnlockedLevel);
	}

	public void DeleteLevelSelectionButtons ()
	{
		GameManager.instance.CleanList (_levelButtons);
	}

	GameObject Add (GameObject prefab, Transform content, List<GameObject> buttons)
	{
		var button = Instantiate (prefab, Vector3.zero, Quaternion.identity);
		// Each button goes under the given content transform and into the list that is cleared
		// later.
		button.transform.parent = content;
		buttons.Add (button);
		return button;
	}
}
