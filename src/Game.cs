/*
 * Runs one session's clock, turn logic and on-screen trick text, and listens to the
 * GameSynchronizer for match events. In single player the timer starts in Start. In multiplayer,
 * Start spawns the local skater over the network and shows the start menu, and the timer waits for
 * OnStartMatch. Update counts the 120 second clock down only during the local player's turn and
 * sends each new whole second. At zero it either sends the final score and asks for a turn change,
 * or shows the summary. Update also sets the static deltaTime, which is zero while paused.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Game : MonoBehaviour, IGameSynchronizerListener
{
	public static bool playbackModeActive;
	public static float deltaTime;
	/// <summary>
	/// Shared by every Game; SetPause also sets Unity's timeScale to 0 or 1.
	/// </summary>
	private static bool paused;

	public float time = 120f;
	public bool timerActive;
	public float countdownTime = 3f;
	public SecureInt score = new SecureInt();
	public int opponentScore;
	public bool ignoreControls;
	public bool isDomination;
	public bool showOpponentMessages;
	public AudioClip audioClipMessage;
	public AudioClip audioClipTimeOutHorn;
	[NonSerialized]
	public PlayerSkater opponentPlayerSkater;
	public Joypad joypad;

	/// <summary>
	/// -1 means no multiplier is active; ResetMultiplier puts it back to -1.
	/// </summary>
	public int multiplierIndex = -1;
	public bool multiplierFromOpponent;
	public string trickMessage;
	public string trickSubmessage;
	public string bonusMessage;
	public Dictionary<string, int> opponentRamps = new Dictionary<string, int>();
	public float danceMusicVolume = 1f;
	public bool railCollidePlaying;

	/// <summary>
	/// Last whole second sent. It starts at -1 so the first tick always sends: 119.98 becomes 119,
	/// which differs from -1.
	/// </summary>
	private int lastSentTime = -1;
	/// <summary>
	/// Starts at 0, so the first heartbeat goes out on the first frame where one is allowed.
	/// </summary>
	private float heartbeatTime;

	public static void SetPause(bool pause)
	{
		paused = pause;
		Time.timeScale = pause ? 0f : 1f;
	}

	/// <summary>
	/// Registers here and again in Start, since Global or its synchronizer may be null at Awake;
	/// Register skips a listener already in the list.
	/// </summary>
	public void Awake()
	{
		SetPause(false);
		EventDefinition eventDefinition = GameEngineSingleton<PlayerProfile>.Instance.selectedEventDefinition;
		isDomination = eventDefinition != null && eventDefinition.eventGameMode == EventDefinition.EventGameMode.Domination;
		Register();
	}

	public void Start()
	{
		Register();
		if (!GameEngineSingleton<NetworkManager>.Instance.IsMultiPlayer())
		{
			timerActive = true;
		}
		else
		{
			PhotonNetwork.Instantiate("PlayerSkater", Vector3.zero, Quaternion.identity, 0);
			Global.global.hud.ShowStartMenu();
		}
	}

	public void Update()
	{
		deltaTime = paused ? 0f : Time.deltaTime;
		// Called before the turn check so heartbeats keep going while the clock is idle.
		SendHeartbeat();
		if (!timerActive || !HasTurn())
		{
			return;
		}
		// Clamped at zero: 0.3 left with a 0.5 delta gives 0, not -0.2.
		time = Mathf.Max(0f, time - deltaTime);
		GameSynchronizer gameSynchronizer = Global.global != null ? Global.global.gameSynchronizer : null;
		bool multiPlayer = gameSynchronizer != null && GameEngineSingleton<NetworkManager>.Instance.IsMultiPlayer();
		// Going from 119.02 to 118.99 changes the whole second to 118, which is sent once; other
		// frames in the same second send nothing.
		if (multiPlayer && (int)time != lastSentTime)
		{
			lastSentTime = (int)time;
			gameSynchronizer.SendPlayTime(lastSentTime);
		}
		if (time <= 0f)
		{
			// Clearing timerActive first makes this branch run once, because later frames return
			// at the top.
			timerActive = false;
			if (multiPlayer)
			{
				gameSynchronizer.SendFinalScore(score.Value);
				gameSynchronizer.RequestTurnChange();
			}
			else if (Global.global != null && Global.global.hud != null)
			{
				Global.global.hud.ShowSummary();
			}
		}
	}

	public void OnDestroy()
	{
		RemoveDelegates();
	}

	private void Register()
	{
		if (Global.global != null && Global.global.gameSynchronizer != null && !Global.global.gameSynchronizer.listeners.Contains(this))
		{
			Global.global.gameSynchronizer.listeners.Add(this);
		}
	}

	private void SendHeartbeat()
	{
		NetworkManager networkManager = GameEngineSingleton<NetworkManager>.Instance;
		GameSynchronizer gameSynchronizer = Global.global != null ? Global.global.gameSynchronizer : null;
		// Heartbeats go out only while waiting: in multiplayer, after the local intro skip and
		// before the match runs.
		if (gameSynchronizer == null || gameSynchronizer.isMatchRunning || !networkManager.IsMultiPlayer() || !networkManager.localPlayer.skippedIntro)
		{
			return;
		}
		heartbeatTime -= Time.deltaTime;
		if (heartbeatTime <= 0f)
		{
			heartbeatTime = 1f;
			gameSynchronizer.SendHeartbeat();
		}
	}

	private bool HasTurn()
	{
		NetworkManager networkManager = GameEngineSingleton<NetworkManager>.Instance;
		// Counts as the local turn outside multiplayer or while no local player exists yet.
		return !networkManager.IsMultiPlayer() || networkManager.localPlayer == null || networkManager.localPlayer.hasTurn;
	}

	private void ShowTurn()
	{
		NetworkManager networkManager = GameEngineSingleton<NetworkManager>.Instance;
		if (Global.global != null && Global.global.hud != null && networkManager.localPlayer != null)
		{
			Global.global.hud.isOpponentTurn = !networkManager.localPlayer.hasTurn;
			Global.global.hud.ShowTurn();
		}
	}

	private void PlaySound(AudioClip clip)
	{
		if (clip != null)
		{
			GameEngineSingleton<GameEngineAudio>.Instance.PlayOneShot(clip);
		}
	}

	public void OnStartMatch()
	{
		NetworkManager networkManager = GameEngineSingleton<NetworkManager>.Instance;
		if (opponentPlayerSkater == null && networkManager.opponentPlayer != null)
		{
			// Picks up the opponent's skater from the network manager if it is not set yet.
			opponentPlayerSkater = networkManager.opponentPlayer.playerSkater;
		}
		timerActive = true;
		ShowTurn();
	}

	public void OnStartCountdown()
	{
		// Invoke calls by method name after countdownTime seconds, 3 by default and on scaled
		// time; the method then reports this player ready.
		Invoke("OnCountdownFinished", countdownTime);
	}

	private void OnCountdownFinished()
	{
		if (Global.global != null && Global.global.gameSynchronizer != null)
		{
			Global.global.gameSynchronizer.PlayerReady();
		}
	}

	public void OnLeaveGame()
	{
		timerActive = false;
		StopAllSounds();
	}

	public bool OnTauntSound(AudioClip clip)
	{
		return paused;
	}

	public void ResetForChangeTurn()
	{
		ResetMultiplier();
		SetMessagesNull();
		showOpponentMessages = false;
		StopRailCollide();
		ShowTurn();
	}

	public void ActivateMultiplier(int index, bool fromOpponent)
	{
		multiplierIndex = index;
		multiplierFromOpponent = fromOpponent;
		// Only locally earned multipliers are sent, so one received from the opponent is not sent
		// back.
		if (!fromOpponent && Global.global != null && Global.global.gameSynchronizer != null && GameEngineSingleton<NetworkManager>.Instance.IsMultiPlayer())
		{
			Global.global.gameSynchronizer.SendMultiplier(index);
		}
	}

	public void ResetMultiplier()
	{
		multiplierIndex = -1;
		multiplierFromOpponent = false;
	}

	public void SetOpponentScore(int score)
	{
		opponentScore = score;
		if (Global.global != null && Global.global.hud != null)
		{
			Global.global.hud.SetOpponentScore(score);
		}
	}

	public void SetDanceMusicVolume(float volume)
	{
		danceMusicVolume = volume;
	}

	public void PlayOpponentTimeOutHorn()
	{
		PlaySound(audioClipTimeOutHorn);
	}

	public void TrickTextAllTricksEnd(int trickScore, int submessageScore)
	{
		// Scores of 1500 and 300 give "+1500" and "+300".
		trickMessage = "+" + trickScore;
		trickSubmessage = "+" + submessageScore;
	}

	public void TrickTextSingleTrickEnd(int rotationSinceAirStart, int messagePoints, int submessagePoints)
	{
		// A rotation of 360 with 500 and 50 points gives "360° +500" and "+50".
		trickMessage = rotationSinceAirStart + "° +" + messagePoints;
		trickSubmessage = "+" + submessagePoints;
	}

	public void TrickTextAllTricksFailed(int submessagePoints)
	{
		trickMessage = "FAILED";
		trickSubmessage = submessagePoints.ToString();
	}

	public void VariationBonusText(int bonusCount, int variationBonus)
	{
		bonusMessage = "VARIATION BONUS x" + bonusCount + " +" + variationBonus;
	}

	public void SetMessagesNull()
	{
		trickMessage = null;
		trickSubmessage = null;
		bonusMessage = null;
	}

	public void GrindTextUpdate(int messagePoints)
	{
		trickMessage = "GRIND +" + messagePoints;
		railCollidePlaying = true;
	}

	public void DominationByOpponent(string rampName, int rampScore, bool takeOver)
	{
		// Keeps the latest score for each ramp name; a repeated name overwrites the old score.
		opponentRamps[rampName] = rampScore;
		if (takeOver)
		{
			trickMessage = rampName + " TAKEN OVER";
		}
	}

	public void PerformChatMessage(Chat chat)
	{
		if (chat == null)
		{
			return;
		}
		// Stamps the use time in UTC, the form Chat.Save stores and Chat.Load reads back.
		chat.lastUsed = DateTime.UtcNow;
		Global global = Global.global;
		if (!string.IsNullOrEmpty(chat.text) && global != null && global.hud != null && global.hud.playerInfoLocal != null)
		{
			global.hud.playerInfoLocal.speechBubble.Show(chat.text, 3f);
		}
		// Falls back to the shared message sound when the chat has no clip of its own.
		PlaySound(chat.audioClip != null ? chat.audioClip : audioClipMessage);
		if (global != null && global.gameSynchronizer != null)
		{
			global.gameSynchronizer.SendChatMessage(chat);
		}
	}

	public void RemoveDelegates()
	{
		if (Global.global != null && Global.global.gameSynchronizer != null)
		{
			Global.global.gameSynchronizer.listeners.Remove(this);
		}
	}

	public void StopAllSounds()
	{
		// Silences dance music by setting its volume to zero and clears the grind sound flag.
		danceMusicVolume = 0f;
		StopRailCollide();
	}

	public void StopRailCollide()
	{
		railCollidePlaying = false;
	}
}
