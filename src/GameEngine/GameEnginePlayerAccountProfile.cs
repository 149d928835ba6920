/*
 * Holds one player's account data: identity, picture, statistics, virtual currency balances and
 * owned item IDs. The constructor creates empty account and title info so a fresh profile has a
 * TitleInfo to read.
 */
using System.Collections.Generic;
using PlayFab.ClientModels;
using UnityEngine;

public class GameEnginePlayerAccountProfile
{
	public bool isLocalUser;
	public string userDisplayName;
	public string userPlayerAccountID;
	public string userCountryCode;
	public Sprite userProfilePicture;
	public UserAccountInfo userAccountInfo;
	public Dictionary<string, int> statistics = new Dictionary<string, int>();
	public Dictionary<string, int> virtualCurrencies = new Dictionary<string, int>();
	public List<string> inventory = new List<string>();

	public GameEnginePlayerAccountProfile(bool _isLocalUser)
	{
		isLocalUser = _isLocalUser;
		userAccountInfo = new UserAccountInfo();
		userAccountInfo.TitleInfo = new UserTitleInfo();
	}

	public bool IsFacebookAccount()
	{
		// True only with a non-empty Facebook ID.
		return userAccountInfo.FacebookInfo != null && !string.IsNullOrEmpty(userAccountInfo.FacebookInfo.FacebookId);
	}
}
