/*
 * Rebuilds a scrolling leaderboard from a PlayerAccount request. UpdateLeaderboard clears the
 * rows, and its success callback merges in the player's own entry, sorts by position, skips
 * repeats and other countries, and adds one row per entry through AddRow. onDone runs after
 * success or failure alike.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PanelLeaderboard : MonoBehaviour
{
	public ScrollRect scrollRect;
	public LeaderboardEntry prefabLeaderboardEntry;
	public DateTime? nextReset;
	public string topPlayerName;

	public void UpdateLeaderboard(Menu menu, string statisticName, string location, Action onDone)
	{
		GameEngineMisc.DestroyChildGameObjects(scrollRect.content.transform, true, true, false);
		// These are cleared before the request so that a failed fetch leaves no values from an
		// earlier board.
		nextReset = null;
		topPlayerName = null;
		GameEngineSingleton<PlayerAccount>.Instance.GetLeaderboard(statisticName, delegate(GameEnginePlayerAccountLeaderboardResults results)
		{
			nextReset = results.nextReset;
			List<GameEnginePlayerAccountLeaderboardEntry> entries = new List<GameEnginePlayerAccountLeaderboardEntry>(results.entries);
			if (results.playerEntry != null && !entries.Exists(e => e.playerID == results.playerEntry.playerID))
			{
				entries.Add(results.playerEntry);
			}
			entries.Sort((a, b) => a.position.CompareTo(b.position));
			HashSet<string> added = new HashSet<string>();
			foreach (GameEnginePlayerAccountLeaderboardEntry entry in entries)
			{
				// A null location keeps every country; HashSet.Add returns false for an ID already
				// shown, so each player appears only once.
				if (!added.Add(entry.playerID) || (location != null && entry.countryCode != location))
				{
					continue;
				}
				AddRow(menu as MenuLeaderboard, entry);
				// Positions are zero-based: position 0 is first place, and its row reads 1.
				if (entry.position == 0)
				{
					topPlayerName = entry.userDisplayName;
				}
			}
			if (onDone != null)
			{
				onDone();
			}
		}, delegate(GameEnginePlayerAccountError error)
		{
			if (onDone != null)
			{
				onDone();
			}
		});
	}

	void AddRow(MenuLeaderboard menuLeaderboard, GameEnginePlayerAccountLeaderboardEntry entry)
	{
		LeaderboardEntry row = Instantiate(prefabLeaderboardEntry.gameObject).GetComponent<LeaderboardEntry>();
		row.transform.SetParent(scrollRect.content, false);
		row.labelRank.text = (entry.position + 1).ToString();
		row.labelName.text = entry.userDisplayName;
		row.labelScore.text = entry.value.ToString("N0");
		row.avatarURL = entry.avatarURL;
		row.country = entry.countryCode;
		row.rankStatus.SetRank(entry.rank);
		row.UpdateProfile();
		// Rows open the profile popup only when the menu is a MenuLeaderboard with a popup set;
		// the as cast gives null for any other menu.
		if (menuLeaderboard != null && menuLeaderboard.menuProfilePopup != null)
		{
			row.onClicked = delegate()
			{
				menuLeaderboard.menuProfilePopup.playerID = entry.playerID;
				menuLeaderboard.manager.PushMenu(menuLeaderboard.menuProfilePopup);
			};
		}
	}
}
