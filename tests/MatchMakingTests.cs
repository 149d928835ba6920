using System.Collections.Generic;
using PlayFab;
using UnityEngine;
using Xunit;

public class MatchMakingTests : Fixture
{
	static MenuOnlineChallenges OpenOnline(MenuManagerMainScene menuManager)
	{
		MenuGameMode menuGameMode = Menu<MenuGameMode>(menuManager);
		menuManager.ShowMenu(menuGameMode);
		menuGameMode.menuButtonGameModes[1].TryAutoplay();
		return Menu<MenuOnlineChallenges>(menuManager);
	}

	static MenuManagerMainScene LoadMenuAsRank3()
	{
		PlayFabServer.titleData["MatchRanking"] = "{\"Rules\":[{\"RankMin\":1,\"RankMax\":5,\"RangeMin\":1,\"RangeMax\":5},{\"RankMin\":6,\"RankMax\":10,\"RangeMin\":6,\"RangeMax\":10}]}";
		MenuManagerMainScene menuManager = LoadMenu();
		PlayFabServer.SetStatistic(Account.userProfile.userPlayerAccountID, "XP", 300);
		Account.Login();
		return menuManager;
	}

	[Fact]
	public void RankRulesSearchTheirRangeThenCreateARoom()
	{
		MenuManagerMainScene menuManager = LoadMenuAsRank3();
		PhotonHost.SeedRoom("Rank7", new Dictionary<string, object> { { "C0", 7 } });

		OpenOnline(menuManager);

		Assert.True(PhotonNetwork.inRoom);
		Assert.NotEqual("Rank7", PhotonNetwork.room.Name);
		Assert.True(PhotonNetwork.player.IsMasterClient);
		Assert.Equal(3, GameEngineSingleton<NetworkManager>.Instance.localPlayer.rank);
	}

	[Fact]
	public void RoomsInRangeRevengeAndChallengeAreJoined()
	{
		MenuManagerMainScene menuManager = LoadMenuAsRank3();
		NetworkManager networkManager = GameEngineSingleton<NetworkManager>.Instance;
		PhotonHost.SeedRoom("Rank2", new Dictionary<string, object> { { "C0", 2 } });
		PhotonHost.SeedRoom("RevengeRoom", null);
		PhotonHost.SeedRoom("ChallengeRoom", null);

		MenuOnlineChallenges menuOnline = OpenOnline(menuManager);
		Assert.Equal("Rank2", PhotonNetwork.room.Name);

		networkManager.LeaveRoom();
		networkManager.cachedRevengeMessage = "RevengeRoom";
		menuOnline.matchMaker.Revenge();
		Assert.Equal("RevengeRoom", PhotonNetwork.room.Name);

		networkManager.LeaveRoom();
		menuOnline.challengeRequest = new GameEngineChallengeRequest { data = new Dictionary<string, object> { { "UniqueRoomID", "ChallengeRoom" } } };
		menuManager.ShowMenu(menuOnline);
		Assert.Equal("ChallengeRoom", PhotonNetwork.room.Name);
	}
}
