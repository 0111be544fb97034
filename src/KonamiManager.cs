/*
 * Tracks taps on objects tagged Konami. Each tapped object's name adds its digits to a running
 * sequence, and any other tap clears it. After every tap the sequence is compared with a fixed
 * target, and a match raises UnlockedLevel to 97 if it is lower and refreshes the menu progress.
 * Create builds the host object and injects the references, and Start sets the target and finds
 * the tagged objects that OnOffKonamiObjects toggles.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class KonamiManager : MonoBehaviour
{
	PlayerData _playerData;
	GameManager _gameManager;
	public string konamiSequence;
	string konamiCorrectSequence;

	GameObject [] konamiObjects;

	public PlayerData PlayerData{
		get{ return _playerData;}
		set{ _playerData = value;}
	}

	public GameManager GameManager{
		get{ return _gameManager;}
		set{ _gameManager = value;} 
	}

	public static KonamiManager Create (PlayerData playerData, GameManager gameManager)
	{
		GameObject obj = new GameObject ();
		obj.name = "KonamiManager";
		KonamiManager konami = obj.AddComponent<KonamiManager>();
		konami.GameManager = gameManager;
		konami.PlayerData = playerData;

		return konami;
	}

	void Start ()
	{
		konamiSequence = "";
		konamiCorrectSequence = "132122331";

		konamiObjects = GameObject.FindGameObjectsWithTag("Konami");

	}

	void Update ()
	{
		if (Input.GetMouseButtonDown(0)) {
			CheckTouch (Input.mousePosition);
		}
	}

	void GetNumberForKonamiSequence (string nameOfKonamiObject)
	{
		// Appends every digit character in the name in order; for example, a name "Btn12" adds
		// "12".
		for(int i = 0; i< nameOfKonamiObject.Length; i++)
		{
			if(Char.IsDigit(nameOfKonamiObject[i]))
			konamiSequence += nameOfKonamiObject[i];
		}

	}

	void CheckTouch (Vector3 touchPosition)
	{
		Vector3 touchPos = Camera.main.ScreenToWorldPoint (touchPosition);
		Collider2D touchedCollider = Physics2D.OverlapPoint (touchPos);

		if (touchedCollider != null && touchedCollider.tag == "Konami")
		{
			CheckKonamiSequenceCapacity (touchedCollider.name);
			Debug.Log (konamiSequence);
		}
		else
		{
			// A miss or a non-Konami tap resets progress, so the taps must come in an unbroken
			// run.
			konamiSequence = "";
		}

		CheckIsTheRightSequence ();
	}

	void CheckKonamiSequenceCapacity (string nameOfKonamiObject)
	{
		if(konamiSequence.Length > 9)
			konamiSequence.Remove(0);

		GetNumberForKonamiSequence(nameOfKonamiObject);
	}

	void CheckIsTheRightSequence ()
	{
		if (konamiSequence == konamiCorrectSequence) {
			// Only raises the unlocked level, never lowers it.
			if(_playerData.UnlockedLevel<97)
			{
				_playerData.UnlockedLevel = 97;
				_gameManager.UpdateFillAndText ();
			}
		}
	}

	public void OnOffKonamiObjects ()
	{
		foreach(GameObject go in konamiObjects)
		{
			// Each object is flipped on its own, so mixed active states stay mixed.
			if (go.activeSelf) {
				go.SetActive(false);
			} else {
				go.SetActive (true);
			}
		}
	}
}
