/*
 * Fills a dialog for a bought store item: the title is the item name, the text lists each bundled
 * currency amount, the left button reads OK and the image shows the item sprite.
 */
using System.Collections.Generic;
using UnityEngine.UI;

public class DialogItemPurchased : Dialog
{
	public Image imageItem;

	public void ShowPurchasedItem(GameEngineStoreItem storeItem)
	{
		GameEngineItemDefinition item = storeItem.itemDefinition;
		labelHeader.text = "ITEM PURCHASED";
		labelTitle.text = item.itemName;
		List<string> contents = new List<string>();
		foreach (KeyValuePair<string, uint> currency in item.bundledVirtualCurrencies)
		{
			// N0 adds digit grouping, so 2500 coins show as "2,500 coins" under an English
			// culture.
			contents.Add(currency.Value.ToString("N0") + " " + currency.Key);
		}
		labelText.text = string.Join(", ", contents);
		labelButtonLeft.text = "OK";
		imageItem.sprite = item.itemSprite;
	}
}
