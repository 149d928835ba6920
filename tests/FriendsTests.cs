/*
 * Tests the friends menu against the fake PlayFab and Photon hosts: listing, adding by name,
 * online state, profile popups, removal, the not-found message, back navigation and linking
 * Facebook. Entries reads the rows from the scroll view's content children, and Add drives the
 * add-friend panel and then steps two frames before the list is read again.
 */
using System.Collections.Generic;
using PlayFab;
using UnityEngine;
using Xunit;

public class FriendsTests : Fixture
{
	static List<FriendEntry> Entries(MenuFriends menu)
	{
		List<FriendEntry> entries = new List<FriendEntry>();
		// Rows come back in sibling order, and each content child is expected to carry a
		// FriendEntry.
		foreach (Transform child in menu.scrollRect.content)
		{
			entries.Add(child.GetComponent<FriendEntry>());
		}
		return entries;
	}

	static void Add(MenuFriends menu, string name)
	{
		menu.OnAddNewFriend();
		menu.inputUsername.text = name;
		menu.OnAddNewFriendSearch();
		UnityHost.Steps(2);
	}

	[Fact]
	public void FriendsMenuListsAddsRemovesAndShowsProfiles()
	{
		// Joe has only a name; Fiona also has a country and a Facebook id and is marked online in
		// Photon before the menu loads.
		string joe = PlayFabServer.AddPlayer("Joe");
		string fiona = PlayFabServer.AddPlayer("Fiona", "GB", "fb-7");
		PhotonHost.SetFriendOnline(fiona, true);
		MenuManagerMainScene menuManager = LoadMenu();
		menuManager.menuMain.menuHeader.OnFriendsClicked();
		MenuFriends menu = menuManager.menuFriends;
		UnityHost.Step();

		// With no friends the list is empty, the hint text is shown and the Facebook panel is
		// offered.
		Assert.Empty(Entries(menu));
		Assert.Equal("ADD OR INVITE FRIENDS FIRST TO CHALLENGE THEM DIRECTLY IN ANY EVENT", menu.textNoFriends.text);
		Assert.True(menu.panelFacebook.gameObject.activeSelf);

		// Joe is added first, and his row must show him offline.
		Add(menu, "Joe");
		Assert.False(Entries(menu)[0].panelOnline.activeSelf);
		Add(menu, "Fiona");
		List<FriendEntry> entries = Entries(menu);
		Assert.Equal(new[] { "Joe", "Fiona" }, entries.ConvertAll(e => e.labelName.text));
		Assert.Equal(new[] { joe, fiona }, entries.ConvertAll(e => e.playerID));
		// Only Joe's row offers removal; Fiona's remove button is expected to be hidden.
		Assert.True(entries[0].buttonRemove.gameObject.activeSelf);
		Assert.False(entries[1].buttonRemove.gameObject.activeSelf);
		Assert.False(menu.textNoFriends.gameObject.activeSelf);
		Assert.False(menu.panelAddFriend.gameObject.activeSelf);

		// Three more steps let the online state arrive, so only Fiona's row shows as online.
		UnityHost.Steps(3);
		Assert.False(entries[0].panelOnline.activeSelf);
		Assert.True(entries[1].panelOnline.activeSelf);

		// Viewing Fiona's profile opens the popup with her id and name, and back closes it before
		// removal.
		entries[1].buttonViewProfile.onClick.Invoke();
		Assert.True(menu.menuProfilePopup.IsOpen);
		Assert.Equal(fiona, menu.menuProfilePopup.playerID);
		Assert.Equal("Fiona", menu.menuProfilePopup.panelProfile.labelUserName.text);
		menu.menuProfilePopup.OnBackClicked();

		// Removing Joe and stepping two frames leaves only Fiona listed.
		entries[0].buttonRemove.onClick.Invoke();
		UnityHost.Steps(2);
		Assert.Equal(new[] { "Fiona" }, Entries(menu).ConvertAll(e => e.labelName.text));
	}

	[Fact]
	public void UnknownNameShowsUserNotFoundAndBackClosesThePanelFirst()
	{
		MenuManagerMainScene menuManager = LoadMenu();
		menuManager.menuMain.menuHeader.OnFriendsClicked();
		MenuFriends menu = menuManager.menuFriends;

		// A name the server doesn't know leaves the add panel open with a not-found message.
		Add(menu, "Nobody");
		Assert.Equal("User not found.", menu.labelMessage.text);
		Assert.True(menu.panelAddFriend.gameObject.activeSelf);

		// The first back only closes the add panel; the second closes the menu and returns to the
		// main menu.
		menu.OnBackClicked();
		Assert.False(menu.panelAddFriend.gameObject.activeSelf);
		Assert.True(menu.IsOpen);
		menu.OnBackClicked();
		Assert.False(menu.IsOpen);
		Assert.True(menuManager.menuMain.IsOpen);
	}

	[Fact]
	public void FacebookConnectLinksTheAccountAndThenOffersInvites()
	{
		MenuManagerMainScene menuManager = LoadMenu();
		menuManager.menuMain.menuHeader.OnFriendsClicked();
		MenuFriends menu = menuManager.menuFriends;

		// Without a Facebook token, connecting opens the login menu with a message, and backing
		// out keeps the Facebook panel shown.
		menu.OnConnectFacebook();
		Assert.True(menu.menuLogin.IsOpen);
		Assert.NotEqual(string.Empty, menu.menuLogin.labelMessage.text);

		menu.menuLogin.OnBackClicked();
		Assert.True(menu.panelFacebook.gameObject.activeSelf);

		// With a token, connecting and stepping two frames closes the login menu, takes the
		// display name GrindMaster and swaps the Facebook panel for the invite panel.
		GameEngineFacebook.hostAccessToken = "facebook-token-grindmaster";
		menu.OnConnectFacebook();
		UnityHost.Steps(2);
		Assert.False(menu.menuLogin.IsOpen);
		Assert.Equal("GrindMaster", Account.userProfile.userDisplayName);
		Assert.True(menu.panelFacebookInvite.gameObject.activeSelf);
		Assert.False(menu.panelFacebook.gameObject.activeSelf);

		// One invite call must record exactly one invite.
		menu.OnInviteFacebookFriends();
		Assert.Single(GameEngineSingleton<GameEngineFacebook>.Instance.invites);
	}
}
