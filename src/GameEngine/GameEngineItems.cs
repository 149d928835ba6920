/*
 * Keeps the registered item definitions and unlocks them when reward conditions are met.
 * AccountForReward bumps a stored counter per condition type, then grants each matching item whose
 * threshold is reached and that is not yet unlocked, flags it in storage and raises
 * onItemUnlockedByReward.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameEngineItems<T> : MonoBehaviour where T : GameEngineItems<T>
{
	public event Action<GameEngineItemDefinition> onItemUnlockedByReward;

	public List<GameEngineItemDefinition> items = new List<GameEngineItemDefinition>();

	public virtual void Awake()
	{
		// Drops any list set up before Awake, so only items added through AddItem afterwards are
		// known.
		items.Clear();
	}

	public void AddItem(GameEngineItemDefinition item)
	{
		if (item != null && !items.Contains(item))
			items.Add(item);
	}

	public GameEngineItemDefinition GetItem(string itemID)
	{
		return items.Find(item => item.itemID == itemID);
	}

	public void AccountForReward(RewardConditionType conditionType)
	{
		GameEnginePlist plist = GameEngineSingleton<GameEngineStorage>.Instance.plist;
		string key = "RewardCondition_" + conditionType;
		int count = plist.getInt(key, 0) + 1;
		plist.setInt(key, count);

		PlayerAccount account = GameEngineSingleton<PlayerAccount>.Instance;
		foreach (GameEngineItemDefinition item in items.ToArray())
		{
			if (item.rewardConditionType != conditionType || count < item.rewardConditionCount || item.unlockedOrOfflineCacheUnlocked)
				continue;
			if (account.IsUserLoggedIn())
				account.GrantItem(item);
			// The stored flag is set even offline, so the item then counts as unlocked and is
			// skipped on later counts.
			plist.setBool("ItemUnlocked_" + item.itemID, true);
			if (onItemUnlockedByReward != null)
				onItemUnlockedByReward(item);
		}
	}
}
