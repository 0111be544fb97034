/*
 * Holds a goal cell and tests whether a range element sits on the goal itself or on the same row
 * or column.
 */
using System;
using UnityEngine;

[Serializable]
public class Goal
{
    public Vector2 position;

    public Goal (Vector2 position)
    {
        this.position = position;
    }

    public bool IsInline (RangeElement rangeElement)
    {
      	// A null element is never inline, and sharing the goal's cell also counts. Example: goal
      	// (3,2) and element (3,5) have equal x and goal y 2 < 5, so IsInlineBelow is true.
      	return rangeElement != null && (rangeElement.position.Equals(position) || IsInlineAbove(rangeElement) || IsInlineBelow(rangeElement) || IsInlineToLeftOf(rangeElement) || IsInlineToRightOf(rangeElement));   
    }

    /// <summary>
    /// Also returns false for null, so IsNotInline is not the exact negation of IsInline.
    /// </summary>
    public bool IsNotInline (RangeElement rangeElement)
    {
        return rangeElement != null && !IsInline (rangeElement);
    }

    /// <summary>
    /// The names describe the goal relative to the element: same y and a larger goal x mean the
    /// goal lies to its right. Coordinates are compared with exact float equality.
    /// </summary>
    public bool IsInlineToRightOf (RangeElement rangeElement)
    {
        return position.y == rangeElement.position.y && position.x > rangeElement.position.x;
    }

    public bool IsInlineToLeftOf (RangeElement rangeElement)
    {
        return position.y == rangeElement.position.y && position.x < rangeElement.position.x;
    }

    public bool IsInlineAbove (RangeElement rangeElement)
    {
        return position.x == rangeElement.position.x && position.y > rangeElement.position.y;
    }

    public bool IsInlineBelow (RangeElement rangeElement) 
    {
       return position.x == rangeElement.position.x && position.y < rangeElement.position.y;
    }
}
