/*
 * Popup menu with up to two buttons; each button panel shows only when its label has text. Once
 * closed, the dialog destroys its own object, so each dialog is used once. A button press closes
 * the dialog first and then runs its callback, and the IsOpen check means a second press is
 * ignored.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Dialog : Menu
{
	public Text labelHeader;
	public Text labelTitle;
	public Text labelText;
	public Text labelButtonLeft;
	public Text labelButtonRight;
	public GameObject panelButtonLeft;
	public GameObject panelButtonRight;
	public GameObject initialSelectedGameObject;
	public bool onCloseIsLeft;
	public Action<Dialog> onLeftButton;
	public Action<Dialog> onRightButton;

	public override void OnMenuOpen()
	{
		base.OnMenuOpen();
		panelButtonLeft.SetActive(!string.IsNullOrEmpty(labelButtonLeft.text));
		panelButtonRight.SetActive(!string.IsNullOrEmpty(labelButtonRight.text));
	}

	public override void OnMenuOpened()
	{
		base.OnMenuOpened();
		if (initialSelectedGameObject != null)
		{
			GameEngineSingleton<GameEngineInput>.Instance.selectedGameObject = initialSelectedGameObject;
		}
	}

	public override void OnMenuClosed()
	{
		base.OnMenuClosed();
		Destroy(gameObject);
	}

	public void OnLeftButtonClicked()
	{
		Answer(onLeftButton);
	}

	public void OnRightButtonClicked()
	{
		Answer(onRightButton);
	}

	/// <summary>
	/// Back acts as the left button when onCloseIsLeft is set. Otherwise it only closes the dialog
	/// and runs no callback.
	/// </summary>
	public void OnBackClicked()
	{
		if (onCloseIsLeft)
		{
			OnLeftButtonClicked();
		}
		else
		{
			CloseSelf();
		}
	}

	void Answer(Action<Dialog> callback)
	{
		if (!IsOpen)
		{
			return;
		}
		CloseSelf();
		if (callback != null)
		{
			callback(this);
		}
	}
}
