// Stand-in for the platform's achievement service: records unlocked achievements and logs them.
using System.Collections.Generic;
using UnityEngine;

public class GameEngineGameCenter : MonoBehaviour
{
	public List<int> unlockedAchievements = new List<int>();

	public void UnlockAchievement(int achievementIndex)
	{
		if (!unlockedAchievements.Contains(achievementIndex))
			unlockedAchievements.Add(achievementIndex);
		Debug.Log("GameCenter: achievement " + achievementIndex + " unlocked");
	}
}
