/*
 * Drives the menu header: user name, coin and cash labels, profile picture, rank and XP bar, offer
 * indicators, and navigation buttons that play a click and open a menu through the MenuManager
 * object looked up by name. Awake subscribes to purchase, app-config and account events, which all
 * end in UpdateHeader, and OnDestroy removes the same handlers. UpdateHeader switches between an
 * offline look, dimming the top panel and disabling a set of buttons, and an online look that also
 * gates the shop on the tutorial reward. The show, hide and fade methods set the fade flags and
 * targetAlpha, which Update applies each frame; OnMenuOpen starts a once-per-second indicator
 * refresh that OnMenuClose cancels.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MenuHeader : MonoBehaviour {

    public GameEngineItemDefinition rewardPlayedTutorial;
    public Button[] buttonsHeader;
    /// <summary>
    /// Disabled and greyed out when no user is logged in, and re-enabled with white colors when one
    /// is.
    /// </summary>
    public Button[] buttonsHeaderDisabledOfflineMode;
    public Button buttonLeaderboards;
    public Button buttonHome;
    public Button buttonFriends;
    public Button buttonWheel;
    public Button buttonCoins;
    public Button buttonOptions;
    public Button buttonShop; 
    public Button buttonLogo;
    public Button buttonMessages;
    public Dialog prefabDialog;
    public Text labelUserName;
    public RankStatus rankStatus;
    public Text labelCoins;
    public Text labelCash;
    public Image imageProfilePicture;
    public CanvasGroup canvasHeaderPanel;
    public CanvasGroup canvasHeaderPanelTop;    
    public GameEngineItemDefinition itemFreeCoinsVideo;
    public RectTransform xpBarFrame;
    public RectTransform xpBarFill;                      
    /// <summary>
    /// When nonzero it replaces the account XP in UpdateXP; OnTestIncreaseXP sets it.
    /// </summary>
    public int forceXPTest;
    /// <summary>
    /// While shouldFadeOut or shouldFadeIn is set, Update moves the panel alpha toward targetAlpha
    /// every frame.
    /// </summary>
    public bool shouldFadeOut;
    public bool shouldFadeIn = true;
    public bool shouldEnable = true;
    public bool shouldDisable;      
    public float targetAlpha = 1f;
    public RectTransform panelCoinOfferAvailable;    
    public RectTransform panelSpinAvailable;
    public RectTransform panelShopItemAvailable;
    public RectTransform panelMessageAvailable;    
    /// <summary>
    /// A single offer with availableInSeconds of 0 is enough to show the coin offer indicator.
    /// </summary>
    public List<GameEngineItemDefinition> itemsCoinOffers;
    public List<GameEngineItemDefinition> itemsSpins;      

    public void Awake() {

        // GameEngine initializations
        GameEngineSingleton<GameEngine>.Initialize();

        // Events
        GameEngineInAppPurchase.productPurchasedEvent += OnProductPurchased;
        GameEngineAppConfig.appConfigDownloadedEvent += OnAppConfigDownloaded;
        // Login, account info and currency changes all route through OnPlayerLogin, so any of them
        // refreshes the whole header.
        GameEnginePlayerAccount<PlayerAccount>.onPlayerLogin += OnPlayerLogin;
        GameEnginePlayerAccount<PlayerAccount>.onAccountInfoUpdated += OnPlayerLogin;
        GameEnginePlayerAccount<PlayerAccount>.onVirtualCurrencyChanged += OnPlayerLogin;
        UpdateOffers();
    }

    public void OnPlayerLogin() {
        UpdateHeader();
    }

    public void OnAppConfigDownloaded() {
        UpdateHeader();
    }

    public void UpdateUserData() {                               
        labelUserName.text = GameEngineSingleton<PlayerAccount>.Instance.userProfile.userDisplayName;
        // Offline, the account's display name is replaced by the offline display name.
        if (GameEngineSingleton<PlayerAccount>.Instance.IsUserLoggedIn() == false) { labelUserName.text = GameEngineSingleton<PlayerAccount>.Instance.GetOfflineUserDisplayName(); }
        // N0 writes whole numbers with group separators of the current culture, e.g. 1234567 as
        // 1,234,567 with commas.
        labelCoins.text = GameEngineSingleton<PlayerAccount>.Instance.userProfile.coins.ToString("N0");
        labelCash.text = GameEngineSingleton<PlayerAccount>.Instance.userProfile.cash.ToString("N0"); 
        imageProfilePicture.sprite = GameEngineSingleton<PlayerAccount>.Instance.userProfile.userProfilePicture;
        UpdateXP();
    }

    // Update the XP bar
    public void UpdateXP() {
        int xp = GameEngineSingleton<PlayerAccount>.Instance.userProfile.xp;
        if (forceXPTest != 0) { xp = forceXPTest; }    // Only for test purposes
        RankInfo rankInfo = GameEngineSingleton<PlayerProfile>.Instance.rankDefinition.GetRankInfo(xp);
        rankStatus.SetRank(rankInfo);
        // The layout is rebuilt first so xpBarFrame.rect.width is current before the fill is sized
        // from it.
        LayoutRebuilder.ForceRebuildLayoutImmediate(GetComponent<RectTransform>());
        // Fill width is the frame width less 4 times the progress fraction, e.g. a 204 wide frame
        // at 0.5 gives 100, and at 1.0 the fill is 4 units narrower than the frame.
        xpBarFill.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, ((xpBarFrame.rect.width - 4) * rankInfo.xpRequiredForNextRankPercent));
    }

    public void OnTestIncreaseXP() {
        // The first press seeds the test value from the real XP, then each press adds 25, e.g. 100
        // becomes 125 and then 150.
        if (forceXPTest == 0) { forceXPTest = GameEngineSingleton<PlayerAccount>.Instance.userProfile.xp; }
        forceXPTest += 25;
        UpdateUserData();
    }

    public void SetCoinsLabel(int coins) {
        labelCoins.text = coins.ToString("N0");
    }

    public void SetCashLabel(int cash) {
        labelCash.text = cash.ToString("N0");
    }

    public void OnMenuOpen() {
        ShowPanel();

        UpdateOffers();
        // UpdateOffers runs once right away, then every second after a one second delay until
        // OnMenuClose cancels it.
        InvokeRepeating("UpdateOffers", 1, 1);
    }

    public void OnMenuClose() {
        CancelInvoke("UpdateOffers");
    }

    public void UpdateHeader() {
        UpdateUserData();
        if (GameEngineSingleton<PlayerAccount>.Instance.IsUserLoggedIn() == false) {
            canvasHeaderPanelTop.interactable = false;
            canvasHeaderPanelTop.blocksRaycasts = false;
            canvasHeaderPanelTop.alpha = 0.3f;
            // ColorBlock is a struct, so the leaderboard button's colors are copied here as a
            // template, changed, and assigned to each button.
            ColorBlock colorButton = buttonLeaderboards.colors;
            colorButton.normalColor = new Color(0.57f, 0.57f, 0.57f, 1f);
            colorButton.disabledColor = new Color(0.57f, 0.57f, 0.57f, 1f);
            foreach (Button button in buttonsHeaderDisabledOfflineMode) {
                button.interactable = false;
                button.colors = colorButton;
            }
            // Offline, the labels show the locally held CN and CA balances rather than the account
            // profile values.
            SetCoinsLabel(GameEngineSingleton<PlayerAccount>.Instance.GetOfflineCurrency("CN"));
            SetCashLabel(GameEngineSingleton<PlayerAccount>.Instance.GetOfflineCurrency("CA"));
        }
        else { // Online mode
            canvasHeaderPanelTop.interactable = true;
            canvasHeaderPanelTop.blocksRaycasts = true;
            canvasHeaderPanelTop.alpha = 1f;
            // The logo button is enabled here only; the offline branch leaves it as it was.
            buttonLogo.interactable = true;            
            ColorBlock colorButton = buttonLeaderboards.colors;
            colorButton.normalColor = new Color(1f, 1f, 1f, 1f);
            colorButton.disabledColor = new Color(1f, 1f, 1f, 1f);
            foreach (Button button in buttonsHeaderDisabledOfflineMode) {
                button.interactable = true;
                button.colors = colorButton;
            }        
            // Online, the shop stays greyed out until the tutorial reward is unlocked, even in the
            // offline cache, and is enabled again once it is.
            if (rewardPlayedTutorial.unlockedOrOfflineCacheUnlocked == false) {
                colorButton = buttonShop.colors;
                colorButton.normalColor = new Color(0.57f, 0.57f, 0.57f, 1f);
                colorButton.disabledColor = new Color(0.57f, 0.57f, 0.57f, 1f);                    
                buttonShop.interactable = false;
                buttonShop.colors = colorButton;
            }
            else {
                buttonShop.interactable = true;
                // In this branch colorButton still holds the white template from the leaderboard
                // button, so the shop returns to normal colors.
                buttonShop.colors = colorButton;
            }
        }                      
    }

    public void OnMenuOptions() {
        GameEngineSingleton<GameEngineAudio>.Instance.Click(false);
        MenuManagerMainScene menuManager = GameObject.Find("MenuManager").GetComponent<MenuManagerMainScene>();
        menuManager.ShowMenu(menuManager.menuOptions);
    }

    // User clicked the No Ads button in the header
    public void OnNoAdsClicked() {
        GameEngineSingleton<GameEngineAudio>.Instance.Click(false);
        Dialog dialogPopup = GameObject.Instantiate(prefabDialog.gameObject).GetComponent<Dialog>();
        dialogPopup.labelHeader.text = "BECOME A PRO";
        dialogPopup.labelButtonLeft.text = "No";
        dialogPopup.labelButtonRight.text = "Yes";
        dialogPopup.labelTitle.text = "Unlock all rewards immediately";
        // The ad removal wording is appended unless the first install type is PAID.
        if (GameEngineSingleton<GameEngineStorage>.Instance.appFirstInstallType != GameEngineStorage.InstallType.PAID) {
            dialogPopup.labelTitle.text += " and remove all Ads permanently";
        }
        dialogPopup.labelText.text = string.Empty;
        // Only the right button gets a handler; the left button has none assigned here.
        dialogPopup.onRightButton = OnPurchase;
        dialogPopup.initialSelectedGameObject = dialogPopup.panelButtonRight;
        dialogPopup.onCloseIsLeft = true;
        MenuManager menuManager = GameObject.Find("MenuManager").GetComponent<MenuManager>();
        menuManager.PushMenu(dialogPopup);
    }

    public void OnPurchase(Dialog dialog) {
        // Always requests the product at index 0.
        GameEngineSingleton<GameEngineInAppPurchase>.Instance.PurchaseProduct(0);
    }        

    public void OnGameCenterClicked() {
        GameEngineSingleton<GameEngineAudio>.Instance.Click(false);
        MenuManagerMainScene menuManager = GameObject.Find("MenuManager").GetComponent<MenuManagerMainScene>();
        menuManager.ShowMenu(menuManager.menuLeaderboard);
    }

    /// <summary>
    /// The events are static, so these removals mirror Awake and stop them calling a destroyed
    /// header.
    /// </summary>
    public void OnDestroy() {
        GameEngineInAppPurchase.productPurchasedEvent -= OnProductPurchased;
        GameEngineAppConfig.appConfigDownloadedEvent -= OnAppConfigDownloaded;
        GameEnginePlayerAccount<PlayerAccount>.onPlayerLogin -= OnPlayerLogin;
        GameEnginePlayerAccount<PlayerAccount>.onAccountInfoUpdated -= OnPlayerLogin;
        GameEnginePlayerAccount<PlayerAccount>.onVirtualCurrencyChanged -= OnPlayerLogin;
    }

    public void OnProductPurchased(GameEngineInAppPurchaseProductResult result) {
        UpdateHeader();
    }

    public void OnPlayerProfileClicked() {
        MenuManagerMainScene menuManager = GameObject.Find("MenuManager").GetComponent<MenuManagerMainScene>();
        menuManager.ShowMenu(menuManager.menuPlayerProfile);
    }

    public void OnWatchVideo() {
        GameEngineSingleton<GameEngineAudio>.Instance.Click(false);

        // OnVideoWatched is the callback passed to the rewarded video and grants
        // itemFreeCoinsVideo.
        GameEngineSingleton<GameEngineAds>.Instance.ShowRewardedVideo(OnVideoWatched);
    }

    public void OnVideoWatched() {
        GameEngineSingleton<PlayerAccount>.Instance.GrantItem(itemFreeCoinsVideo);
    }

    public void OnAddCoinsClicked() {
        GameEngineSingleton<GameEngineAudio>.Instance.Click(false);
        MenuManagerMainScene menuManager = GameObject.Find("MenuManager").GetComponent<MenuManagerMainScene>();
        menuManager.ShowMenu(menuManager.menuItems);
        menuManager.menuItems.ShowCurrency("CN");
    }

    public void OnAddCashClicked() {
        GameEngineSingleton<GameEngineAudio>.Instance.Click(false);
        MenuManagerMainScene menuManager = GameObject.Find("MenuManager").GetComponent<MenuManagerMainScene>();
        menuManager.ShowMenu(menuManager.menuItems);
        menuManager.menuItems.ShowCurrency("CA");
    }

    /// <summary>
    /// Interaction is cut off at once while the alpha only moves toward the target over later
    /// frames.
    /// </summary>
    public void FadeOutPanel(float alpha = 0) {
        shouldFadeOut = true;
        shouldFadeIn = false;
        targetAlpha = alpha;
        canvasHeaderPanel.interactable = false;
        canvasHeaderPanel.blocksRaycasts = false;
        buttonLogo.interactable = false;
    }

    public void FadeInPanel(float alpha = 1f) {
        shouldFadeIn = true;
        shouldFadeOut = false;
        targetAlpha = alpha;
        canvasHeaderPanel.blocksRaycasts = true;
        canvasHeaderPanel.interactable = true;
        // A fade-in always starts from fully transparent before Update moves it toward the target.
        canvasHeaderPanel.alpha = 0f;
        buttonLogo.interactable = true;
    }

    public void ShowPanel() {
        // Both fade flags are cleared so Update leaves the alpha at the value set here.
        shouldFadeIn = false;
        shouldFadeOut = false;
        targetAlpha = 1f;
        canvasHeaderPanel.blocksRaycasts = true;
        canvasHeaderPanel.interactable = true;
        canvasHeaderPanel.alpha = 1f;
        buttonLogo.interactable = true;
    }

    public void HidePanel() {
        // As in ShowPanel, clearing both flags stops Update from changing the alpha set here.
        shouldFadeIn = false;
        shouldFadeOut = false;
        targetAlpha = 0f;
        canvasHeaderPanel.blocksRaycasts = false;
        canvasHeaderPanel.interactable = false;
        canvasHeaderPanel.alpha = 0f;
        buttonLogo.interactable = false;
    }

    public void Update() {
        if (shouldFadeOut) {
            // Lerp with t of deltaTime times 4 closes a fixed share of the remaining gap each
            // frame, about 6.7 percent at 60 frames per second, so the alpha approaches the target
            // without exactly reaching it; a frame longer than 0.25 seconds gives t of 1 and snaps
            // to the target.
            canvasHeaderPanel.alpha = Mathf.Lerp(canvasHeaderPanel.alpha, targetAlpha, Time.deltaTime * 4);
        }
        if (shouldFadeIn) {
            canvasHeaderPanel.alpha = Mathf.Lerp(canvasHeaderPanel.alpha, targetAlpha, Time.deltaTime * 4);
        }     
    }

    public void OnFriendsClicked() {
        GameEngineSingleton<GameEngineAudio>.Instance.Click(false);
        MenuManagerMainScene menuManager = GameObject.Find("MenuManager").GetComponent<MenuManagerMainScene>();
        menuManager.ShowMenu(menuManager.menuFriends);
    }

    public void OnWheelClicked() {
        GameEngineSingleton<GameEngineAudio>.Instance.Click(false);
        MenuManagerMainScene menuManager = GameObject.Find("MenuManager").GetComponent<MenuManagerMainScene>();
        menuManager.ShowMenu(menuManager.menuWheel);
    }

    public void OnCoinOfferClicked() {
        GameEngineSingleton<GameEngineAudio>.Instance.Click(false);
        MenuManagerMainScene menuManager = GameObject.Find("MenuManager").GetComponent<MenuManagerMainScene>();
        menuManager.ShowMenu(menuManager.menuItems);
        menuManager.menuItems.ShowCurrency("CN");
    }

    // Update availability indicators in the header
    public void UpdateOffers() {

        // All indicators are hidden first, so when offline they stay hidden, and each one shows
        // only if its check passes on this call.
        panelShopItemAvailable.gameObject.SetActive(false);
        panelCoinOfferAvailable.gameObject.SetActive(false);
        panelSpinAvailable.gameObject.SetActive(false);
        panelMessageAvailable.gameObject.SetActive(false);
        if (GameEngineSingleton<PlayerAccount>.Instance.IsUserLoggedIn()) {
            foreach (GameEngineItemDefinition item in itemsCoinOffers) {
                if (item.availableInSeconds == 0) {
                    panelCoinOfferAvailable.gameObject.SetActive(true);
                }
            }
            if (GameEngineSingleton<PlayerAccount>.Instance.SpinCanSpin()) {
                panelSpinAvailable.gameObject.SetActive(true);
            }
            if (GameEngineSingleton<PlayerAccount>.Instance.HasUnreadMessageCenterNotifications()) {
                panelMessageAvailable.gameObject.SetActive(true);
            }
            GameEngineStore store = GameEngineSingleton<PlayerAccount>.Instance.GetStore("Items");
            // A missing Items store leaves the shop indicator hidden.
            if (store != null && store.CanPurchaseAnyItemWithVirtualCurrency()) {
                panelShopItemAvailable.gameObject.SetActive(true);
            }
        }
    }

    public void OnShopClicked() {
        GameEngineSingleton<GameEngineAudio>.Instance.Click(false);
        MenuManagerMainScene menuManager = GameObject.Find("MenuManager").GetComponent<MenuManagerMainScene>();
        menuManager.ShowMenu(menuManager.menuItems);
        menuManager.menuItems.ShowItems();
    }

    public void OnHomeClicked() {
        GameEngineSingleton<GameEngineAudio>.Instance.Click(false);
        MenuManagerMainScene menuManager = GameObject.Find("MenuManager").GetComponent<MenuManagerMainScene>();
        menuManager.ShowMenu(menuManager.menuMain);
    }

    public void OnMessageClicked() {
        GameEngineSingleton<GameEngineAudio>.Instance.Click(false);
        MenuManagerMainScene menuManager = GameObject.Find("MenuManager").GetComponent<MenuManagerMainScene>();
        menuManager.ShowMenu(menuManager.menuMessageCenter);
    }

}
