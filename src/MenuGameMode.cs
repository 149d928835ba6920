/*
 * Game-mode selection menu. Opening it leaves any network room, resets networking, restores the
 * standard background music, refreshes every mode button and connects when the user is logged in
 * but offline. Once opened, it registers as a network listener and re-login handler;
 * RemoveCallbacks undoes both and runs when the menu starts closing or a tutorial starts. With the
 * profile's autoplay flag set, Update randomly presses a chosen mode button or goes back.
 * Notifications are allowed only when both reward items are unlocked.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MenuGameMode : Menu
{
    public Menu menuMain;
    private MenuManagerMainScene menuManager;

    public AudioClip audioClipStandard;
    /// <summary>
    /// Set only in OnMenuOpened, with a 5% chance in autoplay; it lets Update trigger
    /// OnBackClicked.
    /// </summary>
    private bool autoplayBack;
    /// <summary>
    /// Counts down by Time.deltaTime in Update; autoplay may act only once it reaches zero or
    /// below. It starts at -1 on open, so the first action needs no wait.
    /// </summary>
    private float autoplayTimeBeforeAllowNewModeClick;
    public MenuButtonGameMode[] menuButtonGameModes;

    public GameEngineItemDefinition rewardPlayedTutorial;
    public GameEngineItemDefinition rewardOpenedRewardsMenu;

    /// <summary>
    /// Button that autoplay will press next; null means no mode choice is pending.
    /// </summary>
    private MenuButtonGameMode autoplaySelectedButton;

    #region CALLBACKS

    public override void Awake()
    {
        base.Awake();
        menuManager = GameObject.Find("MenuManager").GetComponent<MenuManagerMainScene>();
    }

    public override void OnMenuOpen()
    {
        base.OnMenuOpen();

        autoplaySelectedButton = null;

        GameEngineSingleton<NetworkManager>.Instance.LeaveRoom();
        GameEngineSingleton<NetworkManager>.Instance.Reset();

        GameEngineSingleton<PlayerProfile>.Instance.returnToMenuAfterGame = null;

        // The clip is swapped and restarted only when it differs, so music already playing is not
        // restarted.
        if (GameEngineSingleton<GameEngineAudio>.Instance.audioSourceBackground.clip != audioClipStandard)
        {
            GameEngineSingleton<GameEngineAudio>.Instance.audioSourceBackground.clip = audioClipStandard;
            GameEngineSingleton<GameEngineAudio>.Instance.audioSourceBackground.Play();
        }

        UpdateButtons();

        // Connection is attempted only for a logged-in user who is not already connected.
        if (GameEngineSingleton<PlayerAccount>.Instance.IsUserLoggedIn() &&
            !GameEngineSingleton<NetworkManager>.Instance.IsConnected())
        {
            GameEngineSingleton<NetworkManager>.Instance.Connect();
        }

        autoplayBack = false;
    }

    public override void OnMenuClose()
    {
        base.OnMenuClose();
        foreach (MenuButtonGameMode button in menuButtonGameModes)
        {
            button.OnClose();
        }
    }

    public void UpdateButtons()
    {
        foreach (MenuButtonGameMode button in menuButtonGameModes)
        {
            button.OnUpdate();
        }
    }

    public override void Update()
    {
        base.Update();
        // Each frame that passes every gate has a 1-in-250 chance of acting, since Random.Range
        // with ints excludes the upper bound 250.
        if (GameEngineSingleton<PlayerProfile>.Instance.autoPlay)
        {
            autoplayTimeBeforeAllowNewModeClick -= Time.deltaTime;
            if (IsInteractable() && IsOpen && autoplayTimeBeforeAllowNewModeClick <= 0f && !NotificationIsShown())
            {
                if (autoplaySelectedButton != null && UnityEngine.Random.Range(0, 250) == 1)
                {
                    // Invoke calls TryAutoplay by name, so that method must exist on the button.
                    autoplaySelectedButton.Invoke("TryAutoplay", 0f);

                    // After a press, autoplay waits 5 seconds and then picks another button.
                    autoplayTimeBeforeAllowNewModeClick = 5f;
                    AutoplayPickButton();
                }
                else if (autoplayBack && UnityEngine.Random.Range(0, 250) == 1)
                {
                    // A pending mode button takes priority; going back is only tried in the else
                    // branch.
                    Invoke("OnBackClicked", 0f);
                }
            }
        }
    }

    #endregion

    #region BUTTONS

    public void OnBackClicked()
    {
        // Invoked by name from autoplay, so it ignores calls while the menu is closed or not
        // interactable.
        if (GameEngineSingleton<PlayerProfile>.Instance.autoPlay && (!IsInteractable() || !IsOpen))
        {
            return;
        }

        GameEngineSingleton<GameEngineAudio>.Instance.Click();
        menuManager.ShowMenu(menuMain);
    }

    public void OnOptionsClicked()
    {
        GameEngineSingleton<GameEngineAudio>.Instance.Click();
    }

    private void AutoplayPickButton()
    {
        // 10% of picks choose a random enabled button, skipping free-coin buttons. The other 90%
        // choose the first button whose target menu is an online-challenges menu. If none matches,
        // the previous choice is kept.
        if (UnityEngine.Random.Range(0, 100) < 10)
        {
            List<MenuButtonGameMode> activeModes = new List<MenuButtonGameMode>();
            foreach (MenuButtonGameMode mode in menuButtonGameModes)
            {
                if (mode.isEnabled)
                {
                    bool add = true;
                    if (mode.GetType() == typeof(MenuButtonGameModeFreeCoins))
                    {
                        add = false;
                    }
                    if (add)
                    {
                        activeModes.Add(mode);
                    }
                }
            }

            int randomIndex = UnityEngine.Random.Range(0, activeModes.Count);
            autoplaySelectedButton = activeModes[randomIndex];
        }
        else
        {
            foreach (MenuButtonGameMode mode in menuButtonGameModes)
            {
                if (mode.menuToOpen != null && mode.menuToOpen.GetType() == typeof(MenuOnlineChallenges))
                {
                    autoplaySelectedButton = mode;
                    break;
                }
            }
        }
    }

    #endregion

    public override void OnMenuOpened()
    {
        base.OnMenuOpened();

        autoplayTimeBeforeAllowNewModeClick = -1f;

        GameEngineSingleton<NetworkManager>.Instance.AddListener(this);
        // Paired with the unsubscribe in RemoveCallbacks, so each open must reach a close or a
        // tutorial start to avoid a handler being registered twice.
        GameEnginePlayerAccount<PlayerAccount>.onReLoginRequired += OnReLoginRequired;

        if (GameEngineSingleton<PlayerProfile>.Instance.autoPlay)
        {
            // 5% of autoplay opens only set the back flag; the rest pick a mode button.
            if (UnityEngine.Random.Range(0, 100) < 5)
            {
                autoplayBack = true;
            }
            else
            {
                AutoplayPickButton();
            }
        }
        else if (GameEngineSingleton<PlayerAccount>.Instance.IsReLoginRequired())
        {
            menuManager.ShowMenu(menuMain);
            return;
        }

        if (GameEngineSingleton<PlayerAccount>.Instance.IsUserLoggedIn() &&
            rewardOpenedRewardsMenu.unlockedOrOfflineCacheUnlocked &&
            rewardPlayedTutorial.unlockedOrOfflineCacheUnlocked)
        {

            notificationsEnabled = true;
        }
    }

    public void RemoveCallbacks()
    {
        // CancelInvoke stops pending Invoke calls on this component, such as a queued
        // OnBackClicked.
        CancelInvoke();
        GameEngineSingleton<NetworkManager>.Instance.RemoveListener(this);
        GameEnginePlayerAccount<PlayerAccount>.onReLoginRequired -= OnReLoginRequired;
    }

    public void OnStartTutorial(string sceneName)
    {
        RemoveCallbacks();
        menuManager.StartGame(menuManager.CurrentMenu, sceneName);
    }

    public override void OnMenuClosing()
    {
        base.OnMenuClosing();

        RemoveCallbacks();
    }

    public override void OnNetworkRoomJoined()
    {
        Debug.Log("MenuGameMode::OnNetworkRoomJoined");

        // Rooms are left on entering this menu, so any room joined while it is shown is left at
        // once.
        GameEngineSingleton<NetworkManager>.Instance.LeaveRoom();
    }

    public void OnReLoginRequired()
    {
        // Reacts only when this menu is open, current and the user is logged in.
        if (IsOpen && menuManager.CurrentMenu == this && GameEngineSingleton<PlayerAccount>.Instance.IsUserLoggedIn()) { menuManager.ShowMenu(menuMain); }
    }

    public override bool NotificationCanShow(GameEnginePlayerAccountNotification.NotificationType notificationType)
    {
        if (base.NotificationCanShow(notificationType) == false)
            return false;

        // Same reward conditions that OnMenuOpened checks before enabling notifications.
        if (!rewardOpenedRewardsMenu.unlockedOrOfflineCacheUnlocked ||
            !rewardPlayedTutorial.unlockedOrOfflineCacheUnlocked)
        {
            return false;
        }

        return true;
    }
}
