using UnityEngine;

/*
 * No remote config service here: its defaults are the values.
 */
public class RemoteConfig
{
	static readonly int[] HINT_AMOUNT_PACK = { 5, 15, 40 };

	public RemoteConfig (Analytics analytics)
	{
	}

	public int GetNumberOfPacks ()
	{
		return 5;
	}

	public string GetPackJson (int pack)
	{
		return Resources.Load<TextAsset> ("Packs/pack" + pack).text;
	}

	public int GetNumberOfHintsAd ()
	{
		return 2;
	}

	public int GetHintAmountPack (int pack)
	{
		return HINT_AMOUNT_PACK [pack];
	}
}
