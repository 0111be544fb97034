/*
 * A serializable level: its size, its numbered boxes as RangeElements and its goals, kept in the
 * order they were added. rows holds the width and columns the height.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class Puzzle
{
	public int rows;
	public int columns;
	public List<RangeElement> rangeElements = new List<RangeElement> ();
	public List<Goal> goals = new List<Goal> ();

	public Puzzle (int width, int height)
	{
		rows = width;
		columns = height;
	}

	public void AddGoal (Goal goal)
	{
		goals.Add (goal);
	}

	public void AddRangeElement (RangeElement rangeElement)
	{
		rangeElements.Add (rangeElement);
	}
}
