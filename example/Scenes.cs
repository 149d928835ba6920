/*
 * Builds in code the scenes that are loaded by name. Register maps the menu scene and each level
 * scene to a builder, and the host calls that builder when the scene loads. Both builders first
 * call Persistent, which creates the profile, audio and item objects only once and marks them to
 * survive scene loads. BuildMenu wires the menu manager's sub-menus, mode buttons and one shared
 * header together. BuildLevel adds the level props and the Global hub with synchronizer, menus,
 * game and HUD. It also adds an inactive skater that is kept as the network prefab.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// The host's part: it builds the scenes that Unity would load and fills their saved data.
public static class Scenes
{
	/// <summary>
	/// Each name gets BuildLevel; the same names appear as sceneName in FillPlayerProfile's level
	/// definitions.
	/// </summary>
	public static readonly string[] levelScenes = { "LevelPark", "LevelHarbour", "LevelRooftops" };

	public static void Register()
	{
		UnityHost.RegisterScene("Menu", BuildMenu);
		foreach (string scene in levelScenes)
		{
			UnityHost.RegisterScene(scene, BuildLevel);
		}
	}

	/// <summary>
	/// Minimal item definition whose name equals its ID; BuildMenu later asks Items for several of
	/// these IDs.
	/// </summary>
	public static GameEngineItemDefinition Item(string itemID)
	{
		GameEngineItemDefinition item = new GameEngineItemDefinition();
		item.itemID = itemID;
		item.name = itemID;
		return item;
	}

	/// <summary>
	/// One-pixel texture, carrying the given name, wrapped in a sprite with a centred pivot.
	/// </summary>
	static Sprite Blank(string name)
	{
		return Sprite.Create(new Texture2D(1, 1) { name = name }, new Rect(0f, 0f, 1f, 1f), new Vector2(0.5f, 0.5f));
	}

	public static void FillPlayerProfile(PlayerProfile profile)
	{
		// XP needed for each rank in order: 0 for the first rank, 2000 for the sixth. The six
		// ranks line up with the leagues' 1 to 3 and 4 to 6 ranges.
		int[] xpRequired = { 0, 100, 250, 500, 1000, 2000 };
		foreach (int xp in xpRequired)
		{
			profile.rankDefinition.ranks.Add(new Rank { xpRequired = xp });
		}
		profile.rankDefinition.leagues.Add(new League { name = "Rookie", rankFrom = 1, rankTo = 3, achievementIndex = 1 });
		profile.rankDefinition.leagues.Add(new League { name = "Talented", rankFrom = 4, rankTo = 6, achievementIndex = 2 });
		// Park and Harbour open at rank 1 and Rooftops needs rank 5; fees are 0, 60 and 100.
		profile.levelDefinitions.Add(new LevelDefinition { levelName = "Park", sceneName = "LevelPark", lockRankFreeRide = 1, fee = 0 });
		profile.levelDefinitions.Add(new LevelDefinition { levelName = "Harbour", sceneName = "LevelHarbour", lockRankFreeRide = 1, fee = 60 });
		profile.levelDefinitions.Add(new LevelDefinition { levelName = "Rooftops", sceneName = "LevelRooftops", lockRankFreeRide = 5, fee = 100 });
		// BuildMenu fetches RewardPlayedTutorial, FreeCoinsVideo and RewardOpenedRewardsMenu by
		// these IDs, so they must be listed here.
		foreach (string itemID in new[] { "RewardPlayedTutorial", "RewardOpenedRewardsMenu", "FreeCoinsVideo", "CoinsSmall", "CoinsLarge", "CoinsForCash", "CashSmall", "SpinPremium" })
		{
			profile.itemDefinitions.Add(Item(itemID));
		}
		profile.skateboardDefinitions.Add(new SkateboardDefinition { itemID = "SkateboardFlame", name = "SkateboardFlame" });
		profile.characterDefinitions.Add(new CharacterDefinition { itemID = "CharacterPunk", name = "CharacterPunk" });
		foreach (string country in new[] { "DE", "JP", "US", "GB", "FR" })
		{
			profile.countryFlags.flags.Add(new CountryFlags.CountryFlag { code = country, sprite = Blank(country) });
		}
		// Each chat points back to its pack so ChatMessage can read the pack's unlocked flag; the
		// same chats also go into the flat chat list.
		ChatPackDefinition pack = new ChatPackDefinition();
		pack.itemID = "ChatPackTaunts";
		pack.chats.Add(new Chat { id = "hello", text = "Hello!", itemPackDefinition = pack });
		pack.chats.Add(new Chat { id = "nice", text = "Nice trick!", itemPackDefinition = pack });
		profile.chatPackDefinitions.Add(pack);
		profile.chatDefinitions.AddRange(pack.chats);
		GameModeDefinition freeRide = new GameModeDefinition();
		freeRide.itemID = "GameModeFreeRide";
		freeRide.gameMode = GameMode.FreeRide;
		profile.gameModeDefinitions.Add(freeRide);
		profile.selectedGameModeDefinition = freeRide;
	}

	/// <summary>
	/// Runs on every scene build. A PlayerProfile that already exists was made by an earlier load
	/// and survived it, so creating the objects again would duplicate them.
	/// </summary>
	static void Persistent()
	{
		if (Object.FindObjectOfType<PlayerProfile>() != null)
		{
			return;
		}
		PlayerProfile profile = UnityHost.Create<PlayerProfile>("PlayerProfile", FillPlayerProfile);
		Object.DontDestroyOnLoad(profile.gameObject);
		Object.DontDestroyOnLoad(UnityHost.Create<GameEngineAudio>("GameEngineAudio").gameObject);
		Object.DontDestroyOnLoad(UnityHost.Create<Items>("Items").gameObject);
	}

	public static void BuildMenu()
	{
		Persistent();
		MenuManagerMainScene menuManager = UnityHost.Create<MenuManagerMainScene>("MenuManager");
		menuManager.menuPlayerProfile = UnityHost.Create<MenuPlayerProfilePopup>("MenuPlayerProfilePopup", m => m.transform.SetParent(menuManager.transform));
		// The main menu's header becomes the single shared header: it is moved under the manager,
		// and further down every other menu's header is swapped for it.
		MenuHeader header = menuManager.menuMain.menuHeader;
		header.transform.SetParent(menuManager.transform);
		// Header buttons listed here are the ones disabled in offline mode.
		header.buttonsHeaderDisabledOfflineMode = new[] { header.buttonLeaderboards, header.buttonFriends, header.buttonWheel, header.buttonMessages };
		header.rewardPlayedTutorial = GameEngineSingleton<Items>.Instance.GetItem("RewardPlayedTutorial");
		header.itemFreeCoinsVideo = GameEngineSingleton<Items>.Instance.GetItem("FreeCoinsVideo");
		header.itemsCoinOffers.Add(header.itemFreeCoinsVideo);
		// Dialog templates are deactivated so the template itself stays hidden.
		header.prefabDialog.gameObject.SetActive(false);
		MenuGameModeFreeRide menuFreeRide = null;
		MenuGameMode menuGameMode = UnityHost.Create<MenuGameMode>("MenuGameMode", m =>
		{
			m.transform.SetParent(menuManager.transform);
			m.menuMain = menuManager.menuMain;
			m.rewardPlayedTutorial = header.rewardPlayedTutorial;
			m.rewardOpenedRewardsMenu = GameEngineSingleton<Items>.Instance.GetItem("RewardOpenedRewardsMenu");
		});
		menuFreeRide = UnityHost.Create<MenuGameModeFreeRide>("MenuGameModeFreeRide", m =>
		{
			m.transform.SetParent(menuManager.transform);
			m.menuGameModeSelect = menuGameMode;
			// The scroll view moves over the level node panel, so ScrollTo chooses among those
			// nodes.
			m.scrollViewLevels.content = m.panelLevelNodes;
			m.prefabDialog.gameObject.SetActive(false);
			m.menuItems = menuManager.menuItems;
			m.menuMain = menuManager.menuMain;
		});
		Focusable(menuManager.menuFriends.buttonBack, menuManager.menuFriends.buttonAdd, menuManager.menuFriends.prefabFriendEntry.buttonViewProfile);
		MenuLeaderboard menuLeaderboard = menuManager.menuLeaderboard;
		Focusable(menuLeaderboard.buttonBack, menuLeaderboard.buttonTournamentDaily, menuLeaderboard.buttonTournamentWeekly, menuLeaderboard.buttonTournamentLeague);
		foreach (Button tab in new[] { menuLeaderboard.buttonTournamentDaily, menuLeaderboard.buttonTournamentWeekly, menuLeaderboard.buttonTournamentLeague })
		{
			tab.gameObject.AddComponent<Image>();
		}
		Focusable(menuLeaderboard.panelLeaderboard.prefabLeaderboardEntry);
		// Three mode buttons go under the game mode menu, and the array order fixes the indices
		// Program uses: 0 is free ride, 1 is online and 2 is events, which has no menu to open.
		MenuButtonGameMode button = UnityHost.Create<MenuButtonGameMode>("ButtonFreeRide", b => b.menuToOpen = menuFreeRide);
		button.transform.SetParent(menuGameMode.transform);
		MenuOnlineChallenges menuOnline = UnityHost.Create<MenuOnlineChallenges>("MenuOnlineChallenges", m => m.transform.SetParent(menuManager.transform));
		MenuButtonGameMode buttonOnline = UnityHost.Create<MenuButtonGameMode>("ButtonOnline", b => b.menuToOpen = menuOnline);
		buttonOnline.transform.SetParent(menuGameMode.transform);
		MenuButtonGameModeEvents buttonEvents = UnityHost.Create<MenuButtonGameModeEvents>("ButtonEvents", b => b.menuToOpen = null);
		buttonEvents.transform.SetParent(menuGameMode.transform);
		menuGameMode.menuButtonGameModes = new MenuButtonGameMode[] { button, buttonOnline, buttonEvents };
		menuManager.menuNotificationPopup.images.Add(new MenuTitleNewsImages { name = "Welcome", sprite = Blank("Welcome") });
		menuManager.menuNotificationPopup.sounds.Add(new MenuTitleNewsSounds { name = "Cheer", audioClip = AudioClip.Create("Cheer", 0f) });
		// Inactive children are included and Dialogs keep their own header. Any other menu with a
		// different header loses it at once, and the shared one takes its place.
		foreach (Menu menu in menuManager.GetComponentsInChildren<Menu>(true))
		{
			if (!(menu is Dialog) && menu.menuHeader != header)
			{
				Object.DestroyImmediate(menu.menuHeader.gameObject);
				menu.menuHeader = header;
			}
		}
		// Every profile panel uses the single flag list held by the persistent PlayerProfile.
		foreach (PanelProfile panel in menuManager.GetComponentsInChildren<PanelProfile>(true))
		{
			panel.countryFlags = GameEngineSingleton<PlayerProfile>.Instance.countryFlags;
		}
		menuManager.menuStart = menuManager.menuMain;
	}

	static void Focusable(params Component[] components)
	{
		foreach (Component component in components)
		{
			component.gameObject.AddComponent<GameEngineFocusable>();
		}
	}

	static void BuildLevelScripts()
	{
		new GameObject("Main Camera").AddComponent<Camera>();
		// The marker starts at height 2; Program prints its height after the level has run.
		new GameObject("Marker").AddComponent<Marker>().transform.position = new Vector3(0f, 2f, 0f);
		GameObject ghostFire = new GameObject("GhostFire");
		ghostFire.AddComponent<Renderer>();
		ghostFire.AddComponent<GhostFire>().ghostHead = new GameObject("GhostHead").transform;
		new GameObject("LandingBeam").AddComponent<LandingBeamBillboard>();
		UnityHost.Create<Animator>("Stick", a =>
		{
			a.gameObject.AddComponent<Stick>();
			// The Idle parameter is driven from the ten states 0 to 9.
			a.behaviours.Add(new IdleStateMachineBehaviour { parameterName = "Idle", states = new[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9 } });
		});
	}

	public static void BuildLevel()
	{
		Persistent();
		BuildLevelScripts();
		Global global = new GameObject("Global").AddComponent<Global>();
		// The synchronizer and the skater each get a PhotonView, which Photon needs to route their
		// network messages.
		global.gameSynchronizer = UnityHost.Create<GameSynchronizer>("GameSynchronizer", s => s.gameObject.AddComponent<PhotonView>());
		global.menuManager = UnityHost.Create<MenuManager>("MenuManager");
		global.game = UnityHost.Create<Game>("Game");
		global.hud = UnityHost.Create<HUD>("HUD", h =>
		{
			h.rewardBubblePrefab.gameObject.SetActive(false);
			h.activeRewardBubble = null;
			h.prefabDialog.gameObject.SetActive(false);
			h.prefabChatMessage.gameObject.AddComponent<Button>();
			Focusable(h.prefabChatMessage, h.prefabChatMessageHeader);
		});
		PlayerSkater skater = UnityHost.Create<PlayerSkater>("PlayerSkater", s => s.gameObject.AddComponent<PhotonView>());
		// Kept inactive and stored in PrefabCache under PlayerSkater, the name Game.Start passes
		// to PhotonNetwork.Instantiate and Program uses for the rival.
		skater.gameObject.SetActive(false);
		PhotonNetwork.PrefabCache["PlayerSkater"] = skater.gameObject;
	}
}
