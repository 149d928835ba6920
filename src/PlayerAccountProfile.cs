/*
 * Exposes a profile's XP, rank, currency balances and win/loss statistics as read-only properties.
 * Each property queries the PlayerAccount singleton and passes this profile, so the values can
 * belong to another player. Nothing is cached, so every read reflects the account data at that
 * moment.
 */
using UnityEngine;

public class PlayerAccountProfile : GameEnginePlayerAccountProfile 
{
    public PlayerAccountProfile(bool _isLocalUser = false) : base(_isLocalUser)
    {
    }
	
	public int xp
	{
		get
		{
			return GameEngineSingleton<PlayerAccount>.Instance.GetPlayerStatisticValue(@"XP", 0, this);
		}
	}

	public int rank
	{
		get
		{
            // Derived from xp, so it changes as soon as the XP statistic does.
            RankInfo rankInfo = GameEngineSingleton<PlayerProfile>.Instance.rankDefinition.GetRankInfo(xp);
            return rankInfo.rank;
		}
	}

	public int coins
	{
		get
		{
			return GameEngineSingleton<PlayerAccount>.Instance.GetVirtualCurrencyBalance(@"CN", this);
		}
	}
	
	public int cash
	{
		get
		{
			return GameEngineSingleton<PlayerAccount>.Instance.GetVirtualCurrencyBalance(@"CA", this);
		}
	}
	
	public int winsTotal
	{
		get
		{
			return GameEngineSingleton<PlayerAccount>.Instance.GetPlayerStatisticValue(@"Wins", 0, this);
		}
	}

    public int wonTournaments
	{
		get
		{
			// Sums the weekly, daily and league tournament-win statistics into a single count.
			return GameEngineSingleton<PlayerAccount>.Instance.GetPlayerStatisticValue(@"WonWeeklyTournaments", 0, this) + GameEngineSingleton<PlayerAccount>.Instance.GetPlayerStatisticValue(@"WonDailyTournaments", 0, this) + GameEngineSingleton<PlayerAccount>.Instance.GetPlayerStatisticValue(@"WonLeagueTournaments", 0, this);
		}
	}
	
	public int losesTotal
	{
		get
		{
			return GameEngineSingleton<PlayerAccount>.Instance.GetPlayerStatisticValue(@"Loses", 0, this);
		}
	}

    public int wonCoinsTotal
    {
        get
        {
			return GameEngineSingleton<PlayerAccount>.Instance.GetPlayerStatisticValue(@"WonCoinsTotal", 0, this);
        }
    }


}
