using Billing;

/*
 * The store's hint packs, bought through the app store's billing.
 */
public class Purchaser
{
	GameManager _gameManager;

	public Purchaser (GameManager gameManager, Analytics analytics)
	{
		_gameManager = gameManager;
	}

	// productId is "pack1" .. "pack3".
	public void BuyProductID (string productId)
	{
		Store.Buy (productId, paid => {
			if (paid)
				AddHints (_gameManager._remoteConfig.GetHintAmountPack (productId [4] - '1'));
		});
	}

	public string GetPriceAndCurrency (string productId)
	{
		return Store.Price (productId);
	}

	public void AddHints (int hintAmount)
	{
		_gameManager.playerData.Hints += hintAmount;
		_gameManager.UpdateHintText ();
		_gameManager.ShowHintMessage (hintAmount);
		_gameManager.SaveState ();
	}
}
