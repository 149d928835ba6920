/*
 * Describes one unlockable item: identity, sprite, catalog-bundled currencies, the reward
 * condition that unlocks it and a grant cooldown; unlock state comes from the account or a stored
 * offline flag.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameEngineItemDefinition : ScriptableObject
{
	public string itemID;
	public string itemName;
	public Sprite itemSprite;
	public Dictionary<string, uint> bundledVirtualCurrencies = new Dictionary<string, uint>();
	public bool rewardShowMessageOnUnlock;
	public RewardConditionType rewardConditionType;
	public int rewardConditionCount;
	public int cooldownSeconds;
	public DateTime lastGranted;

	public bool unlocked
	{
		get { return GameEngineSingleton<PlayerAccount>.Instance.HasItem(itemID); }
	}

	public bool unlockedOrOfflineCacheUnlocked
	{
		get { return unlocked || GameEngineSingleton<GameEngineStorage>.Instance.plist.getBool("ItemUnlocked_" + itemID, false); }
	}

	public int availableInSeconds
	{
		get
		{
			if (cooldownSeconds <= 0 || lastGranted == default(DateTime))
				return 0;
			double left = cooldownSeconds - (DateTime.UtcNow - lastGranted).TotalSeconds;
			// With a 60 s cooldown granted 10.2 s ago, left is 49.8 and becomes 50; an expired
			// cooldown gives 0.
			return left > 0 ? (int)Math.Ceiling(left) : 0;
		}
	}
}
