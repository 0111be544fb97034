// The start: it does the host's part. It builds the scene's placeholder objects, runs the frames, passes taps and keys, and prints the screen as text.
using System;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
	/// <summary>
	/// Reads one command per line until input ends or a command sets Engine.quit, and writes each
	/// command's output before reading the next line.
	/// </summary>
	static void Main ()
	{
		Build ();
		for (string line; !Engine.quit && (line = Console.ReadLine ()) != null;)
			Console.Write (Run (line));
	}

	/// <summary>
	/// Sets the tag and parent, then adds each component type in order; AddComponent runs Awake at
	/// once, and the same object is returned so calls can chain.
	/// </summary>
	static GameObject Dress (GameObject go, Transform parent, string tag, params Type[] components)
	{
		go.tag = tag;
		go.transform.parent = parent;
		foreach (var type in components)
			go.AddComponent (type);
		return go;
	}

	// The scene, as Unity would load it: every inspector field of GameManager gets a plain object named after it.
	public static GameManager Build ()
	{
		// Clearing all objects, coroutines and stored prefs first lets Build start a fresh game
		// each time it is called.
		Engine.Reset ();
		// The camera exists before the GameManager is added, because AddComponent runs
		// GameManager's Awake immediately.
		Camera.main = new GameObject ("Main Camera").AddComponent<Camera> ();
		var gm = new GameObject ("GameManager").AddComponent<GameManager> ();
		// GetFields without flags gives public fields only; fields of other types, such as numbers
		// or arrays, keep their values.
		foreach (var field in typeof (GameManager).GetFields ().Where (f => !f.IsStatic && !f.IsDefined (typeof (HideInInspector), false))) {
			if (field.FieldType == typeof (GameObject))
				field.SetValue (gm, new GameObject (field.Name));
			else if (field.FieldType.IsSubclassOf (typeof (Component)))
				field.SetValue (gm, new GameObject (field.Name).AddComponent (field.FieldType));
			else if (field.FieldType == typeof (Sprite))
				field.SetValue (gm, new Sprite { name = field.Name });
		}
		var prefabs = new GameObject ("Prefabs").transform;
		// Templates sit under this inactive holder, so tag searches and frames skip them, while
		// their Instantiate copies have no parent and come out active.
		prefabs.gameObject.SetActive (false);
		var box = Dress (gm.rangeElementBlock_prefab, prefabs, "touchable", typeof (SpriteRenderer), typeof (BoxCollider2D), typeof (Animator), typeof (Text), typeof (Box));
		// Instantiate remaps this link, so each copied box points at its own Text.
		box.GetComponent<Box> ().text = box.GetComponent<Text> ();
		Dress (gm.finish_prefab, prefabs, "Finish", typeof (SpriteRenderer), typeof (Animator));
		Dress (gm.extensionBlock_prefab, prefabs, "Blocks", typeof (SpriteRenderer), typeof (Animator));
		Dress (gm.winning, null, "Untagged", typeof (Animator));
		Dress (gm.HintAlert, null, "Untagged", typeof (Text));
		foreach (var hidden in new[] { gm.winning, gm.HintAlert, gm.panelBuy, gm.backgroundPanelBuy, gm.packs.gameObject })
			hidden.SetActive (false);
		gm.numberOfLevelMenu.transform.parent = gm.objectFromMenu.transform;
		foreach (var text in new[] { gm.numberOfHintsOnStore, gm.pricePack1, gm.pricePack2, gm.pricePack3, gm.nHintsPack1, gm.nHintsPack2, gm.nHintsPack3, gm.nHintsAd })
			text.transform.parent = gm.panelBuy.transform;
		gm.objectsFromLevel = new[] { "btn_Home", "btn_Hint", "txt_Level" }.Select (n => Dress (new GameObject (n), null, "Untagged", typeof (Animator))).ToArray ();
		gm.levelText.transform.parent = gm.objectsFromLevel [2].transform;
		gm.bottomObjects = new[] { "btn_Undo", "btn_Restart" }.Select (n => Dress (new GameObject (n), null, "Untagged", typeof (Animator))).ToArray ();
		var packs = gm.packs;
		packs.contentPacks = Dress (new GameObject ("contentPacks"), packs.transform, "Untagged").transform;
		packs.contentNiveis = Dress (new GameObject ("contentNiveis"), packs.transform, "Untagged").transform;
		packs.packButton_prefab = Dress (new GameObject ("PackButton"), prefabs, "Untagged");
		var packButton = packs.packButton_prefab.AddComponent<PackButton> ();
		packButton.txt_Name = packs.packButton_prefab.AddComponent<Text> ();
		packButton.txt_Levels = packs.packButton_prefab.AddComponent<Text> ();
		packButton.img = packs.packButton_prefab.AddComponent<Image> ();
		packs.levelButton_prefab = Dress (new GameObject ("LevelButton"), prefabs, "Untagged");
		var levelButton = packs.levelButton_prefab.AddComponent<LevelButton> ();
		levelButton.txt_Level = packs.levelButton_prefab.AddComponent<Text> ();
		levelButton.img = packs.levelButton_prefab.AddComponent<Image> ();
		// For i = 1, 2, 3 the colliders sit at x = -3 and y = 0, 2, 4, under the menu object so
		// they are hidden along with it.
		for (int i = 1; i <= 3; i++)
			Dress (new GameObject ("Konami" + i), gm.objectFromMenu.transform, "Konami", typeof (BoxCollider2D)).transform.position = new Vector3 (-3, 2 * i - 2);
		// One frame runs Start on every live behaviour, GameManager included, before the first
		// command.
		Engine.Frame ();
		return gm;
	}

	static T Find<T> (Func<T, bool> match) where T : Component
	{
		// First throws when nothing matches, and Run returns that message as the command's output.
		return GameObject.all.Where (g => g.activeInHierarchy).Select (g => g.GetComponent<T> ()).First (c => c != null && match (c));
	}

	// One command: press NAME, pack N, level N, tap X Y [KEY...], key KEY, wait S, show.
	public static string Run (string line)
	{
		// Text after # is dropped and empty words are removed, so a blank or comment-only line has
		// no words and takes the null case.
		var words = line.Split ('#') [0].Split (' ', StringSplitOptions.RemoveEmptyEntries);
		var gm = GameManager.instance;
		try {
			switch (words.FirstOrDefault ()) {
			case null:
				return "";
			case "press":
				// An unknown name leaves GetMethod null and fails; an error inside the method
				// arrives wrapped in TargetInvocationException.
				typeof (GameManager).GetMethod (words [1]).Invoke (gm, null);
				break;
			case "pack":
				Find<PackButton> (b => b.id == int.Parse (words [1])).Clicar ();
				break;
			case "level":
				// Commands count levels from 1 and LevelButton from 0, so level 3 picks the button
				// whose level is 2.
				Find<LevelButton> (b => b.level + 1 == int.Parse (words [1])).Click ();
				break;
			case "tap":
				Input.mousePosition = new Vector3 (float.Parse (words [1]), float.Parse (words [2]));
				Input.mouseDown = true;
				// Extra words are KeyCode names held during the tap; this input lasts only for the
				// frame run below, after which Engine.Frame clears it.
				Input.keys.UnionWith (words.Skip (3).Select (Enum.Parse<KeyCode>));
				break;
			case "key":
				Input.keysDown.Add (Enum.Parse<KeyCode> (words [1]));
				Input.keys.UnionWith (Input.keysDown);
				break;
			case "wait":
				// Runs frames for S seconds of game time at 60 a second, so wait 0.5 is 30 frames;
				// no extra frame follows.
				Engine.Run (float.Parse (words [1]));
				return "";
			case "show":
				return Show (gm);
			default:
				return "unknown command: " + line + "\n";
			}
		} catch (Exception e) {
			// Reflection errors are unwrapped so that the game's own message is printed.
			return (e.InnerException ?? e).Message + "\n";
		}
		// Exactly one frame lets Update see the new input before it is cleared.
		Engine.Frame ();
		return "";
	}

	// The screen as text: the board top row first (. empty, digit a box, # a block, G a goal, * a covered goal, o a preview), then every active text.
	static string Show (GameManager gm)
	{
		var player = gm.playerData;
		var screen = new StringBuilder ($"screen {gm.screens}, level {player.CurrentLevel + 1}, unlocked {player.UnlockedLevel + 1} of {player.MaxLevel}, hints {player.Hints}\n");
		if (gm.screens == GameManager.Screens.level && gm.board != null) {
			int width = gm.board.GetLength (0), height = gm.board.GetLength (1);
			var cells = new char[width, height];
			// Block positions are truncated to cells first; those outside the board are ignored,
			// and previews are marked o.
			foreach (var go in GameObject.FindGameObjectsWithTag ("Blocks")) {
				int x = (int)go.transform.position.x, y = (int)go.transform.position.y;
				if (x >= 0 && y >= 0 && x < width && y < height)
					cells [x, y] = gm.previewGameObjects.Contains (go) ? 'o' : '#';
			}
			for (int y = height - 1; y >= 0; y--) {
				for (int x = 0; x < width; x++) {
					var go = gm.board [x, y];
					// An empty board cell shows its block mark or a dot; a Box shows its number,
					// since '0' + 3 gives '3'; any other object is a goal, shown as * under a laid
					// block and as G otherwise.
					screen.Append (go == null ? (cells [x, y] == 0 ? '.' : cells [x, y]) : go.GetComponent<Box> () is Box box ? (char)('0' + box.extendBox) : cells [x, y] == '#' ? '*' : 'G');
				}
				screen.Append ('\n');
			}
		}
		// Box texts are skipped because their numbers are already on the board, and so are
		// disabled or empty texts.
		foreach (var text in GameObject.all.Where (g => g.activeInHierarchy && g.GetComponent<Box> () == null).SelectMany (g => g.components.OfType<Text> ()))
			if (text.enabled && text.text != "")
				screen.Append ($"{text.name}: {text.text}\n");
		return screen.ToString ();
	}
}
