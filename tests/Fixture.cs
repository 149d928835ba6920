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
		SceneManager.LoadScene("Menu");
		UnityHost.Steps(2);
		return GameObject.Find("MenuManager").GetComponent<MenuManagerMainScene>();
	}

	protected static T Menu<T>(MenuManager menuManager) where T : Component
	{
		return menuManager.transform.Find(typeof(T).Name).GetComponent<T>();
	}

	protected static PlayerAccount Account
	{
		get { return GameEngineSingleton<PlayerAccount>.Instance; }
	}
}
