/*
 * Drives a scripted session from start to finish with no real player. It registers the scenes,
 * loads the menu, advances frames through UnityHost and presses buttons by calling their handlers
 * directly. The printed UI labels are the only result. The first half plays free ride: open the
 * game mode menu, autoplay the first mode button, pick the second level, start it, run 600 frames
 * and go back to the menu. The second half plays an online match against a rival added through
 * PhotonHost, whose RPCs arrive in the order the match needs: skip intro, heartbeat, ready, then
 * the play time each second and a final score. Frames are stepped after each press so scenes load
 * and menus open before the next lookup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

// Plays Unity's part: loads the menu scene, steps frames and clicks through a short session.
public static class Program
{
	/// <summary>
	/// Looked up again after every scene change, because the menu scene is rebuilt on load and
	/// older references belong to the previous scene.
	/// </summary>
	static MenuManagerMainScene MenuManager()
	{
		return GameObject.Find("MenuManager").GetComponent<MenuManagerMainScene>();
	}

	static void ShowHeader(MenuHeader header)
	{
		Console.WriteLine("Header: " + header.labelUserName.text + ", coins " + header.labelCoins.text + ", cash " + header.labelCash.text);
	}

	public static int Main()
	{
		// A fixed seed makes any random choices in the scenes repeat on every run, so the printed
		// output stays the same.
		UnityEngine.Random.InitState(1);
		Scenes.Register();
		SceneManager.LoadScene("Menu");
		// Steps a few frames so the loaded menu scene starts up before its objects are looked up.
		UnityHost.Steps(3);
		MenuManagerMainScene menuManager = MenuManager();
		MenuHeader header = menuManager.menuMain.menuHeader;
		Console.WriteLine("Logged in as a guest: " + GameEngineSingleton<PlayerAccount>.Instance.IsUserLoggedIn());
		ShowHeader(header);

		MenuGameMode menuGameMode = menuManager.transform.Find("MenuGameMode").GetComponent<MenuGameMode>();
		menuManager.ShowMenu(menuGameMode);
		UnityHost.Step();
		Console.WriteLine("Game mode menu open: " + menuGameMode.IsOpen);

		MenuGameModeFreeRide menuFreeRide = menuManager.transform.Find("MenuGameModeFreeRide").GetComponent<MenuGameModeFreeRide>();
		// Index 0 is the free ride button, from the order Scenes.BuildMenu gives
		// menuButtonGameModes.
		menuGameMode.menuButtonGameModes[0].TryAutoplay();
		UnityHost.Step();
		foreach (Transform node in menuFreeRide.panelLevelNodes)
		{
			PanelLevelNode level = node.GetComponent<PanelLevelNode>();
			Console.WriteLine("Free ride level: " + level.labelName.text + ", fee " + level.labelFee.text + (level.panelLock.activeSelf ? ", locked " + level.labelLock.text : ""));
		}
		// Index 1 selects the second level node, which is Harbour with fee 60 in
		// FillPlayerProfile's order.
		menuFreeRide.scrollViewLevels.ScrollTo(1);
		Console.WriteLine("Selected: " + menuFreeRide.levelSelected.levelName + ", Next enabled: " + menuFreeRide.buttonNext.interactable);
		menuFreeRide.OnNextClicked();
		UnityHost.Step();
		Console.WriteLine("Scene: " + SceneManager.GetActiveScene().name + ", coins left " + GameEngineSingleton<PlayerAccount>.Instance.userProfile.coins);

		// Lets the level scene load and run for a while before its HUD and props are read.
		UnityHost.Steps(600);
		HUD hud = Global.global.hud;
		Console.WriteLine("HUD: time " + hud.playerInfoLocal.labelTime.text + ", score " + hud.playerInfoLocal.labelScore.text);
		Console.WriteLine("Level: marker at height " + GameObject.Find("Marker").transform.position.y.ToString("0.00") + ", idle " + GameObject.Find("Stick").GetComponent<Animator>().GetInteger("Idle"));

		hud.OnBackToMenu(null);
		UnityHost.Step();
		Console.WriteLine("Scene: " + SceneManager.GetActiveScene().name + ", menu " + MenuManager().CurrentMenu.name);
		ShowHeader(MenuManager().menuMain.menuHeader);

		menuManager = MenuManager();
		menuGameMode = menuManager.transform.Find("MenuGameMode").GetComponent<MenuGameMode>();
		menuManager.ShowMenu(menuGameMode);
		UnityHost.Step();
		// Index 1 is the online button, whose menuToOpen is MenuOnlineChallenges.
		menuGameMode.menuButtonGameModes[1].TryAutoplay();
		Console.WriteLine("Online menu: " + menuManager.CurrentMenu.name + ", room " + (PhotonNetwork.inRoom ? "created, master " + PhotonNetwork.player.IsMasterClient : "none"));
		// The rival joins with custom properties, and its skater is then instantiated from the
		// PlayerSkater prefab as if its own client had sent it.
		PhotonPlayer rival = PhotonHost.AddRemotePlayer("Rival", new Dictionary<string, object> { { "PlayFabId", "RIVAL" }, { "Rank", 2 } });
		UnityHost.Step();
		PhotonHost.Instantiate(rival, "PlayerSkater");
		UnityHost.Step();
		NetworkManager network = GameEngineSingleton<NetworkManager>.Instance;
		hud = Global.global.hud;
		Console.WriteLine("Opponent " + network.opponentPlayer.name + " joined; level: " + SceneManager.GetActiveScene().name + ", prepare menu open: " + hud.menuPrepare.IsOpen);

		hud.menuPrepare.OnSkipClicked();
		PhotonHost.DeliverRPC(rival, 998, "OnSkipIntro");
		UnityHost.Steps(120);
		PhotonHost.DeliverRPC(rival, 998, "OnHeartbeat");
		UnityHost.Steps(61);
		PhotonHost.DeliverRPC(rival, 998, "OnPlayerReady");
		Console.WriteLine("Both skipped, countdown over: match running " + Global.global.gameSynchronizer.isMatchRunning + ", my turn " + network.localPlayer.hasTurn);
		// Each step has a 1 second delta, so four steps take four seconds off Game's 120 second
		// turn clock, leaving 116. The next 116 steps bring it to 0, which ends the local turn.
		UnityHost.Steps(4, 1f);
		Console.WriteLine("Turn 1 (mine): time after 4 s " + hud.playerInfoLocal.labelTime.text);
		UnityHost.Steps(116, 1f);
		Console.WriteLine("Turn 1 over: time " + hud.playerInfoLocal.labelTime.text + ", my final score " + network.localPlayer.score.Value + "; opponent's turn " + network.opponentPlayer.hasTurn);
		// Plays the opponent's turn by sending its clock from 119 down to 0, one whole second per
		// step. This matches what Game.Update sends during the local turn.
		for (int time = 119; time >= 0; time--)
		{
			PhotonHost.DeliverRPC(rival, 998, "SetPlayTime", time);
			UnityHost.Step(1f);
		}
		// The rival's last trick text, then its final score of 1800, after which both summary
		// nodes are read.
		PhotonHost.DeliverRPC(rival, 998, "SetTrickTextAllTricksEnd", 1500, 300, 1800, false, 0, 0);
		Console.WriteLine("Turn 2 (opponent's): time " + hud.playerInfoOpponent.labelTime.text + ", score " + hud.playerInfoOpponent.labelScore.text);
		PhotonHost.DeliverRPC(rival, 998, "OnFinalScore", 1800);
		MenuSummaryMultiplayer summary = hud.menuSummaryMultiplayer;
		foreach (PlayerMatchPreviewNode node in new[] { summary.previewNodeLocal, summary.previewNodeOpponent })
		{
			Console.WriteLine("Summary: " + node.labelName.text + ", rank " + node.rankStatus.labelRank.text + ", score " + node.labelScore.text + (node.labelWinner.gameObject.activeSelf ? ", winner" : ""));
		}
		summary.OnBackClicked();
		UnityHost.Step();
		Console.WriteLine("Back: scene " + SceneManager.GetActiveScene().name + ", menu " + MenuManager().CurrentMenu.name + ", in a room " + PhotonNetwork.inRoom);
		return 0;
	}
}
