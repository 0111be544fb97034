/*
 * Signs in to Play Games and loads or saves progress under one saved-game name. Login copies the
 * loaded unlocked level and hints into the game and refreshes the hint text. Without sign-in
 * nothing is loaded, and SaveState does nothing.
 */
using PlayGames;

/*
 * Sign-in and the saved game.
 */
public class PlayServices
{
	const string SAVED_GAME_NAME = "progress";
	GameManager _gameManager;
	bool _signedIn;

	public PlayServices (GameManager gameManager)
	{
		_gameManager = gameManager;
	}

	public void Login ()
	{
		_signedIn = PlayGamesPlatform.SignIn ();
		var savedGame = _signedIn ? PlayGamesPlatform.Load (SAVED_GAME_NAME) : null;
		if (savedGame != null) {
			_gameManager.RestoreSavedGame (SavedGame.FromJson (savedGame));
			_gameManager.UpdateHintText ();
		}
	}

	public void SaveState (PlayerData playerData)
	{
		if (_signedIn)
			PlayGamesPlatform.Save (SAVED_GAME_NAME, SavedGame.ToJson (new SavedGame { UnlockedLevel = playerData.UnlockedLevel, Hints = playerData.Hints }));
	}
}
