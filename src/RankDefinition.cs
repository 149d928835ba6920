/*
 * Turns an XP total into a rank, progress toward the next rank and a league, using serialized rank
 * thresholds and league rank ranges. GetRankInfo does the work, and xpToRank and
 * GetTournamentForLeague build on it. GetTournamentForLeague reads a tournaments field chosen by
 * the player's league name.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

[Serializable]
public class RankDefinition
{
	public List<Rank> ranks = new List<Rank>();
	public List<League> leagues = new List<League>();

	public RankInfo GetRankInfo(int xp)
	{
		// Ranks must be sorted by rising xpRequired, because the loop keeps the last threshold
		// reached; XP below every threshold stays at rank 1.
		int index = 0;
		for (int i = 0; i < ranks.Count; i++)
		{
			if (xp >= ranks[i].xpRequired)
			{
				index = i;
			}
		}

		RankInfo info = new RankInfo();
		info.rank = index + 1;
		int xpRequired = ranks.Count > 0 ? ranks[index].xpRequired : 0;
		info.xpRelativeToRank = Math.Max(0, xp - xpRequired);
		if (index + 1 < ranks.Count)
		{
			// Thresholds 0, 100 and 250 with xp 130 give index 1, rank 2, 30 XP into the rank, a
			// gap of 150 and progress 0.2. A zero gap counts as full progress.
			info.xpRequiredForNextRank = ranks[index + 1].xpRequired - xpRequired;
		}
		else if (ranks.Count > 0)
		{
			info.xpRequiredForNextRank = ranks[index].relativeXpRequiredForNextRank;
		}
		info.xpRequiredForNextRankPercent = info.xpRequiredForNextRank > 0 ? Math.Min(1.0, (double)info.xpRelativeToRank / info.xpRequiredForNextRank) : 1.0;
		info.league = GetLeague(info.rank);
		return info;
	}

	public int xpToRank(int xp)
	{
		return GetRankInfo(xp).rank;
	}

	public PlayerAccountTitleDataTournamentConfiguration GetTournamentForLeague()
	{
		PlayerAccount account = GameEngineSingleton<PlayerAccount>.Instance;
		if (account.userProfile == null || account.titleData == null || account.titleData.Tournaments == null)
		{
			return null;
		}
		League league = GetRankInfo(account.userProfile.xp).league;
		if (league == null || string.IsNullOrEmpty(league.name))
		{
			return null;
		}
		// A league named "Gold Cup" reads the public field LeagueGoldCup, matched ignoring case.
		FieldInfo field = typeof(PlayerAccountTitleDataTournamentsConfiguration).GetField("League" + league.name.Replace(" ", string.Empty), BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
		if (field == null || field.FieldType != typeof(PlayerAccountTitleDataTournamentConfiguration))
		{
			return null;
		}
		return (PlayerAccountTitleDataTournamentConfiguration)field.GetValue(account.titleData.Tournaments);
	}

	private League GetLeague(int rank)
	{
		League below = null;
		foreach (League league in leagues)
		{
			if (rank >= league.rankFrom && rank <= league.rankTo)
			{
				return league;
			}
			if (rank >= league.rankFrom)
			{
				below = league;
			}
		}
		// If no range holds the rank, this uses the last league starting at or below it, else the
		// first league; with no leagues it returns null.
		return below != null || leagues.Count == 0 ? below : leagues[0];
	}
}
