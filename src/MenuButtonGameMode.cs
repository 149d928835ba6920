/*
 * Game-mode button that keeps its enabled flag in step with the Button's interactable state. It
 * can open a target menu through the main scene's manager.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuButtonGameMode : MonoBehaviour
{
	public Menu menuToOpen;
	public bool isEnabled = true;

	public virtual void Start()
	{
		OnUpdate();
	}

	public virtual void OnUpdate()
	{
		SetEnabled(true);
	}

	public void DisableItem()
	{
		SetEnabled(false);
	}

	public void OnClose()
	{
		CancelInvoke("TryAutoplay");
	}

	public void TryAutoplay()
	{
		// A disabled button, or one with no target menu, does nothing.
		if (!isEnabled || menuToOpen == null)
		{
			return;
		}
		GameEngineSingleton<GameEngineAudio>.Instance.Click(false);
		// Finds the manager by GameObject name on every call, so an object named MenuManager must
		// exist in the scene.
		GameObject.Find("MenuManager").GetComponent<MenuManagerMainScene>().ShowMenu(menuToOpen);
	}

	void SetEnabled(bool enabled_)
	{
		isEnabled = enabled_;
		Button button = GetComponent<Button>();
		if (button != null)
		{
			button.interactable = enabled_;
		}
	}
}
