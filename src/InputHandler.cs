/*
 * Turns taps into piece moves while the level screen is active. A tap on a touchable piece selects
 * it and shows its preview, a second tap on the same piece deselects it, and a later tap elsewhere
 * extends the selected piece along the tap's dominant axis. Selection state lives on GameManager
 * and is read and written on each call. On the menu screen, Escape quits the app, and nothing is
 * processed while input is disabled.
 */
using System;
using UnityEngine;

public class InputHandler : MonoBehaviour
{
	GameManager gameManager;
	[HideInInspector] public bool inputEnabled = true;

	void Start ()
	{
		// Found by name because GameManager adds this component during its own Start.
		gameManager = GameManager.GetInstance ();
	}

	public void ProcessInput ()
	{
		if (gameManager.inputHandler.inputEnabled) {
			if (gameManager.screens == GameManager.Screens.level) {
				ProcessDirections ();
			}
			if (gameManager.screens == GameManager.Screens.menu) {
				if (Input.GetKeyDown (KeyCode.Escape))
					Application.Quit ();
			}
		}
	}

	public void SetInputEnabled (bool enabled)
	{
		inputEnabled = enabled;
	}

	void ProcessDirections ()
	{
		Transform selectedTransform = gameManager.GetSelectedTransform ();
		bool selectingDirection = gameManager.IsSelectingDirection ();

		if (Input.GetMouseButtonDown (0) && inputEnabled) {
				
			Transform touchTransform = CheckTouch (Input.mousePosition);

			if (touchTransform != null) {
				// Starts the piece tutorial on the first levels when a piece inside the board is
				// tapped.
				if (gameManager.playerData.UnlockedLevel < 2 && gameManager.tutorialManager.mustPlayFromBeginnig 
					&& TouchInsideOfBoard()) {
					StartCoroutine (gameManager.tutorialManager.pressPieceTutorial());
				}
				gameManager.RemovePreviews ();

				// Tapping the selected piece again toggles the selection off and clears the goal
				// animations.
				if (selectedTransform == touchTransform) {
					gameManager.SetSelected (null);
					gameManager.SetSelectingDirection (false);
					gameManager.CancelFinishBlockAnimation();
				} else {
					gameManager.SetSelected (touchTransform);
					gameManager.SetSelectingDirection (true);
					touchTransform.GetComponent<Box> ().Preview ();
				}

			}
			else if (gameManager.playerData.UnlockedLevel == 1 && TouchInsideOfBoard() && !selectingDirection 
				&& gameManager.tutorialManager.modes == TutorialManager.Modes.Play) {
				StartCoroutine (gameManager.tutorialManager.secondLevelTutorial());
			}
		}

		// Re-read here because the branch above may have just changed the selection.
		selectedTransform = gameManager.GetSelectedTransform();
		selectingDirection = gameManager.IsSelectingDirection ();
		if (selectingDirection && !selectedTransform.GetComponent<Box>().DidExtension) {
			if (Input.GetMouseButtonDown (0) && inputEnabled) {

				Vector3 touchPos = CheckTouchPosition(Input.mousePosition);
				// The tap must land between -1 and 14 on both world axes.
				if ((touchPos.x <= 14 && touchPos.x >= -1) && (touchPos.y <= 14 && touchPos.y >= -1))
                {
                    Transform touchTransform = CheckTouch(Input.mousePosition);

                    // A tap on the selected piece itself is ignored, while a tap on empty space
                    // (null) passes.
                    if (touchTransform != selectedTransform)
                    {

                        // Gives the direction from the piece to the tap with z zeroed, then
                        // normalised. Example: an offset of (2, -0.5) is dominated by positive x,
                        // so the piece extends right. An exact diagonal matches no branch.
                        Vector3 targetPos = Camera.main.ScreenToWorldPoint(Input.mousePosition) - selectedTransform.position;
                        targetPos.Set(targetPos.x,  targetPos.y, 0);
                        targetPos = Vector3.Normalize(targetPos);
                       
                        if (targetPos.x < 0 && Mathf.Abs(targetPos.x) > Mathf.Abs(targetPos.y))
                        {
                            selectedTransform.GetComponent<Box>().Extend(Vector3.left);
                        }
                        else if (targetPos.x > 0 && Mathf.Abs(targetPos.x) > Mathf.Abs(targetPos.y))
                        {
                            selectedTransform.GetComponent<Box>().Extend(Vector3.right);
                        }
                        else if (targetPos.y > 0 && Mathf.Abs(targetPos.x) < Mathf.Abs(targetPos.y))
                        {
                            selectedTransform.GetComponent<Box>().Extend(Vector3.up);
                        }
                        else if (targetPos.y < 0 && Mathf.Abs(targetPos.x) < Mathf.Abs(targetPos.y))
                        {
                            selectedTransform.GetComponent<Box>().Extend(Vector3.down);
                        }

                        // These run whether or not a direction matched, so the selection mode
                        // always ends after such a tap.
                        gameManager.SetSelectingDirection(false);
                        gameManager.PlayerPlayedAPiece = true;
						gameManager.soundManager.PlayExtendedBoxSound();
                    }
                }
            }
		}
	}

	public Vector3 CheckTouchPosition (Vector3 touchPosition)
	{
		return Camera.main.ScreenToWorldPoint (touchPosition);
	}

	public bool TouchInsideOfBoard ()
	{

		Vector3 touchPos = CheckTouchPosition(Input.mousePosition);
		// The board region is the open range -1 to 7 on both axes.
		if(touchPos.x < 7 && touchPos.x > -1 && touchPos.y<7 && touchPos.y>-1)
		{
			return true;
		}
		return false;
	}

	public Transform CheckTouch (Vector3 touchPosition)
	{
		Vector3 touchPos = Camera.main.ScreenToWorldPoint (touchPosition);

		Collider2D touchedCollider = Physics2D.OverlapPoint (touchPos);

		// Colliders tagged Finish or Blocks count as no hit, so only other colliders at the point
		// can be selected.
		if (touchedCollider == null || touchedCollider.tag == "Finish" || touchedCollider.tag == "Blocks")
			return null;

		return touchedCollider.transform;
	}
}
