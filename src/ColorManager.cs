/*
 * Gives the primary and secondary colours of the current level, read from LevelPackLoader arrays
 * indexed by PlayerData.CurrentLevel, so they change as soon as the level number does.
 * SetColorForAllObjects paints the camera background in the primary colour and every active
 * touchable or Blocks sprite in the secondary one. Newly laid blocks get the secondary colour one
 * at a time.
 */
using UnityEngine;

/*
 * The colours of the current level's pack.
 */
public class ColorManager
{
	PlayerData _playerData;
	LevelPackLoader _levelPackLoader;

	public ColorManager (PlayerData playerData, GameManager gameManager, LevelPackLoader levelPackLoader)
	{
		_playerData = playerData;
		_levelPackLoader = levelPackLoader;
	}

	public Color PrimaryColor ()
	{
		return _levelPackLoader.colorPrimaryPack [_playerData.CurrentLevel];
	}

	public Color SecundaryColor ()
	{
		return _levelPackLoader.colorSecundaryPack [_playerData.CurrentLevel];
	}

	public void UpdateColors ()
	{
		SetColorForAllObjects (PrimaryColor (), SecundaryColor ());
	}

	public void SetColorForAllObjects (Color primary, Color secundary)
	{
		Camera.main.backgroundColor = primary;
		foreach (var tag in new[] { "touchable", "Blocks" })
			foreach (var go in GameObject.FindGameObjectsWithTag (tag))
				go.GetComponent<SpriteRenderer> ().color = secundary;
	}

	public void SetColorForObjectsOFLevel (SpriteRenderer spriteRenderer)
	{
		spriteRenderer.color = SecundaryColor ();
	}
}
