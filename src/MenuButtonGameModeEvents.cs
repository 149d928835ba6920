/// <summary>
/// On each update, after the base update, disables this button while the stored
/// "HasVisitedRewardsMenu" flag is false or absent and GetProductPurchaseCount(0, null) returns
/// zero.
/// </summary>
public class MenuButtonGameModeEvents : MenuButtonGameMode
{
	public override void Start()
	{
		base.Start();
	} 

	public override void OnUpdate()
	{
		base.OnUpdate();
		if (GameEngineSingleton<GameEngineStorage>.Instance.plist.getBool("HasVisitedRewardsMenu", false) == false)
		{
			if (GameEngineSingleton<GameEngineInAppPurchase>.Instance.GetProductPurchaseCount(0, null) == 0)
			{
				DisableItem();
			}
		}
	}
}
