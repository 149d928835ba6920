/*
 * Serializable rank and league data, plus a plain holder for a rank result: current rank, XP
 * progress toward the next rank and league.
 */
using UnityEngine;

[System.Serializable]
public class Rank
{
	public int xpRequired;
	public int relativeXpRequiredForNextRank;
}

[System.Serializable]
public class League
{
	public int rankFrom;
	public int rankTo;
	public Sprite sprite;
	public string name;
	public int achievementIndex;
}

public class RankInfo
{
	public int rank;
	public int xpRelativeToRank;
	public int xpRequiredForNextRank;
	public double xpRequiredForNextRankPercent;
	public League league;
}
