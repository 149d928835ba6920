// Stand-in for PlayFab's client API: each call goes to the in-memory PlayFabServer and answers through its callbacks at once.
using System;
using PlayFab.ClientModels;

namespace PlayFab
{
	public static class PlayFabClientAPI
	{
		public static void LoginWithCustomID(LoginWithCustomIDRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback)
		{
			// No title id is checked before login here, and the request has no TitleId field. The
			// SDK throws when no title id is set.
			Run(false, () => PlayFabServer.LoginWithCustomID(request), resultCallback, errorCallback);
		}

		public static void LoginWithFacebook(LoginWithFacebookRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback)
		{
			Run(false, () => PlayFabServer.LoginWithFacebook(request), resultCallback, errorCallback);
		}

		public static void GetTitleData(GetTitleDataRequest request, Action<GetTitleDataResult> resultCallback, Action<PlayFabError> errorCallback)
		{
			Run(true, () => PlayFabServer.GetTitleData(request), resultCallback, errorCallback);
		}

		public static void UpdateUserTitleDisplayName(UpdateUserTitleDisplayNameRequest request, Action<UpdateUserTitleDisplayNameResult> resultCallback, Action<PlayFabError> errorCallback)
		{
			Run(true, () => PlayFabServer.UpdateUserTitleDisplayName(request), resultCallback, errorCallback);
		}

		public static void GetPlayerCombinedInfo(GetPlayerCombinedInfoRequest request, Action<GetPlayerCombinedInfoResult> resultCallback, Action<PlayFabError> errorCallback)
		{
			Run(true, () => PlayFabServer.GetPlayerCombinedInfo(request), resultCallback, errorCallback);
		}

		public static void GetCatalogItems(GetCatalogItemsRequest request, Action<GetCatalogItemsResult> resultCallback, Action<PlayFabError> errorCallback)
		{
			Run(true, () => PlayFabServer.GetCatalogItems(request), resultCallback, errorCallback);
		}

		public static void GetStoreItems(GetStoreItemsRequest request, Action<GetStoreItemsResult> resultCallback, Action<PlayFabError> errorCallback)
		{
			Run(true, () => PlayFabServer.GetStoreItems(request), resultCallback, errorCallback);
		}

		public static void PurchaseItem(PurchaseItemRequest request, Action<PurchaseItemResult> resultCallback, Action<PlayFabError> errorCallback)
		{
			Run(true, () => PlayFabServer.PurchaseItem(request), resultCallback, errorCallback);
		}

		public static void GetTitleNews(GetTitleNewsRequest request, Action<GetTitleNewsResult> resultCallback, Action<PlayFabError> errorCallback)
		{
			Run(true, () => PlayFabServer.GetTitleNews(request), resultCallback, errorCallback);
		}

		public static void ExecuteCloudScript(ExecuteCloudScriptRequest request, Action<ExecuteCloudScriptResult> resultCallback, Action<PlayFabError> errorCallback)
		{
			Run(true, () => PlayFabServer.ExecuteCloudScript(request), resultCallback, errorCallback);
		}

		public static void GetFriendsList(GetFriendsListRequest request, Action<GetFriendsListResult> resultCallback, Action<PlayFabError> errorCallback)
		{
			Run(true, () => PlayFabServer.GetFriendsList(request), resultCallback, errorCallback);
		}

		public static void AddFriend(AddFriendRequest request, Action<AddFriendResult> resultCallback, Action<PlayFabError> errorCallback)
		{
			Run(true, () => PlayFabServer.AddFriend(request), resultCallback, errorCallback);
		}

		public static void RemoveFriend(RemoveFriendRequest request, Action<RemoveFriendResult> resultCallback, Action<PlayFabError> errorCallback)
		{
			Run(true, () => PlayFabServer.RemoveFriend(request), resultCallback, errorCallback);
		}

		public static void GetLeaderboard(GetLeaderboardRequest request, Action<GetLeaderboardResult> resultCallback, Action<PlayFabError> errorCallback)
		{
			Run(true, () => PlayFabServer.GetLeaderboard(request), resultCallback, errorCallback);
		}

		public static void GetLeaderboardAroundPlayer(GetLeaderboardAroundPlayerRequest request, Action<GetLeaderboardAroundPlayerResult> resultCallback, Action<PlayFabError> errorCallback)
		{
			Run(true, () => PlayFabServer.GetLeaderboardAroundPlayer(request), resultCallback, errorCallback);
		}

		static void Run<TResult>(bool needsLogin, Func<TResult> call, Action<TResult> resultCallback, Action<PlayFabError> errorCallback)
		{
			TResult result;
			try
			{
				// With no session, a call that needs login reaches errorCallback with
				// NotAuthenticated. The Unity SDK instead throws from the API call itself when no
				// player is logged in.
				result = PlayFabServer.Handle(needsLogin, call);
			}
			catch (PlayFabServer.Fault fault)
			{
				if (errorCallback != null)
				{
					errorCallback(fault.error);
				}
				return;
			}
			if (resultCallback != null)
			{
				resultCallback(result);
			}
		}
	}
}
