/*
 * Checks the player profile popup for the local player and for another player, and the share
 * button's rules. AddPlayer creates a server player with XP, win and loss stats, and gives it a
 * linked Facebook id only when a token is passed. Logging in with that token makes that player
 * local. Each time the popup opens it loads the profile for playerID, or the local one when none
 * is set, and closes itself when loading fails.
 */
using PlayFab;
using UnityEngine;
using Xunit;

public class ProfileTests : Fixture
{
	static string AddPlayer(string name, string country, string token, int xp, int wins, int loses)
	{
		// A null token leaves the player without a Facebook link, so only players made with a
		// token can log in through Facebook.
		string id = PlayFabServer.AddPlayer(name, country, token == null ? null : "fb-" + name, token);
		PlayFabServer.SetStatistic(id, "XP", xp);
		PlayFabServer.SetStatistic(id, "Wins", wins);
		PlayFabServer.SetStatistic(id, "Loses", loses);
		return id;
	}

	[Fact]
	public void PopupShowsTheLocalAndAnotherPlayersProfile()
	{
		string ramp = AddPlayer("Ramp", "FR", "token-ramp", 300, 3, 1);
		PlayFabServer.SetStatistic(ramp, "WonCoinsTotal", 1500);
		PlayFabServer.SetStatistic(ramp, "WonDailyTournaments", 2);
		PlayFabServer.SetStatistic(ramp, "WonWeeklyTournaments", 1);
		PlayFabServer.SetCurrency(ramp, "CN", 1234);
		string joe = AddPlayer("Joe", "US", null, 1200, 0, 0);
		MenuManagerMainScene menuManager = LoadMenu();
		GameEngineFacebook.hostAccessToken = "token-ramp";
		Account.LoginFacebook(null);

		menuManager.menuMain.menuHeader.OnPlayerProfileClicked();
		MenuPlayerProfilePopup popup = (MenuPlayerProfilePopup)menuManager.menuPlayerProfile;
		PanelProfile panel = popup.panelProfile;
		Assert.True(popup.IsOpen && panel.gameObject.activeSelf && panel.panelProfile.gameObject.activeSelf && !panel.panelLoading.gameObject.activeSelf);
		Assert.Equal("Ramp", panel.labelUserName.text);
		Assert.Equal("ID: " + ramp, panel.labelPlayerAccountID.text);
		Assert.Equal("League: Rookie", panel.labelLeague.text);
		// 300 XP is shown as 50 into a 250-point step; 50 out of 250 is 0.2 of the 96-wide bar,
		// 19.2.
		Assert.Equal("50 / 250", panel.labelXP.text);
		Assert.Equal(96f * 0.2f, panel.xpBarFill.rect.width, 3);
		Assert.True(panel.labelCoins.gameObject.activeSelf);
		Assert.Equal(1234.ToString("N0"), panel.labelCoins.text);
		// 3 wins and 1 loss make 4 games, so 75%.
		Assert.Equal("3 of 4 (75%)", panel.labelWonGames.text);
		Assert.Equal(1500.ToString("N0"), panel.labelWonCoins.text);
		// Won tournaments add daily and weekly: 2 plus 1 makes 3.
		Assert.Equal("3", panel.labelWonTournaments.text);
		Assert.Equal("FR", panel.imageCountry.sprite.name);

		menuManager.ShowMenu(menuManager.menuMain);
		popup.playerID = joe;
		menuManager.PushMenu(popup);
		Assert.Equal("Joe", panel.labelUserName.text);
		Assert.Equal("League: Talented", panel.labelLeague.text);
		Assert.Equal("200 / 1000", panel.labelXP.text);
		// Coins are shown only on the local player's profile.
		Assert.False(panel.labelCoins.gameObject.activeSelf);
		Assert.True(panel.imageCountry.gameObject.activeSelf);
		Assert.Equal("US", panel.imageCountry.sprite.name);
		Assert.Equal("Ramp", Account.userProfile.userDisplayName);
	}

	[Fact]
	public void ShareOnlyTheLocalIdOnTouchBuildsAndCloseWhenLoadingFails()
	{
		string joe = AddPlayer("Joe", "US", null, 0, 0, 0);
		MenuManagerMainScene menuManager = LoadMenu();
		MenuHeader header = menuManager.menuMain.menuHeader;
		MenuPlayerProfilePopup popup = (MenuPlayerProfilePopup)menuManager.menuPlayerProfile;
		PanelProfile panel = popup.panelProfile;
		GameEngineBuildConfiguration build = GameEngine.buildConfiguration;
		// The build configuration is static and shared with other tests, so the finally block puts
		// it back even if an assertion fails.
		try
		{
			header.OnPlayerProfileClicked();
			panel.OnShareClicked();
			Assert.False(panel.labelTouchToShare.gameObject.activeSelf);

			// A touch build shows the "touch to share" hint, but only on the local player's own
			// profile.
			GameEngine.buildConfiguration = new GameEngineBuildConfiguration(true, "Skate");
			header.OnPlayerProfileClicked();
			Assert.True(panel.labelTouchToShare.gameObject.activeSelf);
			panel.OnShareClicked();
			popup.playerID = joe;
			menuManager.ShowMenu(popup);
			Assert.False(panel.labelTouchToShare.gameObject.activeSelf);
			panel.OnShareClicked();
			// The single shared entry shows that only the touch-build click on the local profile
			// produced a share, and that it carries the local id.
			Assert.Equal(new[] { "My Skate Profile ID: " + Account.userProfile.userPlayerAccountID }, GameEngineSingleton<GameEngineSharing>.Instance.shared);
		}
		finally
		{
			GameEngine.buildConfiguration = build;
		}

		// The profile load fails, so the popup closes itself and the main menu stays current.
		PlayFabServer.failNextCall = true;
		menuManager.ShowMenu(popup);
		Assert.False(popup.IsOpen);
		Assert.Same(menuManager.menuMain, menuManager.CurrentMenu);
	}
}
