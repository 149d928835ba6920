/*
 * Describes a store item and derives a single price from a map of currency ID to amount.
 */
using System.Collections.Generic;

public class GameEngineStoreItem
{
	public string storeID;
	public string itemID;
	public GameEngineItemDefinition itemDefinition;
	public GameEngineStoreItemPrices prices;
}

public class GameEngineStoreItemPrices
{
	public string purchaseCurrencyID;
	public int purchasePrice;
	public bool purchaseWithRealCurrency;

	public GameEngineStoreItemPrices(Dictionary<string, uint> virtualCurrencyPrices)
	{
		// A null map leaves the defaults in place: a null currency ID, a price of 0, and virtual
		// currency.
		if (virtualCurrencyPrices == null)
		{
			return;
		}
		// Any non-"RM" entry wins at once. An "RM" entry is only kept if nothing else follows it.
		// For example, {RM:99, CO:50} gives currency CO, price 50, virtual.
		foreach (KeyValuePair<string, uint> price in virtualCurrencyPrices)
		{
			if (price.Key != "RM")
			{
				purchaseCurrencyID = price.Key;
				purchasePrice = (int)price.Value;
				purchaseWithRealCurrency = false;
				return;
			}
			purchaseCurrencyID = price.Key;
			purchasePrice = (int)price.Value;
			purchaseWithRealCurrency = true;
		}
	}
}
