/*
 * Lists the enabled free-ride levels in a snapping scroll view, tracks which level sits on the
 * current page, and starts that level's scene when Next is pressed. Opening the menu clears the
 * selection, rebuilds the level nodes and scrolls to the last played level; page changes from the
 * scroll view then update the selected level and node, store it, and decide whether Next is
 * enabled. When no user is logged in, Next charges the level fee from offline coins; otherwise it
 * asks the account to start the ride, which answers through the ready, insufficient-coins or error
 * handlers. The gameStarted flag makes the ready handler load a scene at most once per opening.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MenuGameModeFreeRide : Menu {

    public Menu menuGameModeSelect;
    private MenuManagerMainScene menuManager;
    public GameEngineSnapScrollView scrollViewLevels;
    public Transform panelLevelNodes;
    public PanelLevelNode prefabPanelLevelNode;
    public LevelDefinition levelSelected;
    public PanelLevelNode levelSelectedNode;
    public Button buttonNext;
    public Menu menuGameSettings;
    public string storageKey;
    public Text labelHeader;
    public MenuShop menuItems;
    public Menu menuMain;
    public Dialog prefabDialog;
    /// <summary>
    /// Cleared on each opening and set when OnReadyToStartEvent loads the scene, so a second ready
    /// callback in the same opening does nothing.
    /// </summary>
    private bool gameStarted;

    public override void Awake() {
        base.Awake();
        menuManager = GameObject.Find("MenuManager").GetComponent<MenuManagerMainScene>();
        // Page changes are the only path that moves the selection after the menu opens; the
        // handler is attached once here, not on each opening.
        scrollViewLevels.onPageChange += OnLevelChanged;
    }

    public override void OnMenuOpening() {
        base.OnMenuOpening();
        // Cleared before the rebuild, so a selection survives only if BuildLevelNodes finds the
        // last played level among the new nodes or a page change sets one.
        levelSelected = null;
        levelSelectedNode = null;
        gameStarted = false;
        BuildLevelNodes(scrollViewLevels, panelLevelNodes);
        VerifySelection();
    }

    void VerifySelection() {
        // Next is enabled only with both a level and a node selected and that node unlocked.
        if (levelSelected == null || levelSelectedNode == null || levelSelectedNode.isLocked) { buttonNext.interactable = false; }
        else { buttonNext.interactable = true; }
    }

    public void BuildLevelNodes(GameEngineSnapScrollView scrollView, Transform panelLevelNodes) {

        // Stays 0 when the last played level is not listed, so the scroll view lands on the first
        // node.
        int indexOfSelected = 0;
        // Clean
        GameEngineMisc.DestroyChildGameObjects(panelLevelNodes, true, true, true);

        List<LevelDefinition> levels = GameEngineSingleton<PlayerProfile>.Instance.levelDefinitions;
        int userRank = GameEngineSingleton<PlayerAccount>.Instance.userProfile.rank;
        // Counts only nodes actually created, so it matches the node's position in the scroll
        // content; with levels [A disabled, B, C] and C last played, C becomes node 1 and
        // ScrollTo(1) is used.
        int levelIndex = 0;

        string lastPlayedLevel = GameEngineSingleton<PlayerProfile>.Instance.GetLastPlayedLevel();

        // Add levels
        foreach (LevelDefinition level in levels) {
            if (level.disabled == true) { continue; }
            if (level.isFreeRideLevel == false) { continue; }
            PanelLevelNode panelLevelNode = GameObject.Instantiate(prefabPanelLevelNode.gameObject).GetComponent<PanelLevelNode>();
            panelLevelNode.gameMode = GameEngineSingleton<PlayerProfile>.Instance.selectedGameModeDefinition;
            panelLevelNode.eventDefinition = null;
            panelLevelNode.levelDefinition = level;
            panelLevelNode.transform.SetParent(panelLevelNodes, false);

            // If two listed levels share the last played name, the later one wins.
            if (level.levelName == lastPlayedLevel) { indexOfSelected = levelIndex; levelSelectedNode = panelLevelNode; levelSelected = level; }
            // Locked while the user's rank is below the level's free-ride rank, e.g. rank 3
            // against 5 is locked, rank 5 against 5 is not.
            panelLevelNode.isLocked = (userRank < level.lockRankFreeRide);
            levelIndex++;
        }
        // Handle Scroll View rebuild
        scrollView.RebuildContent();
        scrollView.ScrollTo(indexOfSelected);
    }

    /// <summary>
    /// A null transform means no page is current and clears the selection; otherwise the node's
    /// level becomes the selection, the node is refreshed and the choice is stored.
    /// </summary>
    public void OnLevelChanged(int index, Transform transform) {
        if (transform == null) {
            levelSelected = null;
            levelSelectedNode = null;
        } else {
            PanelLevelNode panelLevelNode = transform.GetComponent<PanelLevelNode>();
            levelSelected = panelLevelNode.levelDefinition;
            levelSelectedNode = panelLevelNode;
            levelSelectedNode.Refresh();
            SaveSelection();
        }
        VerifySelection();
    }

    public override void OnMenuOpened() {
        base.OnMenuOpened();
        if (GameEngineSingleton<PlayerProfile>.Instance.autoPlay) {
            // In auto play, Random.Range(0, 100) yields 0 to 99, so values 0 to 49 press Next and
            // the rest press Back after a 1 to 2 second delay; Invoke finds the methods by their
            // name strings.
            if (Random.Range(0, 100) < 50) { Invoke("OnNextClicked", Random.Range(1f, 2f)); }
            else { Invoke("OnBackClicked", Random.Range(1f, 2f)); }
        }
        else {
            if (GameEngineSingleton<PlayerAccount>.Instance.IsReLoginRequired(false))
                menuManager.ShowMenu(menuMain);
        }
        notificationsEnabled = true;
    }

    // User clicked the Next button
    public void OnNextClicked() {
        if (levelSelectedNode == null || levelSelected == null) { return; }
        // The interactable check also stops an automatic Next on a locked level.
        if (!buttonNext.interactable) { return; }
        GameEngineSingleton<GameEngineAudio>.Instance.Click(false);
        SaveSelection();

        if (GameEngineSingleton<PlayerAccount>.Instance.IsUserLoggedIn() == false) {
            // Offline, a level with fee 0 starts without any coin call; a positive fee must be
            // paid from offline coins first.
            if (levelSelected.fee > 0 && GameEngineSingleton<PlayerAccount>.Instance.OfflineCoinUsage("CN", levelSelected.fee) == false) {
                OnInsufficientCoins();
                return;
            }
            OnReadyToStartEvent();
            return;
        }
        // The spinner stays up until one of the three callbacks runs, and each of them hides it.
        ShowSpinner(null);
        GameEngineSingleton<PlayerAccount>.Instance.StartFreeRide(levelSelected, OnReadyToStartEvent, OnInsufficientCoins, OnError);
    }

    public void OnReadyToStartEvent() {
        HideSpinner();

        if (gameStarted == false) {
            gameStarted = true;
            GameEngineSingleton<NetworkManager>.Instance.Reset();
            GameEngineSingleton<PlayerProfile>.Instance.selectedLevelDefinition = levelSelected;
            GameEngineSingleton<PlayerProfile>.Instance.selectedEventDefinition = null;
            // Stores this menu's GameObject name as the menu to return to after the game.
            GameEngineSingleton<PlayerProfile>.Instance.returnToMenuAfterGame = name;
            menuManager.StartGame(menuManager.CurrentMenu, levelSelected.sceneName);
        }

    }

    public void OnInsufficientCoins() {
        HideSpinner();
        // Offline players get a dialog whose left button leads to the main menu; online players
        // are sent to the item shop on the coin currency.
        if (GameEngineSingleton<PlayerAccount>.Instance.IsUserLoggedIn() == false) {
            // Not Online
            Dialog dialogPopup = GameObject.Instantiate(prefabDialog.gameObject).GetComponent<Dialog>();
            dialogPopup.labelHeader.text = "INSUFFICIENT FUNDS";
            dialogPopup.labelButtonLeft.text = "PLAY ONLINE";
            dialogPopup.labelTitle.text = "Please go online to get free coins";
            dialogPopup.labelText.text = string.Empty;
            dialogPopup.onLeftButton = OnPlayOnline;
            dialogPopup.initialSelectedGameObject = dialogPopup.panelButtonLeft;
            dialogPopup.onCloseIsLeft = true;
            menuManager.PushMenu(dialogPopup);          
        }
        else {
            menuManager.ShowMenu(menuItems);
            menuItems.ShowCurrency("CN", "Insufficient coins");
        }
    }

    public void OnPlayOnline(Dialog dialog) {
        menuManager.ShowMenu(menuMain);
    }

    public void OnError() {
        HideSpinner();

        if (GameEngineSingleton<PlayerAccount>.Instance.IsReLoginRequired(false))
            menuManager.ShowMenu(menuMain);       
    }

    // User clicked the back button
    public void OnBackClicked() {
        SaveSelection();
        GameEngineSingleton<GameEngineAudio>.Instance.Click(false);
        menuManager.ShowMenu(menuGameModeSelect);
    }

    // User clicked the settings button 
    public void OnOptionsClicked() {
        GameEngineSingleton<GameEngineAudio>.Instance.Click(false);
    }

    // Store the settings in player prefs
    public void SaveSelection() {
        // A locked level is never stored as the last played level.
        if (levelSelectedNode != null && levelSelectedNode.isLocked) { return; }
        if (levelSelected != null) { GameEngineSingleton<PlayerProfile>.Instance.SetLastPlayedLevel(levelSelected.levelName); }
    }

    public void OnApplicationPause(bool pause) {
        // Only acts on resume, and only while this menu is both open and the current menu.
        if (!pause && IsOpen && menuManager.CurrentMenu == this) {
            if (GameEngineSingleton<PlayerAccount>.Instance.IsUserLoggedIn()) {
                if (GameEngineSingleton<PlayerAccount>.Instance.IsReLoginRequired(false))
                    menuManager.ShowMenu(menuMain);
            }
        }
    }
}
