/*
 * Holds a store's items, looks one up by ID, and checks whether the player can afford any unowned
 * item priced in virtual currency.
 */
using System.Collections.Generic;

public class GameEngineStore
{
	public string storeID;
	public List<GameEngineStoreItem> items = new List<GameEngineStoreItem>();

	public GameEngineStoreItem GetItem(string itemID)
	{
		// Returns the first item with a matching ID, or null when none matches.
		return items.Find(item => item.itemID == itemID);
	}

	public bool CanPurchaseAnyItemWithVirtualCurrency()
	{
		PlayerAccount account = GameEngineSingleton<PlayerAccount>.Instance;
		foreach (GameEngineStoreItem item in items)
		{
			// An item counts only if it is not sold for real currency, is not already owned, and
			// the balance covers its price.
			if (!item.prices.purchaseWithRealCurrency && !account.HasItem(item.itemID) && account.GetVirtualCurrencyBalance(item.prices.purchaseCurrencyID, null) >= item.prices.purchasePrice)
			{
				return true;
			}
		}
		return false;
	}
}
