/*
 * Stores Time.time when Start is called, as the level's start time.
 */
using UnityEngine;

public class TimeTracker
{
	float _levelStartTime;

	public TimeTracker (GameManager gameManager)
	{
	}

	public void Start ()
	{
		_levelStartTime = Time.time;
	}
}
