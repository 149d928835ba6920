/*
 * Searches for an online match by walking the title data's ranking rules in order, asking the
 * network manager to find a room in the range of each rule that fits the player's rank, and
 * hosting a room once no rule is left. Start begins a search and each Iterate call tries the next
 * rule; once hosting, Iterate does nothing until Reset or Start clears the flag.
 */
using UnityEngine;

public class MatchMaker
{
	PlayerAccountTitleDataMatchRanking matchMaking;
	GameEngineChallengeRequest challengeRequest;
	int currentRuleIndex;
	bool hostingRoom;
	
	public MatchMaker(GameEngineChallengeRequest challengeRequest_)
	{
		challengeRequest = challengeRequest_;
		matchMaking = GameEngineSingleton<PlayerAccount>.Instance.titleData.MatchRanking;
		Reset();
	}

	public void Reset()
	{
		currentRuleIndex = -1;
		hostingRoom = false;
	}
	
	public void Start()
	{
		Reset();
		Iterate();
	}
	
	// return the next rule matching the player's rank, or null if no rule is left
	PlayerAccountTitleDataMatchRankingRule GetNextRule()
	{
		var playerRank = GameEngineSingleton<PlayerProfile>.Instance.rankDefinition.xpToRank(
			GameEngineSingleton<PlayerAccount>.Instance.userProfile.xp);
		
		while (true)
		{
			currentRuleIndex++;
			// currentRuleIndex starts at -1, so the first call checks rule 0; rank bounds are
			// inclusive, e.g. a rank-5 player matches RankMin 3 and RankMax 5.
			if (currentRuleIndex >= matchMaking.Rules.Count)
				return null;
			
			var rule = matchMaking.Rules[currentRuleIndex];
			if (rule.RankMin > playerRank)
				continue;
		
			if (rule.RankMax < playerRank)
				continue;
			
			return rule;
		}
	}

	public void Iterate()
	{
		if (hostingRoom)
			return;
		
		var rule = GetNextRule();
		if (rule == null)
		{
			hostingRoom = true;
			GameEngineSingleton<NetworkManager>.Instance.CreateRoom();
		}
		else
		{
			GameEngineSingleton<NetworkManager>.Instance.FindRoom(rule.RangeMin, rule.RangeMax);
		}
	}
	
	public void Revenge()
	{
		GameEngineSingleton<NetworkManager>.Instance.JoinRoom(GameEngineSingleton<NetworkManager>.Instance.cachedRevengeMessage);
	}
	
	public void Challenge()
	{
		GameEngineSingleton<NetworkManager>.Instance.JoinRoom((string)challengeRequest.data["UniqueRoomID"]);
	}
}
