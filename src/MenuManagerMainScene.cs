/*
 * Main-scene manager that chooses the first menu to show. It prefers a menu whose GameObject name
 * matches the profile's return-to-menu string, and it can close all menus before loading a game
 * scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuManagerMainScene : MenuManager
{
	public Menu menuStart;
	public Menu menuMain;
	public Menu menuOptions;
	public Menu menuPlayerProfile;
	public Menu menuWheel;
	public Menu menuMessageCenter;
	public MenuLeaderboard menuLeaderboard;
	public MenuFriends menuFriends;
	public MenuShop menuItems;
	public MenuLoginZendator menuLoginZendator;
	public MenuNotificationPopup menuNotificationPopup;

	public override void Start()
	{
		Menu first = menuStart;
		string returnTo = GameEngineSingleton<PlayerProfile>.Instance.returnToMenuAfterGame;
		if (!string.IsNullOrEmpty(returnTo))
		{
			foreach (Menu menu in FindObjectsOfType<Menu>())
			{
				if (menu.name == returnTo)
				{
					// If several menus match, the last one found wins.
					first = menu;
				}
			}
		}
		// Base Start deactivates closed menus before the chosen one opens.
		base.Start();
		menuMain.menuHeader.UpdateHeader();
		if (first != null)
		{
			ShowMenu(first);
		}
	}

	public void StartGame(Menu fromMenu, string sceneName)
	{
		ShowMenu(null, false);
		SceneManager.LoadScene(sceneName);
	}
}
