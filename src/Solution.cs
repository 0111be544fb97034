/*
 * A serializable list of Steps making up one level's solution.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class Solution
{
	public List<Step> steps = new List<Step> ();
}
