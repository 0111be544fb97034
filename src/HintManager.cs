/// <summary>
/// Counts hint requests per level index from 0 to 99 and returns the incremented count.
/// </summary>
public class HintManager
{
	public int[] hintsPersistance = new int[100];

	public int GetHintPersistance (int currentLevel)
	{
		return ++hintsPersistance[currentLevel];
	}
}
