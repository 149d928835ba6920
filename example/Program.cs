using System;
using UnityEngine;
using UnityEngine.SceneManagement;

// Plays Unity's part: loads the menu scene, steps frames and clicks through a short session.
public static class Program
{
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
		Scenes.Register();
		SceneManager.LoadScene("Menu");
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
		menuGameMode.menuButtonGameModes[0].TryAutoplay();
		UnityHost.Step();
		foreach (Transform node in menuFreeRide.panelLevelNodes)
		{
			PanelLevelNode level = node.GetComponent<PanelLevelNode>();
			Console.WriteLine("Free ride level: " + level.levelDefinition.levelName + ", fee " + level.levelDefinition.fee + (level.isLocked ? ", locked" : ""));
		}
		menuFreeRide.scrollViewLevels.ScrollTo(1);
		Console.WriteLine("Selected: " + menuFreeRide.levelSelected.levelName + ", Next enabled: " + menuFreeRide.buttonNext.interactable);
		menuFreeRide.OnNextClicked();
		UnityHost.Step();
		Console.WriteLine("Scene: " + SceneManager.GetActiveScene().name + ", coins left " + GameEngineSingleton<PlayerAccount>.Instance.userProfile.coins);

		UnityHost.Steps(600);
		HUD hud = Global.global.hud;
		Console.WriteLine("HUD: time " + hud.playerInfoLocal.labelTime.text + ", score " + hud.playerInfoLocal.labelScore.text);
		Console.WriteLine("Level: marker at height " + GameObject.Find("Marker").transform.position.y.ToString("0.00") + ", idle " + GameObject.Find("Stick").GetComponent<Animator>().GetInteger("Idle"));

		hud.OnBackToMenu(null);
		UnityHost.Step();
		Console.WriteLine("Scene: " + SceneManager.GetActiveScene().name + ", menu " + MenuManager().CurrentMenu.name);
		return 0;
	}
}
