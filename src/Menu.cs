/*
 * Base class for screens that a MenuManager opens and closes. It runs virtual lifecycle hooks in a
 * fixed order and passes the caller's callbacks through. While a menu with notifications enabled
 * is open, topmost and not showing its spinner, it polls the player account each frame and pushes
 * the main scene's notification popup for each new notification. It also manages an optional
 * spinner with a timeout. Every network listener callback is an empty virtual method, so
 * subclasses override only what they need.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Menu : MonoBehaviour, INetworkManagerListener
{
	public MenuHeader menuHeader;
	public GameObject spinner;
	public bool notificationsEnabled;

	internal MenuManager manager;
	bool isOpen;
	Action onCloseCallback;
	Action onClosedCallback;
	/// <summary>
	/// This is static, so a notification already shown by any menu is never shown again by another.
	/// Notifications are compared by reference.
	/// </summary>
	static GameEnginePlayerAccountNotification lastNotification;

	public bool IsOpen
	{
		get { return isOpen; }
	}

	public virtual void Awake()
	{
		if (spinner != null)
		{
			spinner.SetActive(false);
		}
	}

	public virtual void Update()
	{
		// Skips polling while the menu is covered, busy, or the popup is already open, so a second
		// popup is never pushed over an open one.
		if (!notificationsEnabled || !IsInteractable() || NotificationIsShown())
		{
			return;
		}
		MenuManagerMainScene mainManager = manager as MenuManagerMainScene;
		if (mainManager == null || mainManager.menuNotificationPopup == null)
		{
			return;
		}
		GameEnginePlayerAccountNotification notification = GameEngineSingleton<PlayerAccount>.Instance.GetNextNotification();
		// Only a notification different from the last one shown gets through. Subclasses can veto
		// by type through NotificationCanShow.
		if (notification == null || notification == lastNotification || !NotificationCanShow(notification.Type))
		{
			return;
		}
		lastNotification = notification;
		MenuNotificationPopup popup = mainManager.menuNotificationPopup;
		// The popup is pushed over this menu rather than replacing it, so closing the popup
		// returns here. The popup is filled in through onOpen, after its own OnMenuOpen has run.
		mainManager.PushMenu(popup, () => popup.ShowNotification(notification));
	}

	/// <summary>
	/// MenuManager calls this after putting the menu on its stack. The order is OnMenuOpening,
	/// OnMenuOpen, the header, onOpen, OnMenuOpened, then onOpened.
	/// </summary>
	internal void Open(MenuManager menuManager, Action onOpen, Action onOpened, Action onClose, Action onClosed)
	{
		manager = menuManager;
		onCloseCallback = onClose;
		onClosedCallback = onClosed;
		isOpen = true;
		gameObject.SetActive(true);
		// Draws this menu above its sibling menus.
		transform.SetAsLastSibling();
		OnMenuOpening();
		OnMenuOpen();
		// A hook or callback may close the menu again. These isOpen checks stop the rest of the
		// open sequence from running on a closed menu.
		if (!isOpen)
		{
			return;
		}
		if (menuHeader != null)
		{
			menuHeader.OnMenuOpen();
		}
		if (onOpen != null)
		{
			onOpen();
		}
		if (!isOpen)
		{
			return;
		}
		OnMenuOpened();
		if (onOpened != null && isOpen)
		{
			onOpened();
		}
	}

	internal void Close()
	{
		// Repeat calls are ignored. The callbacks are copied and cleared before any hook runs, so
		// each fires at most once even if a hook reopens the menu with new callbacks.
		if (!isOpen)
		{
			return;
		}
		isOpen = false;
		Action onClose = onCloseCallback;
		Action onClosed = onClosedCallback;
		onCloseCallback = null;
		onClosedCallback = null;
		OnMenuClosing();
		OnMenuClose();
		if (menuHeader != null)
		{
			menuHeader.OnMenuClose();
			// The manager has already removed this menu, so a header shared with the menu now on
			// top is opened again straight after being closed.
			if (manager != null && manager.CurrentMenu != null && manager.CurrentMenu.menuHeader == menuHeader)
			{
				menuHeader.OnMenuOpen();
			}
		}
		if (onClose != null)
		{
			onClose();
		}
		OnMenuClosed();
		if (onClosed != null)
		{
			onClosed();
		}
		// Cancels any pending timed hide and hides the spinner before the object is deactivated.
		HideSpinner();
		gameObject.SetActive(false);
	}

	internal void CloseSelf()
	{
		// Only the topmost open menu can close itself. It goes through BackMenu so the manager's
		// stack and history stay consistent.
		if (isOpen && manager != null && manager.CurrentMenu == this)
		{
			manager.BackMenu();
		}
	}

	public virtual void OnMenuOpening()
	{
	}

	public virtual void OnMenuOpen()
	{
	}

	public virtual void OnMenuOpened()
	{
	}

	public virtual void OnMenuClosing()
	{
	}

	public virtual void OnMenuClose()
	{
	}

	public virtual void OnMenuClosed()
	{
	}

	public bool IsInteractable()
	{
		// Interactable means open, not showing the spinner, and topmost. A menu with no manager
		// counts as topmost.
		return isOpen && (spinner == null || !spinner.activeSelf) && (manager == null || manager.CurrentMenu == this);
	}

	public bool NotificationIsShown()
	{
		MenuManagerMainScene mainManager = manager as MenuManagerMainScene;
		return mainManager != null && mainManager.menuNotificationPopup != null && mainManager.menuNotificationPopup.IsOpen;
	}

	public virtual bool NotificationCanShow(GameEnginePlayerAccountNotification.NotificationType notificationType)
	{
		// By default every type is allowed whenever notifications are enabled. Override to filter
		// by type.
		return notificationsEnabled;
	}

	/// <summary>
	/// A null text shows an empty label. A timeout of zero or less keeps the spinner up until
	/// HideSpinner is called. Each call cancels any earlier timeout, so ShowSpinner("a", 5f)
	/// followed by ShowSpinner("b") stays up indefinitely.
	/// </summary>
	public void ShowSpinner(string text, float timeout = -1f)
	{
		if (spinner == null)
		{
			return;
		}
		spinner.SetActive(true);
		Text label = spinner.GetComponentInChildren<Text>();
		if (label != null)
		{
			label.text = text ?? string.Empty;
		}
		CancelInvoke("HideSpinner");
		if (timeout > 0f)
		{
			Invoke("HideSpinner", timeout);
		}
	}

	public void HideSpinner()
	{
		CancelInvoke("HideSpinner");
		if (spinner != null)
		{
			spinner.SetActive(false);
		}
	}

	/// <summary>
	/// These do nothing by default. A menu receives them only after registering with
	/// NetworkManager, as MenuOnlineChallenges does.
	/// </summary>
	public virtual void OnNetworkConnected() { }
	public virtual void OnNetworkConnectedMaster() { }
	public virtual void OnNetworkDisconnected() { }
	public virtual void OnNetworkConnectFailed(DisconnectCause cause) { }
	public virtual void OnNetworkLobbyJoined(string name) { }
	public virtual void OnNetworkLobbyStatisticsUpdated() { }
	public virtual void OnNetworkRoomJoinRandomFailed(int errorCode) { }
	public virtual void OnNetworkRoomJoinFailed(int errorCode) { }
	public virtual void OnNetworkRoomJoined() { }
	public virtual void OnNetworkPlayerJoined(NetworkPlayer player) { }
	public virtual void OnNetworkPlayerDisconnected(NetworkPlayer player) { }
	public virtual void OnChatGetMessages(string channelName, string[] senders, object[] messages) { }
	public virtual void OnChatPrivateMessage(GameEngineChatMessage chatMessage) { }
	public virtual void OnChatConnected() { }
	public virtual void OnChatOnlineStatusChanged(GameEngineChatFriend friend) { }
	public virtual void OnChallengeRequestReceived(GameEngineChallengeRequest challengeRequest) { }
	public virtual void OnChallengeRequestAborted(GameEngineChallengeRequest challengeRequest) { }
	public virtual void OnChallengeRequestRejected(GameEngineChallengeRequest challengeRequest) { }
	public virtual void OnNetworkRPC(string message, object param) { }
}
