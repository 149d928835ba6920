/*
 * Holds an item definition together with callbacks for a purchase's result and its error.
 */
using System;

public class GameEnginePlayerAccountPurchase
{
	public GameEngineItemDefinition item;

	public Action<GameEnginePurchaseItemResult> result;

	public Action<GameEnginePlayerAccountErrorPurchase> error;
}
