// Stand-in for the PlayFab client SDK's request and result models (PlayFab.ClientModels), the ones the account uses.
using System;
using System.Collections.Generic;
using PlayFab.SharedModels;

namespace PlayFab.ClientModels
{
	public class LoginWithCustomIDRequest
	{
		public string CustomId;
		public bool? CreateAccount;
		public Dictionary<string, string> CustomTags;
	}

	public class LoginWithFacebookRequest
	{
		public string AccessToken;
		public bool? CreateAccount;
		public Dictionary<string, string> CustomTags;
	}

	/// <summary>
	/// This result carries only the player id and the new-account flag. The SDK's login result also
	/// holds the session ticket and other login data.
	/// </summary>
	public class LoginResult : PlayFabResultCommon
	{
		public string PlayFabId;
		public bool NewlyCreated;
	}

	/// <summary>
	/// This request has no Keys list. The SDK's request can use that list to limit the result to
	/// named keys, but here every title data entry is always returned.
	/// </summary>
	public class GetTitleDataRequest
	{
	}

	public class GetTitleDataResult : PlayFabResultCommon
	{
		public Dictionary<string, string> Data;
	}

	public class UpdateUserTitleDisplayNameRequest
	{
		public string DisplayName;
	}

	public class UpdateUserTitleDisplayNameResult : PlayFabResultCommon
	{
		public string DisplayName;
	}

	public class UserTitleInfo
	{
		public string DisplayName;
		public string AvatarUrl;
	}

	public class UserFacebookInfo
	{
		public string FacebookId;
	}

	public class UserAccountInfo
	{
		public string PlayFabId;
		public UserTitleInfo TitleInfo;
		public UserFacebookInfo FacebookInfo;
	}

	public class LocationModel
	{
		public string CountryCode;
	}

	public class StatisticModel
	{
		public string Name;
		public int Value;
	}

	public class PlayerProfileModel
	{
		public string PlayerId;
		public string DisplayName;
		public string AvatarUrl;
		public List<LocationModel> Locations;
		public List<StatisticModel> Statistics;
	}

	public class StatisticValue
	{
		public string StatisticName;
		public int Value;
	}

	public class ItemInstance
	{
		public string ItemId;
		public string ItemClass;
	}

	public class GetPlayerCombinedInfoRequestParams
	{
		public bool GetUserAccountInfo;
		public bool GetPlayerProfile;
		public bool GetPlayerStatistics;
		public bool GetUserVirtualCurrency;
		public bool GetUserInventory;
	}

	public class GetPlayerCombinedInfoRequest
	{
		public string PlayFabId;
		public GetPlayerCombinedInfoRequestParams InfoRequestParameters;
	}

	public class GetPlayerCombinedInfoResultPayload
	{
		public UserAccountInfo AccountInfo;
		public PlayerProfileModel PlayerProfile;
		public List<StatisticValue> PlayerStatistics;
		public Dictionary<string, int> UserVirtualCurrency;
		public List<ItemInstance> UserInventory;
	}

	public class GetPlayerCombinedInfoResult : PlayFabResultCommon
	{
		public GetPlayerCombinedInfoResultPayload InfoResultPayload;
	}

	public class CatalogItemBundleInfo
	{
		public Dictionary<string, uint> BundledVirtualCurrencies;
	}

	public class CatalogItem
	{
		public string ItemId;
		public string ItemClass;
		public string DisplayName;
		public Dictionary<string, uint> VirtualCurrencyPrices;
		public CatalogItemBundleInfo Bundle;
	}

	public class GetCatalogItemsRequest
	{
	}

	public class GetCatalogItemsResult : PlayFabResultCommon
	{
		public List<CatalogItem> Catalog;
	}

	public class StoreItem
	{
		public string ItemId;
		public Dictionary<string, uint> VirtualCurrencyPrices;
	}

	public class GetStoreItemsRequest
	{
		public string StoreId;
	}

	public class GetStoreItemsResult : PlayFabResultCommon
	{
		public string StoreId;
		public List<StoreItem> Store;
	}

	public class PurchaseItemRequest
	{
		public string ItemId;
		public string VirtualCurrency;
		public int Price;
		public string StoreId;
	}

	public class PurchaseItemResult : PlayFabResultCommon
	{
	}

	public class TitleNewsItem
	{
		public string NewsId;
		public DateTime Timestamp;
		public string Title;
		public string Body;
	}

	public class GetTitleNewsRequest
	{
		public int? Count;
	}

	public class GetTitleNewsResult : PlayFabResultCommon
	{
		public List<TitleNewsItem> News;
	}

	public class ExecuteCloudScriptRequest
	{
		public string FunctionName;
		public object FunctionParameter;
	}

	public class ScriptExecutionError
	{
		public string Error;
		public string Message;
	}

	public class ExecuteCloudScriptResult : PlayFabResultCommon
	{
		public object FunctionResult;
		public ScriptExecutionError Error;
	}

	public class FriendInfo
	{
		public string FriendPlayFabId;
		public string TitleDisplayName;
		public UserFacebookInfo FacebookInfo;
	}

	public class GetFriendsListRequest
	{
	}

	public class GetFriendsListResult : PlayFabResultCommon
	{
		public List<FriendInfo> Friends;
	}

	/// <summary>
	/// A friend can be named here only by title display name. The SDK's request also takes a
	/// PlayFab id, a username or an email.
	/// </summary>
	public class AddFriendRequest
	{
		public string FriendTitleDisplayName;
	}

	public class AddFriendResult : PlayFabResultCommon
	{
	}

	public class RemoveFriendRequest
	{
		public string FriendPlayFabId;
	}

	public class RemoveFriendResult : PlayFabResultCommon
	{
	}

	public class PlayerLeaderboardEntry
	{
		public string PlayFabId;
		public string DisplayName;
		public int StatValue;
		public int Position;
		public PlayerProfileModel Profile;
	}

	public class GetLeaderboardRequest
	{
		public string StatisticName;
		public int StartPosition;
		public int? MaxResultsCount;
	}

	public class GetLeaderboardResult : PlayFabResultCommon
	{
		public List<PlayerLeaderboardEntry> Leaderboard;
		public DateTime? NextReset;
	}

	public class GetLeaderboardAroundPlayerRequest
	{
		public string StatisticName;
		public int? MaxResultsCount;
	}

	public class GetLeaderboardAroundPlayerResult : PlayFabResultCommon
	{
		public List<PlayerLeaderboardEntry> Leaderboard;
		public DateTime? NextReset;
	}
}
