// Stand-in for the PlayFab title's server: an in-memory title (players, title data, catalog, stores, news, cloud script) seeded from title.json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PlayFab.ClientModels;

namespace PlayFab
{
	public static class PlayFabServer
	{
		public static Dictionary<string, string> titleData;
		/// <summary>
		/// Set this to make the next API call fail with ServiceUnavailable. Handle clears the flag
		/// on that call, so only one call fails, while the real service fails only through its own
		/// faults.
		/// </summary>
		public static bool failNextCall;

		internal class Fault : Exception
		{
			public PlayFabError error;

			public Fault(PlayFabErrorCode code, string message) : base(message)
			{
				error = new PlayFabError { Error = code, ErrorMessage = message };
			}
		}

		class ScriptFault : Exception
		{
			public string code;

			public ScriptFault(string code, string message) : base(message)
			{
				this.code = code;
			}
		}

		class Player
		{
			public string id;
			public string customId;
			public string displayName;
			public string countryCode;
			public string avatarUrl;
			public string facebookId;
			public string facebookToken;
			public Dictionary<string, int> currencies = new Dictionary<string, int>();
			public Dictionary<string, int> statistics = new Dictionary<string, int>();
			public List<ItemInstance> inventory = new List<ItemInstance>();
			public List<string> friends = new List<string>();
			public HashSet<string> claimedNews = new HashSet<string>();
			public string spins = string.Empty;
			public DateTime videoSpinDay;
		}

		static List<Player> players;
		static Player session;
		static List<CatalogItem> catalog;
		static Dictionary<string, List<StoreItem>> stores;
		static List<TitleNewsItem> news;
		static Dictionary<string, int> startingCurrencies;
		static Dictionary<string, string> statisticResets;
		static JObject cloudScript;
		static Random random;
		static int playerCount;

		static PlayFabServer()
		{
			Reset();
		}

		public static void Reset()
		{
			// The whole title, players included, is rebuilt from title.json at startup and on each
			// Reset. Nothing outlives the process, unlike the service, which keeps its data.
			JObject seed = JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "title.json")));
			titleData = new Dictionary<string, string>();
			foreach (JProperty property in ((JObject)seed["TitleData"]).Properties())
			{
				titleData[property.Name] = AsString(property.Value);
			}
			catalog = seed["Catalog"].ToObject<List<CatalogItem>>();
			stores = seed["Stores"].ToObject<Dictionary<string, List<StoreItem>>>();
			news = seed["TitleNews"].Select(n => new TitleNewsItem { NewsId = (string)n["NewsId"], Timestamp = ((DateTime)n["Timestamp"]).ToUniversalTime(), Title = (string)n["Title"], Body = AsString(n["Body"]) }).ToList();
			startingCurrencies = seed["StartingCurrencies"].ToObject<Dictionary<string, int>>();
			statisticResets = seed["StatisticResets"].ToObject<Dictionary<string, string>>();
			cloudScript = (JObject)seed["CloudScript"];
			players = new List<Player>();
			session = null;
			failNextCall = false;
			random = new Random(1);
			playerCount = 0;
			foreach (JToken seeded in seed["Players"])
			{
				Player player = Find(AddPlayer((string)seeded["DisplayName"], (string)seeded["CountryCode"], (string)seeded["FacebookId"], (string)seeded["FacebookToken"]));
				player.avatarUrl = (string)seeded["AvatarUrl"];
				foreach (JProperty statistic in ((JObject)seeded["Statistics"] ?? new JObject()).Properties())
				{
					player.statistics[statistic.Name] = (int)statistic.Value;
				}
			}
		}

		public static string AddPlayer(string displayName, string countryCode = null, string facebookId = null, string facebookToken = null)
		{
			Player player = NewPlayer();
			player.displayName = displayName;
			player.countryCode = countryCode;
			player.facebookId = facebookId;
			player.facebookToken = facebookToken;
			return player.id;
		}

		public static void SetCurrency(string playFabId, string code, int amount)
		{
			Known(playFabId).currencies[code] = amount;
		}

		public static void SetStatistic(string playFabId, string name, int value)
		{
			Known(playFabId).statistics[name] = value;
		}

		public static string PlayFabIdOfDevice(string deviceId)
		{
			Player player = players.Find(p => p.customId != null && p.customId == deviceId);
			return player == null ? null : player.id;
		}

		internal static TResult Handle<TResult>(bool needsLogin, Func<TResult> call)
		{
			if (failNextCall)
			{
				failNextCall = false;
				throw new Fault(PlayFabErrorCode.ServiceUnavailable, "The service is currently unavailable");
			}
			if (needsLogin && session == null)
			{
				throw new Fault(PlayFabErrorCode.NotAuthenticated, "Must be logged in to call this method");
			}
			return call();
		}

		internal static LoginResult LoginWithCustomID(LoginWithCustomIDRequest request)
		{
			CheckVersion(request.CustomTags);
			if (string.IsNullOrEmpty(request.CustomId))
			{
				throw new Fault(PlayFabErrorCode.InvalidParams, "CustomId is required");
			}
			Player player = players.Find(p => p.customId == request.CustomId);
			bool created = player == null;
			if (created)
			{
				if (request.CreateAccount != true)
				{
					throw new Fault(PlayFabErrorCode.AccountNotFound, "User not found");
				}
				player = NewPlayer();
				player.customId = request.CustomId;
			}
			return Login(player, created);
		}

		internal static LoginResult LoginWithFacebook(LoginWithFacebookRequest request)
		{
			CheckVersion(request.CustomTags);
			Player player = players.Find(p => p.facebookToken != null && p.facebookToken == request.AccessToken);
			if (player == null)
			{
				throw new Fault(PlayFabErrorCode.InvalidFacebookToken, "Invalid Facebook token");
			}
			return Login(player, false);
		}

		internal static GetTitleDataResult GetTitleData(GetTitleDataRequest request)
		{
			return new GetTitleDataResult { Data = new Dictionary<string, string>(titleData) };
		}

		internal static UpdateUserTitleDisplayNameResult UpdateUserTitleDisplayName(UpdateUserTitleDisplayNameRequest request)
		{
			string name = request.DisplayName == null ? string.Empty : request.DisplayName.Trim();
			if (name.Length < 3 || name.Length > 25)
			{
				throw new Fault(PlayFabErrorCode.InvalidParams, "Display name must be 3 to 25 characters");
			}
			if (players.Exists(p => p != session && string.Equals(p.displayName, name, StringComparison.OrdinalIgnoreCase)))
			{
				throw new Fault(PlayFabErrorCode.NameNotAvailable, "Name not available");
			}
			session.displayName = name;
			return new UpdateUserTitleDisplayNameResult { DisplayName = name };
		}

		internal static GetPlayerCombinedInfoResult GetPlayerCombinedInfo(GetPlayerCombinedInfoRequest request)
		{
			Player player = string.IsNullOrEmpty(request.PlayFabId) ? session : Known(request.PlayFabId);
			GetPlayerCombinedInfoRequestParams wanted = request.InfoRequestParameters ?? new GetPlayerCombinedInfoRequestParams();
			GetPlayerCombinedInfoResultPayload payload = new GetPlayerCombinedInfoResultPayload();
			if (wanted.GetUserAccountInfo)
			{
				payload.AccountInfo = new UserAccountInfo
				{
					PlayFabId = player.id,
					TitleInfo = new UserTitleInfo { DisplayName = player.displayName, AvatarUrl = player.avatarUrl },
					FacebookInfo = player.facebookId == null ? null : new UserFacebookInfo { FacebookId = player.facebookId }
				};
			}
			if (wanted.GetPlayerProfile)
			{
				payload.PlayerProfile = Profile(player);
			}
			if (wanted.GetPlayerStatistics)
			{
				payload.PlayerStatistics = player.statistics.Select(s => new StatisticValue { StatisticName = s.Key, Value = s.Value }).ToList();
			}
			if (wanted.GetUserVirtualCurrency)
			{
				payload.UserVirtualCurrency = new Dictionary<string, int>(player.currencies);
			}
			if (wanted.GetUserInventory)
			{
				payload.UserInventory = Clone(player.inventory);
			}
			return new GetPlayerCombinedInfoResult { InfoResultPayload = payload };
		}

		internal static GetCatalogItemsResult GetCatalogItems(GetCatalogItemsRequest request)
		{
			return new GetCatalogItemsResult { Catalog = Clone(catalog) };
		}

		internal static GetStoreItemsResult GetStoreItems(GetStoreItemsRequest request)
		{
			return new GetStoreItemsResult { StoreId = request.StoreId, Store = Clone(Store(request.StoreId)) };
		}

		internal static PurchaseItemResult PurchaseItem(PurchaseItemRequest request)
		{
			CatalogItem item = CatalogItemOf(request.ItemId);
			Dictionary<string, uint> prices = item.VirtualCurrencyPrices;
			if (!string.IsNullOrEmpty(request.StoreId))
			{
				StoreItem storeItem = Store(request.StoreId).Find(s => s.ItemId == request.ItemId);
				if (storeItem == null)
				{
					throw new Fault(PlayFabErrorCode.ItemNotFound, "Item " + request.ItemId + " is not in store " + request.StoreId);
				}
				prices = storeItem.VirtualCurrencyPrices;
			}
			uint price;
			if (prices == null || request.VirtualCurrency == null || !prices.TryGetValue(request.VirtualCurrency, out price))
			{
				throw new Fault(PlayFabErrorCode.WrongVirtualCurrency, "Item " + request.ItemId + " has no price in " + request.VirtualCurrency);
			}
			if (price != request.Price)
			{
				throw new Fault(PlayFabErrorCode.WrongPrice, "Price " + request.Price + " does not match " + price);
			}
			if (Balance(session, request.VirtualCurrency) < price)
			{
				throw new Fault(PlayFabErrorCode.InsufficientFunds, "Insufficient funds");
			}
			Credit(session, request.VirtualCurrency, -(int)price);
			Grant(session, item);
			return new PurchaseItemResult();
		}

		internal static GetTitleNewsResult GetTitleNews(GetTitleNewsRequest request)
		{
			return new GetTitleNewsResult { News = Clone(news.OrderByDescending(n => n.Timestamp).Take(request.Count ?? 10).ToList()) };
		}

		internal static ExecuteCloudScriptResult ExecuteCloudScript(ExecuteCloudScriptRequest request)
		{
			JObject arguments = request.FunctionParameter == null ? new JObject() : JObject.FromObject(request.FunctionParameter);
			try
			{
				return new ExecuteCloudScriptResult { FunctionResult = JObject.FromObject(RunScript(request.FunctionName, arguments)) };
			}
			catch (ScriptFault fault)
			{
				return new ExecuteCloudScriptResult { Error = new ScriptExecutionError { Error = fault.code, Message = fault.Message } };
			}
			catch (Fault fault)
			{
				return new ExecuteCloudScriptResult { Error = new ScriptExecutionError { Error = fault.error.Error.ToString(), Message = fault.Message } };
			}
		}

		internal static GetFriendsListResult GetFriendsList(GetFriendsListRequest request)
		{
			List<FriendInfo> friends = session.friends.Select(Find).Where(p => p != null).Select(p => new FriendInfo
			{
				FriendPlayFabId = p.id,
				TitleDisplayName = p.displayName,
				FacebookInfo = p.facebookId == null ? null : new UserFacebookInfo { FacebookId = p.facebookId }
			}).ToList();
			return new GetFriendsListResult { Friends = friends };
		}

		internal static AddFriendResult AddFriend(AddFriendRequest request)
		{
			Player friend = players.Find(p => p.displayName != null && string.Equals(p.displayName, request.FriendTitleDisplayName, StringComparison.OrdinalIgnoreCase));
			if (friend == null || friend == session)
			{
				throw new Fault(PlayFabErrorCode.AccountNotFound, "User not found");
			}
			if (session.friends.Contains(friend.id))
			{
				throw new Fault(PlayFabErrorCode.UsersAlreadyFriends, "Users are already friends");
			}
			session.friends.Add(friend.id);
			return new AddFriendResult();
		}

		internal static RemoveFriendResult RemoveFriend(RemoveFriendRequest request)
		{
			session.friends.Remove(request.FriendPlayFabId);
			return new RemoveFriendResult();
		}

		internal static GetLeaderboardResult GetLeaderboard(GetLeaderboardRequest request)
		{
			List<PlayerLeaderboardEntry> ranking = Ranking(request.StatisticName, null);
			// MaxResultsCount has no upper bound here, while the service caps it at 100.
			return new GetLeaderboardResult { Leaderboard = ranking.Skip(request.StartPosition).Take(request.MaxResultsCount ?? 10).ToList(), NextReset = NextReset(request.StatisticName) };
		}

		internal static GetLeaderboardAroundPlayerResult GetLeaderboardAroundPlayer(GetLeaderboardAroundPlayerRequest request)
		{
			List<PlayerLeaderboardEntry> ranking = Ranking(request.StatisticName, session);
			// As in GetLeaderboard, any count is taken, without the service's limit of 100.
			int count = request.MaxResultsCount ?? 10;
			int index = ranking.FindIndex(e => e.PlayFabId == session.id);
			int start = Math.Max(0, Math.Min(index - count / 2, ranking.Count - count));
			return new GetLeaderboardAroundPlayerResult { Leaderboard = ranking.Skip(start).Take(count).ToList(), NextReset = NextReset(request.StatisticName) };
		}

		/// <summary>
		/// These functions are built into this class, while the service runs the title's uploaded
		/// CloudScript handlers. A change made to those handlers is not seen here.
		/// </summary>
		static Dictionary<string, object> RunScript(string functionName, JObject arguments)
		{
			Dictionary<string, object> result = new Dictionary<string, object>();
			string currency = (string)arguments["Currency"] ?? "CN";
			switch (functionName)
			{
				case "PrepareStartEvent":
				case "StartEvent":
					int fee = (int?)arguments["Fee"] ?? 0;
					if (Balance(session, currency) < fee)
					{
						result["InsufficientFunds"] = true;
					}
					else if (!(functionName == "PrepareStartEvent" && ((bool?)arguments["CheckFundsOnly"] ?? false)))
					{
						Credit(session, currency, -fee);
					}
					return result;
				case "FinishedEvent":
					int xp = (int?)arguments["XP"] ?? 0;
					int pot = (int?)arguments["Pot"] ?? 0;
					int outcome = (int?)arguments["Result"] ?? 0;
					AddStatistic("XP", xp);
					Credit(session, currency, pot);
					AddStatistic(outcome == 2 ? "Wins" : outcome == 0 ? "Loses" : null, 1);
					AddStatistic(outcome == 2 ? "WonCoinsTotal" : null, pot);
					foreach (string tournament in TournamentStatistics((string)arguments["League"]))
					{
						AddStatistic(tournament, xp);
					}
					return result;
				case "UpdateSpinsVideoWatched":
					if (session.videoSpinDay != DateTime.UtcNow.Date)
					{
						session.videoSpinDay = DateTime.UtcNow.Date;
						Credit(session, "SF", 1);
					}
					goto case "UpdateSpins";
				case "UpdateSpins":
					JObject spins = new JObject();
					spins["Free"] = Spin((JArray)cloudScript["FreeSpinPies"], false, Balance(session, "SF") > 0, session.videoSpinDay != DateTime.UtcNow.Date);
					spins["Premium"] = Spin((JArray)cloudScript["PremiumSpinPies"], true, session.inventory.Exists(i => i.ItemClass == (string)cloudScript["PremiumSpinItemClass"]), false);
					session.spins = spins.ToString(Formatting.None);
					result["Spins"] = session.spins;
					return result;
				case "GrantItem":
					Grant(session, CatalogItemOf((string)arguments["ItemId"]));
					return result;
				case "ClaimNewsReward":
					TitleNewsItem item = news.Find(n => n.NewsId == (string)arguments["NewsId"]);
					if (item == null || !session.claimedNews.Add(item.NewsId))
					{
						result["AlreadyClaimed"] = true;
						return result;
					}
					JObject body = JObject.Parse(item.Body);
					if ((string)body["Type"] == "Reward")
					{
						Credit(session, (string)body["RewardCurrency"], (int?)body["RewardCurrencyValue"] ?? 0);
						if (!string.IsNullOrEmpty((string)body["RewardItem"]))
						{
							Grant(session, CatalogItemOf((string)body["RewardItem"]));
						}
					}
					result["Claimed"] = true;
					return result;
			}
			throw new ScriptFault("CloudScriptNotFound", "No function named " + functionName + " was found to execute");
		}

		static JObject Spin(JArray pies, bool premium, bool canSpin, bool videoSpinAvailable)
		{
			JObject spin = new JObject();
			spin["Target"] = random.Next(pies.Count);
			spin["Premium"] = premium;
			spin["CanSpin"] = canSpin;
			spin["VideoSpinAvailable"] = videoSpinAvailable;
			spin["Pies"] = pies.DeepClone();
			return spin;
		}

		static IEnumerable<string> TournamentStatistics(string league)
		{
			string json;
			if (!titleData.TryGetValue("Tournaments", out json))
			{
				return new string[0];
			}
			JObject tournaments = JObject.Parse(json);
			JToken leagueTournament = string.IsNullOrEmpty(league) ? null : tournaments.GetValue("League" + league.Replace(" ", string.Empty), StringComparison.OrdinalIgnoreCase);
			return new JToken[] { tournaments["DailyTournament"], tournaments["WeeklyTournament"], leagueTournament }.Where(t => t != null && t.Type == JTokenType.Object && t["StatisticName"] != null).Select(t => (string)t["StatisticName"]);
		}

		/// <summary>
		/// The service never rejects a login because of its custom tags. Here, a GameVersion older
		/// than the minimum listed for the same App in the Version title data fails the login with
		/// ConcurrentEditError. Missing tags or missing Version data let the login through.
		/// </summary>
		static void CheckVersion(Dictionary<string, string> tags)
		{
			string app, gameVersion, json;
			if (tags == null || !tags.TryGetValue("App", out app) || !tags.TryGetValue("GameVersion", out gameVersion) || !titleData.TryGetValue("Version", out json))
			{
				return;
			}
			foreach (JToken entry in JObject.Parse(json)["MinimumRequiredGameVersion"] ?? new JArray())
			{
				Version required, client;
				if (string.Equals((string)entry["App"], app, StringComparison.OrdinalIgnoreCase) && Version.TryParse((string)entry["Value"], out required) && Version.TryParse(gameVersion, out client) && client < required)
				{
					throw new Fault(PlayFabErrorCode.ConcurrentEditError, "Game version " + gameVersion + " is outdated, " + required + " is required");
				}
			}
		}

		static List<PlayerLeaderboardEntry> Ranking(string statisticName, Player include)
		{
			// Every entry gets a full profile, with location and statistics, whatever was asked.
			// The service fills profile fields only as far as the request's profile constraints
			// allow.
			return players.Where(p => p.statistics.ContainsKey(statisticName) || p == include).OrderByDescending(p => Statistic(p, statisticName)).Select((p, i) => new PlayerLeaderboardEntry
			{
				PlayFabId = p.id,
				DisplayName = p.displayName,
				StatValue = Statistic(p, statisticName),
				Position = i,
				Profile = Profile(p)
			}).ToList();
		}

		/// <summary>
		/// Only the time of the next reset is reported. Statistics are never cleared or versioned
		/// here, while the service resets them at that time.
		/// </summary>
		static DateTime? NextReset(string statisticName)
		{
			string interval;
			DateTime now = DateTime.UtcNow;
			if (statisticName == null || !statisticResets.TryGetValue(statisticName, out interval))
			{
				return null;
			}
			switch (interval)
			{
				case "Hour":
					return now.Date.AddHours(now.Hour + 1);
				case "Day":
					return now.Date.AddDays(1);
				case "Week":
					int days = ((int)DayOfWeek.Monday - (int)now.DayOfWeek + 7) % 7;
					return now.Date.AddDays(days == 0 ? 7 : days);
				case "Month":
					return new DateTime(now.Year, now.Month, 1, 0, 0, 0, DateTimeKind.Utc).AddMonths(1);
			}
			return null;
		}

		static LoginResult Login(Player player, bool created)
		{
			session = player;
			return new LoginResult { PlayFabId = player.id, NewlyCreated = created };
		}

		static Player NewPlayer()
		{
			playerCount++;
			Player player = new Player { id = (0x5EED000000000000UL + (ulong)playerCount).ToString("X16") };
			foreach (KeyValuePair<string, int> currency in startingCurrencies)
			{
				player.currencies[currency.Key] = currency.Value;
			}
			players.Add(player);
			return player;
		}

		static Player Find(string playFabId)
		{
			return players.Find(p => p.id == playFabId);
		}

		static Player Known(string playFabId)
		{
			Player player = Find(playFabId);
			if (player == null)
			{
				throw new Fault(PlayFabErrorCode.AccountNotFound, "User not found");
			}
			return player;
		}

		static PlayerProfileModel Profile(Player player)
		{
			return new PlayerProfileModel
			{
				PlayerId = player.id,
				DisplayName = player.displayName,
				AvatarUrl = player.avatarUrl,
				Locations = player.countryCode == null ? new List<LocationModel>() : new List<LocationModel> { new LocationModel { CountryCode = player.countryCode } },
				Statistics = player.statistics.Select(s => new StatisticModel { Name = s.Key, Value = s.Value }).ToList()
			};
		}

		static CatalogItem CatalogItemOf(string itemId)
		{
			CatalogItem item = catalog.Find(c => c.ItemId == itemId);
			if (item == null)
			{
				throw new Fault(PlayFabErrorCode.ItemNotFound, "Item " + itemId + " not found");
			}
			return item;
		}

		static List<StoreItem> Store(string storeId)
		{
			List<StoreItem> store;
			if (storeId == null || !stores.TryGetValue(storeId, out store))
			{
				throw new Fault(PlayFabErrorCode.InvalidParams, "Store " + storeId + " not found");
			}
			return store;
		}

		static void Grant(Player player, CatalogItem item)
		{
			player.inventory.Add(new ItemInstance { ItemId = item.ItemId, ItemClass = item.ItemClass });
			if (item.Bundle != null && item.Bundle.BundledVirtualCurrencies != null)
			{
				foreach (KeyValuePair<string, uint> currency in item.Bundle.BundledVirtualCurrencies)
				{
					Credit(player, currency.Key, (int)currency.Value);
				}
			}
		}

		static int Balance(Player player, string currency)
		{
			int balance;
			return player.currencies.TryGetValue(currency, out balance) ? balance : 0;
		}

		static void Credit(Player player, string currency, int amount)
		{
			if (!string.IsNullOrEmpty(currency) && amount != 0)
			{
				player.currencies[currency] = Balance(player, currency) + amount;
			}
		}

		static int Statistic(Player player, string name)
		{
			int value;
			return player.statistics.TryGetValue(name, out value) ? value : 0;
		}

		static void AddStatistic(string name, int amount)
		{
			if (name != null)
			{
				session.statistics[name] = Statistic(session, name) + amount;
			}
		}

		static string AsString(JToken token)
		{
			return token.Type == JTokenType.String ? (string)token : token.ToString(Formatting.None);
		}

		static T Clone<T>(T value)
		{
			return JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(value));
		}
	}
}
