/*
 * Runs the game-mode menu and the free-ride level picker against the fixture's scripted back end
 * to check routing, unlocks, entry fees and offline play. Each test starts from LoadMenu, changes
 * profile, server or storage data, then opens a menu through MenuManagerMainScene. It asserts on
 * the widgets and on singleton state that the menus share: PlayerProfile, NetworkManager, Account
 * and the storage plist. The last two tests also check that an entry fee moves the player into the
 * level scene and lowers the CN balance, either on the server or in stored offline currency.
 */
using System.Linq;
using PlayFab;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class GameModeTests : Fixture
{
	[Fact]
	public void GameModeMenuResetsConnectsAndRoutes()
	{
		MenuManagerMainScene menuManager = LoadMenu();
		MenuGameMode menu = Menu<MenuGameMode>(menuManager);
		NetworkManager network = GameEngineSingleton<NetworkManager>.Instance;
		// Both rewards are granted before the menu opens, so the third game-mode button is gated
		// only by the rewards-menu visit flag set further down.
		Account.GrantItem(menu.rewardPlayedTutorial);
		Account.GrantItem(menu.rewardOpenedRewardsMenu);
		MenuButtonGameModeEvents events = (MenuButtonGameModeEvents)menu.menuButtonGameModes[2];
		// A pending return target is planted so the test can show that opening the game-mode menu
		// clears it.
		GameEngineSingleton<PlayerProfile>.Instance.returnToMenuAfterGame = "MenuGameModeFreeRide";

		menuManager.ShowMenu(menu);
		Assert.Null(GameEngineSingleton<PlayerProfile>.Instance.returnToMenuAfterGame);
		Assert.Same(menu.audioClipStandard, GameEngineSingleton<GameEngineAudio>.Instance.audioSourceBackground.clip);
		Assert.True(network.IsConnected());
		Assert.False(events.isEnabled);
		// The visit flag lives in the plist, and UpdateButtons has to be called again for the
		// button to notice it; the menu does not watch storage on its own.
		GameEngineSingleton<GameEngineStorage>.Instance.plist.setBool("HasVisitedRewardsMenu", true);
		menu.UpdateButtons();
		Assert.True(events.isEnabled);

		// From the game-mode menu the room request leaves the player outside any room and opens
		// the notification popup instead.
		network.CreateRoom();
		UnityHost.Step();
		Assert.False(PhotonNetwork.inRoom);
		Assert.True(menuManager.menuNotificationPopup.IsOpen);

		// Autoplay on the first mode button opens the free-ride menu, and a room request made from
		// there does join.
		menu.menuButtonGameModes[0].TryAutoplay();
		MenuGameModeFreeRide freeRide = (MenuGameModeFreeRide)menuManager.CurrentMenu;
		network.CreateRoom();
		UnityHost.Step();
		Assert.True(PhotonNetwork.inRoom);
		freeRide.OnBackClicked();
		Assert.Same(menu, menuManager.CurrentMenu);
		menu.OnBackClicked();
		Assert.Same(menuManager.menuMain, menuManager.CurrentMenu);
	}

	[Fact]
	public void PendingReLoginShowsMainAndAutoplayClicksAMode()
	{
		MenuManagerMainScene menuManager = LoadMenu();
		MenuGameMode menu = Menu<MenuGameMode>(menuManager);
		// Advancing 4000 seconds sets up the pending re-login case, so the first attempt to show
		// the menu ends on the main menu and clears that requirement.
		UnityHost.Step(4000f);
		menuManager.ShowMenu(menu);
		Assert.Same(menuManager.menuMain, menuManager.CurrentMenu);
		Assert.False(Account.IsReLoginRequired(false));

		GameEngineSingleton<PlayerProfile>.Instance.autoPlay = true;
		menuManager.ShowMenu(menu);
		// The 3000-frame cap keeps the loop finite if autoplay never leaves the menu; the type
		// check below then fails rather than hangs.
		for (int frame = 0; frame < 3000 && menuManager.CurrentMenu == menu; frame++)
		{
			UnityHost.Step();
		}
		Assert.IsType<MenuOnlineChallenges>(menuManager.CurrentMenu);
	}

	[Fact]
	public void FreeRideLocksByRankKeepsTheLastLevelAndChargesOnline()
	{
		MenuManagerMainScene menuManager = LoadMenu();
		// The second level's free-ride lock rank is set to 3. With 300 XP the test expects only
		// the third node to be locked.
		GameEngineSingleton<PlayerProfile>.Instance.levelDefinitions[1].lockRankFreeRide = 3;
		PlayFabServer.SetStatistic(Account.userProfile.userPlayerAccountID, "XP", 300);
		PlayFabServer.SetCurrency(Account.userProfile.userPlayerAccountID, "CN", 100);
		Account.Login();
		// Pending notifications are completed so no popup takes over the current menu during the
		// checks.
		Account.notifications.ForEach(n => n.MarkComplete(false));
		MenuGameModeFreeRide menu = Menu<MenuGameModeFreeRide>(menuManager);
		menuManager.ShowMenu(menu);

		Assert.Equal(new[] { false, false, true }, menu.panelLevelNodes.Cast<Transform>().Select(t => t.GetComponent<PanelLevelNode>().isLocked));
		UnityHost.Step();
		// The fees are read one frame after showing because the labels fill in during that step:
		// free, 60 and 100 for the three nodes.
		Assert.Equal(new[] { "FREE", "60", "100" }, menu.panelLevelNodes.Cast<Transform>().Select(t => t.GetComponent<PanelLevelNode>().labelFee.text));
		menu.scrollViewLevels.ScrollTo(2);
		Assert.False(menu.buttonNext.interactable);
		menu.scrollViewLevels.ScrollTo(1);
		Assert.True(menu.buttonNext.interactable);
		// Leaving and coming back must keep the level that was focused last, which was the second
		// one.
		menu.OnBackClicked();
		menuManager.ShowMenu(menu);
		Assert.Equal("Harbour", menu.levelSelected.levelName);

		menu.OnNextClicked();
		Assert.Equal("LevelHarbour", SceneManager.GetActiveScene().name);
		// Paying the 60 fee from a balance of 100 leaves 40.
		Assert.Equal(40, Account.userProfile.coins);

		menuManager = LoadMenu();
		Assert.Equal("40", menuManager.menuMain.menuHeader.labelCoins.text);
		menu = Menu<MenuGameModeFreeRide>(menuManager);
		menu.OnNextClicked();
		// With 40 coins the 60 fee cannot be paid, so the player is sent to the shop's coin store.
		Assert.Same(menuManager.menuItems, menuManager.CurrentMenu);
		Assert.Equal("Coins", menuManager.menuItems.shopPanelCurrency.storeID);
	}

	[Fact]
	public void FreeRideOfflineUsesStoredCoinsOrShowsTheDialog()
	{
		// Failing the next server call makes login fail, so the session runs offline from plist
		// values.
		PlayFabServer.failNextCall = true;
		GameEnginePlist plist = GameEngineSingleton<GameEngineStorage>.Instance.plist;
		plist.setInt("OfflineCurrency_CN", 100);
		// The stored last-played level preselects that level when the menu opens.
		plist.setString("LastPlayedLevel", "Harbour");
		MenuManagerMainScene menuManager = LoadMenu();
		MenuGameModeFreeRide menu = Menu<MenuGameModeFreeRide>(menuManager);
		menuManager.ShowMenu(menu);
		menu.OnNextClicked();
		Assert.Equal("LevelHarbour", SceneManager.GetActiveScene().name);
		// Offline, the fee comes out of OfflineCurrency_CN: 100 minus 60 leaves 40.
		Assert.Equal(40, plist.getInt("OfflineCurrency_CN", 0));

		menuManager = LoadMenu();
		Menu<MenuGameModeFreeRide>(menuManager).OnNextClicked();
		// The second try cannot cover 60 with 40 stored coins, so a dialog opens in place of the
		// shop, and its left button goes back to the main menu.
		Dialog dialog = (Dialog)menuManager.CurrentMenu;
		Assert.Equal("INSUFFICIENT FUNDS", dialog.labelHeader.text);
		dialog.OnLeftButtonClicked();
		Assert.Same(menuManager.menuMain, menuManager.CurrentMenu);
	}
}
