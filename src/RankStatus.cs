/*
 * Shows a rank number and its league badge. The int overload keeps the last league whose range
 * holds the rank and leaves the old sprite when none does.
 */
using UnityEngine;
using UnityEngine.UI;

public class RankStatus : MonoBehaviour
{
	public Text labelRank;
	public Image imageLeague;

	public void SetRank(int rank)
	{
		labelRank.text = rank.ToString();
		foreach (League league in GameEngineSingleton<PlayerProfile>.Instance.rankDefinition.leagues)
		{
			if (rank >= league.rankFrom && rank <= league.rankTo)
			{
				imageLeague.sprite = league.sprite;
			}
		}
	}

	public void SetRank(RankInfo rankInfo)
	{
		labelRank.text = rankInfo.rank.ToString();
		if (rankInfo.league != null)
		{
			imageLeague.sprite = rankInfo.league.sprite;
		}
	}
}
