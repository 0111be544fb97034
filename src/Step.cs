/*
 * One move: the box's board position and the direction it grew.
 */
using System;
using UnityEngine;

[Serializable]
public class Step
{
	public Vector2 position;
	public Vector2 direction;
}
