// Stand-in for the app store: no payment is made here, so purchases stay unpaid unless a test records one.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameEngineInAppPurchaseProduct
{
	public string identifier;
	public string formattedPrice;
}

public class GameEngineInAppPurchaseProductResult
{
	public int productIndex;
	public GameEngineInAppPurchaseProduct product;
}

public class GameEngineInAppPurchase : MonoBehaviour
{
	public static event Action<GameEngineInAppPurchaseProductResult> productPurchasedEvent;

	public List<GameEngineInAppPurchaseProduct> products = new List<GameEngineInAppPurchaseProduct>();
	public List<int> requestedProducts = new List<int>();
	Dictionary<int, int> purchaseCounts = new Dictionary<int, int>();

	public GameEngineInAppPurchaseProduct GetProductByIdentifier(string identifier)
	{
		return products.Find(p => p.identifier == identifier);
	}

	public int GetProductPurchaseCount(int productIndex, string transactionID)
	{
		int count;
		return purchaseCounts.TryGetValue(productIndex, out count) ? count : 0;
	}

	public void PurchaseProduct(int productIndex)
	{
		requestedProducts.Add(productIndex);
		Debug.Log("InAppPurchase: product " + productIndex + " not paid, no purchase completed");
	}

	public void RecordPurchase(int productIndex)
	{
		purchaseCounts[productIndex] = GetProductPurchaseCount(productIndex, null) + 1;
		Debug.Log("InAppPurchase: product " + productIndex + " purchased");
		if (productPurchasedEvent != null)
		{
			GameEngineInAppPurchaseProductResult result = new GameEngineInAppPurchaseProductResult();
			result.productIndex = productIndex;
			result.product = productIndex >= 0 && productIndex < products.Count ? products[productIndex] : null;
			productPurchasedEvent(result);
		}
	}
}
