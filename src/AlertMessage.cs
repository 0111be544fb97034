/*
 * Shows "+N HINTS" on the given object for 1.5 seconds of game time and then hides it again; it
 * only runs when started as a coroutine.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class AlertMessage
{
	GameObject _hintAlert;

	public AlertMessage (GameObject hintAlert)
	{
		_hintAlert = hintAlert;
	}

	public IEnumerator ShowAlertHints (int hintAmount)
	{
		_hintAlert.GetComponent<Text> ().text = "+" + hintAmount + " HINTS";
		_hintAlert.SetActive (true);
		yield return new WaitForSeconds (1.5f);
		_hintAlert.SetActive (false);
	}
}
