/*
 * Keeps a two-player match in step over Photon RPCs: readiness, intro skipping, countdown, turn
 * handover, scores, chat and leaving. Each Send method broadcasts to peers, and the matching
 * PunRPC handler updates the shared NetworkManager player records, the HUD and the Game. The
 * master client decides when the match starts, when the countdown begins and whether a turn change
 * goes ahead. Registered listeners get start, countdown, leave and taunt-sound callbacks, always
 * through a copy of the list. The match outcome comes from both players' hasFinished and leftGame
 * flags and is stored once in PlayerProfile.multiplayerResult.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameSynchronizer : Photon.PunBehaviour, INetworkManagerListener, IGameEngineNetworkManagerListener {

	public bool isMatchRunning = false;
	public bool isIntroSkipped = false;

	public NetworkManager networkManager = null;
	public List<IGameSynchronizerListener> listeners = new List<IGameSynchronizerListener>();
	private Chat lastChatSent = null;
	/// <summary>
	/// Starts very large, so the check in OnNetworkPlayerDisconnected for a chat sent within the
	/// last 1.5 seconds is false until a chat is actually sent.
	/// </summary>
	private float timeSinceLastChatMessageSend = 10000f;
	/// <summary>
	/// Set once teardown begins; it blocks a second LeaveGame run and stops CancelLeaveGame from
	/// cancelling anything.
	/// </summary>
	private bool leavingGame = false;
	/// <summary>
	/// Read by the parameterless LeaveGame; LeaveGame(delay, notifyOthers) sets it before the
	/// scheduled call fires.
	/// </summary>
	private bool notifyOthersOnLeave = false;
	private bool showedOpponentLeave = false;
	/// <summary>
	/// Seconds since the opponent last sent a heartbeat or play time. Update adds frame time to it,
	/// and OnHeartbeat and SetPlayTime reset it to zero.
	/// </summary>
	private float timeSinceOpponentPlayTime = 0f;

	public void Awake() {
		PhotonView photonView = this.GetComponent<PhotonView>();
		photonView.viewID = 998; //View ID needs to be unique across the network

		networkManager = GameEngineSingleton<NetworkManager>.Instance;

		// The listener is added only in multiplayer, but OnDestroy removes it in every case.
		if (GameEngineSingleton<NetworkManager>.Instance.IsMultiPlayer()) {
			networkManager.AddListener(this);
		}
		// Clears any earlier match result, because TryCreateResult only fills an empty slot.
		GameEngineSingleton<PlayerProfile>.Instance.multiplayerResult = null;
	}

	private void Update() {
		timeSinceLastChatMessageSend += Time.deltaTime;

		// Counts toward a connection warning only when opponent traffic is expected: the local
		// player has skipped the intro, the opponent has not finished, and either the match has
		// not started yet or the opponent holds the turn.
		bool playSync = networkManager.IsMultiPlayer() && 
						networkManager.localPlayer.skippedIntro && 
						networkManager.opponentPlayer != null && 
						!networkManager.opponentPlayer.hasFinished &&
						(!isMatchRunning || (isMatchRunning && networkManager.opponentPlayer.hasTurn));

		if (playSync) {
			timeSinceOpponentPlayTime += Time.deltaTime;
			// After 3 seconds of silence the warning is shown. The counter then drops to -10000,
			// so the warning is not raised again for roughly 10003 more seconds unless a heartbeat
			// or play-time message first resets it to zero.
			if (timeSinceOpponentPlayTime > 3f) {
				Global.global.hud.ShowOpponentConnectionIssue(true);
				timeSinceOpponentPlayTime = -10000f;
			}
		}
	}

	public void OnDestroy() {
		networkManager.RemoveListener(this);
	}

	/// <summary>
	/// An object with no view, no owner (owner id 0) or an unknown owner is always controllable.
	/// Otherwise control follows whether the owning player currently holds the turn.
	/// </summary>
	public bool HasControl(PhotonView photonView) {
		if (photonView == null || photonView.ownerId == 0) {
			return true;
		}
		NetworkPlayer player = networkManager.GetPlayer(photonView.ownerId);
		if (player == null) {
			return true;
		}
		return player.hasTurn;
	}

	public void SendHeartbeat() {
		this.photonView.RPC ("OnHeartbeat", PhotonTargets.Others);
	}

	[PunRPC]
	public void OnHeartbeat(PhotonMessageInfo info)
	{
		this.timeSinceOpponentPlayTime = 0f;
		Global.global.hud.ShowOpponentConnectionIssue(false);
	}

	public void PlayerReady() {
		// Buffered to all, the local client included, so every client marks the sender ready,
		// including clients that join later.
		this.photonView.RPC ("OnPlayerReady", PhotonTargets.AllBuffered);
	}

	[PunRPC]
	public void OnPlayerReady(PhotonMessageInfo info)
	{
		NetworkPlayer player = GameEngineSingleton<NetworkManager>.Instance.GetPlayer(info.sender.ID);
		player.isReady = true;

		// Only the master starts the match, once both players' ready flags are set, so
		// OnStartMatch is broadcast a single time.
		if (PhotonNetwork.player.IsMasterClient) {
			if (networkManager.localPlayer.isReady && networkManager.opponentPlayer.isReady) {
				this.photonView.RPC ("OnStartMatch", PhotonTargets.AllBuffered);
			}
		}
	}

	[PunRPC]
	public void OnStartMatch(PhotonMessageInfo info)
	{
		Global.global.hud.HideProfile();
		isMatchRunning = true;

		// Copying the list lets a listener add or remove itself from inside its callback without
		// breaking the enumeration.
		List<IGameSynchronizerListener> listenersCopy = new List<IGameSynchronizerListener>(listeners);
		foreach(IGameSynchronizerListener listener in listenersCopy) {
			listener.OnStartMatch();
		}
	}

	[PunRPC]
	public void OnLeaveGame(PhotonMessageInfo info)
	{
		PhotonPlayer player = info.sender;

		NetworkPlayer networkPlayer = GameEngineSingleton<NetworkManager>.Instance.GetPlayer(player.ID);

		PlayerLeftGame(networkPlayer);
	}

	public void PlayerLeftGame(NetworkPlayer player) {
		// Captured before the flag is set, so the revenge message below is changed only on the
		// first leave notice for this player.
		bool wasLeaving = player.leftGame;
		player.leftGame = true;
		
		// Runs after leftGame is set, because the chosen result depends on it.
		this.TryCreateResult();

		if (player.isOpponent && !showedOpponentLeave) {
			if (!networkManager.localPlayer.hasFinished || !networkManager.opponentPlayer.hasFinished) {
				Global.global.hud.playerInfoOpponent.speechBubble.Show("I give up!", 3f);
				showedOpponentLeave = true;
			}
		}

		if (player == networkManager.opponentPlayer) {
			// If the local player has already finished, the client leaves after 1.5 seconds unless
			// the summary is open. If the opponent left while holding the turn, the turn is taken
			// back when allowed; otherwise the client leaves.
			if (networkManager.localPlayer.hasFinished) {
				if (!Global.global.hud.IsMultiplayerSummaryOpen()) {
					LeaveGame(1.5f, false);
				}
			} else if (!networkManager.localPlayer.hasTurn) {
				if (CanChangeTurn()) {
					OnChangeTurn();
				} else {
					LeaveGame(1.5f, false);
				}
			}

			// Only an opponent who disconnected without finishing, on the first notice, overwrites
			// the cached revenge message.
			if (!wasLeaving && !player.hasFinished && player.connectionState == GameEngineNetworkPlayer.ConnectionState.Disconnected) {
				GameEngineSingleton<NetworkManager>.Instance.cachedRevengeMessage = "NoRevenge";
			}
			Global.global.hud.SetInvalidOpponentTime(false);
		} else {
			// Any player other than the opponent, such as the local player from
			// OnNetworkDisconnected, leaves at once using the current notifyOthersOnLeave value.
			LeaveGame();
		}
	}

	public void CancelLeaveGame() {
		// A pending delayed leave is cancelled only if teardown has not started.
		if (!leavingGame) {
			CancelInvoke("LeaveGame");
		}
	}

	public void LeaveGame(float delay, bool notifyOthers = true) {
		notifyOthersOnLeave = notifyOthers;
		// A delay of exactly zero runs the leave at once; any other value schedules it with
		// Unity's Invoke.
		if (delay == 0f) {
			LeaveGame();
		} else {
			Invoke("LeaveGame", delay);
		}
	}

	public void LeaveGame () {
		if (leavingGame) {
			return;
		}

		// The notice is buffered so that peers joining the room later also receive it.
		if (notifyOthersOnLeave) {
			this.photonView.RPC ("OnLeaveGame", PhotonTargets.OthersBuffered);
		}
		leavingGame = true;

		// Teardown order: notify listeners, mark the local player as left, settle the result, drop
		// this player's buffered RPCs while still connected, pause incoming messages, leave the
		// room, then load the menu scene.
		List<IGameSynchronizerListener> listenersCopy = new List<IGameSynchronizerListener>(listeners);
		foreach(IGameSynchronizerListener listener in listenersCopy) {
			listener.OnLeaveGame();
		}

		networkManager.localPlayer.leftGame = true;
		this.TryCreateResult();

		if (GameEngineSingleton<NetworkManager>.Instance.IsConnected()) {
			networkManager.RemoveRPCs(networkManager.localPlayer);
		}

		networkManager.PauseMessageQueue();

		networkManager.LeaveRoom();

		Global.global.hud.UnregisterCallbacks();
		SceneManager.LoadScene("Menu");
	}

	public PlayerState GetPlayerState(PhotonView photonView) {
		if (photonView == null) {
			return PlayerState.SinglePlayer;
		}
		// A view with no network context, or any view outside multiplayer, counts as single
		// player.
		if (GameEngineSingleton<NetworkManager>.Instance.IsMultiPlayer()) {
			if (photonView.isMine) {
				return PlayerState.MultiplayerMine;
			} else {
				return PlayerState.MultiplayerRemote;
			}
		} else {
			return PlayerState.SinglePlayer;
		}
	}

	public bool HasOpponentFinishedOrDisconnected() {
		return networkManager.opponentPlayer.hasFinished || 
			   networkManager.opponentPlayer.leftGame || 
			   networkManager.opponentPlayer.connectionState == GameEngineNetworkPlayer.ConnectionState.Disconnected;
	}

	/// <summary>
	/// A turn swap is refused if the match has not started, if the local player already holds the
	/// turn and the opponent is finished or gone, if the local player is disconnected or has left,
	/// or if both players have finished.
	/// </summary>
	private bool CanChangeTurn() {
		if (!isMatchRunning) {
			return false;
		}
		if (networkManager.localPlayer.hasTurn && HasOpponentFinishedOrDisconnected()) {
			return false;
		}
		if (networkManager.localPlayer.connectionState == GameEngineNetworkPlayer.ConnectionState.Disconnected ||
			networkManager.localPlayer.leftGame) {
			return false;
		}
		if (networkManager.localPlayer.hasFinished && networkManager.opponentPlayer.hasFinished) {
			return false;
		}
		return true;
	}

	public void RequestTurnChange() {
		// Only the current turn holder asks. AllViaServer routes the request through the server,
		// so every client sees RPCs in the same order.
		if (networkManager.IsMultiPlayer() && CanChangeTurn() && networkManager.localPlayer.hasTurn) {
			photonView.RPC ("OnRequestTurnChange", PhotonTargets.AllViaServer);
		}
	}

	public void ActivateGameTimer(bool activate) {
		if (Global.global != null && Global.global.game != null) {
			Global.global.game.timerActive = activate;		
		}
	}

	[PunRPC]
	public void OnRequestTurnChange(PhotonMessageInfo info)
	{
		// The master checks that the sender really holds the turn and stops the timer before it
		// broadcasts the change.
		if (PhotonNetwork.player.IsMasterClient) {
			NetworkPlayer player = networkManager.GetPlayer(info.sender.ID);

			if (player != null && player.hasTurn) {
				this.ActivateGameTimer(false);
				photonView.RPC ("OnChangeTurn", PhotonTargets.AllViaServer);
			}
		}
	}

	[PunRPC]
	public void OnChangeTurn(PhotonMessageInfo info)
	{
		OnChangeTurn();
	}

	public void OnChangeTurn() {
		// Each client checks CanChangeTurn again before swapping both skaters' turns. The timer is
		// switched back on whether or not the swap happened.
		if (CanChangeTurn()) {
			networkManager.localPlayer.playerSkater.ChangeTurn();
			networkManager.opponentPlayer.playerSkater.ChangeTurn();
			Global.global.game.ResetForChangeTurn();
		}

		this.ActivateGameTimer(true);
	}

	public void SendExtraTime() {
		this.photonView.RPC ("OnExtraTime", PhotonTargets.OthersBuffered); 
	}

	[PunRPC]
	public void OnExtraTime(PhotonMessageInfo info) {
		Global.global.hud.AddOpponentExtraTime();
	}

	public void SendMultiplier(int index) {
		this.photonView.RPC ("OnMultiplier", PhotonTargets.OthersBuffered, index); 
	}

	[PunRPC]
	public void OnMultiplier(int index, PhotonMessageInfo info) {
		Global.global.game.ActivateMultiplier(index, true);
	}

	/// <summary>
	/// The send time is reset even when chat is null.
	/// </summary>
	public void SendChatMessage(Chat chat) {
		timeSinceLastChatMessageSend = 0f;
		if (chat != null) {
			if (networkManager.IsConnected()) {
				this.photonView.RPC ("OnChatMessage", PhotonTargets.Others, chat.text, chat.id); 
			}
			// If the opponent has already left the room, a non-empty text is also sent as a
			// private chat message so it still reaches them.
			if (networkManager.opponentPlayer != null && networkManager.opponentPlayer.leftGame && chat.text != null && chat.text != string.Empty) {
				GameEngineSingleton<NetworkManager>.Instance.SendPrivateMessage(new GameEngineChatMessage(networkManager.opponentPlayer.playFabId, chat.text));
			}
			lastChatSent = chat;

			if (chat.audioClip != null) {
				this.LowerVolumeOnChatMessage(chat.audioClip);
			}
		}
	}

	[PunRPC]
	public void OnChatMessage(string text, string chatId, PhotonMessageInfo info)
	{
		if (text != null) {
			Global.global.hud.playerInfoOpponent.speechBubble.Show(text, 3f);
		}

		// Looks up the chat by id. A chat without its own clip falls back to the game's generic
		// message sound.
		Chat chat = GameEngineSingleton<PlayerProfile>.Instance.GetChat(chatId);
		if (chat != null) {
			AudioClip audioClip = chat.audioClip;
			if (audioClip == null) {
				audioClip = Global.global.game.audioClipMessage;
			}

			GameEngineSingleton<GameEngineAudio>.Instance.PlayOneShot(audioClip);

			this.LowerVolumeOnChatMessage(audioClip);
		}
	}

	private void LowerVolumeOnChatMessage(AudioClip clip) {
		if (clip != null) {
			List<IGameSynchronizerListener> listenersCopy = new List<IGameSynchronizerListener> (listeners);
			bool tauntSound = false;
			// Every listener is asked, even after one has handled the clip. If any listener treats
			// the clip as a taunt sound, the background music is left alone.
			foreach (IGameSynchronizerListener listener in listenersCopy) {
				bool handled = listener.OnTauntSound (clip);
				if (handled) {
					tauntSound = true;
				}
			}

			// Background music is lowered only while a match is running, but dance music is always
			// lowered. Both are restored after clip.length seconds.
			if (isMatchRunning && !tauntSound) {
				GameEngineSingleton<GameEngineAudio>.Instance.SetBackGroundMusicVolume (Defs.kBackgroundTauntVolume, 0f);
				Invoke ("RecoverBackgroundVolume", clip.length);
			}
			Global.global.game.SetDanceMusicVolume (Defs.kBackgroundTauntVolume);
			Invoke ("RecoverDanceVolume", clip.length);
		}
	}

	public void RecoverBackgroundVolume() {
		float current = GameEngineSingleton<GameEngineAudio>.Instance.GetBackGroundMusicVolume();
		float target = Global.global.hud.IsSummaryOpen() ? Defs.kBackgroundSummaryVolume : Defs.kBackgroundVolume;
		// Only raises the volume. The target is the summary level if the summary is open,
		// otherwise the normal level.
		if (current < target) {
			GameEngineSingleton<GameEngineAudio>.Instance.SetBackGroundMusicVolume(target, 0.1f);
		}
	}

	public void RecoverDanceVolume() {
		Global.global.game.SetDanceMusicVolume (1f);
	}

	public void SendSkipIntro() {
		// The local flag is set before the broadcast so TryStartCountdown can see it here.
		GameEngineSingleton<NetworkManager>.Instance.localPlayer.skippedIntro = true;
		this.photonView.RPC ("OnSkipIntro", PhotonTargets.OthersBuffered);
		TryStartCountdown();
	}

	[PunRPC]
	public void OnSkipIntro(PhotonMessageInfo info) {
		GameEngineSingleton<NetworkManager>.Instance.opponentPlayer.skippedIntro = true;
		TryStartCountdown();
	}

	/// <summary>
	/// Both the local skip and the remote skip call this, so the countdown starts on the master
	/// when the second of the two flags arrives.
	/// </summary>
	private void TryStartCountdown() {
		if (GameEngineSingleton<NetworkManager>.Instance.localPlayer.photonPlayer.IsMasterClient &&
			GameEngineSingleton<NetworkManager>.Instance.localPlayer.skippedIntro &&
			GameEngineSingleton<NetworkManager>.Instance.opponentPlayer.skippedIntro) {
			SendStartCountdown();
		}
	}

	private void SendStartCountdown() {
		this.photonView.RPC ("OnStartCountdown", PhotonTargets.AllViaServer);
	}

	[PunRPC]
	public void OnStartCountdown(PhotonMessageInfo info)
	{
		List<IGameSynchronizerListener> listenersCopy = new List<IGameSynchronizerListener>(listeners);
		foreach(IGameSynchronizerListener listener in listenersCopy) {
			listener.OnStartCountdown();
		}
	}

	public void SendPlayTime(int time) {
		this.photonView.RPC ("SetPlayTime", PhotonTargets.Others, time);		
	}

	[PunRPC]
	public void SetPlayTime(int time, PhotonMessageInfo info) {
		Global.global.hud.SetOpponentTime(time);
		this.timeSinceOpponentPlayTime = 0f;
		Global.global.hud.ShowOpponentConnectionIssue(false);
		if (time <= 0) {
			Global.global.game.PlayOpponentTimeOutHorn();	
			if (GameEngineSingleton<NetworkManager>.Instance.opponentPlayer != null) {
				GameEngineSingleton<NetworkManager>.Instance.opponentPlayer.timeOver = true;
			}
		}
	}

	private TrickDefinition GetTrickDefinition(int trickNo) {
		// Linear search by trickNo; returns null when no definition matches.
		foreach (TrickDefinition def in GameEngineSingleton<PlayerProfile>.Instance.trickDefinitions) {
			if (def.trickNo == trickNo) {
				return def;
			}
		}
		return null;
	}

	public void SendStartOpponentLog (float boardRotationAirStart, float rot3dNow) {
		this.photonView.RPC ("OnStartOpponentLog", PhotonTargets.Others, boardRotationAirStart, rot3dNow);		
	}

	[PunRPC]
	public void OnStartOpponentLog(float boardRotationAirStart, float rot3dNow, PhotonMessageInfo info) {
		GameEngineSingleton<NetworkManager>.Instance.opponentPlayer.playerSkater.skateboard.inAirStartRot3d = boardRotationAirStart;
		GameEngineSingleton<NetworkManager>.Instance.opponentPlayer.playerSkater.skateboard.rot3dnowSync = rot3dNow;
		Global.global.game.showOpponentMessages = true;
	}

	public void SendTrickTextAllTricksEnd(int trickScore, int submessageScore, int overallScore, bool nullMessages, int bonusCount, int variationBonus) {
		// Only the turn holder reports the end of a trick sequence.
		if (networkManager.localPlayer.hasTurn) {
			this.photonView.RPC ("SetTrickTextAllTricksEnd", PhotonTargets.Others, trickScore, submessageScore, overallScore, nullMessages, bonusCount, variationBonus);
		}
	}

	[PunRPC]
	public void SetTrickTextAllTricksEnd(int trickScore, int submessageScore, int overallScore, bool nullMessages, int bonusCount, int variationBonus, PhotonMessageInfo info) {
		Game game = Global.global.game;
		game.TrickTextAllTricksEnd(trickScore, submessageScore);
		// In domination mode the opponent's overall score from this message is not applied.
		if (!game.isDomination) {
			game.SetOpponentScore(overallScore);
			networkManager.opponentPlayer.score.Value = overallScore;
		}

		if (variationBonus != 0) {
			game.VariationBonusText(bonusCount, variationBonus);
		}
		if (nullMessages) {
			game.SetMessagesNull();
		}
		game.showOpponentMessages = false;
	}

	public void SendTrickTextSingleTrickEnd(int rotationSinceAirStart, int messagePoints, int submessagePoints) {
		this.photonView.RPC ("SetTrickTextSingleTrickEnd", PhotonTargets.Others, rotationSinceAirStart, messagePoints, submessagePoints);
	}

	[PunRPC]
	public void SetTrickTextSingleTrickEnd(int rotationSinceAirStart, int messagePoints, int submessagePoints, PhotonMessageInfo info) {
		Game game = Global.global.game;
		game.showOpponentMessages = false;
		game.TrickTextSingleTrickEnd(rotationSinceAirStart, messagePoints, submessagePoints);
	}

	public void SendTrickTextAllTricksFailed(bool nullMessages, int submessagePoints, bool playPain = false) {
		if (networkManager.IsMultiPlayer() && networkManager.localPlayer.hasTurn) {
			this.photonView.RPC ("SetTrickTextAllTricksFailed", PhotonTargets.Others, nullMessages, submessagePoints, playPain);
		}
	}

	[PunRPC]
	public void SetTrickTextAllTricksFailed(bool nullMessages, int submessagePoints, bool playPain, PhotonMessageInfo info) {
		Game game = Global.global.game;
		game.TrickTextAllTricksFailed(submessagePoints);
		game.showOpponentMessages = false;
		if (nullMessages) {
			game.SetMessagesNull();
		}
		if (playPain && networkManager.opponentPlayer != null && networkManager.opponentPlayer.playerSkater != null && 
			networkManager.opponentPlayer.playerSkater.skater != null) {
			networkManager.opponentPlayer.playerSkater.skater.PlayPainSound();
		}
	}

	public void SendGrindTextUpdate (int messagePoints) {
		this.photonView.RPC ("SetGrindTextUpdate", PhotonTargets.Others, messagePoints);	
	}

	[PunRPC]
	public void SetGrindTextUpdate(int messagePoints, PhotonMessageInfo info) {
		Game game = Global.global.game;
		game.GrindTextUpdate(messagePoints);
	}

	public void SendAttachingRail(bool attaching, Vector3 position) {
		this.photonView.RPC ("SetAttachingRail", PhotonTargets.Others, attaching, position);	
	}

	[PunRPC]
	public void SetAttachingRail(bool attaching, Vector3 position, PhotonMessageInfo info) {
		Game game = Global.global.game;
		if (game.opponentPlayerSkater != null && game.opponentPlayerSkater.skateboard != null) {
			game.opponentPlayerSkater.skateboard.OpponentAttachingRail (attaching, position);
		}
	}

	public void SendDomination(string rampName, int rampScore, bool takeOver) {
		this.photonView.RPC ("SetDomination", PhotonTargets.Others, rampName, rampScore, takeOver);	
	}

	[PunRPC]
	public void SetDomination(string rampName, int rampScore, bool takeOver, PhotonMessageInfo info) {
		Game game = Global.global.game;
		game.DominationByOpponent(rampName, rampScore, takeOver);
	}

	/// <summary>
	/// Cases are checked in order, and the first match returns true even when a result already
	/// exists. A result is created and logged to analytics only once. Example: local finished,
	/// opponent left without finishing. The first case fails, the second matches, and the result is
	/// GiveUpOpponent. If both had finished before the opponent left, the first case would win and
	/// give MatchEnd.
	/// </summary>
	public bool TryCreateResult() {
		if (networkManager.localPlayer.hasFinished && networkManager.opponentPlayer.hasFinished) {
			if (GameEngineSingleton<PlayerProfile>.Instance.multiplayerResult == null) {
				MultiplayerResult result = new MultiplayerResult(MultiplayerResult.Reason.MatchEnd, networkManager.localPlayer, networkManager.opponentPlayer, Global.global.game.score.Value, networkManager.opponentPlayer.score.Value);
				GameEngineSingleton<PlayerProfile>.Instance.multiplayerResult = result;
				GameEngineSingleton<GameEngineAnalytics>.Instance.DesignEvent("Match:End:BothFinished");
				GameEngineSingleton<GameEngineAnalytics>.Instance.DesignEvent("Match:Done:Finished");
			}
			return true;
		}
		if (!networkManager.localPlayer.leftGame && networkManager.opponentPlayer.leftGame) {
			if (GameEngineSingleton<PlayerProfile>.Instance.multiplayerResult == null) {
				MultiplayerResult result = new MultiplayerResult(MultiplayerResult.Reason.GiveUpOpponent, networkManager.localPlayer, networkManager.opponentPlayer, Global.global.game.score.Value, networkManager.opponentPlayer.score.Value);
				GameEngineSingleton<PlayerProfile>.Instance.multiplayerResult = result;
				GameEngineSingleton<GameEngineAnalytics>.Instance.DesignEvent("Match:End:OpponentGiveUp");
			}
			return true;
		}
		if (!networkManager.opponentPlayer.leftGame && networkManager.localPlayer.leftGame) {
			if (GameEngineSingleton<PlayerProfile>.Instance.multiplayerResult == null) {
				MultiplayerResult result = new MultiplayerResult(MultiplayerResult.Reason.GiveUpLocal, networkManager.localPlayer, networkManager.opponentPlayer, Global.global.game.score.Value, networkManager.opponentPlayer.score.Value);
				GameEngineSingleton<PlayerProfile>.Instance.multiplayerResult = result;
				GameEngineSingleton<GameEngineAnalytics>.Instance.DesignEvent("Match:End:GiveUp");
			}
			return true;
		}
		if (networkManager.localPlayer.leftGame && networkManager.opponentPlayer.leftGame) {
			if (GameEngineSingleton<PlayerProfile>.Instance.multiplayerResult == null) {
				MultiplayerResult result = new MultiplayerResult(MultiplayerResult.Reason.MatchEnd, networkManager.localPlayer, networkManager.opponentPlayer, Global.global.game.score.Value, networkManager.opponentPlayer.score.Value);
				GameEngineSingleton<PlayerProfile>.Instance.multiplayerResult = result;
				GameEngineSingleton<GameEngineAnalytics>.Instance.DesignEvent("Match:End:BothLeft");
			}
			return true;
		}

		return false;
	}

	public void TryShowSummary() {
		if (this.TryCreateResult()) {
			Global.global.hud.ShowSummary();
		}
	}

	public void SendFinalScore(int score) {
		// The local score and finished flag are set before broadcasting, so TryShowSummary can
		// show the summary here if the opponent had already finished.
		GameEngineSingleton<NetworkManager>.Instance.localPlayer.score.Value = score;
		GameEngineSingleton<NetworkManager>.Instance.localPlayer.hasFinished = true;
		this.photonView.RPC ("OnFinalScore", PhotonTargets.OthersBuffered, score);	
		TryShowSummary();
	}

	[PunRPC]
	public void OnFinalScore(int score, PhotonMessageInfo info) {
		// Applies the sender's final score. The summary appears on whichever client sees both
		// players finished.
		NetworkPlayer player = networkManager.GetPlayer(info.sender.ID);
		if (player != null) {
			player.score.Value = score;
			player.hasFinished = true;
			if (player.isOpponent) {
				Global.global.hud.SetOpponentScore(score);
			}
		}

		Global.global.game.ResetMultiplier();

		TryShowSummary();
	}

	public void AssignOpponents() {
		networkManager.localPlayer.playerSkater.SetTurn(true);
		networkManager.opponentPlayer.playerSkater.SetTurn(false);
	}

	public void OnPlayerInstantiated(int id) {
		NetworkPlayer player = networkManager.GetPlayer(id);
		if (player != null) {
			player.instantiated = true;
		}

		// When both players exist, the master gives itself the first turn and the opponent waits.
		if (PhotonNetwork.player.IsMasterClient) {
			if (networkManager.localPlayer.instantiated && networkManager.opponentPlayer.instantiated) {
				AssignOpponents();
				this.photonView.RPC ("OnAllPlayersCreated", PhotonTargets.AllBufferedViaServer);
			}
		}
	}

	[PunRPC]
	public void OnAllPlayersCreated(PhotonMessageInfo info)
	{
	}

	public void SimulateWin(bool notifyOther = true) {
		// Random.Range with ints excludes the upper bound, so the local score falls in 5000–9999
		// and the opponent's in 1000–3999.
		MultiplayerResult result = new MultiplayerResult(MultiplayerResult.Reason.Simulate, networkManager.localPlayer, networkManager.opponentPlayer, Random.Range(5000, 10000), Random.Range(1000, 4000));

		// The peer runs the opposite simulation with notifyOther false, so the two RPCs do not
		// bounce back and forth.
		if (notifyOther) {
			photonView.RPC ("SetSimulateLoose", PhotonTargets.Others);
		}

		GameEngineSingleton<PlayerProfile>.Instance.multiplayerResult = result;

		LeaveGame();
	}

	public void SimulateLoose(bool notifyOther = true) {
		MultiplayerResult result = new MultiplayerResult(MultiplayerResult.Reason.Simulate, networkManager.localPlayer, networkManager.opponentPlayer, Random.Range(1000, 4000), Random.Range(5000, 10000));
	
		if (notifyOther) {
			photonView.RPC ("SetSimulateWin", PhotonTargets.Others);
		}

		GameEngineSingleton<PlayerProfile>.Instance.multiplayerResult = result;

		LeaveGame();
	}

	[PunRPC]
	public void SetSimulateWin(PhotonMessageInfo info) {
		SimulateWin(false);
	}

	[PunRPC]
	public void SetSimulateLoose(PhotonMessageInfo info) {
		SimulateLoose(false);
	}


	public void OnNetworkConnected() {
	}

	public void OnNetworkConnectedMaster() {
	}

	private bool HaveBothFinished() {
		return networkManager.localPlayer.hasFinished && networkManager.opponentPlayer.hasFinished;
	}

    public void OnNetworkDisconnected()
    {
		if (GameEngineSingleton<NetworkManager>.Instance.localPlayer != null) {
			GameEngineSingleton<GameEngineAnalytics>.Instance.DesignEvent("Match:Done:Disconnect");

			// A disconnect counts as in-game only if no result exists yet and the local player had
			// not already left.
			if (GameEngineSingleton<PlayerProfile>.Instance.multiplayerResult == null && !GameEngineSingleton<NetworkManager>.Instance.localPlayer.leftGame) {
				GameEngineSingleton<NetworkManager>.Instance.disconnectedInGame = true;
			}
			// Passing the local player sends PlayerLeftGame into its non-opponent branch, which
			// leaves immediately.
			this.PlayerLeftGame(GameEngineSingleton<NetworkManager>.Instance.localPlayer);
		}
    }

	public void OnNetworkConnectFailed(DisconnectCause cause) {
	}

    public void OnNetworkLobbyJoined(string name)
    {
    }

    public void OnNetworkLobbyStatisticsUpdated()
    {
    }

    public void OnNetworkRoomJoinRandomFailed(int errorCode)
    {
    }

    public void OnNetworkRoomJoinFailed(int errorCode)
    {
    }

    public void OnNetworkRoomJoined()
    {
    }

    public void OnNetworkPlayerJoined(NetworkPlayer player)
    {
    }

    public void OnNetworkPlayerDisconnected(NetworkPlayer player)
    {
		// If the local player sent a non-empty chat within the last 1.5 seconds, its text is
		// resent through the chat service to the opponent who just disconnected.
		if (player.isOpponent && GameEngineSingleton<NetworkManager>.Instance.opponentPlayer != null &&
			this.timeSinceLastChatMessageSend < 1.5f && this.lastChatSent != null && 
			this.lastChatSent.text != null && this.lastChatSent.text != string.Empty) {
			GameEngineSingleton<NetworkManager>.Instance.SendPrivateMessage(new GameEngineChatMessage(GameEngineSingleton<NetworkManager>.Instance.opponentPlayer.playFabId, this.lastChatSent.text));
		}
		this.PlayerLeftGame(player);
    }

    public virtual void OnChatGetMessages(string channelName, string[] senders, object[] messages)
    {
    }

    public virtual void OnChatPrivateMessage(GameEngineChatMessage chatMessage)
    {
		// Only private messages from the current opponent replace the cached revenge message.
		if (GameEngineSingleton<NetworkManager>.Instance.opponentPlayer != null &&
			chatMessage.senderPlayerID == GameEngineSingleton<NetworkManager>.Instance.opponentPlayer.playFabId) {
			GameEngineSingleton<NetworkManager>.Instance.cachedRevengeMessage = chatMessage.message;
		}
    }

    public virtual void OnChatConnected()
    {
    }

    public virtual void OnChatOnlineStatusChanged(GameEngineChatFriend friend)
    {
    }

    public virtual void OnChallengeRequestReceived(GameEngineChallengeRequest challengeRequest_)
    {
    }

    public virtual void OnChallengeRequestAborted(GameEngineChallengeRequest challengeRequest_)
    {
    }

    public virtual void OnChallengeRequestRejected(GameEngineChallengeRequest challengeRequest_)
    {
    }

    public virtual void OnNetworkRPC(string message, object param)
    {
    }
}
