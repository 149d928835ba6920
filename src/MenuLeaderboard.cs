/*
 * Displays one of three tournament leaderboards (daily, weekly or the player's league), with the
 * rank rewards, the top player and a live countdown to the next reset. OnMenuOpen selects the
 * league tournament, falling back to daily, calls Rebuild, and starts a half-second repeating
 * UpdateTime that OnMenuClose cancels. Rebuild highlights the selected tab, fills the reward
 * labels and asks PanelLeaderboard to load the statistic. Its completion callback copies nextReset
 * and the top player name back, and wires navigation to the first row. UpdateTime does nothing
 * until nextReset is set, so the countdown appears only after the load finishes.
 */
using PlayFab.ClientModels;
using System;
using UnityEngine;
using UnityEngine.UI;

public class MenuLeaderboard : Menu
{
	public PanelLeaderboard panelLeaderboard;

	public Sprite buttonTournamentBackgroundActive;

	public Sprite buttonTournamentBackgroundInActive;

	public Text labelYourLeagueHeader;

	public PlayerAccountTitleDataTournamentsConfiguration tournaments;

	public PlayerAccountTitleDataTournamentConfiguration activeTournament;

	public Button buttonTournamentDaily;

	public Button buttonTournamentWeekly;

	public Button buttonTournamentLeague;

	public Button buttonBack;

	private MenuManagerMainScene menuManager;

	public MenuPlayerProfilePopup menuProfilePopup;

	public Text labelRank1;

	public Text labelRank2;

	public Text labelRank3;

	public Text labelResetTime;

	public Text labelBestPlayer;

	public Image imageYourLeague;

	/// <summary>
	/// Null while a leaderboard is loading; UpdateTime treats null as nothing to show.
	/// </summary>
	public DateTime? nextReset;

	public override void Awake()
	{
		base.Awake();
		this.menuManager = GameObject.Find("MenuManager").GetComponent<MenuManagerMainScene>();
	}

	public virtual void Rebuild()
	{
		// Clearing nextReset stops the repeating UpdateTime from showing the previous tournament's
		// countdown while the new one loads.
		this.nextReset = null;
		this.labelResetTime.text = string.Empty;
		// Reference comparison: anything that is neither the weekly nor the daily configuration is
		// highlighted as the league tab.
		if (this.activeTournament == this.tournaments.WeeklyTournament)
		{
			this.buttonTournamentDaily.GetComponent<Image>().sprite = this.buttonTournamentBackgroundInActive;
			this.buttonTournamentLeague.GetComponent<Image>().sprite = this.buttonTournamentBackgroundInActive;
			this.buttonTournamentWeekly.GetComponent<Image>().sprite = this.buttonTournamentBackgroundActive;
		}
		else if (this.activeTournament == this.tournaments.DailyTournament)
		{
			this.buttonTournamentDaily.GetComponent<Image>().sprite = this.buttonTournamentBackgroundActive;
			this.buttonTournamentWeekly.GetComponent<Image>().sprite = this.buttonTournamentBackgroundInActive;
			this.buttonTournamentLeague.GetComponent<Image>().sprite = this.buttonTournamentBackgroundInActive;
		}
		else
		{
			this.buttonTournamentLeague.GetComponent<Image>().sprite = this.buttonTournamentBackgroundActive;
			this.buttonTournamentWeekly.GetComponent<Image>().sprite = this.buttonTournamentBackgroundInActive;
			this.buttonTournamentDaily.GetComponent<Image>().sprite = this.buttonTournamentBackgroundInActive;
		}
		// Down-navigation is cleared until rows exist, then restored in the load callback.
		this.buttonBack.GetComponent<GameEngineFocusable>().SetNavigationDown(null);
		this.buttonTournamentDaily.GetComponent<GameEngineFocusable>().SetNavigationDown(null);
		this.buttonTournamentWeekly.GetComponent<GameEngineFocusable>().SetNavigationDown(null);
		this.buttonTournamentLeague.GetComponent<GameEngineFocusable>().SetNavigationDown(null);
		this.labelRank1.gameObject.SetActive(false);
		this.labelRank2.gameObject.SetActive(false);
		this.labelRank3.gameObject.SetActive(false);
		// Reward labels show only when at least three ranks are configured; extra ranks beyond the
		// third are not displayed.
		if (this.activeTournament.Ranks != null && this.activeTournament.Ranks.Length >= 3)
		{
			this.labelRank1.text = string.Concat("#1 will earn ", this.activeTournament.Ranks[0]);
			this.labelRank2.text = string.Concat("#2 will earn ", this.activeTournament.Ranks[1]);
			this.labelRank3.text = string.Concat("#3 will earn ", this.activeTournament.Ranks[2]);
			this.labelRank1.gameObject.SetActive(true);
			this.labelRank2.gameObject.SetActive(true);
			this.labelRank3.gameObject.SetActive(true);
		}
		this.labelBestPlayer.text = string.Empty;
		this.UpdateTime();
		this.ShowSpinner(null, -1f);
		// Loads the active tournament's statistic; the callback runs once loading has finished.
		this.panelLeaderboard.UpdateLeaderboard(this, this.activeTournament.StatisticName, null, () => {
			this.HideSpinner();
			this.nextReset = this.panelLeaderboard.nextReset;
			if (!string.IsNullOrEmpty(this.panelLeaderboard.topPlayerName))
			{
				this.labelBestPlayer.text = string.Concat("Top Player: ", this.panelLeaderboard.topPlayerName);
			}
			else
			{
				this.labelBestPlayer.text = string.Empty;
			}
			// Every tab and the back button navigate down to the first leaderboard row, whose
			// up-navigation returns to Back.
			if (this.panelLeaderboard.scrollRect.content.childCount > 0)
			{
				this.buttonBack.GetComponent<GameEngineFocusable>().SetNavigationDown(this.panelLeaderboard.scrollRect.content.GetChild(0).GetComponent<Selectable>());
				this.buttonTournamentWeekly.GetComponent<GameEngineFocusable>().SetNavigationDown(this.panelLeaderboard.scrollRect.content.GetChild(0).GetComponent<Selectable>());
				this.buttonTournamentDaily.GetComponent<GameEngineFocusable>().SetNavigationDown(this.panelLeaderboard.scrollRect.content.GetChild(0).GetComponent<Selectable>());
				this.buttonTournamentLeague.GetComponent<GameEngineFocusable>().SetNavigationDown(this.panelLeaderboard.scrollRect.content.GetChild(0).GetComponent<Selectable>());
				this.panelLeaderboard.scrollRect.content.GetChild(0).GetComponent<GameEngineFocusable>().SetNavigationUp(this.buttonBack);
			}
			// Runs immediately, so the countdown appears without waiting for the next half-second
			// tick.
			this.UpdateTime();
		});
	}

	public override void OnMenuClose()
	{
		base.OnMenuClose();
		// The name must match the method started by InvokeRepeating in OnMenuOpen.
		base.CancelInvoke("UpdateTime");
		this.menuHeader.UpdateHeader();
	}

	public override void OnMenuOpen()
	{
		base.OnMenuOpen();
		this.labelBestPlayer.text = string.Empty;
		this.labelRank1.text = string.Empty;
		this.labelRank2.text = string.Empty;
		this.labelRank3.text = string.Empty;
		this.labelResetTime.text = string.Empty;
		// The header's leaderboard button is disabled while this menu is open.
		this.menuHeader.buttonLeaderboards.interactable = false;
		this.tournaments = GameEngineSingleton<PlayerAccount>.Instance.titleData.Tournaments;
		// A player without a league tournament falls back to the daily tournament.
		this.activeTournament = GameEngineSingleton<PlayerProfile>.Instance.rankDefinition.GetTournamentForLeague();
		if (this.activeTournament == null)
		{
			this.activeTournament = this.tournaments.DailyTournament;
		}
		this.Rebuild();
		// First tick after 0.5 seconds, then every 0.5 seconds until OnMenuClose cancels it.
		base.InvokeRepeating("UpdateTime", 0.5f, 0.5f);
		// The league name and icon come from the player's rank for their current XP.
		RankInfo rankInfo = GameEngineSingleton<PlayerProfile>.Instance.rankDefinition.GetRankInfo(GameEngineSingleton<PlayerAccount>.Instance.userProfile.xp);
		this.labelYourLeagueHeader.text = string.Concat("YOUR LEAGUE TOURNAMENT\n", rankInfo.league.name);
		this.imageYourLeague.sprite = rankInfo.league.sprite;
	}

	public override void OnMenuOpened()
	{
		base.OnMenuOpened();
	}

	public void OnBackClicked()
	{
		GameEngineSingleton<GameEngineAudio>.Instance.Click(true);
		this.menuManager.BackMenu();
	}

	public void OnDailyTournamentClicked()
	{
		GameEngineSingleton<GameEngineAudio>.Instance.Click(true);
		this.activeTournament = this.tournaments.DailyTournament;
		this.Rebuild();
	}

	public void OnLeagueTournamentClicked()
	{
		GameEngineSingleton<GameEngineAudio>.Instance.Click(true);
		PlayerAccountTitleDataTournamentConfiguration tournamentForLeague = GameEngineSingleton<PlayerProfile>.Instance.rankDefinition.GetTournamentForLeague();
		// If the player has no league tournament, the click leaves the current selection
		// unchanged.
		if (tournamentForLeague == null)
		{
			return;
		}
		this.activeTournament = tournamentForLeague;
		this.Rebuild();
	}

	public void OnWeeklyTournamentClicked()
	{
		GameEngineSingleton<GameEngineAudio>.Instance.Click(true);
		this.activeTournament = this.tournaments.WeeklyTournament;
		this.Rebuild();
	}

	public override void Update()
	{
	}

	public void UpdateTime()
	{
		if (!this.nextReset.HasValue || this.activeTournament == null)
		{
			return;
		}
		// Computed against UTC, so nextReset is treated as a UTC time.
		TimeSpan value = this.nextReset.Value - DateTime.UtcNow;
		// Under a full day the text is "Resets in 05:03:09" for 5 h 3 min 9 s; with 2 days left it
		// becomes "Resets in 2 days and 05:03:09".
		if (value.Days == 0)
		{
			this.labelResetTime.text = string.Concat(new string[] { "Resets in ", value.Hours.ToString("D2"), ":", value.Minutes.ToString("D2"), ":", value.Seconds.ToString("D2"), string.Empty });
			return;
		}
		this.labelResetTime.text = string.Concat(new string[] { "Resets in ", value.Days.ToString("D1"), " days and ", value.Hours.ToString("D2"), ":", value.Minutes.ToString("D2"), ":", value.Seconds.ToString("D2"), string.Empty });
	}
}
