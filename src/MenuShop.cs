/// <summary>
/// Shop menu that switches between an items panel and a currency panel, where "CA" selects Cash and
/// any other code selects Coins. Purchases run behind the spinner. On success the panel is redrawn
/// with a message naming the original item when one is given. Insufficient funds open the currency
/// panel for the item's price currency, and other errors show their message.
/// </summary>
public class MenuShop : Menu
{
	public ShopPanel showPanelItems;
	public ShopPanel shopPanelCurrency;

	public void ShowItems()
	{
		shopPanelCurrency.gameObject.SetActive(false);
		showPanelItems.Show("Items", null);
	}

	public void ShowCurrency(string currencyCode, string message = null)
	{
		showPanelItems.gameObject.SetActive(false);
		shopPanelCurrency.Show(currencyCode == "CA" ? "Cash" : "Coins", message);
	}

	public void PurchaseItem(ShopPanel panel, GameEngineStoreItem storeItem, GameEngineStoreItem storeItemOriginal)
	{
		if (storeItem == null)
		{
			return;
		}
		GameEngineStoreItem shown = storeItemOriginal ?? storeItem;
		ShowSpinner(null);
		GameEngineSingleton<PlayerAccount>.Instance.PurchaseItem(storeItem, delegate(GameEnginePurchaseItemResult result)
		{
			HideSpinner();
			panel.Show(panel.storeID, "Purchased " + shown.itemDefinition.itemName);
		}, delegate(GameEnginePlayerAccountErrorPurchase error)
		{
			HideSpinner();
			if (error.insufficientFunds)
			{
				ShowCurrency(storeItem.prices.purchaseCurrencyID, "Insufficient funds");
			}
			else
			{
				panel.Show(panel.storeID, error.errorMessage);
			}
		});
	}
}
