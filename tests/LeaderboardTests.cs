/*
 * Opens the leaderboard from the header and checks which tournament tab is picked first, the rows,
 * the reward labels, the top-player line and the reset countdown. Lines joins rank, name and score
 * for each row so a whole table can be compared at once. The second test replaces the fixture's
 * tournament title data to show the league tab is preferred, and that the tabs switch the active
 * tournament and the reward labels.
 */
using System;
using System.Collections.Generic;
using PlayFab;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LeaderboardTests : Fixture
{
	static List<LeaderboardEntry> Rows(MenuLeaderboard menu)
	{
		List<LeaderboardEntry> rows = new List<LeaderboardEntry>();
		// Every child of the scroll content is expected to be a LeaderboardEntry; any other child
		// would add a null row.
		foreach (Transform child in menu.panelLeaderboard.scrollRect.content)
		{
			rows.Add(child.GetComponent<LeaderboardEntry>());
		}
		return rows;
	}

	static List<string> Lines(MenuLeaderboard menu)
	{
		return Rows(menu).ConvertAll(r => r.labelRank.text + " " + r.labelName.text + " " + r.labelScore.text);
	}

	[Fact]
	public void DailyLeaderboardShowsRowsRewardsTopPlayerAndCountdown()
	{
		MenuManagerMainScene menuManager = LoadMenu();
		menuManager.menuMain.menuHeader.OnGameCenterClicked();
		MenuLeaderboard menu = menuManager.menuLeaderboard;

		Assert.Same(menu.tournaments.LeagueRookie, menu.activeTournament);
		Assert.Equal(new[] { "1 KickflipKid 450", "2 RailQueen 300" }, Lines(menu).GetRange(0, 2));
		// The header's leaderboard button is disabled while the menu is open and enabled again
		// after Back.
		Assert.False(menuManager.menuMain.menuHeader.buttonLeaderboards.interactable);
		menu.OnDailyTournamentClicked();
		Assert.Equal(new[] { "#1 will earn 1000", "#2 will earn 500", "#3 will earn 250" }, new[] { menu.labelRank1.text, menu.labelRank2.text, menu.labelRank3.text });
		// The local player appears at the end with a score of 0, after the seeded entries.
		Assert.Equal(new[] { "1 RailQueen 420", "2 KickflipKid 260", "3 SkaterJoe 90", "4 " + Account.userProfile.userDisplayName + " 0" }, Lines(menu));
		Assert.Equal("DE", Rows(menu)[0].imageCountry.sprite.name);
		Assert.Equal("6", Rows(menu)[0].rankStatus.labelRank.text);
		Assert.Equal("Top Player: RailQueen", menu.labelBestPlayer.text);
		// With less than a day left the countdown shows only hours, minutes and seconds.
		Assert.Matches(@"^Resets in \d\d:\d\d:\d\d$", menu.labelResetTime.text);

		// Moving the reset a day and two hours ahead switches the label to the format that
		// includes days on the next refresh.
		menu.nextReset = DateTime.UtcNow.AddDays(1).AddHours(2).AddSeconds(0.5);
		UnityHost.Step(0.6f);
		Assert.Equal("Resets in 1 days and 02:00:00", menu.labelResetTime.text);

		Rows(menu)[1].OnClicked();
		Assert.True(menu.menuProfilePopup.IsOpen);
		Assert.Equal("KickflipKid", menu.menuProfilePopup.panelProfile.labelUserName.text);
		menu.menuProfilePopup.OnBackClicked();

		menu.OnBackClicked();
		Assert.True(menuManager.menuMain.menuHeader.buttonLeaderboards.interactable);
		// Once the menu is closed the countdown stops updating, so the label keeps the day format.
		menu.nextReset = DateTime.UtcNow.AddHours(5);
		UnityHost.Step(0.6f);
		Assert.False(menu.IsOpen);
		Assert.Equal("Resets in 1 days and 02:00:00", menu.labelResetTime.text);
	}

	[Fact]
	public void LeagueTournamentIsPreferredAndTabsSwitch()
	{
		// Daily here lists two reward ranks and weekly three; these values decide what the rank
		// labels show after each tab switch below.
		PlayFabServer.titleData["Tournaments"] = "{\"DailyTournament\":{\"Ranks\":[100,50],\"StatisticName\":\"DailyTournament\"},\"WeeklyTournament\":{\"Ranks\":[5000,2500,1000],\"StatisticName\":\"WeeklyTournament\"},\"LeagueRookie\":{\"Ranks\":[500,250,100],\"StatisticName\":\"LeagueRookie\"}}";
		MenuManagerMainScene menuManager = LoadMenu();
		menuManager.menuMain.menuHeader.OnGameCenterClicked();
		MenuLeaderboard menu = menuManager.menuLeaderboard;

		Assert.Same(menu.tournaments.LeagueRookie, menu.activeTournament);
		Assert.Same(menu.buttonTournamentBackgroundActive, menu.buttonTournamentLeague.GetComponent<Image>().sprite);
		Assert.Equal("Top Player: KickflipKid", menu.labelBestPlayer.text);

		menu.OnDailyTournamentClicked();
		Assert.False(menu.labelRank1.gameObject.activeSelf);
		Assert.Equal("Top Player: RailQueen", menu.labelBestPlayer.text);

		menu.OnWeeklyTournamentClicked();
		Assert.Same(menu.buttonTournamentBackgroundActive, menu.buttonTournamentWeekly.GetComponent<Image>().sprite);
		Assert.Equal("#1 will earn 5000", menu.labelRank1.text);
		Assert.Equal(5, Rows(menu).Count);

		// Renaming the first league makes the league tab open the weekly tournament instead.
		GameEngineSingleton<PlayerProfile>.Instance.rankDefinition.leagues[0].name = "Bronze";
		menu.OnLeagueTournamentClicked();
		Assert.Same(menu.tournaments.WeeklyTournament, menu.activeTournament);
		Assert.Equal(5, Rows(menu).Count);
	}
}
