/*
 * Base class for these tests: the constructor resets the Unity host, the fake PlayFab and Photon
 * servers and the Facebook token, then registers the scenes, and Dispose resets the host again.
 * Parallel runs are disabled for the assembly because all of this state is static and shared.
 */
using System;
using PlayFab;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Fixture : IDisposable
{
	protected Fixture()
	{
		UnityHost.Reset();
		PlayFabServer.Reset();
		PhotonHost.Reset();
		GameEngineFacebook.hostAccessToken = null;
		Scenes.Register();
	}

	public void Dispose()
	{
		UnityHost.Reset();
	}

	protected static MenuManagerMainScene LoadMenu()
	{
		// Outside a Step the scene is built at once; two steps then run Start and Update before
		// MenuManager is looked up.
		SceneManager.LoadScene("Menu");
		UnityHost.Steps(2);
		return GameObject.Find("MenuManager").GetComponent<MenuManagerMainScene>();
	}

	protected static MenuOnlineChallenges OpenOnline(MenuManagerMainScene menuManager)
	{
		MenuGameMode menuGameMode = Menu<MenuGameMode>(menuManager);
		menuManager.ShowMenu(menuGameMode);
		MenuOnlineChallenges menuOnline = Menu<MenuOnlineChallenges>(menuManager);
		menuGameMode.menuButtonGameModes[1].TryAutoplay();
		return menuOnline;
	}

	protected static MenuManagerMainScene LoadMenuAsRank3()
	{
		// Two rank bands, 1 to 5 and 6 to 10; after the menu loads, server XP is set to 300 and
		// Login re-reads it into the profile.
		PlayFabServer.titleData["MatchRanking"] = "{\"Rules\":[{\"RankMin\":1,\"RankMax\":5,\"RangeMin\":1,\"RangeMax\":5},{\"RankMin\":6,\"RankMax\":10,\"RangeMin\":6,\"RangeMax\":10}]}";
		MenuManagerMainScene menuManager = LoadMenu();
		PlayFabServer.SetStatistic(Account.userProfile.userPlayerAccountID, "XP", 300);
		Account.Login();
		return menuManager;
	}

	protected static T Menu<T>(MenuManager menuManager) where T : Component
	{
		// Menus are found as direct children named after the type; a missing one makes Find return
		// null and the call throw.
		return menuManager.transform.Find(typeof(T).Name).GetComponent<T>();
	}

	protected static PlayerAccount Account
	{
		get { return GameEngineSingleton<PlayerAccount>.Instance; }
	}
}
