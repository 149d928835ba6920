/*
 * Manages the local player's PlayFab session and the data pulled with it. A login, by device ID or
 * Facebook token, runs a fixed chain of title data, player data, catalog, stores and news, each
 * step started from the previous one's success callback, and only at the end clears isLoggingIn
 * and raises the login events. Balances, owned items and the display name are mirrored into the
 * plist so offline reads still work. Cloud script calls and purchases refresh player data before
 * reporting success, and Update raises onReLoginRequired once per session when
 * loginSessionDurationInSeconds has passed.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using PlayFab;
using PlayFab.ClientModels;
using PlayFab.Json;
using UnityEngine;

public class GameEnginePlayerAccount<T> : MonoBehaviour where T : GameEnginePlayerAccount<T>
{
	public static event Action onPlayerLogin;
	public static event Action onAccountInfoUpdated;
	public static event Action onVirtualCurrencyChanged;
	public static event Action onReLoginRequired;

	/// <summary>
	/// Replaced by a fresh local profile on every login, so references kept from an earlier session
	/// go stale.
	/// </summary>
	public PlayerAccountProfile userProfile;
	public PlayerAccountTitleData titleData;
	/// <summary>
	/// Zero or less disables the session timeout checked by IsReLoginRequired.
	/// </summary>
	public int loginSessionDurationInSeconds;
	/// <summary>
	/// Time.realtimeSinceStartup at the last successful login; the session timeout is measured from
	/// it.
	/// </summary>
	public float loginTime;
	/// <summary>
	/// True from a login request until the whole chain finishes or fails; Login ignores calls while
	/// it is set.
	/// </summary>
	public bool isLoggingIn;
	public List<GameEnginePlayerAccountNotification> notifications = new List<GameEnginePlayerAccountNotification>();
	public List<CatalogItem> catalogItems = new List<CatalogItem>();
	/// <summary>
	/// Filled by UpdateStores, keyed by the store IDs listed in title data.
	/// </summary>
	public Dictionary<string, GameEngineStore> stores = new Dictionary<string, GameEngineStore>();

	bool loggedIn;
	bool facebookLogin;
	/// <summary>
	/// Keeps Update from raising onReLoginRequired more than once per session; LoginChain resets
	/// it.
	/// </summary>
	bool reLoginRaised;

	public virtual void Awake()
	{
		// Gives userProfile and titleData values before any login completes.
		userProfile = new PlayerAccountProfile(true);
		titleData = new PlayerAccountTitleData();
	}

	public void Start()
	{
		// Starts the device-ID login automatically unless one has already succeeded or is running.
		if (!loggedIn && !isLoggingIn)
		{
			Login();
		}
	}

	public void Update()
	{
		// Passes false so the check only reports; starting the new login is left to
		// onReLoginRequired handlers.
		if (!reLoginRaised && IsReLoginRequired(false))
		{
			reLoginRaised = true;
			if (onReLoginRequired != null)
			{
				onReLoginRequired();
			}
		}
	}

	// Login

	public void Login()
	{
		// A second call while a login is running is dropped without any callback.
		if (isLoggingIn)
		{
			return;
		}
		isLoggingIn = true;
		// CreateAccount lets the first login from a new device create the account; the tags record
		// app name and version.
		LoginWithCustomIDRequest request = new LoginWithCustomIDRequest { CustomId = GameEngineSingleton<GameEngineStorage>.Instance.GetDeviceID(), CreateAccount = true, CustomTags = VersionTags() };
		PlayFabClientAPI.LoginWithCustomID(request, delegate(LoginResult result)
		{
			LoginChain(result, false, null);
		}, delegate(PlayFabError error)
		{
			// A failed device login counts as a lost session, so loggedIn is cleared and
			// onPlayerLogin still fires.
			LoginFailed(error, true, null);
		});
	}

	public void LoginFacebook(Action<GameEnginePlayerAccountLoginResult> onDone)
	{
		// isLoggingIn is set only once a token arrives; a Facebook-side failure reports its
		// message to onDone and leaves login state untouched.
		GameEngineSingleton<GameEngineFacebook>.Instance.Login(delegate(string token)
		{
			isLoggingIn = true;
			LoginWithFacebookRequest request = new LoginWithFacebookRequest { AccessToken = token, CreateAccount = true, CustomTags = VersionTags() };
			PlayFabClientAPI.LoginWithFacebook(request, delegate(LoginResult result)
			{
				LoginChain(result, true, onDone);
			}, delegate(PlayFabError error)
			{
				// sessionLost is false here, so a failed Facebook login leaves any existing
				// session in place.
				LoginFailed(error, false, onDone);
			});
		}, delegate(string message)
		{
			if (onDone != null)
			{
				onDone(new GameEnginePlayerAccountLoginResult { error = new GameEnginePlayerAccountError { errorMessage = message } });
			}
		});
	}

	void LoginChain(LoginResult login, bool facebook, Action<GameEnginePlayerAccountLoginResult> onDone)
	{
		// loggedIn is set before the data chain runs, so during the chain HasItem and balance
		// reads use the new profile instead of offline values.
		loggedIn = true;
		facebookLogin = facebook;
		loginTime = Time.realtimeSinceStartup;
		reLoginRaised = false;
		userProfile = new PlayerAccountProfile(true);
		userProfile.userPlayerAccountID = login.PlayFabId;
		GameEnginePlayerAccountLoginResult result = new GameEnginePlayerAccountLoginResult { newPlayerAccount = login.NewlyCreated };
		// Any failure in the chain, even during a Facebook login, is reported as a lost session.
		Action<PlayFabError> fail = delegate(PlayFabError error)
		{
			LoginFailed(error, true, onDone);
		};
		// Order matters: UpdateStores reads titleData.Stores, so title data must be parsed first;
		// player data, catalog and stores then follow one after another.
		PlayFabClientAPI.GetTitleData(new GetTitleDataRequest(), delegate(GetTitleDataResult data)
		{
			titleData = ParseTitleData(data.Data);
			OnTitleDataReceived();
			UpdatePlayerData(true, delegate
			{
				PlayFabClientAPI.GetCatalogItems(new GetCatalogItemsRequest(), delegate(GetCatalogItemsResult catalog)
				{
					catalogItems = catalog.Catalog;
					OnCatalogItemsReceived();
					// UpdateStores and CheckForNotifications still call back when their requests
					// fail, so the login completes even without stores or news.
					UpdateStores(delegate
					{
						CheckForNotifications(delegate
						{
							// The subclass hook OnPlayerLoggedIn runs before OnPlayerLogin raises
							// the static event.
							isLoggingIn = false;
							OnPlayerLoggedIn(result);
							OnPlayerLogin(result);
							if (onDone != null)
							{
								onDone(result);
							}
						});
					});
				}, fail);
			}, fail);
		}, fail);
	}

	void LoginFailed(PlayFabError error, bool sessionLost, Action<GameEnginePlayerAccountLoginResult> onDone)
	{
		isLoggingIn = false;
		GameEnginePlayerAccountLoginResult result = new GameEnginePlayerAccountLoginResult(error);
		// Failures also raise onPlayerLogin, so listeners must check IsUserLoggedIn rather than
		// assume success.
		if (sessionLost)
		{
			loggedIn = false;
			OnPlayerLogin(result);
		}
		if (onDone != null)
		{
			onDone(result);
		}
	}

	/// <summary>
	/// App is null when no build configuration is loaded.
	/// </summary>
	Dictionary<string, string> VersionTags()
	{
		Dictionary<string, string> tags = new Dictionary<string, string>();
		tags["App"] = GameEngine.buildConfiguration == null ? null : GameEngine.buildConfiguration.appName;
		tags["GameVersion"] = Application.version;
		return tags;
	}

	/// <summary>
	/// Rebuilds the string entries into one JSON object and deserializes it in one pass: a value
	/// that parses as JSON is inlined, anything else is quoted. An entry Stores with text ["Main"]
	/// becomes an array, Motd with text hi stays the string "hi", and text 42 becomes a number.
	/// </summary>
	PlayerAccountTitleData ParseTitleData(Dictionary<string, string> data)
	{
		List<string> members = new List<string>();
		foreach (KeyValuePair<string, string> entry in data)
		{
			members.Add(JsonWrapper.SerializeObject(entry.Key) + ":" + (IsJson(entry.Value) ? entry.Value : JsonWrapper.SerializeObject(entry.Value)));
		}
		return JsonWrapper.DeserializeObject<PlayerAccountTitleData>("{" + string.Join(",", members) + "}");
	}

	/// <summary>
	/// Blank text, text that throws and text that deserializes to null all count as plain strings.
	/// </summary>
	static bool IsJson(string value)
	{
		try
		{
			return !string.IsNullOrWhiteSpace(value) && JsonWrapper.DeserializeObject<object>(value) != null;
		}
		catch (Exception)
		{
			return false;
		}
	}

	public bool IsUserLoggedIn()
	{
		return loggedIn;
	}

	public bool IsGuest()
	{
		// A device-ID login counts as guest; false when not logged in at all.
		return loggedIn && !facebookLogin;
	}

	public bool IsReLoginRequired(bool reLogin = true)
	{
		// With a 3600 s session and login at 100 s, this becomes true once realtimeSinceStartup
		// passes 3700.
		bool required = loggedIn && loginSessionDurationInSeconds > 0 && Time.realtimeSinceStartup - loginTime > loginSessionDurationInSeconds;
		if (required && reLogin)
		{
			// Logs in again with the same method as the last successful login.
			if (facebookLogin)
			{
				LoginFacebook(null);
			}
			else
			{
				Login();
			}
		}
		// Stays true while the new login runs, since loginTime only moves once the chain succeeds.
		return required;
	}

	public virtual void OnPlayerLoggedIn(GameEnginePlayerAccountLoginResult loginResult)
	{
	}

	public virtual void OnPlayerLogin(GameEnginePlayerAccountLoginResult result)
	{
		if (onPlayerLogin != null)
		{
			onPlayerLogin();
		}
	}

	public virtual void OnTitleDataReceived()
	{
		titleData.OnTitleDataReceived();
	}

	// Player data

	void UpdatePlayerData(bool accountInfo, Action onDone, Action<PlayFabError> onError)
	{
		// Always fetches statistics, currencies and inventory, plus account info and profile when
		// accountInfo is true, copies them into userProfile, then finishes through
		// OnAccountInfoUpdated (only with account info), OnInventoryUpdated and onDone.
		GetPlayerCombinedInfoRequest request = new GetPlayerCombinedInfoRequest { InfoRequestParameters = InfoRequest(accountInfo) };
		PlayFabClientAPI.GetPlayerCombinedInfo(request, delegate(GetPlayerCombinedInfoResult info)
		{
			ApplyPlayerData(userProfile, info.InfoResultPayload);
			Action finish = delegate
			{
				if (accountInfo)
				{
					OnAccountInfoUpdated();
				}
				OnInventoryUpdated();
				if (onDone != null)
				{
					onDone();
				}
			};
			// A player without a display name is given one first; success or failure of the rename
			// both lead to finish.
			if (!accountInfo || !string.IsNullOrEmpty(userProfile.userDisplayName))
			{
				finish();
				return;
			}
			// Takes the last five characters of the PlayFab ID, or all of it if shorter: an ID
			// ending ABCDE gives GuestABCDE.
			string guestName = "Guest" + userProfile.userPlayerAccountID.Substring(Math.Max(0, userProfile.userPlayerAccountID.Length - 5));
			PlayFabClientAPI.UpdateUserTitleDisplayName(new UpdateUserTitleDisplayNameRequest { DisplayName = guestName }, delegate(UpdateUserTitleDisplayNameResult named)
			{
				userProfile.userDisplayName = named.DisplayName;
				// Both copies are set so userDisplayName and the stored account info agree.
				userProfile.userAccountInfo.TitleInfo.DisplayName = named.DisplayName;
				finish();
			}, delegate(PlayFabError error)
			{
				finish();
			});
		}, onError);
	}

	static GetPlayerCombinedInfoRequestParams InfoRequest(bool accountInfo)
	{
		return new GetPlayerCombinedInfoRequestParams { GetUserAccountInfo = accountInfo, GetPlayerProfile = accountInfo, GetPlayerStatistics = true, GetUserVirtualCurrency = true, GetUserInventory = true };
	}

	/// <summary>
	/// Copies only the sections present in the payload, so a refresh without account info keeps the
	/// existing name, ID and picture. Statistics are cleared before refilling so removed ones
	/// disappear; currencies and inventory are replaced whole.
	/// </summary>
	static void ApplyPlayerData(GameEnginePlayerAccountProfile profile, GetPlayerCombinedInfoResultPayload payload)
	{
		if (payload.AccountInfo != null)
		{
			profile.userAccountInfo = payload.AccountInfo;
			if (profile.userAccountInfo.TitleInfo == null)
			{
				// TitleInfo must exist because the display name and avatar URL are read from it
				// next.
				profile.userAccountInfo.TitleInfo = new UserTitleInfo();
			}
			profile.userPlayerAccountID = payload.AccountInfo.PlayFabId;
			profile.userDisplayName = payload.AccountInfo.TitleInfo.DisplayName;
			// With no URL or a failed download the picture is set to null.
			GetAvatarFromURL(payload.AccountInfo.TitleInfo.AvatarUrl, delegate(Sprite sprite)
			{
				profile.userProfilePicture = sprite;
			});
		}
		if (payload.PlayerProfile != null && payload.PlayerProfile.Locations != null && payload.PlayerProfile.Locations.Count > 0)
		{
			// Only the first reported location is used.
			profile.userCountryCode = payload.PlayerProfile.Locations[0].CountryCode;
		}
		if (payload.PlayerStatistics != null)
		{
			profile.statistics.Clear();
			foreach (StatisticValue statistic in payload.PlayerStatistics)
			{
				profile.statistics[statistic.StatisticName] = statistic.Value;
			}
		}
		if (payload.UserVirtualCurrency != null)
		{
			profile.virtualCurrencies = new Dictionary<string, int>(payload.UserVirtualCurrency);
		}
		if (payload.UserInventory != null)
		{
			profile.inventory = payload.UserInventory.ConvertAll(item => item.ItemId);
		}
	}

	public virtual void OnAccountInfoUpdated()
	{
		// Cached for GetOfflineUserDisplayName; an empty name keeps the previously cached one.
		if (!string.IsNullOrEmpty(userProfile.userDisplayName))
		{
			GameEngineSingleton<GameEngineStorage>.Instance.plist.setString("OfflineUserDisplayName", userProfile.userDisplayName);
		}
		if (onAccountInfoUpdated != null)
		{
			onAccountInfoUpdated();
		}
	}

	/// <summary>
	/// Mirrors balances and owned items into the plist for offline use. Flags are only set to true
	/// here, so an item that leaves the inventory keeps its offline unlock, and a currency missing
	/// from the new data keeps its old stored balance.
	/// </summary>
	public void OnInventoryUpdated()
	{
		GameEnginePlist plist = GameEngineSingleton<GameEngineStorage>.Instance.plist;
		foreach (KeyValuePair<string, int> currency in userProfile.virtualCurrencies)
		{
			plist.setInt("OfflineCurrency_" + currency.Key, currency.Value);
		}
		foreach (string itemID in userProfile.inventory)
		{
			plist.setBool("ItemUnlocked_" + itemID, true);
		}
		if (onVirtualCurrencyChanged != null)
		{
			onVirtualCurrencyChanged();
		}
	}

	/// <summary>
	/// When playerID is the local player's, the data is written into userProfile itself rather than
	/// a new profile object.
	/// </summary>
	public void LoadProfile(string playerID, Action<PlayerAccountProfile> onLoaded, Action<GameEnginePlayerAccountError> onError)
	{
		GetPlayerCombinedInfoRequest request = new GetPlayerCombinedInfoRequest { PlayFabId = playerID, InfoRequestParameters = InfoRequest(true) };
		PlayFabClientAPI.GetPlayerCombinedInfo(request, delegate(GetPlayerCombinedInfoResult info)
		{
			PlayerAccountProfile profile = playerID == userProfile.userPlayerAccountID ? userProfile : new PlayerAccountProfile(false);
			ApplyPlayerData(profile, info.InfoResultPayload);
			if (onLoaded != null)
			{
				onLoaded(profile);
			}
		}, delegate(PlayFabError error)
		{
			if (onError != null)
			{
				onError(FormatError(error));
			}
		});
	}

	/// <summary>
	/// Calls onResult with null for an empty URL, a download error or no texture; otherwise with a
	/// sprite covering the whole texture, pivot centred.
	/// </summary>
	public static void GetAvatarFromURL(string url, Action<Sprite> onResult)
	{
		Sprite sprite = null;
		if (!string.IsNullOrEmpty(url))
		{
			WWW www = new WWW(url);
			if (string.IsNullOrEmpty(www.error) && www.texture != null)
			{
				sprite = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0.5f, 0.5f));
			}
		}
		if (onResult != null)
		{
			onResult(sprite);
		}
	}

	public int GetPlayerStatisticValue(string statisticName, int defaultValue, GameEnginePlayerAccountProfile profile)
	{
		int value;
		// A null profile means the local player; a missing statistic returns defaultValue.
		return (profile ?? userProfile).statistics.TryGetValue(statisticName, out value) ? value : defaultValue;
	}

	public int GetVirtualCurrencyBalance(string currencyCode, GameEnginePlayerAccountProfile profile)
	{
		GameEnginePlayerAccountProfile owner = profile ?? userProfile;
		// Offline, the local player's balance comes from the plist mirror; other profiles and
		// online reads use the fetched dictionary, with 0 for an unknown code.
		if (owner.isLocalUser && !loggedIn)
		{
			return GetOfflineCurrency(currencyCode);
		}
		int balance;
		return owner.virtualCurrencies.TryGetValue(currencyCode, out balance) ? balance : 0;
	}

	public int GetOfflineCurrency(string currencyCode)
	{
		return GameEngineSingleton<GameEngineStorage>.Instance.plist.getInt("OfflineCurrency_" + currencyCode, 0);
	}

	/// <summary>
	/// Spends from the offline balance only: with 100 stored, amount 30 stores 70 and returns true,
	/// while amount 150 changes nothing and returns false.
	/// </summary>
	public bool OfflineCoinUsage(string currencyCode, int amount)
	{
		int balance = GetOfflineCurrency(currencyCode);
		if (balance < amount)
		{
			return false;
		}
		GameEngineSingleton<GameEngineStorage>.Instance.plist.setInt("OfflineCurrency_" + currencyCode, balance - amount);
		if (onVirtualCurrencyChanged != null)
		{
			onVirtualCurrencyChanged();
		}
		return true;
	}

	public string GetOfflineUserDisplayName()
	{
		return GameEngineSingleton<GameEngineStorage>.Instance.plist.getString("OfflineUserDisplayName", "Guest");
	}

	// Cloud script

	public void ExecuteCloudScript(string functionName, Dictionary<string, object> functionParameter, Action<GameEnginePlayerAccountExecuteCloudScriptResult, Dictionary<string, object>> result, Action<GameEnginePlayerAccountErrorExecuteCloudScript> error)
	{
		ExecuteCloudScriptRequest request = new ExecuteCloudScriptRequest { FunctionName = functionName, FunctionParameter = functionParameter };
		PlayFabClientAPI.ExecuteCloudScript(request, delegate(ExecuteCloudScriptResult scriptResult)
		{
			// A script error inside a successful call becomes an Unknown error carrying the
			// script's error name and message.
			if (scriptResult.Error != null)
			{
				if (error != null)
				{
					error(FormatError<GameEnginePlayerAccountErrorExecuteCloudScript>(new PlayFabError { Error = PlayFabErrorCode.Unknown, ErrorMessage = scriptResult.Error.Error + ": " + scriptResult.Error.Message }));
				}
				return;
			}
			// The function result is round-tripped through JSON into a plain dictionary; a null
			// result becomes an empty dictionary.
			Dictionary<string, object> arguments = scriptResult.FunctionResult == null ? null : JsonWrapper.DeserializeObject<Dictionary<string, object>>(JsonWrapper.SerializeObject(scriptResult.FunctionResult));
			arguments = arguments ?? new Dictionary<string, object>();
			Action finish = delegate
			{
				ExecuteCloudScriptParseResultArguments(arguments);
				if (result != null)
				{
					result(new GameEnginePlayerAccountExecuteCloudScriptResult(), arguments);
				}
			};
			// Player data is refreshed first so balances and inventory reflect the script's
			// changes; a failed refresh still finishes.
			UpdatePlayerData(false, finish, delegate(PlayFabError refreshError)
			{
				finish();
			});
		}, delegate(PlayFabError playFabError)
		{
			if (error != null)
			{
				error(FormatError<GameEnginePlayerAccountErrorExecuteCloudScript>(playFabError));
			}
		});
	}

	/// <summary>
	/// Subclass hook for the script's returned values; it runs before the caller's result callback.
	/// </summary>
	public virtual void ExecuteCloudScriptParseResultArguments(Dictionary<string, object> dictionary)
	{
	}

	public GameEnginePlayerAccountError FormatError(PlayFabError error)
	{
		return FormatError<GameEnginePlayerAccountError>(error);
	}

	/// <summary>
	/// Keeps the original PlayFab error and its message; a null error gets the message Unknown
	/// error.
	/// </summary>
	E FormatError<E>(PlayFabError error) where E : GameEnginePlayerAccountError, new()
	{
		E formatted = new E();
		formatted.playFabError = error;
		formatted.errorMessage = error == null ? "Unknown error" : error.ErrorMessage;
		return formatted;
	}

	// Items and stores

	public virtual void OnCatalogItemsReceived()
	{
		// Catalog items without a registered definition are skipped; a missing bundle gives an
		// empty currency dictionary.
		foreach (CatalogItem item in catalogItems)
		{
			GameEngineItemDefinition definition = FindItem(item.ItemId);
			if (definition != null)
			{
				definition.itemName = item.DisplayName;
				definition.bundledVirtualCurrencies = item.Bundle != null && item.Bundle.BundledVirtualCurrencies != null ? new Dictionary<string, uint>(item.Bundle.BundledVirtualCurrencies) : new Dictionary<string, uint>();
			}
		}
	}

	static GameEngineItemDefinition FindItem(string itemID)
	{
		// Null or empty IDs return null without asking the Items singleton.
		return string.IsNullOrEmpty(itemID) ? null : GameEngineSingleton<Items>.Instance.GetItem(itemID);
	}

	public bool HasItem(string itemID)
	{
		// False whenever offline, even for items owned earlier; unlockedOrOfflineCacheUnlocked
		// covers that case.
		return loggedIn && userProfile.inventory.Contains(itemID);
	}

	public void GrantItem(GameEngineItemDefinition item)
	{
		// Does nothing offline or while the item's cooldown runs; the grant itself is done by the
		// GrantItem cloud script.
		if (item == null || !loggedIn || item.availableInSeconds > 0)
		{
			return;
		}
		ExecuteCloudScript("GrantItem", new Dictionary<string, object> { { "ItemId", item.itemID } }, delegate(GameEnginePlayerAccountExecuteCloudScriptResult result, Dictionary<string, object> arguments)
		{
			// The cooldown starts only after the script succeeds; a failed grant leaves
			// lastGranted unchanged.
			item.lastGranted = DateTime.UtcNow;
		}, null);
	}

	public GameEngineStore GetStore(string storeId)
	{
		GameEngineStore store;
		// Null IDs are checked first because Dictionary lookups throw on a null key.
		return storeId != null && stores.TryGetValue(storeId, out store) ? store : null;
	}

	public void UpdateStores(Action onDone = null)
	{
		// pending counts every store request plus one for the loop itself, so onDone fires even
		// with no stores and never before all requests have started. With two stores it starts at
		// 3 and onDone runs on the third done call; a failed store keeps its previous entry.
		List<string> storeIDs = titleData.Stores == null ? new List<string>() : new List<string>(titleData.Stores);
		int pending = storeIDs.Count + 1;
		Action done = delegate
		{
			pending--;
			if (pending == 0 && onDone != null)
			{
				onDone();
			}
		};
		foreach (string storeID in storeIDs)
		{
			PlayFabClientAPI.GetStoreItems(new GetStoreItemsRequest { StoreId = storeID }, delegate(GetStoreItemsResult result)
			{
				stores[storeID] = BuildStore(result);
				done();
			}, delegate(PlayFabError error)
			{
				done();
			});
		}
		done();
	}

	/// <summary>
	/// Only store items with a registered definition are kept, in store order.
	/// </summary>
	static GameEngineStore BuildStore(GetStoreItemsResult result)
	{
		GameEngineStore store = new GameEngineStore { storeID = result.StoreId };
		foreach (StoreItem storeItem in result.Store)
		{
			GameEngineItemDefinition definition = FindItem(storeItem.ItemId);
			if (definition != null)
			{
				store.items.Add(new GameEngineStoreItem { storeID = result.StoreId, itemID = storeItem.ItemId, itemDefinition = definition, prices = new GameEngineStoreItemPrices(storeItem.VirtualCurrencyPrices) });
			}
		}
		return store;
	}

	public void PurchaseItem(GameEngineStoreItem item, Action<GameEnginePurchaseItemResult> result, Action<GameEnginePlayerAccountErrorPurchase> error)
	{
		// Real-money items are rejected before any request; only virtual currency purchases go to
		// PlayFab.
		if (item.prices.purchaseWithRealCurrency)
		{
			if (error != null)
			{
				error(new GameEnginePlayerAccountErrorPurchase { errorMessage = "Real money items are sold through the app store" });
			}
			return;
		}
		PurchaseItemRequest request = new PurchaseItemRequest { ItemId = item.itemID, StoreId = item.storeID, VirtualCurrency = item.prices.purchaseCurrencyID, Price = item.prices.purchasePrice };
		PlayFabClientAPI.PurchaseItem(request, delegate(PurchaseItemResult purchase)
		{
			Action finish = delegate
			{
				OnItemPurchased(item.itemDefinition);
				if (result != null)
				{
					result(new GameEnginePurchaseItemResult());
				}
			};
			// Player data is refreshed before OnItemPurchased and the result callback; a failed
			// refresh still finishes.
			UpdatePlayerData(false, finish, delegate(PlayFabError refreshError)
			{
				finish();
			});
		}, delegate(PlayFabError playFabError)
		{
			GameEnginePlayerAccountErrorPurchase purchaseError = FormatError<GameEnginePlayerAccountErrorPurchase>(playFabError);
			// Only the InsufficientFunds code sets this flag.
			purchaseError.insufficientFunds = playFabError.Error == PlayFabErrorCode.InsufficientFunds;
			if (error != null)
			{
				error(purchaseError);
			}
		});
	}

	public virtual void OnItemPurchased(GameEngineItemDefinition item)
	{
	}

	// Notifications

	public void CheckForNotifications(Action onDone)
	{
		// Rebuilds the list from title news, walked from the last entry to the first, reusing any
		// existing notification with the same NewsId so its in-memory state survives. Entries
		// whose body does not parse are dropped, and a failed request keeps the old list and still
		// calls onDone.
		PlayFabClientAPI.GetTitleNews(new GetTitleNewsRequest(), delegate(GetTitleNewsResult result)
		{
			List<GameEnginePlayerAccountNotification> received = new List<GameEnginePlayerAccountNotification>();
			for (int i = result.News.Count - 1; i >= 0; i--)
			{
				TitleNewsItem news = result.News[i];
				GameEnginePlayerAccountNotification notification = notifications.Find(n => n.NewsId == news.NewsId) ?? ParseNotification(news);
				if (notification != null)
				{
					received.Add(notification);
				}
			}
			// News that is no longer returned disappears because the whole list is replaced.
			notifications = received;
			if (onDone != null)
			{
				onDone();
			}
		}, delegate(PlayFabError error)
		{
			if (onDone != null)
			{
				onDone();
			}
		});
	}

	/// <summary>
	/// Body keys matching a public string, int or bool field are copied by reflection; the fields
	/// that need lookups are then set explicitly.
	/// </summary>
	GameEnginePlayerAccountNotification ParseNotification(TitleNewsItem news)
	{
		Dictionary<string, object> body;
		try
		{
			body = JsonWrapper.DeserializeObject<Dictionary<string, object>>(news.Body);
		}
		catch (Exception)
		{
			return null;
		}
		if (body == null)
		{
			return null;
		}
		GameEnginePlayerAccountNotification notification = new GameEnginePlayerAccountNotification { Title = news.Title };
		foreach (FieldInfo field in typeof(GameEnginePlayerAccountNotification).GetFields())
		{
			object value;
			if (body.TryGetValue(field.Name, out value) && value != null && (field.FieldType == typeof(string) || field.FieldType == typeof(int) || field.FieldType == typeof(bool)))
			{
				field.SetValue(notification, Convert.ChangeType(value, field.FieldType));
			}
		}
		// Set after the reflection pass so a NewsId key in the body cannot replace it; Title can
		// be replaced, being a plain string field.
		notification.NewsId = news.NewsId;
		// Any Type other than Reward, including none, gives a Message.
		notification.Type = BodyString(body, "Type") == "Reward" ? GameEnginePlayerAccountNotification.NotificationType.Reward : GameEnginePlayerAccountNotification.NotificationType.Message;
		notification.RewardItem = FindItem(BodyString(body, "RewardItem"));
		notification.ItemDefinition = FindItem(BodyString(body, "ItemDefinition"));
		notification.StoreItem = FindStoreItem(BodyString(body, "StoreId"), BodyString(body, "StoreItem"));
		// Without StoreOriginalId the original item is looked up in the StoreId store.
		notification.StoreItemOriginal = FindStoreItem(BodyString(body, "StoreOriginalId") ?? BodyString(body, "StoreId"), BodyString(body, "StoreItemOriginal"));
		string imageURL = BodyString(body, "ImageURL");
		if (!string.IsNullOrEmpty(imageURL))
		{
			WWW www = new WWW(imageURL);
			if (string.IsNullOrEmpty(www.error))
			{
				notification.texture = www.texture;
			}
		}
		// Restores the read and complete flags saved under this NewsId.
		notification.Load();
		return notification;
	}

	static string BodyString(Dictionary<string, object> body, string key)
	{
		object value;
		// Null for a missing or null value; anything else becomes its ToString text, so a number 5
		// gives 5.
		return body.TryGetValue(key, out value) && value != null ? value.ToString() : null;
	}

	GameEngineStoreItem FindStoreItem(string storeId, string itemID)
	{
		GameEngineStore store = GetStore(storeId);
		// Null when the store is not loaded or the item ID is missing.
		return store == null || itemID == null ? null : store.GetItem(itemID);
	}

	public void ClaimNotificationReward(GameEnginePlayerAccountNotification notification)
	{
		// Does nothing offline; the script's result and errors are not reported.
		if (loggedIn)
		{
			ExecuteCloudScript("ClaimNewsReward", new Dictionary<string, object> { { "NewsId", notification.NewsId } }, null, null);
		}
	}

	public bool HasUnreadMessageCenterNotifications()
	{
		// Counts only notifications that are neither read nor complete.
		return notifications.Exists(n => !n.isRead && !n.isComplete);
	}

	public GameEnginePlayerAccountNotification GetNextNotification()
	{
		// First notification not yet complete in list order, or null.
		return notifications.Find(n => !n.isComplete);
	}

	// Friends and leaderboards

	public void GetFriendsList(Action<GameEnginePlayerAccountFriendsListResults> result, Action<GameEnginePlayerAccountError> error)
	{
		PlayFabClientAPI.GetFriendsList(new GetFriendsListRequest(), delegate(GetFriendsListResult friends)
		{
			GameEnginePlayerAccountFriendsListResults results = new GameEnginePlayerAccountFriendsListResults { entries = new List<GameEnginePlayerAccountFriendsListEntry>() };
			foreach (FriendInfo friend in friends.Friends)
			{
				// facebookID is null for friends without linked Facebook info.
				results.entries.Add(new GameEnginePlayerAccountFriendsListEntry { playerID = friend.FriendPlayFabId, userDisplayName = friend.TitleDisplayName, facebookID = friend.FacebookInfo == null ? null : friend.FacebookInfo.FacebookId });
			}
			if (result != null)
			{
				result(results);
			}
		}, delegate(PlayFabError playFabError)
		{
			if (error != null)
			{
				error(FormatError(playFabError));
			}
		});
	}

	public void AddFriend(string userName, Action result, Action<PlayFabError> error)
	{
		// Adds by title display name, not player ID; errors go straight to the caller's callback.
		PlayFabClientAPI.AddFriend(new AddFriendRequest { FriendTitleDisplayName = userName }, delegate(AddFriendResult added)
		{
			if (result != null)
			{
				result();
			}
		}, error);
	}

	public void RemoveFriend(string playerID, Action result, Action<PlayFabError> error)
	{
		PlayFabClientAPI.RemoveFriend(new RemoveFriendRequest { FriendPlayFabId = playerID }, delegate(RemoveFriendResult removed)
		{
			if (result != null)
			{
				result();
			}
		}, error);
	}

	public void InviteFacebookFriends()
	{
		GameEngineSingleton<GameEngineFacebook>.Instance.InviteFriends("Come skate with me in " + GameEngine.buildConfiguration.appName + "!");
	}

	public void GetLeaderboard(string statisticName, Action<GameEnginePlayerAccountLeaderboardResults> onResult, Action<GameEnginePlayerAccountError> onError)
	{
		Action<PlayFabError> fail = delegate(PlayFabError error)
		{
			if (onError != null)
			{
				onError(FormatError(error));
			}
		};
		// Two requests in sequence, the top 100 from position 0 and then the player's own row;
		// either failure goes to onError with no partial result.
		PlayFabClientAPI.GetLeaderboard(new GetLeaderboardRequest { StatisticName = statisticName, StartPosition = 0, MaxResultsCount = 100 }, delegate(GetLeaderboardResult top)
		{
			PlayFabClientAPI.GetLeaderboardAroundPlayer(new GetLeaderboardAroundPlayerRequest { StatisticName = statisticName, MaxResultsCount = 1 }, delegate(GetLeaderboardAroundPlayerResult around)
			{
				GameEnginePlayerAccountLeaderboardResults results = new GameEnginePlayerAccountLeaderboardResults();
				results.entries = top.Leaderboard.ConvertAll(ToLeaderboardEntry);
				// Null when the around-player list comes back empty.
				results.playerEntry = around.Leaderboard.Count > 0 ? ToLeaderboardEntry(around.Leaderboard[0]) : null;
				results.nextReset = top.NextReset;
				if (onResult != null)
				{
					onResult(results);
				}
			}, fail);
		}, fail);
	}

	/// <summary>
	/// Rank comes from the entry's XP statistic through PlayerProfile's rank definition; with no
	/// profile or no XP statistic the entry is ranked as 0 XP.
	/// </summary>
	static GameEnginePlayerAccountLeaderboardEntry ToLeaderboardEntry(PlayerLeaderboardEntry entry)
	{
		GameEnginePlayerAccountLeaderboardEntry result = new GameEnginePlayerAccountLeaderboardEntry { playerID = entry.PlayFabId, userDisplayName = entry.DisplayName, value = entry.StatValue, position = entry.Position };
		int xp = 0;
		if (entry.Profile != null)
		{
			result.avatarURL = entry.Profile.AvatarUrl;
			result.countryCode = entry.Profile.Locations != null && entry.Profile.Locations.Count > 0 ? entry.Profile.Locations[0].CountryCode : null;
			StatisticModel xpStatistic = entry.Profile.Statistics == null ? null : entry.Profile.Statistics.Find(s => s.Name == "XP");
			xp = xpStatistic == null ? 0 : xpStatistic.Value;
		}
		result.rank = GameEngineSingleton<PlayerProfile>.Instance.rankDefinition.GetRankInfo(xp).rank;
		return result;
	}
}
