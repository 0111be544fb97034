/*
 * Shows ads through one lazily created shared instance. The rewarded ad's callback adds hints
 * through the game manager's purchaser, so SetGameManager must run before ShowRewardedAd.
 */
using Ads;

public class AdManager
{
	const int LEVELS_BETWEEN_ADS = 3;
	static AdManager _instance;
	GameManager _gameManager;
	int _finishedLevels;

	public static AdManager Get ()
	{
		if (_instance == null)
			_instance = new AdManager ();
		return _instance;
	}

	public void SetGameManager (GameManager gameManager)
	{
		_gameManager = gameManager;
	}

	public void ShowRewardedAd (int hints)
	{
		Advertisement.Show ("rewardedVideo", watched => {
			if (watched)
				_gameManager.purchaser.AddHints (hints);
		});
	}

	// An interstitial every few finished levels.
	public void ShowPeriodicAdIfNeeded ()
	{
		// The counter is raised before the test. Any three calls in a row hit one multiple of
		// LEVELS_BETWEEN_ADS; with 3, the 3rd, 6th and 9th calls show the video.
		if (++_finishedLevels % LEVELS_BETWEEN_ADS == 0)
			Advertisement.Show ("video", watched => { });
	}
}
