/*
 * Plays an online match against a remote player simulated by PhotonHost. UnityHost steps the
 * frames while opponent RPCs are delivered by name. The tests check how GameSynchronizer and
 * NetworkManager pass turns, time, scores and the final result to the HUD, the shared
 * MultiplayerResult and the active scene. StartMatch is the common setup and stores the opponent
 * that Deliver sends from.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class SynchronizerTests : Fixture
{
	/// <summary>
	/// Set by StartMatch or SeedRoom, so Deliver cannot be used before one of them runs.
	/// </summary>
	PhotonPlayer opponent;

	static NetworkManager Network
	{
		get { return GameEngineSingleton<NetworkManager>.Instance; }
	}

	static MultiplayerResult Result
	{
		get { return GameEngineSingleton<PlayerProfile>.Instance.multiplayerResult; }
	}

	/// <summary>
	/// Every RPC sent this way goes to view ID 998. Calls that target a particular skater's view
	/// use PhotonHost.DeliverRPC directly.
	/// </summary>
	void Deliver(string methodName, params object[] args)
	{
		PhotonHost.DeliverRPC(opponent, 998, methodName, args);
	}

	/// <summary>
	/// The order matters. The opponent joins and its skater is instantiated, each followed by a
	/// frame step. Both intros are then skipped, and a heartbeat and readiness arrive after fixed
	/// frame counts so the master side can send OnStartMatch.
	/// </summary>
	GameSynchronizer StartMatch()
	{
		OpenOnline(LoadMenuAsRank3());
		opponent = PhotonHost.AddRemotePlayer("Rival", new Dictionary<string, object> { { "PlayFabId", "RIVAL" }, { "Rank", 4 } });
		UnityHost.Step();
		PhotonHost.Instantiate(opponent, "PlayerSkater");
		UnityHost.Step();
		Global.global.hud.menuPrepare.OnSkipClicked();
		Deliver("OnSkipIntro");
		UnityHost.Steps(120);
		Deliver("OnHeartbeat");
		UnityHost.Steps(80);
		Deliver("OnPlayerReady");
		return Global.global.gameSynchronizer;
	}

	[Fact]
	public void OnlineMenuStartsTheMatchAndBothFinalScoresShowTheSummary()
	{
		GameSynchronizer synchronizer = StartMatch();

		Assert.Equal("LevelPark", SceneManager.GetActiveScene().name);
		// Exactly one OnStartMatch is sent, and 3 to 5 heartbeats go out during the frames
		// StartMatch steps.
		Assert.Single(PhotonHost.sentRPCs.FindAll(name => name == "OnStartMatch"));
		Assert.True(synchronizer.isMatchRunning);
		Assert.False(Global.global.hud.playerInfoOpponent.connectIssue.gameObject.activeSelf);
		int heartbeats = PhotonHost.sentRPCs.FindAll(name => name == "OnHeartbeat").Count;
		Assert.InRange(heartbeats, 3, 5);
		Assert.Contains("OnSetTurn", PhotonHost.bufferedRPCs);

		// After 120 one-second steps no more heartbeats are sent and the turn has passed to the
		// opponent. The opponent's final 3000 against the local 5000 then ends the match with the
		// local player as winner.
		Global.global.game.score.Value = 5000;
		UnityHost.Steps(120, 1f);
		Assert.Equal(heartbeats, PhotonHost.sentRPCs.FindAll(name => name == "OnHeartbeat").Count);
		Assert.True(Network.opponentPlayer.hasTurn);
		Deliver("OnFinalScore", 3000);

		Assert.Equal(MultiplayerResult.Reason.MatchEnd, Result.reason);
		MenuSummaryMultiplayer summary = Global.global.hud.menuSummaryMultiplayer;
		Assert.True(summary.IsOpen);
		Assert.Equal("5000", summary.previewNodeLocal.labelScore.text);
		Assert.Equal("Rival", summary.previewNodeOpponent.labelName.text);
		Assert.Equal("3000", summary.previewNodeOpponent.labelScore.text);
		Assert.True(summary.previewNodeLocal.labelWinner.gameObject.activeSelf);
		Assert.False(summary.previewNodeOpponent.labelWinner.gameObject.activeSelf);

		// Going back loads Menu. With the reward switched to GamesPlayed and set to show on
		// unlock, reloading the level shows exactly one reward bubble.
		summary.OnBackClicked();
		Assert.Equal("Menu", SceneManager.GetActiveScene().name);
		GameEngineItemDefinition reward = GameEngineSingleton<Items>.Instance.GetItem("FreeCoinsVideo");
		reward.rewardConditionType = RewardConditionType.GamesPlayed;
		reward.rewardShowMessageOnUnlock = true;
		SceneManager.LoadScene("LevelPark");
		Assert.Single(Global.global.hud.rewardBubbles);
	}

	[Fact]
	public void JoiningDeviceTakesItsTurnsFromTheMaster()
	{
		// SeedRoom creates the room first, so opening online joins it and this device is not
		// master. Turns then arrive as RPCs addressed to each skater's own view.
		MenuManagerMainScene menuManager = LoadMenuAsRank3();
		opponent = PhotonHost.SeedRoom("RivalRoom", new Dictionary<string, object> { { "C0", 4 } }, "Rival", new Dictionary<string, object> { { "PlayFabId", "RIVAL" }, { "Rank", 4 } });
		OpenOnline(menuManager);
		UnityHost.Step();
		PhotonHost.Instantiate(opponent, "PlayerSkater");
		UnityHost.Step();
		Assert.Equal("LevelPark", SceneManager.GetActiveScene().name);
		Assert.False(PhotonNetwork.player.IsMasterClient);
		PhotonHost.DeliverRPC(opponent, Network.opponentPlayer.playerSkater.GetComponent<PhotonView>().viewID, "OnSetTurn", true);
		PhotonHost.DeliverRPC(opponent, Network.localPlayer.playerSkater.GetComponent<PhotonView>().viewID, "OnSetTurn", false);
		Global.global.hud.menuPrepare.OnSkipClicked();
		Deliver("OnSkipIntro");
		Deliver("OnStartCountdown");
		UnityHost.Steps(200);
		Deliver("OnStartMatch");

		Game game = Global.global.game;
		Assert.False(Network.localPlayer.hasTurn);
		Assert.True(Network.opponentPlayer.hasTurn);
		// The clock only runs on the local turn. Five one-second steps on the opponent's turn
		// leave 120, and five on the local turn bring it to 115.
		UnityHost.Steps(5, 1f);
		Assert.Equal(120f, game.time);

		Deliver("OnChangeTurn");
		Assert.True(Network.localPlayer.hasTurn);
		Assert.False(Network.opponentPlayer.hasTurn);
		UnityHost.Steps(5, 1f);
		Assert.Equal(115f, game.time);

		// A joining device only sends a request; the turn flips when the master answers with
		// OnChangeTurn.
		Global.global.gameSynchronizer.RequestTurnChange();
		Assert.Contains("OnRequestTurnChange", PhotonHost.sentRPCs);
		Deliver("OnChangeTurn");
		Assert.False(Network.localPlayer.hasTurn);
		Assert.True(Network.opponentPlayer.hasTurn);
	}

	[Fact]
	public void TurnsSilenceAndChatReachTheHud()
	{
		GameSynchronizer synchronizer = StartMatch();
		HUD hud = Global.global.hud;
		GameObject connectIssue = hud.playerInfoOpponent.connectIssue.gameObject;
		Assert.True(Network.localPlayer.hasTurn);
		// While the opponent is silent, the warning appears between 170 and 190 frames after its
		// last heartbeat. The local turn's 200 frames raise none.
		UnityHost.Steps(200);
		Assert.False(connectIssue.activeSelf);

		synchronizer.RequestTurnChange();
		Assert.True(Network.opponentPlayer.hasTurn);
		Assert.False(Network.localPlayer.hasTurn);
		Assert.True(hud.panelTurnWait.activeSelf);
		Deliver("OnHeartbeat");
		UnityHost.Steps(170);
		Assert.False(connectIssue.activeSelf);
		UnityHost.Steps(20);
		Assert.True(connectIssue.activeSelf);

		// Any later opponent RPC clears the warning, and 90 seconds prints as "1:30".
		Deliver("SetPlayTime", 90);
		Assert.False(connectIssue.activeSelf);
		Assert.Equal("1:30", hud.playerInfoOpponent.labelTime.text);

		// A chat message fills the speech bubble and lowers the music to the taunt volume.
		Deliver("OnChatMessage", "Hello!", "hello");
		Assert.Equal("Hello!", hud.playerInfoOpponent.speechBubble.labelText.text);
		Assert.Equal(Defs.kBackgroundTauntVolume, GameEngineSingleton<GameEngineAudio>.Instance.GetBackGroundMusicVolume());
	}

	[Fact]
	public void OpponentLeavingMidMatchGivesUp()
	{
		StartMatch();
		// A revenge invite from "RIVAL" is cached. When the opponent leaves, the match becomes its
		// give-up and the local player wins. The bubble shows the give-up line and the cache is
		// replaced with "NoRevenge".
		PhotonHost.DeliverPrivateMessage("RIVAL", "RevengeRoom");
		UnityHost.Step();
		Assert.Equal("RevengeRoom", Network.cachedRevengeMessage);

		PhotonHost.RemoveRemotePlayer(opponent);

		Assert.Equal(MultiplayerResult.Reason.GiveUpOpponent, Result.reason);
		Assert.True(Result.win);
		Assert.Equal("I give up!", Global.global.hud.playerInfoOpponent.speechBubble.labelText.text);
		Assert.Equal("NoRevenge", Network.cachedRevengeMessage);
	}

	[Fact]
	public void DisconnectGivesUpLocallyAndReturnsToTheMenu()
	{
		StartMatch();

		// Losing the connection counts as a local give-up with XP loss and returns to the menu.
		PhotonHost.DropConnection();

		Assert.True(Network.disconnectedInGame);
		Assert.Equal(MultiplayerResult.Reason.GiveUpLocal, Result.reason);
		Assert.True(Result.xpLoss);
		Assert.Equal("Menu", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void OpponentPlayReachesGameAndSimulationsGiveResults()
	{
		GameSynchronizer synchronizer = StartMatch();
		Game game = Global.global.game;
		Skateboard board = Network.opponentPlayer.playerSkater.skateboard;
		Deliver("SetPlayTime", 90);
		// Extra time adds ten seconds, so 90 shows as "1:40".
		Deliver("OnExtraTime");
		Assert.Equal("1:40", Global.global.hud.playerInfoOpponent.labelTime.text);

		// A multiplier received from the opponent is applied locally but not sent back.
		Deliver("OnMultiplier", 2);
		Assert.Equal(2, game.multiplierIndex);
		Assert.True(game.multiplierFromOpponent);
		Assert.DoesNotContain("OnMultiplier", PhotonHost.sentRPCs);

		Deliver("SetTrickTextSingleTrickEnd", 360, 100, 20);
		Assert.Equal("360° +100", game.trickMessage);
		Deliver("SetTrickTextAllTricksEnd", 500, 50, 1200, false, 2, 40);
		Assert.Equal("+500", game.trickMessage);
		Assert.Equal("VARIATION BONUS x2 +40", game.bonusMessage);
		Assert.Equal(1200, game.opponentScore);
		Assert.Equal(1200, Network.opponentPlayer.score.Value);
		Deliver("SetTrickTextAllTricksFailed", true, 0, false);
		Assert.Null(game.trickMessage);
		Deliver("SetGrindTextUpdate", 40);
		Assert.Equal("GRIND +40", game.trickMessage);
		Deliver("SetAttachingRail", true, new Vector3(1f, 2f, 3f));
		Assert.True(board.opponentOnRail);
		Assert.Equal(new Vector3(1f, 2f, 3f), board.opponentRailPosition);
		Deliver("SetDomination", "Bowl", 300, true);
		Assert.Equal(300, game.opponentRamps["Bowl"]);
		Assert.Equal("Bowl TAKEN OVER", game.trickMessage);

		// SimulateLoose tells the opponent it won and records a simulated loss. SimulateWin(false)
		// then overwrites it with a win whose score beats the opponent's.
		synchronizer.SimulateLoose();
		Assert.Contains("SetSimulateWin", PhotonHost.sentRPCs);
		Assert.Equal(MultiplayerResult.Reason.Simulate, Result.reason);
		Assert.False(Result.win);
		Assert.Equal("Menu", SceneManager.GetActiveScene().name);
		synchronizer.SimulateWin(false);
		Assert.Equal(MultiplayerResult.Reason.Simulate, Result.reason);
		Assert.True(Result.win);
		Assert.True(Result.score.Value > Result.opponentScore.Value);
	}
}
