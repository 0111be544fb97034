public class HintManager
{
	public int[] hintsPersistance = new int[100];

	public int GetHintPersistance (int currentLevel)
	{
		int aux = hintsPersistance[currentLevel];
		aux++;
		hintsPersistance[currentLevel]=aux;
		return hintsPersistance[currentLevel];
	}
}
