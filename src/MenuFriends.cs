/*
 * Shows the player's friend list and the add-friend and Facebook panels, rebuilding the list from
 * the account service whenever it can change. Rebuild clears the scroll content, requests the
 * friends asynchronously, creates one row per friend, and then chains gamepad navigation from the
 * back button through the rows to the add button. Removing a friend, adding one by username and
 * returning from the Facebook login all end in another Rebuild. The menu registers as a network
 * listener while open, so that chat online-status changes refresh the rows.
 */
using PlayFab.ClientModels;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MenuFriends : Menu
{
	public Button buttonBack;

	public Button buttonAdd;

	public Button buttonBackAddFriendPanel;

	public RectTransform panelAddFriend;

	public InputField inputUsername;

	public Text labelMessage;

	public MenuLoginZendator menuLogin;

	private MenuManagerMainScene menuManager;

	public FriendEntry prefabFriendEntry;

	public GameEngineScrollView scrollView;

	public ScrollRect scrollRect;

	public MenuPlayerProfilePopup menuProfilePopup;

	public RectTransform panelFacebook;

	public RectTransform panelFacebookInvite;

	public RectTransform panelSeperator;

	public Text textNoFriends;

	public override void Awake()
	{
		base.Awake();
		// Requires an object named "MenuManager" with a MenuManagerMainScene in the scene; menu
		// pushes and back navigation go through it.
		this.menuManager = GameObject.Find("MenuManager").GetComponent<MenuManagerMainScene>();
	}

	public virtual void Rebuild()
	{
		// The same label shows the loading text, then the empty-list hint, and is hidden once at
		// least one friend is listed.
		this.textNoFriends.gameObject.SetActive(true);
		this.textNoFriends.text = "LOOKING FOR FRIENDS...";
		// Old rows are destroyed first, so repeated rebuilds never leave duplicate entries.
		GameEngineMisc.DestroyChildGameObjects(this.scrollRect.content.transform, true, true, true);
		// Default navigation links Back and Add directly; the callback replaces this once rows
		// exist.
		this.buttonBack.GetComponent<GameEngineFocusable>().SetNavigationDown(this.buttonAdd);
		this.buttonAdd.GetComponent<GameEngineFocusable>().SetNavigationUp(this.buttonBack);
		this.ShowSpinner(null, -1f);
		// The list arrives asynchronously, so everything in this lambda runs after the rest of
		// Rebuild, including the Facebook panel toggling below.
		GameEngineSingleton<PlayerAccount>.Instance.GetFriendsList((GameEnginePlayerAccountFriendsListResults result) => {
			int friendCount = 0;
			this.HideSpinner();
			foreach (GameEnginePlayerAccountFriendsListEntry entry in result.entries)
			{
				friendCount++;
				// Instantiated with no parent, then attached below with worldPositionStays false
				// so the row takes the layout's local placement.
				FriendEntry friendEntry = UnityEngine.Object.Instantiate<GameObject>(this.prefabFriendEntry.gameObject, Vector3.zero, Quaternion.identity).GetComponent<FriendEntry>();
				friendEntry.facebookID = entry.facebookID;
				friendEntry.playerID = entry.playerID;
				// string.Concat turns a null display name into an empty label instead of throwing.
				friendEntry.labelName.text = string.Concat(string.Empty, entry.userDisplayName);
				friendEntry.transform.SetParent(this.scrollRect.content, false);
				// Registers the friend with the chat system so the row can later show online
				// status.
				friendEntry.chatFriend = GameEngineSingleton<NetworkManager>.Instance.AddChatFriend(friendEntry.playerID);
				friendEntry.UpdateProfile();
				// The foreach variable is captured per iteration, so each button opens the profile
				// of its own friend.
				friendEntry.buttonViewProfile.onClick.AddListener(() => {
					GameEngineSingleton<GameEngineAudio>.Instance.Click(false);
					this.menuProfilePopup.playerID = entry.playerID;
					this.menuManager.PushMenu(this.menuProfilePopup, null, null, null, null);
				});
				// Only friends without a Facebook ID get a working remove button; Facebook-linked
				// friends have it hidden.
				if (string.IsNullOrEmpty(friendEntry.facebookID))
				{
					friendEntry.buttonRemove.onClick.AddListener(() => {
						GameEngineSingleton<GameEngineAudio>.Instance.Click(false);
						this.ShowSpinner(null, -1f);
						// Success and failure both rebuild, so the list always reflects the
						// server's current state after a removal attempt.
						GameEngineSingleton<PlayerAccount>.Instance.RemoveFriend(friendEntry.playerID, () => {
							this.HideSpinner();
							this.Rebuild();
						}, (PlayFab.PlayFabError error) => {
							this.HideSpinner();
							this.Rebuild();
						});
					});
				}
				else
				{
					friendEntry.buttonRemove.gameObject.SetActive(false);
				}
				friendEntry.UpdateProfile();
			}
			// For example, with three rows: Back goes down to row 0's profile button, row 0 goes
			// up to Back, row 2 goes down to Add, and Add goes up to row 2.
			if (this.scrollRect.content.childCount > 0)
			{
				this.buttonBack.GetComponent<GameEngineFocusable>().SetNavigationDown(this.scrollRect.content.GetChild(0).GetComponent<FriendEntry>().buttonViewProfile.GetComponent<Selectable>());
				this.scrollRect.content.GetChild(0).GetComponent<FriendEntry>().buttonViewProfile.GetComponent<GameEngineFocusable>().SetNavigationUp(this.buttonBack);
				this.buttonAdd.GetComponent<GameEngineFocusable>().SetNavigationUp(this.scrollRect.content.GetChild(this.scrollRect.content.childCount - 1).GetComponent<FriendEntry>().buttonViewProfile.GetComponent<Selectable>());
				this.scrollRect.content.GetChild(this.scrollRect.content.childCount - 1).GetComponent<FriendEntry>().buttonViewProfile.GetComponent<GameEngineFocusable>().SetNavigationDown(this.buttonAdd);
			}
			else
			{
				this.buttonAdd.GetComponent<GameEngineFocusable>().SetNavigationUp(this.buttonBack);
			}
			this.scrollView.Reset();
			// Forces a layout pass so the new rows are sized before the scroll position is reset
			// to the top (1 = top).
			Canvas.ForceUpdateCanvases();
			this.scrollView.verticalNormalizedPosition = 1f;
			if (friendCount == 0)
			{
				this.textNoFriends.text = "ADD OR INVITE FRIENDS FIRST TO CHALLENGE THEM DIRECTLY IN ANY EVENT";
			}
			else
			{
				this.textNoFriends.gameObject.SetActive(false);
			}
		}, (GameEnginePlayerAccountError error) => {
			// A failed request shows the same hint as an empty list.
			this.textNoFriends.text = "ADD OR INVITE FRIENDS FIRST TO CHALLENGE THEM DIRECTLY IN ANY EVENT";
			this.HideSpinner();
		});
		// Facebook accounts see the invite panel; other accounts see the connect panel.
		if (GameEngineSingleton<PlayerAccount>.Instance.userProfile.IsFacebookAccount())
		{
			this.panelFacebook.gameObject.SetActive(false);
			this.panelFacebookInvite.gameObject.SetActive(true);
			this.panelSeperator.gameObject.SetActive(true);
		}
		else
		{
			this.panelFacebook.gameObject.SetActive(true);
			this.panelSeperator.gameObject.SetActive(true);
			this.panelFacebookInvite.gameObject.SetActive(false);
		}
	}

	public override void OnChatOnlineStatusChanged(GameEngineChatFriend friend)
	{
		// Every row is refreshed, whichever friend changed.
		foreach (Transform child in this.scrollRect.content)
		{
			child.GetComponent<FriendEntry>().UpdateOnlineStatus();
		}
	}

	public override void OnMenuClose()
	{
		base.OnMenuClose();
		// Pairs with AddListener in OnMenuOpen so status callbacks stop once the menu is closed.
		GameEngineSingleton<NetworkManager>.Instance.RemoveListener(this);
	}

	public override void OnMenuOpen()
	{
		base.OnMenuOpen();
		GameEngineSingleton<NetworkManager>.Instance.AddListener(this);
		this.labelMessage.text = string.Empty;
		this.panelAddFriend.gameObject.SetActive(false);
		this.Rebuild();
	}

	public override void OnMenuOpened()
	{
		base.OnMenuOpened();
	}

	public void OnAddNewFriend()
	{
		GameEngineSingleton<GameEngineAudio>.Instance.Click(false);
		this.panelAddFriend.gameObject.SetActive(true);
		// Moves input focus into the panel so a controller can operate it.
		GameEngineSingleton<GameEngineInput>.Instance.selectedGameObject = this.buttonBackAddFriendPanel.gameObject;
	}

	public void OnAddNewFriendClose()
	{
		GameEngineSingleton<GameEngineAudio>.Instance.Click(false);
		this.panelAddFriend.gameObject.SetActive(false);
	}

	public void OnAddNewFriendSearch()
	{
		GameEngineSingleton<GameEngineAudio>.Instance.Click(false);
		this.ShowSpinner(null, -1f);
		// Any error is reported as "User not found.", and the panel stays open so the name can be
		// retried.
		GameEngineSingleton<PlayerAccount>.Instance.AddFriend(this.inputUsername.text, () => {
			this.HideSpinner();
			this.labelMessage.text = string.Empty;
			this.panelAddFriend.gameObject.SetActive(false);
			this.Rebuild();
		}, (PlayFab.PlayFabError error) => {
			this.HideSpinner();
			this.labelMessage.text = "User not found.";
		});
	}

	public void OnApplicationPause(bool pause)
	{

	}

	public void OnBackClicked()
	{
		GameEngineSingleton<GameEngineAudio>.Instance.Click(true);
		// Back closes the add-friend panel first; only a second press leaves the menu.
		if (this.panelAddFriend.gameObject.activeSelf)
		{
			this.panelAddFriend.gameObject.SetActive(false);
			return;
		}
		this.menuManager.BackMenu();
	}

	public void OnConnectFacebook()
	{
		GameEngineSingleton<GameEngineAudio>.Instance.Click(false);
		// One callback starts the Facebook login; the other hides the add-friend panel and
		// rebuilds, so the panels match the newly linked account.
		this.menuManager.PushMenu(this.menuLogin, null, () => this.menuLogin.OnLoginFacebook(), null, () => {
			if (this.panelAddFriend.gameObject.activeSelf)
			{
				this.panelAddFriend.gameObject.SetActive(false);
			}
			this.Rebuild();
		});
	}

	public void OnInviteFacebookFriends()
	{
		GameEngineSingleton<GameEngineAudio>.Instance.Click(false);
		GameEngineSingleton<PlayerAccount>.Instance.InviteFacebookFriends();
	}
}
