/*
 * A serializable pair of a board position and a box's number.
 */
using System;
using UnityEngine;

[Serializable]
public class RangeElement
{
	public Vector2 position;
	public int range;

	public RangeElement (Vector2 position, int range)
	{
		this.position = position;
		this.range = range;
	}
}
