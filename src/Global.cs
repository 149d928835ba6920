/*
 * Exposes the scene's HUD, game, menus and synchronizer through a static reference set in Awake.
 * Restart clears the pause in both the flag and Game, then reloads the active scene by name.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Global : MonoBehaviour
{
	public static Global global;

	public HUD hud;
	public Game game;
	public MenuManager menuManager;
	public GameSynchronizer gameSynchronizer;
	public bool isPaused;

	public void Awake()
	{
		global = this;
	}

	public void Pause()
	{
		isPaused = true;
		Game.SetPause(true);
	}

	public void Restart()
	{
		isPaused = false;
		Game.SetPause(false);
		if (hud != null)
		{
			hud.UnregisterCallbacks();
		}
		SceneManager.LoadScene(SceneManager.GetActiveScene().name);
	}
}
