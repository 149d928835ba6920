/*
 * Runs the in-game heads-up display. Awake decides which of the left and right PlayerInfo panels
 * belongs to the local player: the left one in single-player games or for the master client. It
 * then sets the panel colours and records games-played or tutorial-started rewards. Update
 * rewrites the local timer and score only when their values change, eases the score pop back to
 * normal size and shows queued reward bubbles one at a time. The opponent panel is fed through
 * SetOpponentTime and SetOpponentScore, while the button handlers open menus through the shared
 * menu manager. When autoPlay is set, Update and ShowDialog press buttons at random.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

public class HUD : MonoBehaviour
{
  private Global global;

  public GameObject panelTopBar;
  public GameObject panelBottomSummarySinglePlayerBar;
  public GameObject panelBottomSummaryMultiplayerBar;
  public GameObject panelBottomPrepareBar;

  public Color colorActive;
  public Color colorWaiting;

  public Button buttonPause;
  public Button buttonCamera;
  public Button buttonRecord;
  public Button buttonTaunt;

  public Button buttonLocalProfile;
  public Button buttonOpponentProfile;

  public MenuPrepare menuPrepare;
  public MenuPause menuPause;
  public MenuSummary menuSummary;
  public MenuSummaryMultiplayer menuSummaryMultiplayer;
  public MenuRecord menuRecord;
  public MenuPlayerProfilePopup menuPlayerProfilePopup;

  public RewardBubble rewardBubblePrefab;

  public GameEngineItemDefinition editorTestReward;
  public List<RewardBubble> rewardBubbles;
  public RewardBubble activeRewardBubble;
  public Transform rewardBubbleCanvas;

  public Transform swipeImage;

  /// <summary>
  /// Set to -1 in Awake so the first Update finds a difference and writes the labels.
  /// </summary>
  private int lastMin;
  private int lastSec;
  private int lastScore;

  public DialogTutor prefabDialog;

  public PlayerInfo playerInfoLeft;
  public PlayerInfo playerInfoRight;

  public PlayerInfo playerInfoLocal;
  public PlayerInfo playerInfoOpponent;

  public bool isMultiplayerGame;

  public GameObject panelTurnPlay;
  public GameObject panelTurnWait;

  private DialogTutor dialog;
  private bool isOpponentTurn_;

  /// <summary>
  /// In a single-player game the local name always takes the waiting colour, whatever the value. In
  /// multiplayer the side whose turn it is gets colorPlaying and the other side gets colorWaiting.
  /// </summary>
  public bool isOpponentTurn {
    get { return isOpponentTurn_; }
    set
    {
      isOpponentTurn_ = value;
      if (GameEngineSingleton <PlayerProfile>.Instance.autoPlay)
        Debug.Log("HUD::ChangeTurn, isOpponentTurn: " + isOpponentTurn_);
      if (!GameEngineSingleton <NetworkManager>.Instance.IsMultiPlayer())
        playerInfoLocal.labelName.color = GameEngineSingleton <PlayerProfile>.Instance.colorWaiting;
      else if (isOpponentTurn_)
      {
        if (playerInfoOpponent != null)
          playerInfoOpponent.labelName.color = GameEngineSingleton <PlayerProfile>.Instance.colorPlaying;
        playerInfoLocal.labelName.color = GameEngineSingleton <PlayerProfile>.Instance.colorWaiting;
      }
      else
      {
        if (playerInfoOpponent != null)
          playerInfoOpponent.labelName.color = GameEngineSingleton <PlayerProfile>.Instance.colorWaiting;
        playerInfoLocal.labelName.color = GameEngineSingleton <PlayerProfile>.Instance.colorPlaying;
      }
    }
  }

  public float opponentTime;
  /// <summary>
  /// Set by SetInvalidOpponentTime, after which SetOpponentTime ignores every call; nothing in this
  /// class sets it back to false.
  /// </summary>
  private bool opponentTimeLabelLocked;

  public ChatMessage prefabChatMessage;
  public ChatMessageHeader prefabChatMessageHeader;
  public ScrollRect scrollRectChat;
  public GameEngineScrollView scrollViewChat;
  public RectTransform panelChat;


  void Awake()
  {
    // Both turn banners stay hidden until ShowTurn picks one.
    panelTurnPlay.gameObject.SetActive(false);
    panelTurnWait.gameObject.SetActive(false);

    global = Global.global;

    lastMin = -1;
    lastSec = -1;
    lastScore = -1;

    // Connection warnings may show until SetInvalidOpponentTime(true) turns them off for good.
    allowConnectIssue = true;

    panelChat.gameObject.SetActive(false);

    rewardBubbles = new List<RewardBubble>();

    isMultiplayerGame = GameEngineSingleton<NetworkManager>.Instance.IsMultiPlayer();
    // Single-player games have no opponent, so the right-hand panel is hidden and only the left
    // one is used.
    if (!isMultiplayerGame)
    {
      playerInfoLocal = playerInfoLeft;
      playerInfoOpponent = playerInfoRight;
      playerInfoOpponent.gameObject.SetActive(false);
    }
    else
    {
      // player at left is master player
      if (GameEngineSingleton<NetworkManager>.Instance.localPlayer.photonPlayer.IsMasterClient)
      {
        playerInfoLocal = playerInfoLeft;
        playerInfoOpponent = playerInfoRight;
      }
      else
      {
        playerInfoLocal = playerInfoRight;
        playerInfoOpponent = playerInfoLeft;
      }
      playerInfoOpponent.labelScore.text = "0";
    }

    // Update lerps the local score colour toward teamColor, so this is the score's resting colour
    // unless Domination overrides it below.
    playerInfoLocal.teamColor = GameEngineSingleton <PlayerProfile>.Instance.colorWaiting;
    playerInfoOpponent.teamColor = GameEngineSingleton <PlayerProfile>.Instance.colorWaiting;

    if (GameEngineSingleton <PlayerProfile>.Instance.selectedEventDefinition != null)
    {
      switch (GameEngineSingleton <PlayerProfile>.Instance.selectedEventDefinition.eventGameMode)
      {
        case EventDefinition.EventGameMode.Domination:
        playerInfoLocal.labelScore.color = GameEngineSingleton <PlayerProfile>.Instance.colorDominationTeamLocal;
        playerInfoLocal.labelTime.color = GameEngineSingleton <PlayerProfile>.Instance.colorDominationTeamLocal;
        playerInfoLocal.imageScore.color = GameEngineSingleton <PlayerProfile>.Instance.colorDominationTeamLocal;
        playerInfoLocal.teamColor = GameEngineSingleton <PlayerProfile>.Instance.colorDominationTeamLocal;

        playerInfoOpponent.labelScore.color = GameEngineSingleton <PlayerProfile>.Instance.colorDominationTeamOpponent;
        playerInfoOpponent.labelTime.color = GameEngineSingleton <PlayerProfile>.Instance.colorDominationTeamOpponent;
        playerInfoOpponent.imageScore.color = GameEngineSingleton <PlayerProfile>.Instance.colorDominationTeamOpponent;
        playerInfoOpponent.teamColor = GameEngineSingleton <PlayerProfile>.Instance.colorDominationTeamOpponent;
        break;
      }
    }

    playerInfoLocal.labelScore.text = "0";

    // register for checking reward conditions
    GameEngineSingleton<Items>.Instance.onItemUnlockedByReward += OnRewardItemUnlocked;

    // Check for any rewards that need to be rewarded for games played
    if (GameEngineSingleton<PlayerProfile>.Instance.selectedGameModeDefinition != null && GameEngineSingleton<PlayerProfile>.Instance.selectedGameModeDefinition.gameMode != GameMode.Tutorial)
    {
      GameEngineSingleton<Items>.Instance.AccountForReward(RewardConditionType.GamesPlayed);
    }

    // this is for the tutorial start
    if (GameEngineSingleton <PlayerProfile>.Instance.selectedGameModeDefinition != null)
    {
      if (GameEngineSingleton <PlayerProfile>.Instance.selectedGameModeDefinition.gameMode == GameMode.Tutorial)
      {
        GameEngineSingleton<Items>.Instance.AccountForReward(RewardConditionType.TutorialStarted);
      }
    }
  }

  public void ShowTurn()
  {
    // The chosen panel is switched off and then on so its OnEnable runs again, even when it was
    // already showing.
    if (isOpponentTurn)
    {
      panelTurnPlay.gameObject.SetActive(false);
      panelTurnWait.gameObject.SetActive(false);
      panelTurnWait.gameObject.SetActive(true);
    }
    else
    {
      panelTurnWait.gameObject.SetActive(false);
      panelTurnPlay.gameObject.SetActive(false);
      panelTurnPlay.gameObject.SetActive(true);
    }
  }

  public void SetIsMultiplayer(bool multi)
  {
    isMultiplayerGame = multi;
    // Seeds the opponent clock with the current game time; this has no effect once the label is
    // locked.
    SetOpponentTime((int)Global.global.game.time);

  }

  public void UnregisterCallbacks()
  {
    // unregister from checking reward conditions
    GameEngineSingleton <Items>.Instance.onItemUnlockedByReward -= OnRewardItemUnlocked;
  }

  public void ShowRewardBubble(GameEngineItemDefinition reward)
  {
    // Each bubble is created inactive and queued. Update activates the first queued bubble
    // whenever activeRewardBubble is null, so bubbles appear one at a time in arrival order.
    RewardBubble bubble = Instantiate(rewardBubblePrefab.gameObject, Vector3.zero, Quaternion.identity).GetComponent<RewardBubble>();
    bubble.transform.SetParent(rewardBubbleCanvas, false);
    bubble.rewardItem = reward;
    bubble.gameObject.SetActive(false);
    rewardBubbles.Add(bubble);
  }

  public void ScoreChanged()
  {
    // The pop starts at 1.5 and Update shrinks it by deltaTime each frame, so it takes 0.5 s to
    // return to 1. The colour flash fades back toward teamColor.
    playerInfoLocal.labelScore.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
    playerInfoLocal.labelScore.color = GameEngineSingleton <PlayerProfile>.Instance.colorPlaying;
  }

  public void SetInvalidOpponentTime(bool disableConnectionIssue = false)
  {
    // Clears any connection warning, shows "0:00", locks the label against later updates and hands
    // the turn to the local side.
    if (playerInfoOpponent != null)
    {
      ShowOpponentConnectionIssue(false);
      playerInfoOpponent.labelTime.text = "0:00";
    }
    opponentTimeLabelLocked = true;
    isOpponentTurn = false;
    if (disableConnectionIssue)
      allowConnectIssue = false;
  }

  // Connection issue globals
  private bool showingConnectIssues;
  private bool allowConnectIssue;

  /// <summary>
  /// While allowConnectIssue is false, show requests are ignored.
  /// </summary>
  public void ShowOpponentConnectionIssue(bool show = true)
  {
    // Hiding is always allowed; only show requests are blocked by allowConnectIssue.
    if (show && !allowConnectIssue)
      return;

    // Start the blinking loop dialog
    if (show != showingConnectIssues)
    {
      playerInfoOpponent.connectIssue.gameObject.SetActive(show);
      playerInfoOpponent.labelTime.gameObject.SetActive(!show);
      CancelInvoke("BlinkConnectionIssue");
      showingConnectIssues = show;
      if (show)
        InvokeRepeating("BlinkConnectionIssue", 1f, 1f);
    }
  }

  private void BlinkConnectionIssue()
  {
    playerInfoOpponent.connectIssue.gameObject.SetActive(!playerInfoOpponent.connectIssue.gameObject.GetActive());
  }

  public void Update()
  {
    Game game = Global.global.game;

    // The cast applies to game.time before the division. For example, 125.7 becomes 125, giving
    // min 2 and sec 5, which shows as "2:05".
    int min = (int)game.time / 60;
    int sec = (int)game.time % 60;

    if (min != lastMin || sec != lastSec)
    {
      playerInfoLocal.labelTime.text = string.Format("{0}:{1:00}", min, sec);
      lastMin = min;
      lastSec = sec;
    }

    Text scoreText = playerInfoLocal.labelScore;

    if (game.score.Value != lastScore)
    {
      scoreText.text = game.score.Value.ToString();
      lastScore = game.score.Value;
    }

    Vector3 scale = scoreText.transform.localScale;

    // Shrinks the pop from ScoreChanged at one unit per second and clamps it at 1, so it never
    // goes below normal size.
    if (scale.x > 1f)
    {
      scale.x -= Time.deltaTime;

      if (scale.x < 1f)
        scale.x = 1f;

      scoreText.transform.localScale = new Vector3(scale.x, scale.x, scale.x);
    }

    // At 60 fps a factor of deltaTime*3 moves about 5% of the remaining way each frame.
    scoreText.color = Color.Lerp(scoreText.color, playerInfoLocal.teamColor, Time.deltaTime * 3f);

    // Display reward notifications
    if (rewardBubbles.Count > 0 && activeRewardBubble == null)
    {
      activeRewardBubble = rewardBubbles[0];
      rewardBubbles.RemoveAt(0);
      activeRewardBubble.gameObject.SetActive(true);
      activeRewardBubble.Show();
    }

    // The dialogActive check keeps the random pause from opening over a tutor dialog. The chance
    // is 1 in 1000 per frame in single-player and 1 in 100000 in multiplayer.
    if(GameEngineSingleton <PlayerProfile>.Instance.autoPlay && buttonPause.gameObject.GetActive() && buttonPause.IsInteractable() && !dialogActive)
    {
      // probabilità di aprire il menu pausa durante le battaglie
      int random = GameEngineSingleton <NetworkManager>.Instance.IsMultiPlayer() ? 100000 : 1000;
      if(Random.Range(0, random) == 1)
      {
        Debug.Log("HUD::Update ---> OnPauseClicked");
        OnPauseClicked();
      }
    }

    if(GameEngineSingleton <PlayerProfile>.Instance.autoPlay)
    {
      if(panelChat.gameObject.activeSelf)
      {
        var chats = GameEngineSingleton<PlayerProfile>.Instance.chatDefinitions;
        foreach (Chat chat in chats)
        {
          // Each unlocked chat is tried with a 1 in chats.Count chance per frame. The loop does
          // not stop after a send, so several chats can go out in one frame. With exactly one chat
          // definition, Random.Range(0, 1) always returns 0, so nothing is sent.
          if (chat.itemPackDefinition.unlocked && Random.Range(0, chats.Count) == 1)
          {
            GameEngineSingleton<GameEngineAudio>.Instance.Click();
            Global.global.game.PerformChatMessage(chat);
            panelChat.gameObject.SetActive(false);
          }
        }
      } else {
        // Opens the chat panel with a chance of 1 in 500 per frame.
        if(buttonTaunt.interactable && buttonTaunt.IsActive() && Random.Range(0, 500) == 1)
          OnTauntClicked();
      }
    }
  }

  public void OnLeftProfileClicked()
  {
    // The left panel is the local player in single-player games and for the master client, and the
    // opponent otherwise, matching the seating in Awake. Each branch returns quietly when the
    // needed profile data is missing.
    if (menuPlayerProfilePopup != null && !menuPlayerProfilePopup.IsOpen && GameEngineSingleton <PlayerAccount>.Instance.IsUserLoggedIn() && !global.isPaused)
    {
      if (!isMultiplayerGame)
      {
        if (GameEngineSingleton<PlayerAccount>.Instance.userProfile == null)
          return;
        menuPlayerProfilePopup.playerID = GameEngineSingleton<PlayerAccount>.Instance.userProfile.userPlayerAccountID;
      }
      else
      {
        if (GameEngineSingleton<NetworkManager>.Instance.localPlayer == null || GameEngineSingleton<NetworkManager>.Instance.localPlayer.photonPlayer == null)
          return;
        if (GameEngineSingleton<NetworkManager>.Instance.localPlayer.photonPlayer.IsMasterClient)
        {
          // Displaying the local player
          if (GameEngineSingleton<PlayerAccount>.Instance.userProfile == null)
            return;
          menuPlayerProfilePopup.playerID = GameEngineSingleton<PlayerAccount>.Instance.userProfile.userPlayerAccountID;
        }
        else
        {
          // Displaying the opponent player
          if (GameEngineSingleton <NetworkManager>.Instance.opponentPlayer == null)
            return;
          menuPlayerProfilePopup.playerID = GameEngineSingleton<NetworkManager>.Instance.opponentPlayer.playFabId;
        }
      }

      GameEngineSingleton<GameEngineAudio>.Instance.Click();
      Global.global.menuManager.PushMenu(menuPlayerProfilePopup);
    }
  }

  public void HideProfile()
  {
    if (menuPlayerProfilePopup != null && menuPlayerProfilePopup.IsOpen)
    {
      Global.global.menuManager.PopMenu(false);
    }
  }

  public void OnRightProfileClicked()
  {
    if (GameEngineSingleton <PlayerAccount>.Instance.IsUserLoggedIn() && !global.isPaused)
    {
      // In a single-player game the right panel is hidden, so the click does nothing.
      if (!isMultiplayerGame)
        return;
      GameEngineSingleton<GameEngineAudio>.Instance.Click();
      // The right panel is the local player only when this client is not the master.
      if (!GameEngineSingleton<NetworkManager>.Instance.localPlayer.photonPlayer.IsMasterClient)
      {
        // Displaying the local player
        menuPlayerProfilePopup.playerID = GameEngineSingleton<PlayerAccount>.Instance.userProfile.userPlayerAccountID;
      }
      else
      {
        // Displaying the opponent player
        if (GameEngineSingleton<NetworkManager>.Instance.opponentPlayer == null)
          return;
        menuPlayerProfilePopup.playerID = GameEngineSingleton<NetworkManager>.Instance.opponentPlayer.playFabId;
      }
      Global.global.menuManager.PushMenu(menuPlayerProfilePopup);
    }
  }

  public void OnTauntClicked()
  {
    // Acts as a toggle. Opening the panel rebuilds the whole list, and closing it only hides it.
    if (panelChat.gameObject.activeSelf)
    {
      panelChat.gameObject.SetActive(false);
    }
    else
    {
      GameEngineSingleton<GameEngineAudio>.Instance.Click();
      panelChat.gameObject.SetActive(true);
      Canvas.ForceUpdateCanvases();

      // Children are destroyed immediately rather than at the end of the frame, so childCount and
      // GetChild below see only the new rows.
      GameEngineMisc.DestroyChildGameObjects(scrollRectChat.content.transform, immediate: true, destroyThis: true, verbose: true);

      // Sorting a copy leaves the profile's own list order untouched.
      List<Chat> chatDefinitionsCopy = new List<Chat>(GameEngineSingleton<PlayerProfile>.Instance.chatDefinitions);

      // Unlocked chats come first, then the most recently used, then text order. For example, an
      // unlocked chat used yesterday sorts before an unlocked chat never used, and both sort
      // before any locked chat.
      System.Comparison<Chat> sortByLastUsedAndName = (x,y) =>
      {
          if(x.itemPackDefinition.unlocked && !y.itemPackDefinition.unlocked) return -1;
          if(!x.itemPackDefinition.unlocked && y.itemPackDefinition.unlocked) return 1;
          int compare = y.lastUsed.CompareTo(x.lastUsed);
          if (compare == 0)
            return x.text.CompareTo(y.text);
          return compare;
      };
      chatDefinitionsCopy.Sort(sortByLastUsedAndName);

      bool isFirst = true;
      bool hasHeadAvailable = false;
      bool hasHeadLocked = false;
      foreach (Chat chat in chatDefinitionsCopy)
      {

        // A header goes in front of the first chat when it has been used, in front of the first
        // unlocked and never-used chat, and in front of the first locked chat. Whenever any chat
        // exists, the first one falls into one of these three cases, so child 0 is always a
        // header.
        if(isFirst && chat.lastUsed != System.DateTime.MinValue)
        {
          ChatMessageHeader header = Instantiate(prefabChatMessageHeader.gameObject, scrollRectChat.content, false).GetComponent<ChatMessageHeader>();
          header.labelHeader.text = "Recently Used";
        }
        else if(!hasHeadAvailable && chat.itemPackDefinition.unlocked && chat.lastUsed == System.DateTime.MinValue)
        {
          ChatMessageHeader header = Instantiate(prefabChatMessageHeader.gameObject, scrollRectChat.content, false).GetComponent<ChatMessageHeader>();
          header.labelHeader.text = "Available chats";
          hasHeadAvailable = true;
        }
        else if(!hasHeadLocked && !chat.itemPackDefinition.unlocked)
        {
          ChatMessageHeader header = Instantiate(prefabChatMessageHeader.gameObject, scrollRectChat.content, false).GetComponent<ChatMessageHeader>();
          header.labelHeader.text = "Locked chats";
          hasHeadLocked = true;
        }

        ChatMessage item = Instantiate(prefabChatMessage.gameObject, scrollRectChat.content, false).GetComponent<ChatMessage>();
        item.SetChat(chat);
        // Locked entries are listed, but clicking them does nothing.
        item.GetComponent<Button>().onClick.AddListener(() =>
        {
          if (chat.itemPackDefinition.unlocked)
          {
            GameEngineSingleton<GameEngineAudio>.Instance.Click();
            Global.global.game.PerformChatMessage(chat);
            panelChat.gameObject.SetActive(false);
            chat.Save();
          }
        });

        isFirst = false;

      }

      // Disable some condition for scrolling to others elements
      if(scrollRectChat.content.childCount > 0)
      {
        // Stops automatic focus navigation from moving past the top and bottom of the list.
        scrollRectChat.content.GetChild(0).GetComponent<GameEngineFocusable>().upAuto = false;
        scrollRectChat.content.GetChild(scrollRectChat.content.childCount - 1).GetComponent<GameEngineFocusable>().downAuto = false;
      }

      scrollViewChat.Reset();
      scrollViewChat.verticalNormalizedPosition = 1f;
      // Focus starts on the first row, which is a header whenever the list has chats.
      GameEngineSingleton<GameEngineInput>.Instance.selectedGameObject = scrollRectChat.content.GetChild(0).gameObject;

    }

  }

  public void OnRewardItemUnlocked(GameEngineItemDefinition rewardItem)
  {
    // only show reward bubble if the sequence declares to show
    if (rewardItem.rewardShowMessageOnUnlock)
      ShowRewardBubble(rewardItem);
  }

  public void ShowPauseRecordCameraButtons(bool show)
  {
    buttonPause.gameObject.SetActive(show);
    buttonRecord.gameObject.SetActive(show);
    buttonCamera.gameObject.SetActive(show);
  }

  public void Start()
  {
    // Both connection warnings start hidden. ShowOpponentConnectionIssue reveals the opponent's
    // one later.
    GameEngineSingleton<GameEngine>.Initialize();
    playerInfoOpponent.connectIssue.gameObject.SetActive(false);
    playerInfoLocal.connectIssue.gameObject.SetActive(false);
  }

  public void SetOpponentScore(int score)
  {
    if (playerInfoOpponent != null)
      playerInfoOpponent.labelScore.text = score.ToString();
  }

  public void AddOpponentExtraTime()
  {
    if (playerInfoOpponent != null)
    {
      // Reads the opponent time back from the label text in "m:ss" form. For example, "1:30" gives
      // 90 + Defs.kExtraTime seconds. The text is left unchanged if it has no single colon, and
      // the new value is ignored if the label is locked.
      string[] timeParts = playerInfoOpponent.labelTime.text.Split(':');

      if (timeParts.Length == 2)
      {
        int min = int.Parse(timeParts[0]);
        int sec = int.Parse(timeParts[1]);

        //Secondi attuali + extra
        SetOpponentTime(min * 60 + sec + (int)Defs.kExtraTime);
      }
    }
  }

  public void SetOpponentTime(int time)
  {
    if (!opponentTimeLabelLocked && playerInfoOpponent != null)
    {
      // For example, 75 gives min 1 and sec 15, which shows as "1:15".
      int min = time / 60;
      int sec = time % 60;
      playerInfoOpponent.labelTime.text = string.Format("{0}:{1:00}", min, sec);
      opponentTime = time;
    }
  }
  
  public void OnPauseClicked()
  {
    // Prevents a second pause or a second pause menu from being pushed.
    if (global.isPaused || menuPause.IsOpen)
      return;

    // sound
    GameEngineSingleton<GameEngineAudio>.Instance.Click();

    global.Pause();
    global.menuManager.PushMenu(menuPause);
  }

  public void OnRecordClicked()
  {
    // Record is ignored while the pause menu is showing. Otherwise a second press on the open
    // record menu ends playback, unpauses, clears the menu and sets location back to "Game".
    if (global.menuManager.CurrentMenu == menuPause)
      return;

    // sound
    GameEngineSingleton<GameEngineAudio>.Instance.Click();

    // start record
    if (global.menuManager.CurrentMenu == menuRecord)
    {
      menuRecord.OnPlayback(false);
      Game.SetPause(false);
      global.menuManager.ShowMenu(null, false);
      GameEngineSingleton<GameEngine>.Instance.location = "Game";
    }
    else
    {
      ShowRecordMenu();
    }
  }

  public void ShowStartMenu()
  {
    global.menuManager.ShowMenu(menuPrepare,false);
  }

  public void ShowRecordMenu()
  {
    menuRecord.OnPlayback(true);
    global.menuManager.ShowMenu(menuRecord,false);
  }
  
  public void OnRestartClicked()
  {
    global.Restart();
  }

  public bool IsSummaryOpen()
  {
    return menuSummaryMultiplayer != null && menuSummaryMultiplayer.IsOpen;
  }

  public void OnQualityClicked()
  {
    GameEngineSingleton<GameEngineQuality>.Instance.NextQualityLevel();
    Debug.Log("set quality: " + GameEngineSingleton<GameEngineQuality>.Instance.GetQualityLevelName());
  }

  public void ShowSummary()
  {
    if(GameEngineSingleton<PlayerProfile>.Instance.autoPlay)
      Debug.Log("HUD::ShowSummary, IsMultiplayer: " + GameEngineSingleton<NetworkManager>.Instance.IsMultiPlayer());
    
    // In multiplayer the opponent clock is locked before the open check, so repeated calls still
    // lock it. Leaving the game is cancelled before the summary opens.
    if(isMultiplayerGame)
    {
        if(GameEngineSingleton<PlayerProfile>.Instance.autoPlay)
          Debug.Log("HUD::ShowSummary, menuSummaryMultiplayer.IsOpen: " + menuSummaryMultiplayer.IsOpen);
        SetInvalidOpponentTime();
        if (menuSummaryMultiplayer.IsOpen)
          return;
        global.gameSynchronizer.CancelLeaveGame();
        global.menuManager.ShowMenu(menuSummaryMultiplayer);
      }
    else
    {
      if (menuSummary.IsOpen)
        return;
      global.menuManager.ShowMenu(menuSummary);
    }

    // Reached only when a summary menu was opened in this call.
    global.game.StopAllSounds();
    global.game.StopRailCollide();
  }

  public bool IsMultiplayerSummaryOpen()
  {
    return menuSummaryMultiplayer != null && menuSummaryMultiplayer.IsOpen;
  }

  public void OnCameraButtonChanged()
  {
  }

  public void ShowDialogButton()
  {
  }
  private bool dialogActive;

  public void ShowDialog(string title, List<string> texts, bool alreadyShown, string buttonText = "CONTINUE", bool enableBackToMenuButton = false)
  {
    // Creates a new dialog on every call. dialogActive stays true until OnOK or OnBackToMenu runs.
    dialog = Instantiate(prefabDialog.gameObject).GetComponent<DialogTutor>();
    dialog.labelButtonLeft.text = "BACK TO MENU";
    dialog.labelButtonRight.text = buttonText;
    dialog.enableBackToMenuButton = enableBackToMenuButton;
    dialog.alreadyShown = alreadyShown;
    dialog.labelHeader.text = title;
    dialog.labelTitle.text = string.Empty;
    dialog.onRightButton = OnOK;
    dialog.onLeftButton = OnBackToMenu;
    dialog.texts = texts;
    Global.global.menuManager.PushMenu(dialog);
    dialogActive = true;

    // With autoPlay set, one of the two buttons is pressed at random, each with a 50% chance,
    // after a delay of 0.5 to 5 s.
    if(GameEngineSingleton <PlayerProfile>.Instance.autoPlay)
    {
      Debug.Log("DialogTutor::OnMenuOpened");
      float delay = Random.Range(0.5f, 5f);
      if(Random.Range(0, 100) < 50)
        dialog.Invoke("OnLeftButtonClicked", delay);
      else
        dialog.Invoke("OnRightButtonClicked", delay);
    }
  }

  public void OnBackToMenu(Dialog dialog)
  {
    // The time scale is restored so the menu scene does not stay frozen. The reward and game
    // callbacks are removed before the scene changes.
    Time.timeScale = 1;
    Global.global.hud.UnregisterCallbacks();
    Global.global.game.RemoveDelegates();
    dialogActive = false;
    UnityEngine.SceneManagement.SceneManager.LoadScene("Menu");
  }

  public void OnOK(Dialog dialog)
  {
    GameEngineSingleton<GameEngineAudio>.Instance.Click();

    // Clears both stick axes and buttons 1 to 3, so input held while the dialog was open does not
    // carry over into play.
    global.game.joypad.joyL = Vector2.zero;
    global.game.joypad.joyR = Vector2.zero;
    global.game.joypad.ButtonReset(1);
    global.game.joypad.ButtonReset(2);
    global.game.joypad.ButtonReset(3);

    dialogActive = false;
  }
}
