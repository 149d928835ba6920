/*
 * Checks Photon matchmaking from the online challenges menu for a rank-3 player. Rooms are seeded
 * with a C0 property that the matcher compares with the player's rank. A room outside the accepted
 * range is skipped and a new room is created, while one inside it is joined. A revenge room or
 * challenge room named by id is joined directly.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class MatchMakingTests : Fixture
{
	[Fact]
	public void RankRulesSearchTheirRangeThenCreateARoom()
	{
		MenuManagerMainScene menuManager = LoadMenuAsRank3();
		// A room with C0 of 7 is too far from rank 3, so the player makes a room of their own and
		// becomes its master.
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
		// C0 of 2 is within range of rank 3, so that room is joined.
		Assert.Equal("Rank2", PhotonNetwork.room.Name);

		networkManager.LeaveRoom();
		// Revenge joins the room named in the cached revenge message; the room is left first so
		// the join is not refused for already being in one.
		networkManager.cachedRevengeMessage = "RevengeRoom";
		menuOnline.matchMaker.Revenge();
		Assert.Equal("RevengeRoom", PhotonNetwork.room.Name);

		networkManager.LeaveRoom();
		menuOnline.challengeRequest = new GameEngineChallengeRequest { data = new Dictionary<string, object> { { "UniqueRoomID", "ChallengeRoom" } } };
		// Showing the online menu with a challenge request joins the room named by its
		// UniqueRoomID entry.
		menuManager.ShowMenu(menuOnline);
		Assert.Equal("ChallengeRoom", PhotonNetwork.room.Name);
	}
}
