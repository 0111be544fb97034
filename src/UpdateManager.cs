/*
 * Each frame, passes input first to the registered level-finish animator, if one is set, and then
 * to the GameManager's input handler.
 */
using UnityEngine;

public class UpdateManager : MonoBehaviour
{
	ILevelFinishAnimator _levelFinishAnimator;

	public void registerLevelFinishAnimator (ILevelFinishAnimator levelFinishAnimator)
	{
		_levelFinishAnimator = levelFinishAnimator;
	}

	void Update ()
	{
		if (_levelFinishAnimator != null)
			_levelFinishAnimator.ProcessInput ();
		GameManager.instance.inputHandler.ProcessInput ();
	}
}
