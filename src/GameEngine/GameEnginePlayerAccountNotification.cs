/*
 * A news notification plus its local read and completion state. Load restores that state from the
 * plist under keys built from NewsId; MarkRead and MarkComplete update memory and plist together,
 * and completing a reward notification asks the player account to claim it.
 */
using UnityEngine;

public class GameEnginePlayerAccountNotification
{
	public enum NotificationType
	{
		Message,
		Reward
	}

	public string NewsId;
	public NotificationType Type;
	public string TopHeader;
	public string Title;
	public string Message;
	public string Image;
	public string Sound;
	public Texture2D texture;
	public string Action;
	public string ActionLabel;
	public string ActionParam;
	public string AnalyticsName;
	public string PurchaseOpenStoreId;
	public string RewardCurrency;
	public int RewardCurrencyValue;
	public GameEngineItemDefinition RewardItem;
	public GameEngineItemDefinition ItemDefinition;
	public GameEngineStoreItem StoreItem;
	public GameEngineStoreItem StoreItemOriginal;
	public bool ShowOriginalPrice;
	public bool ShowBundleContents;
	public bool isRead;
	public bool isComplete;
	public bool actionCompleted;

	public void Load()
	{
		GameEnginePlist plist = GameEngineSingleton<GameEngineStorage>.Instance.plist;
		isRead = plist.getBool("NotificationRead_" + NewsId, false);
		// Stored state: 0 not complete, 1 complete without the action, 2 complete with the action
		// done.
		int state = plist.getInt("NotificationComplete_" + NewsId, 0);
		isComplete = state != 0;
		actionCompleted = state == 2;
	}

	public void MarkRead()
	{
		isRead = true;
		GameEngineSingleton<GameEngineStorage>.Instance.plist.setBool("NotificationRead_" + NewsId, true);
	}

	public void MarkComplete(bool completed)
	{
		// Computed before the flags change so a reward is claimed only the first time its action
		// completes; a later MarkComplete(false) keeps state 2.
		bool claim = completed && !actionCompleted && Type == NotificationType.Reward;
		MarkRead();
		isComplete = true;
		actionCompleted = actionCompleted || completed;
		GameEngineSingleton<GameEngineStorage>.Instance.plist.setInt("NotificationComplete_" + NewsId, actionCompleted ? 2 : 1);
		if (claim)
		{
			GameEngineSingleton<PlayerAccount>.Instance.ClaimNotificationReward(this);
		}
	}
}
