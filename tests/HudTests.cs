/*
 * Drives the in-level HUD in the LevelPark scene: time and score labels, the taunt chat list,
 * reward bubbles, its buttons and dialogs, and the two-player layout. LoadMenu runs first so the
 * account and singletons exist. The local LoadLevel helper then loads the level, steps one frame
 * so the scene can start, and returns the HUD through Global.global. ChatList turns the chat
 * scroll view into strings, with section headers prefixed by "# ", so whole layouts can be
 * compared with one assertion.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class HudTests : Fixture
{
	static HUD LoadLevel()
	{
		SceneManager.LoadScene("LevelPark");
		UnityHost.Step();
		return Global.global.hud;
	}

	static List<string> ChatList(HUD hud)
	{
		// A row counts as a section header when it carries ChatMessageHeader; any other row must
		// carry ChatMessage, or this throws.
		return hud.scrollRectChat.content.Cast<Transform>().Select(t => t.GetComponent<ChatMessageHeader>() ? "# " + t.GetComponent<ChatMessageHeader>().labelHeader.text : t.GetComponent<ChatMessage>().labelText.text).ToList();
	}

	static void ClickChat(HUD hud, string text)
	{
		// Only active chat rows are searched, and First throws when no row has that text.
		hud.scrollRectChat.content.GetComponentsInChildren<ChatMessage>(false).First(m => m.chat.text == text).GetComponent<Button>().onClick.Invoke();
	}

	[Fact]
	public void ShowsTimeScoreOpponentTimeAndTauntList()
	{
		LoadMenu();
		// Owning the taunt pack unlocks its chats. A chat added with a fresh pack definition,
		// which the player does not own, lists as locked.
		Account.GrantItem(GameEngineSingleton<Items>.Instance.GetItem("ChatPackTaunts"));
		HUD hud = LoadLevel();
		GameEngineSingleton<PlayerProfile>.Instance.chatDefinitions.Add(new Chat { id = "gg", text = "Good game", itemPackDefinition = new ChatPackDefinition() });
		PlayerInfo local = hud.playerInfoLocal;

		Global.global.game.time = 125.7f;
		Global.global.game.score.Value = 40;
		hud.ScoreChanged();
		UnityHost.Step();
		// 125.7 seconds shows as 2:05: two minutes and five whole seconds, with the fraction
		// dropped.
		Assert.Equal("2:05", local.labelTime.text);
		Assert.Equal("40", local.labelScore.text);
		// A score change makes the label pop to just under 1.5 scale, and within 30 frames it
		// shrinks back to 1.
		Assert.InRange(local.labelScore.transform.localScale.x, 1.4f, 1.49f);
		UnityHost.Steps(30);
		Assert.Equal(1f, local.labelScore.transform.localScale.x);

		hud.SetOpponentTime(90);
		hud.AddOpponentExtraTime();
		// Extra time is added on top of the 90 seconds set just before, giving 100 seconds, shown
		// as 1:40.
		Assert.Equal("1:40", hud.playerInfoOpponent.labelTime.text);

		hud.OnTauntClicked();
		Assert.Equal(new[] { "# Available chats", "Hello!", "Nice trick!", "# Locked chats", "Good game" }, ChatList(hud));
		ClickChat(hud, "Good game");
		// Clicking a locked chat neither sends it nor closes the panel.
		Assert.True(hud.panelChat.gameObject.activeSelf);
		ClickChat(hud, "Nice trick!");
		Assert.False(hud.panelChat.gameObject.activeSelf);
		Assert.Equal("Nice trick!", local.speechBubble.labelText.text);
		// Sending a chat stores its last-used time under a key built from the chat id, which is
		// what moves it into the Recently Used section next time.
		Assert.True(GameEngineSingleton<GameEngineStorage>.Instance.plist.hasKey("ChatLastUsed_nice"));
		hud.OnTauntClicked();
		Assert.Equal(new[] { "# Recently Used", "Nice trick!", "# Available chats", "Hello!", "# Locked chats", "Good game" }, ChatList(hud));
	}

	/// <summary>
	/// Makes an item a one-step reward for the given condition. Only GamesPlayed rewards show a
	/// message, and the item name is set to the id so a bubble's text can be matched against the
	/// id.
	/// </summary>
	static void Reward(string itemID, RewardConditionType type)
	{
		GameEngineItemDefinition item = GameEngineSingleton<Items>.Instance.GetItem(itemID);
		item.rewardConditionType = type;
		item.rewardConditionCount = 1;
		item.rewardShowMessageOnUnlock = type == RewardConditionType.GamesPlayed;
		item.itemName = itemID;
	}

	[Fact]
	public void RewardsCountByGameModeAndBubblesShowOneAtATime()
	{
		LoadMenu();
		Reward("RewardPlayedTutorial", RewardConditionType.TutorialStarted);
		Reward("RewardOpenedRewardsMenu", RewardConditionType.GamesPlayed);
		Reward("FreeCoinsVideo", RewardConditionType.GamesPlayed);
		PlayerProfile profile = GameEngineSingleton<PlayerProfile>.Instance;
		GameModeDefinition freeRide = profile.selectedGameModeDefinition;
		// Starting the level in tutorial mode must earn only the tutorial reward, and it shows no
		// bubble because that reward has no message.
		profile.selectedGameModeDefinition = new GameModeDefinition { gameMode = GameMode.Tutorial };

		HUD hud = LoadLevel();
		Assert.True(Account.HasItem("RewardPlayedTutorial"));
		Assert.False(Account.HasItem("RewardOpenedRewardsMenu"));
		Assert.Null(hud.activeRewardBubble);

		profile.selectedGameModeDefinition = freeRide;
		// A restart in free ride counts as a played game, so both GamesPlayed rewards unlock. The
		// scene reloads, so the HUD reference has to be fetched again.
		hud.OnRestartClicked();
		UnityHost.Step();
		hud = Global.global.hud;
		Assert.True(Account.HasItem("FreeCoinsVideo"));
		Assert.Equal("RewardOpenedRewardsMenu", hud.activeRewardBubble.labelText.text);
		// Only one bubble shows at a time. The second waits in the queue, and after three seconds
		// and another frame it replaces the first.
		Assert.Single(hud.rewardBubbles);
		UnityHost.Step(3f);
		UnityHost.Step();
		Assert.Equal("FreeCoinsVideo", hud.activeRewardBubble.labelText.text);
	}

	[Fact]
	public void ButtonsOpenProfileRecordDialogQualitySummaryAndPause()
	{
		LoadMenu();
		HUD hud = LoadLevel();
		MenuManager menuManager = Global.global.menuManager;
		hud.OnLeftProfileClicked();
		Assert.Same(hud.menuPlayerProfilePopup, menuManager.CurrentMenu);
		Assert.Equal(Account.userProfile.userPlayerAccountID, hud.menuPlayerProfilePopup.playerID);
		hud.HideProfile();

		hud.OnRecordClicked();
		Assert.True(Game.playbackModeActive && hud.menuRecord.IsOpen);
		hud.OnRecordClicked();
		// The record button toggles playback mode and the record menu together, on and off.
		Assert.False(Game.playbackModeActive || hud.menuRecord.IsOpen);

		Joypad joypad = Global.global.game.joypad;
		joypad.joyL = Vector2.one;
		joypad.button1 = 5;
		// Input is left held down before the dialog opens so the test can show that closing it
		// clears the stick and the button counter.
		hud.ShowDialog("Tip", new List<string> { "Ride on" }, true, "OK", true);
		((Dialog)menuManager.CurrentMenu).OnRightButtonClicked();
		Assert.Null(menuManager.CurrentMenu);
		Assert.Equal(Vector2.zero, joypad.joyL);
		Assert.Equal(0, joypad.button1);

		hud.OnQualityClicked();
		Assert.Equal("Low", GameEngineSingleton<GameEngineQuality>.Instance.GetQualityLevelName());
		hud.ShowSummary();
		Assert.True(hud.menuSummary.IsOpen);
		hud.OnPauseClicked();
		Assert.True(Global.global.isPaused);
		Assert.Same(hud.menuPause, menuManager.CurrentMenu);
		hud.menuPause.OnBackClicked();
		Assert.False(Global.global.isPaused);
		// Resuming from pause brings time scale back to 1.
		Assert.Equal(1f, Time.timeScale);

		hud.ShowDialog("Tip", new List<string> { "Ride on" }, true, "OK", true);
		((Dialog)menuManager.CurrentMenu).OnLeftButtonClicked();
		UnityHost.Step();
		// The dialog's left button leaves the level for the menu scene and also leaves time scale
		// at 1.
		Assert.Equal("Menu", SceneManager.GetActiveScene().name);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void MultiplayerPutsTheMasterLeftAndLocksTheOpponentClock()
	{
		LoadMenu();
		GameEngineSingleton<NetworkManager>.Instance.Connect();
		GameEngineSingleton<NetworkManager>.Instance.CreateRoom();
		UnityHost.Step();
		// A remote player is added after the local client has created the room, so the local
		// player is master and takes the left slot.
		PhotonHost.AddRemotePlayer("Rival", null);
		PlayerProfile profile = GameEngineSingleton<PlayerProfile>.Instance;
		// Domination mode switches the player panels to the profile's team colours.
		profile.selectedEventDefinition = new EventDefinition { eventGameMode = EventDefinition.EventGameMode.Domination };

		HUD hud = LoadLevel();
		PlayerInfo opponent = hud.playerInfoOpponent;
		Assert.Same(hud.playerInfoLeft, hud.playerInfoLocal);
		Assert.True(opponent.gameObject.activeSelf);
		Assert.Equal(profile.colorDominationTeamLocal, hud.playerInfoLocal.teamColor);
		Assert.Equal(profile.colorDominationTeamOpponent, opponent.labelScore.color);

		hud.ShowOpponentConnectionIssue();
		Assert.True(opponent.connectIssue.gameObject.activeSelf);
		UnityHost.Step(1f);
		// The opponent's connection warning hides itself after about a second.
		Assert.False(opponent.connectIssue.gameObject.activeSelf);

		hud.SetInvalidOpponentTime();
		// After the opponent time has been marked invalid, a later time update still shows 0:00.
		hud.SetOpponentTime(50);
		Assert.Equal("0:00", opponent.labelTime.text);
	}
}
