/*
 * Runs the lobby screen of a Unity scene. Begin subscribes this single instance to DevServer and
 * LineManager callbacks and builds a map from lobby popup ids to popup components. It also points
 * each popup's delegates back at its own navigation methods; End undoes the subscriptions.
 * OpenPopup shows one popup at a time and redirects the store popups' close actions to the rank or
 * item view. After the scene fade, FadeComplete queues startup notices that RunEventStep shows one
 * by one. Starting a game waits for both the heart animation and the server START reply before the
 * game scene loads.
 */
using lormevex;
using HutongGames.Utility;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The public references are Unity-serialized fields. Initialize, SetButton and OpenPopup call
/// through every one of them, so any that is left unassigned throws there.
/// </summary>
public class LobbyManager : MonoBehaviour
{
    /// <summary>
    /// Holds the first instance that woke. Awake keeps this value when a later instance wakes.
    /// </summary>
    private static LobbyManager instance = null;

    public MyInfo myInfo;
    public ButtonWall buttonWall;
    public GameObject buttonOption;
    public GameObject buttonInvite;
    public GameObject buttonMail;
    public GameObject buttonGold;
    public GameObject buttonMoney;
    public GameObject buttonGift;
    public GameObject buttonEvent;
    public HeartAnimation heartAnim;
    public GameObject bottomUI;
    public GameObject myinfoUI;

    public RankGrid rankGrid;
    public InviteGrid inviteGrid;
    public MailGrid mailGrid;
    public LastWeekGrid lastweekGrid;
    public GiftGrid giftGrid;

    public RankPopup rankPopup;
    public ItemPopup itemPopup;
    public OptionPopup optionPopup;
    public InvitePopup invitePopup;
    public MailPopup mailPopup;
    public StorePopup goldPopup;
    public StorePopup moneyPopup;
    public StorePopup heartPopup;
    public HeartMsgPopup heartmsgPopup;
    public ResultPopup resultPopup;
    public LevelUpPopup levelupPopup;
    public RankUpPopup rankupPopup;
    public EventPopup eventPopup;
    public EventPopup noticePopup;
    public LastWeekPopup lastweekPopup;
    public ItemDiscountPopup itemDiscountPopup;
    public GiftPopup giftPopup;
    public MessageCount messageCount;

    /// <summary>
    /// The three choice fields hold the store slot picked in BuyGold, BuyMoney or BuyHeart. The
    /// matching OK method reads it after the confirmation prompt is answered.
    /// </summary>
    private StorePopup.BuyItem choiceGold;
    private StorePopup.BuyItem choiceMoney;
    private StorePopup.BuyItem choiceHeart;
    /// <summary>
    /// Static, so the value outlives this component. True while the item popup is reached through
    /// the discount offer. In that mode the start price and item list come from itemDiscountPopup
    /// instead of itemPopup.
    /// </summary>
    private static bool isItemDiscount = false;

    /// <summary>
    /// Both ranks are indexes into GAME_DATA.getFriendRanking(), where 0 is the top and -1 means
    /// the player was not found. oldRank is taken just before the game scene loads. newRank is
    /// taken in CheckRankUp after the result.
    /// </summary>
    private int oldRank;
    private int newRank;
    /// <summary>
    /// Counts the two events a game start waits for: the end of the heart animation and the server
    /// START reply. They may arrive in either order, and the game scene loads when the count
    /// reaches 2.
    /// </summary>
    private int syncStartCount;
    /// <summary>
    /// Set while a guest mapping request is in flight. It blocks repeat requests until
    /// EnableReMappingButton clears it one second later.
    /// </summary>
    private bool tryRemapping;
    /// <summary>
    /// Filled once by Initialize. OpenPopup walks it with integer indexes cast to the enum, so
    /// every index from 0 to Count - 1 must be a key.
    /// </summary>
    private Dictionary<Defines.LOBBY_POPUP, IPopup> popups = new Dictionary<Defines.LOBBY_POPUP, IPopup>();
    /// <summary>
    /// The popup now shown. OpenPopup does nothing when asked for this same id again, so it must be
    /// set to NOT whenever a fresh open is required.
    /// </summary>
    private Defines.LOBBY_POPUP currentPopup = Defines.LOBBY_POPUP.NOT;
    /// <summary>
    /// Remembers which popup EndDelayPopup opens once its Invoke timer fires.
    /// </summary>
    private Defines.LOBBY_POPUP delayPopup = Defines.LOBBY_POPUP.NOT;

    /// <summary>
    /// Used as a first-in, first-out queue: RunEventStep always takes index 0, and the other
    /// methods add steps at the end.
    /// </summary>
    private List<Defines.POPUP_STACK> popupStack = new List<Defines.POPUP_STACK>();
    private Defines.POPUP_STACK popupStep;
    /// <summary>
    /// Makes the full startup sequence of notices run only on the first FadeComplete this component
    /// sees.
    /// </summary>
    private bool firstRun = false;

    public int CountPopupStack()
    {
        return this.popupStack.Count;
    }

    public static LobbyManager Instance
    {
        get { return instance; }
    }

    void Awake()
    {
        // Destroy(this) removes only the duplicate component, not its GameObject.
        if (instance != null)
        {
            Destroy(this);
        }
        else
        {
            instance = this;
        }
    }

    void Update()
    {
        // Escape also receives the Android back button in Unity, so both open the quit prompt.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnQuitPopup();
        }
    }

    void OnQuitPopup()
    {
        // The prompt is skipped during a scene fade, while DevServer is loading, or when the
        // shared message popup is already showing.
        if (DevServer.HaveSceneManager())
        {
            if (SceneManager.Instance.isFadeScene) return;
            if (DevServer.onLoading) return;
            if (!SceneManager.Instance.messagePopup.onActive)
            {
                SceneManager.Instance.messagePopup.OpenPopup(MessagePopup.PopupType.YesOrNo, Defines.SystemMessage(Defines.SystemEnum.QUIT));
                SceneManager.Instance.messagePopup.YesFunction = Quit;
            }
        }
    }

    /// <summary>
    /// Disabling a button's BoxCollider stops it from receiving touches. The lobby buttons are
    /// locked this way while queued steps or a game start are running.
    /// </summary>
    void SetEnableButton(bool b)
    {
        buttonOption.GetComponent<BoxCollider>().enabled = b;
        buttonInvite.GetComponent<BoxCollider>().enabled = b;
        buttonMail.GetComponent<BoxCollider>().enabled = b;
        buttonGold.GetComponent<BoxCollider>().enabled = b;
        buttonMoney.GetComponent<BoxCollider>().enabled = b;
        buttonGift.GetComponent<BoxCollider>().enabled = b;
        buttonEvent.GetComponent<BoxCollider>().enabled = b;
    }

    void Quit()
    {
        OpenLoading(true);
        // Invoke finds the method by its string name, so renaming ApplicationQuit breaks the quit
        // without any compile error. The half-second delay leaves the loading cover on screen
        // first.
        Invoke("ApplicationQuit", 0.5f);
    }

    void ApplicationQuit()
    {
        Application.Quit();
    }

    /// <summary>
    /// Each Begin must be paired with an End. The handlers are added with +=, so a second Begin
    /// without End would run every callback twice.
    /// </summary>
    public void Begin()
    {
        SoundControl.instance.StopAll();

        DevServer.onServerReqComplete += OnServerComplete;
        DevServer.onServerReqError += OnServerError;
        LineManager.instance.onLineReqComplete += onLineComplete;
        LineManager.instance.onLineReqError += onLineError;

        Initialize();
    }

    public void End()
    {
        SoundControl.instance.StopAll();

        DevServer.onServerReqComplete -= OnServerComplete;
        DevServer.onServerReqError -= OnServerError;
        LineManager.instance.onLineReqComplete -= onLineComplete;
        LineManager.instance.onLineReqError -= onLineError;

        // Clears the list rows built by each grid's OnLoad, so the next lobby visit rebuilds them
        // from fresh data.
        rankGrid.RemoveListAll();
        inviteGrid.RemoveListAll();
        mailGrid.RemoveListAll();
        lastweekGrid.RemoveListAll();
        giftGrid.RemoveListAll();

        currentPopup = Defines.LOBBY_POPUP.NOT;

        // Resets the view shown after the queue empties. This undoes a RESULT run that had
        // switched it to ITEM or ITEM_DISCOUNT.
        Defines.LOBBY_START_VIEW = Defines.LOBBY_POPUP.RANK;
    }

    void Initialize()
    {
        // Stored so that a later LOGIN_CHECK can tell whether the logged-in member has changed.
        DevServer.memberNo = LineManager.instance.currentMemberNo().ToString();
        Defines.ChangeLocalization(this.gameObject);
        tryRemapping = false;
        syncStartCount = 0;

        if (DevServer.isDev)
        {
            DevServer.TestServerData();
        }

        myInfo.Initialize();
        SetMyInfo();
        if (DevServer.HaveSceneManager())
        {
            // A player at level 1 with 0 exp is treated as new and put into tutorial mode. The
            // same test drives the FIRST step in RunEventStep.
            if (GAME_DATA.localUser.level == 1 && GAME_DATA.exp == 0) GameManager.Instance.isTutorial = true;
            else GameManager.Instance.isTutorial = false;
        }
        messageCount.SetCount(GAME_DATA.msgCount);
        if (GAME_DATA.eventMsg != string.Empty)
        {
            buttonEvent.SetActiveRecursively(true);
        }
        else
        {
            buttonEvent.SetActiveRecursively(false);
        }

        // Initialize runs on every Begin, and Dictionary.Add throws on a duplicate key, so the map
        // is filled only once.
        if (popups.Count == 0)
        {
            popups.Add(Defines.LOBBY_POPUP.RANK, rankPopup);
            popups.Add(Defines.LOBBY_POPUP.ITEM, itemPopup);
            popups.Add(Defines.LOBBY_POPUP.OPTION, optionPopup);
            popups.Add(Defines.LOBBY_POPUP.INVITE, invitePopup);
            popups.Add(Defines.LOBBY_POPUP.MAIL, mailPopup);
            popups.Add(Defines.LOBBY_POPUP.GOLD, goldPopup);
            popups.Add(Defines.LOBBY_POPUP.MONEY, moneyPopup);
            popups.Add(Defines.LOBBY_POPUP.HEART, heartPopup);
            popups.Add(Defines.LOBBY_POPUP.HEARTMSG, heartmsgPopup);
            popups.Add(Defines.LOBBY_POPUP.RESULT, resultPopup);
            popups.Add(Defines.LOBBY_POPUP.LEVELUP, levelupPopup);
            popups.Add(Defines.LOBBY_POPUP.RANKUP, rankupPopup);
            popups.Add(Defines.LOBBY_POPUP.EVENT, eventPopup);
            popups.Add(Defines.LOBBY_POPUP.LASTWEEK, lastweekPopup);
            popups.Add(Defines.LOBBY_POPUP.GIFT, giftPopup);
            popups.Add(Defines.LOBBY_POPUP.NOTICE, noticePopup);
            popups.Add(Defines.LOBBY_POPUP.ITEM_DISCOUNT, itemDiscountPopup);
        }
        
        // Each popup is initialized, then its delegates are set. This routing forms the lobby's
        // navigation graph: closing most views returns to RANK, and the result popup leads into
        // the level-up and rank-up checks.
        rankPopup.Initialize();
        rankPopup.SubmitFunction = GoItem;
        rankPopup.heartDisplay.HeartFunction = GoHeartStore;

        itemPopup.Initialize();
        // All item buttons start at -1 here. SetLobbyInfo then enables each slot whose level
        // requirement the player meets.
        itemPopup.SetEnableButton(-1);
        itemPopup.StartFunction = ToS_Start;
        itemPopup.CloseFunction = OnItemPopupClose;
        itemPopup.ChangeFunction = ChnageMoneyUI_Item;
        itemPopup.heartDisplay.HeartFunction = GoHeartStore;

        itemDiscountPopup.Initialize();
        itemDiscountPopup.SetEnableButton(-1);
        itemDiscountPopup.StartFunction = OnItemDiscountOk;
        itemDiscountPopup.CloseFunction = OnItemDiscountCancel;
        itemDiscountPopup.ChangeFunction = ChnageMoneyUI_Item;

        optionPopup.Initialize();
        optionPopup.CloseFunction = GoRank;
        optionPopup.ClickFunction = OpenURL;

        invitePopup.Initialize();
        invitePopup.CloseFunction = GoRank;
        invitePopup.heartDisplay.HeartFunction = GoHeartStore;

        mailPopup.Initialize();
        mailPopup.CloseFunction = GoRank;
        mailPopup.heartDisplay.HeartFunction = GoHeartStore;

        heartmsgPopup.Initialize();
        heartmsgPopup.ExitFunction = GoItem;
        heartmsgPopup.HeartFunction = GoHeartStore;

        goldPopup.Initialize();
        goldPopup.CloseFunction = GoRank;
        goldPopup.BuyFunction = BuyGold;
        goldPopup.ClickFunction = ViewGoldProvisition;

        moneyPopup.Initialize();
        moneyPopup.CloseFunction = GoRank;
        moneyPopup.BuyFunction = BuyMoney;

        heartPopup.Initialize();
        heartPopup.CloseFunction = GoRank;
        heartPopup.BuyFunction = BuyHeart;

        resultPopup.Initialize();
        // After a game the chain runs RESULT, then CheckLevelUp, then an optional LEVELUP popup.
        // Next come CheckRankUp and an optional RANKUP popup, and finally Defines.LOBBY_START_VIEW
        // or the queued steps.
        resultPopup.ExitFunction = CheckLevelUp;
        resultPopup.heartDisplay.HeartFunction = GoHeartStore;

        levelupPopup.Initialize();
        levelupPopup.ConfirmFunction = CheckRankUp;

        rankupPopup.Initialize();
        // Confirming the rank-up popup continues the step queue. If the queue is empty, that call
        // opens the start view.
        rankupPopup.ConfirmFunction = RunEventStep;
        rankupPopup.SendHeartFunction = AskRankUpHeart;

        giftPopup.Initialize();
        giftPopup.CloseFunction = GoRank;

        lastweekPopup.Initialize();

        eventPopup.Initialize();

        noticePopup.Initialize();

        rankGrid.Initialize();

        inviteGrid.Initialize();

        lastweekGrid.Initialize();

        giftGrid.Initialize();

        mailGrid.Initialize();
        mailGrid.RemoveFunction = RemoveMail;

        heartAnim.Initialize();

        // Drops the input-blocking wall that ToS_Start or GoTitle may have raised before the scene
        // changed.
        this.buttonWall.Enable(false);

        SetLobbyInfo();
        SetButton();

        // A life tick of zero or less asks the server to recompute lives. The LIFETICK reply
        // clears Defines.ToS_CheckHeart.
        if (GAME_DATA.getLifeTick() <= 0)
        {
            DevServer.checkLifeTick();
        }

        // OpenPopup(NOT) only hides every popup. Setting currentPopup to NOT first makes sure the
        // next real open is not skipped as a repeat.
        currentPopup = Defines.LOBBY_POPUP.NOT;
        OpenPopup(currentPopup);
    }

    /// <summary>
    /// Only the first two store entries have a linked web page; other entries do nothing.
    /// </summary>
    void ViewGoldProvisition(StorePopup.ClickItem item)
    {
        switch (item)
        {
            case StorePopup.ClickItem.ONE:
                OpenURL(Defines.LINE_URL.GOLD1);
                break;
            case StorePopup.ClickItem.TWO:
                OpenURL(Defines.LINE_URL.GOLD2);
                break;
        }
    }

    void OpenURL(Defines.LINE_URL urltype)
    {
        switch (urltype)
        {
            case Defines.LINE_URL.NEWS:
                LineManager.instance.showWebview(Defines.URL_NEWS);
                break;
            case Defines.LINE_URL.HELP:
                LineManager.instance.showWebview(Defines.URL_HELP);
                break;
            case Defines.LINE_URL.GOLD1:
                LineManager.instance.showWebview(Defines.URL_GOLD1);
                break;
            case Defines.LINE_URL.GOLD2:
                LineManager.instance.showWebview(Defines.URL_GOLD2);
                break;
        }
    }

    /// <summary>
    /// Hides the bars by moving them 1000 units off screen, down and up, instead of deactivating
    /// them, so their state is kept.
    /// </summary>
    void SetVisibleUI(bool b)
    {
        if (b)
        {
            bottomUI.transform.y(0f);
            myinfoUI.transform.y(0f);
        }
        else
        {
            bottomUI.transform.y(-1000f);
            myinfoUI.transform.y(1000f);
        }
    }

    /// <summary>
    /// The first fade queues FIRST, NOTICE, EVENT, NEWWEEK and LASTWEEK. Every fade then adds GIFT,
    /// so pending gold gifts are offered each time the lobby appears.
    /// </summary>
    public void FadeComplete()
    {
        SoundControl.instance.PlayBGM("BGM_Lobby");

        if (!firstRun)
        {
            firstRun = true;
            popupStack.Add(Defines.POPUP_STACK.FIRST);
            popupStack.Add(Defines.POPUP_STACK.NOTICE);
            popupStack.Add(Defines.POPUP_STACK.EVENT);
            popupStack.Add(Defines.POPUP_STACK.NEWWEEK);
            popupStack.Add(Defines.POPUP_STACK.LASTWEEK);
        }

        popupStack.Add(Defines.POPUP_STACK.GIFT);

        RunEventStep();
    }

    /// <summary>
    /// Shows the next queued step. Each step either opens a popup whose dismissal calls
    /// RunEventStep again, or calls it at once when there is nothing to show. The chain keeps going
    /// until the queue is empty.
    /// </summary>
    void RunEventStep()
    {
        // With the queue empty the normal view opens, which re-enables the buttons. Pending notify
        // messages are shown over it.
        if (popupStack.Count == 0)
        {
            OpenPopup(Defines.LOBBY_START_VIEW);

            if (GAME_DATA.notifyMsgList.Count > 0)
                SceneManager.Instance.messagePopup.ViewNotifyMsg();

            return;
        }

        // Dequeues before dispatching, so a recursive call from inside the switch sees the rest of
        // the queue.
        popupStep = popupStack[0];
        popupStack.RemoveAt(0);

        SDebug.Log("RunEventStep >> " + popupStep);

        // The lobby buttons stay locked while steps run. They are re-enabled only when OpenPopup
        // reaches RANK or ITEM with an empty queue.
        SetEnableButton(false);

        switch (popupStep)
        {
            case Defines.POPUP_STACK.FIRST:
                {
                    // Only a brand-new player sees the first-time notice; everyone else skips
                    // straight to the next step.
                    if (GAME_DATA.localUser.level == 1 && GAME_DATA.exp == 0)
                    {
                        if (DevServer.HaveSceneManager())
                        {
                            SceneManager.Instance.messagePopup.OpenPopup(MessagePopup.PopupType.Confirm, Defines.SystemMessage(Defines.SystemEnum.FIRSTNOTIFY));
                            SceneManager.Instance.messagePopup.YesFunction = RunEventStep;
                        }
                    }
                    else
                    {
                        RunEventStep();
                    }
                }
                break;
            case Defines.POPUP_STACK.NOTICE:
                {
                    if (!string.IsNullOrEmpty(GAME_DATA.noticeMsg))
                    {
                        if (DevServer.HaveSceneManager())
                        {
                            OpenPopup(Defines.LOBBY_POPUP.NOTICE);
                            noticePopup.SetText(GAME_DATA.noticeMsg);
                            noticePopup.YesFunction = RunEventStep;
                            noticePopup.NoFunction = RunEventStep;
                        }
                    }
                    else
                    {
                        RunEventStep();
                    }
                }
                break;
            case Defines.POPUP_STACK.GIFT:
                {
                    if (GAME_DATA.goldGiftMsgList.Count > 0)
                    {
                        if (DevServer.HaveSceneManager())
                        {
                            // The text may hold a {from} placeholder. When sender data exists, it
                            // is replaced with the shortened nickname; otherwise the text is shown
                            // unchanged.
                            string text = GAME_DATA.goldGiftMsgList[0].textMsg;
                            if (GAME_DATA.goldGiftMsgList[0].userData != null)
                            {
                                text = text.Replace("{from}", Defines.CutNickname(GAME_DATA.goldGiftMsgList[0].userData.nickname));
                            }

                            SceneManager.Instance.messagePopup.OpenPopup(MessagePopup.PopupType.Confirm, text);
                            // Accepting the gift sends it to the server. The SYSTEMGIFT reply
                            // removes it, queues another GIFT step if more remain, and continues
                            // the queue.
                            SceneManager.Instance.messagePopup.YesFunction = ReceiveGiftSystemGold;
                        }
                    }
                    else
                    {
                        RunEventStep();
                    }
                }
                break;
            case Defines.POPUP_STACK.EVENT:
                {
                    if (!string.IsNullOrEmpty(GAME_DATA.eventMsg))
                    {
                        // eventMode 0 never shows the event, 1 shows it at most once per day, and
                        // any other value shows it on every pass.
                        if (GAME_DATA.eventMode == 0)
                        {
                            RunEventStep();
                            return;
                        }

                        if (GAME_DATA.eventMode == 1)
                        {
                            // Compares only the day of the month. For example, a popup shown on
                            // the 14th stores 14, so later passes on the 14th skip it.
                            int day = DateTime.Now.Day;
                            if (day == OptionConfig.GetKey(OptionConfig.EVENT_DATE + GAME_DATA.localUser.userID))
                            {
                                RunEventStep();
                                return;
                            }
                        }

                        // Records today's day before opening, even in modes other than 1, so a
                        // later mode-1 pass on the same day skips the popup.
                        OptionConfig.SetOption(OptionConfig.EVENT_DATE + GAME_DATA.localUser.userID, DateTime.Now.Day);

                        OpenPopup(Defines.LOBBY_POPUP.EVENT);
                        eventPopup.SetText(GAME_DATA.eventMsg);
                        eventPopup.YesFunction = RunEventStep;
                        eventPopup.NoFunction = RunEventStep;
                    }
                    else
                    {
                        RunEventStep();
                    }
                }
                break;
            case Defines.POPUP_STACK.NEWWEEK:
                {
                    // The weekly reset notice is shown only when the server sent a reset message
                    // and the player has some exp. LASTWEEK uses the same test, so the two steps
                    // appear together.
                    if (GAME_DATA.resetRecordMsg != string.Empty && GAME_DATA.exp > 0)
                    {
                        if (DevServer.HaveSceneManager())
                        {
                            SceneManager.Instance.messagePopup.OpenPopup(MessagePopup.PopupType.Confirm, GAME_DATA.resetRecordMsg);
                            SceneManager.Instance.messagePopup.YesFunction = RunEventStep;
                        }
                    }                    
                    else
                    {
                        RunEventStep();
                    }
                }
                break;
            case Defines.POPUP_STACK.LASTWEEK:
                {
                    if (GAME_DATA.resetRecordMsg != string.Empty && GAME_DATA.exp > 0)
                    {
                        OpenPopup(Defines.LOBBY_POPUP.LASTWEEK);
                        // The last-week popup has no fixed close action; here it is aimed at the
                        // queue.
                        lastweekPopup.CloseFunction = RunEventStep;
                    }
                    else
                    {
                        RunEventStep();
                    }
                }
                break;
            case Defines.POPUP_STACK.NOTIFY:
                {
                    if (GAME_DATA.notifyMsgList.Count > 0)
                    {
                        // Reuses the event popup for one notify message per step, removing it from
                        // the list as it is shown.
                        OpenPopup(Defines.LOBBY_POPUP.EVENT);
                        eventPopup.SetText(GAME_DATA.notifyMsgList[0]);
                        GAME_DATA.notifyMsgList.RemoveAt(0);
                        eventPopup.YesFunction = RunEventStep;
                        eventPopup.NoFunction = RunEventStep;
                    }
                    else
                    {
                        RunEventStep();
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Leaving the item view also ends discount mode.
    /// </summary>
    void OnItemPopupClose()
    {
        isItemDiscount = false;
        GoRank();
    }

    /// <summary>
    /// Checks the discounted total against both balances before accepting the offer. Money is
    /// checked first: with money 30 and a price of 50, 30 - 50 = -20, so the NOMONEY prompt appears
    /// even if gold is also short.
    /// </summary>
    void OnItemDiscountOk()
    {
        int money = itemDiscountPopup.GetEquipPriceMoney();
        int gold = itemDiscountPopup.GetEquipPriceGold();
        if (GAME_DATA.money - money < 0)
        {
            if (DevServer.HaveSceneManager())
            {
                SceneManager.Instance.messagePopup.OpenPopup(MessagePopup.PopupType.Confirm, Defines.SystemMessage(Defines.SystemEnum.NOMONEY));
                SceneManager.Instance.messagePopup.YesFunction = GoMoneyStore;
                return;
            }
        }
        else if (GAME_DATA.gold - gold < 0 && DevServer.HaveSceneManager())
        {
            SceneManager.Instance.messagePopup.OpenPopup(MessagePopup.PopupType.Confirm, Defines.SystemMessage(Defines.SystemEnum.NOGOLD));
            SceneManager.Instance.messagePopup.YesFunction = GoGoldStore;
            return;
        }

        // Opens the regular item view in discount mode. OpenPopup then locks item changes there
        // and previews balances at the discounted prices.
        isItemDiscount = true;
        OpenPopup(Defines.LOBBY_POPUP.ITEM);
    }

    void OnItemDiscountCancel()
    {
        isItemDiscount = false;
        GoItem();
    }

    /// <summary>
    /// Always claims the first gift in the list; the server reply handling removes that same entry.
    /// </summary>
    void ReceiveGiftSystemGold()
    {
        OpenLoading(false);
        DevServer.acceptSystemGift(GAME_DATA.goldGiftMsgList[0].orgMsg);
    }

    void ChangeMoneyUI()
    {
        myInfo.SetMoneyAnimation(GAME_DATA.money);
        myInfo.SetGoldAnimation(GAME_DATA.gold);
    }

    void ChnageMoneyUI_Item()
    {
        // Previews the balance left after paying for the equipped items, at the sale prices in the
        // discount offer. For example, gold 500 with items costing 120 shows 380.
        bool sale = currentPopup == Defines.LOBBY_POPUP.ITEM_DISCOUNT;
        // The choice between sale and normal prices follows which popup is showing, while
        // ToS_Start follows isItemDiscount.
        myInfo.SetMoneyAnimation(GAME_DATA.money - (sale ? itemDiscountPopup.GetEquipPriceMoney() : itemPopup.GetEquipPriceMoney()));
        myInfo.SetGoldAnimation(GAME_DATA.gold - (sale ? itemDiscountPopup.GetEquipPriceGold() : itemPopup.GetEquipPriceGold()));
    }

    void SetMyInfo()
    {
        // Progress within the current level, from 0 to 1. For example, startExp 100, endExp 300
        // and exp 160 give (160 - 100) / (300 - 100) = 0.3. Equal bounds give NaN or infinity,
        // since this is float division.
        float exp = (float)(GAME_DATA.exp - GAME_DATA.startExp) / (float)(GAME_DATA.endExp - GAME_DATA.startExp);

        myInfo.SetInfo(GAME_DATA.localUser.level, exp, GAME_DATA.gold, GAME_DATA.money);
    }

    void SetLobbyInfo()
    {
        // Fills five store slots per store. Each price list must have at least five entries once
        // lifePriceList is non-empty.
        for (int i = 0; i < 5; i++)
        {
            if (Shop.lifePriceList.Count > 0)
            {
                goldPopup.SetCash(i, Shop.goldPriceList[i].cash);
                goldPopup.SetBags(i, Shop.goldPriceList[i].gold);
                goldPopup.SetBonus(i, Shop.goldPriceList[i].dc);
                goldPopup.SetSale(i, Shop.goldPriceList[i].icon == "SALE");
                goldPopup.SetHot(i, Shop.goldPriceList[i].icon == "HOT");

                heartPopup.SetPrice(i, Shop.lifePriceList[i].gold);
                heartPopup.SetBags(i, Shop.lifePriceList[i].amount);
                heartPopup.SetBonus(i, Shop.lifePriceList[i].dc);
                heartPopup.SetSale(i, Shop.lifePriceList[i].icon == "SALE");
                heartPopup.SetHot(i, Shop.lifePriceList[i].icon == "HOT");

                moneyPopup.SetPrice(i, Shop.moneyPriceList[i].gold);
                moneyPopup.SetBags(i, Shop.moneyPriceList[i].amount);
                moneyPopup.SetBonus(i, Shop.moneyPriceList[i].dc);
                moneyPopup.SetSale(i, Shop.moneyPriceList[i].icon == "SALE");
                moneyPopup.SetHot(i, Shop.moneyPriceList[i].icon == "HOT");
            }
        }

        // The option is a comma-separated list of colon pairs, and the part after the first colon
        // is the unlock level. For example, "a:1,b:5" enables slot 0 from level 1 and slot 1 from
        // level 5. A pair without a colon, or with a non-numeric level, throws.
        if (GAME_DATA.gameOptions.ContainsKey("ITEMLV"))
        {
            string str = GAME_DATA.gameOptions["ITEMLV"];
            string[] strs = str.Split(',');
            for (int i = 0; i < strs.Length; i++)
            {
                string level = strs[i].Split(':')[1];
                if (GAME_DATA.localUser.level >= int.Parse(level))
                {
                    itemPopup.SetEnableButton(i);
                    itemDiscountPopup.SetEnableButton(i);
                }
                itemPopup.SetLevel(i, level);
                // Discounted prices sit seven entries after the normal ones, so slot 2's sale
                // price is itemPriceList[9].
                int saleItemListStartIndex = 7;
                // An item counts as gold-priced only when its money price is 0 and its gold price
                // is not. Every other case, including both being 0, is shown as a money price.
                if (Shop.itemPriceList[i].money == 0 && Shop.itemPriceList[i].gold != 0)
                {
                    itemPopup.SetPrice(i, Shop.itemPriceList[i].gold, false);
                    itemDiscountPopup.SetPrice(i, Shop.itemPriceList[i + saleItemListStartIndex].gold, false);
                }
                else
                {
                    itemPopup.SetPrice(i, Shop.itemPriceList[i].money, true);
                    itemDiscountPopup.SetPrice(i, Shop.itemPriceList[i + saleItemListStartIndex].money, true);
                }
            }
        }

        // Re-equips the items from the last start. Sale types are mapped back to their normal type
        // for the regular popup, and index 3 is the special-item slot rather than a normal one.
        if (Defines.itemList.Count > 0)
        {
            for (int j = 0; j < Defines.itemList.Count; j++)
            {
                ItemPopup.ItemType item = Defines.itemList[j];
                if (ItemPopup.IsSaleItemType(item))
                {
                    item = ItemPopup.GetSaleItemType_To_ItemType(item);
                }

                if (j == 3)
                {
                    itemPopup.AddSpecialItem(item);
                }
                else
                {
                    itemPopup.AddItem(j, item);
                }
            }
        }

        // The discount popup converts every item through GetSaleItemType_To_ItemType and then
        // recalculates its price totals.
        if (Defines.itemList.Count > 0)
        {
            for (int j = 0; j < Defines.itemList.Count; j++)
            {
                ItemPopup.ItemType item = Defines.itemList[j];
                item = ItemPopup.GetSaleItemType_To_ItemType(item);

                if (j == 3)
                {
                    itemDiscountPopup.AddSpecialItem(item);
                }
                else
                {
                    itemDiscountPopup.AddItem(j, item);
                }
            }

            itemDiscountPopup.UpdatePriceInfo();
        }
    }

    void SetButton()
    {
        // UIEventListener.Get adds the component when it is missing. Its presence on buttonOption
        // therefore marks that the handlers are already attached, so a later Begin does not add
        // them twice.
        if (buttonOption.GetComponent<UIEventListener>() == null)
        {
            UIEventListener uil = UIEventListener.Get(buttonOption);
            uil.onClick += this.ClickButton;

            uil = UIEventListener.Get(buttonInvite);
            uil.onClick += this.ClickButton;

            uil = UIEventListener.Get(buttonMail);
            uil.onClick += this.ClickButton;

            uil = UIEventListener.Get(buttonGold);
            uil.onClick += this.ClickButton;

            uil = UIEventListener.Get(buttonMoney);
            uil.onClick += this.ClickButton;

            uil = UIEventListener.Get(buttonGift);
            uil.onClick += this.ClickButton;

            uil = UIEventListener.Get(buttonEvent);
            uil.onClick += this.ClickButton;
        }
    }

    void ClickButton(GameObject go)
    {
        // The option popup is not opened here. It opens when the server answers this request with
        // the "details" command.
        if (go == this.buttonOption)
        {
            LormevexServer.instance.reqDetails();
        }
        else if (go == this.buttonInvite)
        {
            GoInvite();
        }
        else if (go == this.buttonMail)
        {
            // Fetches mail unless the mail view is already open; the LIFEMSGLIST reply decides
            // whether to open it.
            if (currentPopup != Defines.LOBBY_POPUP.MAIL)
            {
                OpenLoading(false);
                DevServer.getMessages();
            }
        }
        else if (go == this.buttonGold)
        {
            OpenPopup(Defines.LOBBY_POPUP.GOLD);
        }
        else if (go == this.buttonMoney)
        {
            OpenPopup(Defines.LOBBY_POPUP.MONEY);
        }
        else if (go == this.buttonEvent)
        {
            OpenPopup(Defines.LOBBY_POPUP.EVENT);
            eventPopup.SetText(GAME_DATA.eventMsg);
            eventPopup.YesFunction = GoRank;
            eventPopup.NoFunction = GoRank;
        }
        else if (go == this.buttonGift)
        {
            OpenPopup(Defines.LOBBY_POPUP.GIFT);
        }
    }

    public void GoInvite()
    {
        // Guests cannot invite, so they are sent to account mapping instead. A request is sent at
        // most once per second, and the REMAPPING result returns the player to the title scene.
        if (LineManager.instance.isGuest())
        {
            if (!tryRemapping)
            {
                tryRemapping = true;
                Invoke("EnableReMappingButton", 1f);
                LineManager.instance.requestMapping();
            }
            return;
        }

        // The INVITEDLIST reply opens the invite popup, which closes the loading cover half a
        // second later.
        OpenLoading(false);
        DevServer.getInvitedList();
    }

    void EnableReMappingButton()
    {
        tryRemapping = false;
    }

    void GoItem()
    {
        OpenPopup(Defines.LOBBY_POPUP.ITEM);
    }

    void GoItemDiscount()
    {
        OpenPopup(Defines.LOBBY_POPUP.ITEM_DISCOUNT);
    }

    void GoRank()
    {
        OpenPopup(Defines.LOBBY_POPUP.RANK);
    }

    void GoGoldStore()
    {
        OpenPopup(Defines.LOBBY_POPUP.GOLD);
    }

    void GoMoneyStore()
    {
        OpenPopup(Defines.LOBBY_POPUP.MONEY);
    }

    void GoHeartStore()
    {
        OpenPopup(Defines.LOBBY_POPUP.HEART);
    }

    /// <summary>
    /// Raises the input wall and locks the buttons so nothing can be pressed during the scene
    /// change.
    /// </summary>
    void GoTitle()
    {
        CloseLoading();
        this.buttonWall.Enable(true);
        SetEnableButton(false);
        if (DevServer.HaveSceneManager())
        {
            SceneManager.Instance.Go(Defines.Scenes.SceneTitle);
        }
    }

    void GoMarket()
    {
        // Runs after a level-3 server error; the step queue then carries on.
        DevServer.goMarket();
        RunEventStep();
    }

    /// <summary>
    /// Covers the screen with the loading view for the given seconds, then opens the remembered
    /// popup.
    /// </summary>
    void StartDelayPopup(Defines.LOBBY_POPUP popupname, float sec)
    {
        OpenLoading(false);
        delayPopup = popupname;
        Invoke("EndDelayPopup", sec);
    }

    void EndDelayPopup()
    {
        CloseLoading();
        OpenPopup(delayPopup);
    }

    public void OpenPopup(Defines.LOBBY_POPUP popupname)
    {
        // NOT hides every popup but leaves currentPopup unchanged. This casts every index from 0
        // to Count - 1 to the enum, so those values must be the keys that Initialize added.
        if (popupname == Defines.LOBBY_POPUP.NOT)
        {
            for (int i = 0; i < popups.Count; i++)
            {
                popups[(Defines.LOBBY_POPUP)i].SetVisible(false);
            }
            return;
        }

        // Repeating the open is a no-op: no sound, no grid reload, and no change of close targets.
        if (currentPopup == popupname)
            return;

        currentPopup = popupname;

        // In the item view the balance bar previews what is left after paying for the equipped
        // items; every other view shows the plain balances.
        if (popupname == Defines.LOBBY_POPUP.ITEM)
        {
            if (isItemDiscount)
            {
                // In discount mode, item changes are locked so the player keeps the discounted
                // set.
                itemPopup.EnableChangeItem(false);
                myInfo.SetMoneyAnimation(GAME_DATA.money - itemDiscountPopup.GetEquipPriceMoney());
                myInfo.SetGoldAnimation(GAME_DATA.gold - itemDiscountPopup.GetEquipPriceGold());
            }
            else
            {
                itemPopup.EnableChangeItem(true);
                myInfo.SetMoneyAnimation(GAME_DATA.money - itemPopup.GetEquipPriceMoney());
                myInfo.SetGoldAnimation(GAME_DATA.gold - itemPopup.GetEquipPriceGold());
            }
        }
        else
        {
            myInfo.SetMoneyAnimation(GAME_DATA.money);
            myInfo.SetGoldAnimation(GAME_DATA.gold);
        }
        // Shows only the popup whose enum value matches the index, which depends on the same key
        // layout as the NOT branch.
        for (int i = 0; i < popups.Count; i++)
        {
            if (i == (int)popupname)
            {
                popups[(Defines.LOBBY_POPUP)i].SetVisible(true);
            }
            else
            {
                popups[(Defines.LOBBY_POPUP)i].SetVisible(false);
            }
        }

        SoundControl.instance.Play("Window");

        switch (popupname)
        {
            // From RANK, the store and other side popups are set to return to RANK when closed.
            // Pending queue steps take priority over unlocking the buttons and loading the ranking
            // list.
            case Defines.LOBBY_POPUP.RANK:
                {
                    goldPopup.CloseFunction = GoRank;
                    moneyPopup.CloseFunction = GoRank;
                    heartPopup.CloseFunction = GoRank;
                    optionPopup.CloseFunction = GoRank;
                    invitePopup.CloseFunction = GoRank;
                    mailPopup.CloseFunction = GoRank;
                    if (popupStack.Count > 0)
                    {
                        RunEventStep();
                    }
                    else
                    {
                        SetEnableButton(true);
                        FaceDownLoadTexture.init();
                        rankGrid.OnLoad();
                        rankGrid.panel.ResetPosition();
                    }
                }
                break;
            case Defines.LOBBY_POPUP.ITEM:
                {
                    // From ITEM, the same side popups return to ITEM, so a trip to the store keeps
                    // the player on the item screen.
                    goldPopup.CloseFunction = GoItem;
                    moneyPopup.CloseFunction = GoItem;
                    heartPopup.CloseFunction = GoItem;
                    optionPopup.CloseFunction = GoItem;
                    invitePopup.CloseFunction = GoItem;
                    mailPopup.CloseFunction = GoItem;
                    if (popupStack.Count > 0)
                    {
                        RunEventStep();
                    }
                    else
                    {
                        SetEnableButton(true);
                    }
                }
                break;
            // Only the gold and money stores return to the discount offer. The lobby buttons stay
            // locked in this view.
            case Defines.LOBBY_POPUP.ITEM_DISCOUNT:
                {
                    goldPopup.CloseFunction = GoItemDiscount;
                    moneyPopup.CloseFunction = GoItemDiscount;
                    if (popupStack.Count > 0)
                    {
                        RunEventStep();
                    }
                    else
                    {
                        SetEnableButton(false);
                    }
                }
                break;
            case Defines.LOBBY_POPUP.MAIL:
                {
                    FaceDownLoadTexture.init();
                    mailGrid.OnLoad();
                }
                break;
            case Defines.LOBBY_POPUP.INVITE:
                {
                    FaceDownLoadTexture.init();
                    inviteGrid.OnLoad();
                    inviteGrid.panel.ResetPosition();
                    Invoke("CloseLoading", 0.5f);
                }
                break;
            // Decides where the lobby goes once the result chain ends. The discount offer is
            // chosen only when the game ended by running out of life, no rebirth item was used, at
            // least one item was bought, and none of them was a sale item. For example, two normal
            // items with no rebirth gives ITEM_DISCOUNT, but any sale item gives ITEM.
            case Defines.LOBBY_POPUP.RESULT:
                {
                    SetEnableButton(false);
                    if (DevServer.isDev)
                    {
                        // In dev mode the final score is read from the game manager instead of the
                        // stored result.
                        PlayResult.FINALSCORE = (int)GameManager.Instance.score.value;
                    }
                    if (PlayResult.NEWRECENTSCORE != 0)
                    {
                        SoundControl.instance.PlayVoice("VoiceGood1");
                    }
                    bool isSaleItem = false;
                    int buyItemCount = 0;
                    for(int i=0; i<Defines.itemList.Count; i++)
                    {
                        if(Defines.itemList[i] != ItemPopup.ItemType.NOT)
                        {
                            buyItemCount++;
                        }
                        if(ItemPopup.IsSaleItemType(Defines.itemList[i]))
                        {
                            isSaleItem = true;
                        }
                    }
                    if (GameManager.Instance.isEndGameByLife && !(GameManager.Instance.isRebirthItemUsed) && (buyItemCount > 0) && !isSaleItem)
                    {
                        Defines.LOBBY_START_VIEW = Defines.LOBBY_POPUP.ITEM_DISCOUNT;
                    }
                    else
                    {
                        isItemDiscount = false;
                        Defines.LOBBY_START_VIEW = Defines.LOBBY_POPUP.ITEM;
                    }
                    resultPopup.OnResult(PlayResult.FINALSCORE, PlayResult.BONUSSCORE,
                        PlayResult.COMBOBONUS, PlayResult.ADDEXP, GameManager.Instance.sugarUI.GetSugar(),
                        PlayResult.NEWRECENTSCORE != 0);
                }
                break;
            case Defines.LOBBY_POPUP.LEVELUP:
                {
                    SoundControl.instance.PlayVoice("Voice_LevelUP");
                    levelupPopup.Play(GAME_DATA.localUser.level, PlayResult.NEXTLVBONUS, PlayResult.LVUPGOLD);
                }
                break;
            case Defines.LOBBY_POPUP.RANKUP:
                {
                    SoundControl.instance.PlayVoice("VoiceGood2");
                    OnRankUp();
                }
                break;
            case Defines.LOBBY_POPUP.LASTWEEK:
                {
                    FaceDownLoadTexture.init();
                    lastweekGrid.OnLoad();
                    lastweekGrid.panel.ResetPosition();
                }
                break;
            case Defines.LOBBY_POPUP.GIFT:
                {
                    FaceDownLoadTexture.init();
                    giftGrid.OnLoad();
                    giftGrid.panel.ResetPosition();
                }
                break;
        }
    }

    void CheckLevelUp()
    {
        // Queues the weekly reset steps first, so they run when the chain finally reaches RANK or
        // ITEM.
        CheckNewWeek();

        if (PlayResult.LEVELUP)
        {
            OpenPopup(Defines.LOBBY_POPUP.LEVELUP);
        }
        else
        {
            CheckRankUp();
        }
    }

    void CheckRankUp()
    {
        // A lower index means a better place, so newRank < oldRank means the player moved up. The
        // player just passed now sits at newRank + 1. For example, moving from index 4 to 2 puts
        // that friend at index 3.
        newRank = GetUserToRank(GAME_DATA.localUser.userID);

        // The rank-up popup needs all three conditions: the player moved up, the passed friend has
        // a non-zero recent score, and this game set a new score.
        if (newRank < oldRank && GetRankToUser(newRank + 1).recentScore != 0 && PlayResult.NEWRECENTSCORE != 0)
        {
            OpenPopup(Defines.LOBBY_POPUP.RANKUP);
        }
        else
        {
            OpenPopup(Defines.LOBBY_START_VIEW);
        }
    }

    void OnRankUp()
    {
        // Passes the friend who was passed, the player's own entry, and the player's 1-based
        // place.
        rankupPopup.Play(GetRankToUser(newRank + 1), GetRankToUser(newRank), newRank + 1);
    }

    void CheckNewWeek()
    {
        if (GAME_DATA.resetRecordMsg != string.Empty)
        {
            popupStack.Add(Defines.POPUP_STACK.NEWWEEK);
            popupStack.Add(Defines.POPUP_STACK.LASTWEEK);
        }
    }

    void AskRankUpHeart()
    {
        if (DevServer.HaveSceneManager())
        {
            SceneManager.Instance.messagePopup.OpenPopup(MessagePopup.PopupType.YesOrNo, string.Format(Defines.SystemMessage(Defines.SystemEnum.SENDHEART), Defines.CutNickname(GetRankToUser(newRank + 1).nickname)));
            SceneManager.Instance.messagePopup.YesFunction = SendRankUpHeart;
        }
    }

    void SendRankUpHeart()
    {
        OpenLoading(false);
        DevServer.winSendLife(GetRankToUser(newRank + 1).userID);
    }

    /// <summary>
    /// A linear search of the friend ranking; returns -1 when the user is not in it.
    /// </summary>
    int GetUserToRank(string userID)
    {
        List<GameUser> list = GAME_DATA.getFriendRanking();
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].userID == userID)
            {
                return i;
            }
        }

        return -1;
    }

    GameUser GetRankToUser(int rank)
    {
        List<GameUser> list = GAME_DATA.getFriendRanking();
        return list[rank];
    }

    void RemoveMail(string msg)
    {
        // The value "ALL" clears the whole list; any other value removes every message whose
        // orgMsg matches it.
        if (msg == "ALL")
        {
            GAME_DATA.messageList.Clear();
            GAME_DATA.msgCount = 0;
        }
        else
        {
            for (int i = 0; i < GAME_DATA.messageList.Count; i++)
            {
                if (GAME_DATA.messageList[i].orgMsg == msg)
                {
                    GAME_DATA.messageList.Remove(GAME_DATA.messageList[i]);
                    // Steps back after a removal because the following items shift down one place,
                    // so two matches in a row are both removed.
                    i--;
                }
            }
        }

        // The count is always rebuilt from the list, so the badge matches what is left.
        GAME_DATA.msgCount = GAME_DATA.messageList.Count;
        messageCount.SetCount(GAME_DATA.msgCount);
    }

    void OpenLoading(bool black)
    {
        if (DevServer.HaveSceneManager())
        {
            SceneManager.Instance.loadingUI.Open(black);
        }
    }

    void CloseLoading()
    {
        if (DevServer.HaveSceneManager())
        {
            SceneManager.Instance.loadingUI.Close();
        }
    }

    /// <summary>
    /// Starts a game. It checks money, then gold, then lives, and only the first failing check is
    /// reported. When all checks pass, it plays the heart animation and sends the equipped items'
    /// price-list names to the server. ToC_Start then waits for both the animation end and the
    /// server reply.
    /// </summary>
    void ToS_Start()
    {
        int money = isItemDiscount ? itemDiscountPopup.GetEquipPriceMoney() : itemPopup.GetEquipPriceMoney();
        int gold = isItemDiscount ? itemDiscountPopup.GetEquipPriceGold() : itemPopup.GetEquipPriceGold();
        if (GAME_DATA.money - money < 0)
        {
            if (DevServer.HaveSceneManager())
            {
                SceneManager.Instance.messagePopup.OpenPopup(MessagePopup.PopupType.Confirm, Defines.SystemMessage(Defines.SystemEnum.NOMONEY));
                SceneManager.Instance.messagePopup.YesFunction = GoMoneyStore;
            }
        }
        else if (GAME_DATA.gold - gold < 0)
        {
            if (DevServer.HaveSceneManager())
            {
                SceneManager.Instance.messagePopup.OpenPopup(MessagePopup.PopupType.Confirm, Defines.SystemMessage(Defines.SystemEnum.NOGOLD));
                SceneManager.Instance.messagePopup.YesFunction = GoGoldStore;
            }
        }
        else if (GAME_DATA.life > 0)
        {
            // The wall blocks all input until the scene changes or an error lowers it.
            this.buttonWall.Enable(true);
            UseHeartAnimation();
            // Replaces the remembered item list with the current loadout, which SetLobbyInfo uses
            // to re-equip the same items next visit.
            Defines.itemList.Clear();
            if (isItemDiscount)
            {
                Defines.itemList.AddRange(itemDiscountPopup.GetEquipItem());
            }
            else
            {
                Defines.itemList.AddRange(itemPopup.GetEquipItem());
            }
            string[] items = new string[0];
            int idx = 0;
            for (int i = 0; i < Defines.itemList.Count; i++)
            {
                if (Defines.itemList[i] != ItemPopup.ItemType.NOT)
                {
                    // An item's price-list index is its enum value minus 1, so type 1 maps to
                    // itemPriceList[0]. NOT entries are skipped.
                    idx = (int)Defines.itemList[i] - 1;
                    items = ArrayTools.Push(items, Shop.itemPriceList[idx].name);
                }
            }
            if (items.Length > 0)
            {
                DevServer.sendStart(items);
            }
            else
            {
                DevServer.sendStart();
            }
        }
        else
        {
            OpenPopup(Defines.LOBBY_POPUP.HEARTMSG);
        }
    }

    void CloseMessagePopup()
    {
        this.buttonWall.Enable(false);
        GoHeartStore();
    }

    /// <summary>
    /// Flies a heart from the matching slot of the heart bar: 1 to 5 lives each have their own x
    /// position, and any count above 5 shares one position. The life is taken locally before the
    /// server confirms, and OnServerError gives it back if the animation is still playing.
    /// </summary>
    void UseHeartAnimation()
    {
        heartAnim.EndFunction = EndHeartAnimation;

        int life = GAME_DATA.life;

        if (life > 5)
        {
            heartAnim.Play(110f, 334f);
        }
        else if (life == 5)
        {
            heartAnim.Play(15f, 334f);
        }
        else if (life == 4)
        {
            heartAnim.Play(-47f, 334f);
        }
        else if (life == 3)
        {
            heartAnim.Play(-109f, 334f);
        }
        else if (life == 2)
        {
            heartAnim.Play(-171f, 334f);
        }
        else if (life == 1)
        {
            heartAnim.Play(-233f, 334f);
        }

        GAME_DATA.life--;
    }

    void EndHeartAnimation()
    {
        // If the server has not answered yet, the loading cover stays up while the rest of the
        // start is waited for.
        if (syncStartCount == 0)
        {
            OpenLoading(false);
        }
        ToC_Start();
    }

    /// <summary>
    /// Called once by the animation end and once by the START reply. The second call loads the game
    /// scene after storing the player's rank, so CheckRankUp can compare it after the game.
    /// </summary>
    void ToC_Start()
    {
        this.syncStartCount++;

        if (this.syncStartCount >= 2)
        {
            CloseLoading();
            oldRank = GetUserToRank(GAME_DATA.localUser.userID);
            if (DevServer.HaveSceneManager())
            {
                SceneManager.Instance.Go(Defines.Scenes.SceneGame);
            }
        }
        // Discount mode is cleared on each call, not just when the scene loads.
        isItemDiscount = false;
    }

    void QuestionLogOut()
    {
        if (DevServer.HaveSceneManager())
        {
            SceneManager.Instance.messagePopup.OpenPopup(MessagePopup.PopupType.YesOrNo, Defines.SystemMessage(Defines.SystemEnum.LOGOUT));
            SceneManager.Instance.messagePopup.YesFunction = LogOut;
        }
    }

    void LogOut()
    {
        OpenLoading(false);
        DevServer.isAutoLogin = false;
    }

    void QuestionSignOut()
    {
        if (DevServer.HaveSceneManager())
        {
            SceneManager.Instance.messagePopup.OpenPopup(MessagePopup.PopupType.YesOrNo, Defines.SystemMessage(Defines.SystemEnum.SIGNOUT));
            SceneManager.Instance.messagePopup.YesFunction = QuestionSignOutReal;
        }
    }

    void QuestionSignOutReal()
    {
        if (DevServer.HaveSceneManager())
        {
            SceneManager.Instance.messagePopup.OpenPopup(MessagePopup.PopupType.YesOrNo, Defines.SystemMessage(Defines.SystemEnum.SIGNOUT_REAL));
            SceneManager.Instance.messagePopup.YesFunction = SignOut;
        }
    }

    void SignOut()
    {
        OpenLoading(false);
        DevServer.isAutoLogin = false;
        DevServer.unregister();
    }

    /// <summary>
    /// Handles every successful server command. The loading cover is closed and the balances
    /// refreshed first, then the command string selects any extra work.
    /// </summary>
    void OnServerComplete(string cmd)
    {
        CloseLoading();
        ChangeMoneyUI();

        switch (cmd)
        {
            case "LIFETICK":
                {
                    Defines.ToS_CheckHeart = false;
                }
                break;
            case "SENDLIFE":
                {
                    // The thank-you confirmation for a sent heart is shown only while the rank-up
                    // popup is open, and it returns to RANK.
                    if (DevServer.HaveSceneManager() && currentPopup == Defines.LOBBY_POPUP.RANKUP)
                    {
                        string text;
                        text = string.Format(Defines.SystemMessage(Defines.SystemEnum.RANKUP_SENDHEART), Defines.CutNickname(GetRankToUser(newRank + 1).nickname));
                        SceneManager.Instance.messagePopup.OpenPopup(MessagePopup.PopupType.Confirm, text);
                        SceneManager.Instance.messagePopup.YesFunction = GoRank;
                    }
                }
                break;
            case "START":
                {
                    ToC_Start();
                }
                break;
            case "LIFEMSGLIST":
                {
                    messageCount.SetCount(GAME_DATA.msgCount);

                    if (DevServer.HaveSceneManager())
                    {
                        if (GAME_DATA.messageList.Count == 0)
                        {
                            SceneManager.Instance.messagePopup.OpenPopup(MessagePopup.PopupType.Confirm, Defines.SystemMessage(Defines.SystemEnum.NOMESSAGE));
                        }
                        else
                        {
                            OpenPopup(Defines.LOBBY_POPUP.MAIL);
                        }
                    }
                }
                break;
            case "INVITEDLIST":
                {
                    OpenPopup(Defines.LOBBY_POPUP.INVITE);
                }
                break;
            case "INVITEFRIEND":
                {
                }
                break;
            case "SYSTEMGIFT":
                {
                    // Removes the gift that ReceiveGiftSystemGold claimed, queues another GIFT
                    // step while more remain, and continues the queue.
                    GAME_DATA.goldGiftMsgList.RemoveAt(0);
                    SetMyInfo();
                    if (GAME_DATA.goldGiftMsgList.Count > 0)
                    {
                        popupStack.Add(Defines.POPUP_STACK.GIFT);
                    }

                    RunEventStep();
                }
                break;
            case "GIFTGOLDTO":
                {
                    if (DevServer.HaveSceneManager())
                    {
                        // The friend's name comes from appFriendDic using DevServer.giftUserID; a
                        // missing key throws KeyNotFoundException.
                        string text = string.Format(Defines.SystemMessage(Defines.SystemEnum.GIFT_COMPLETE), Defines.CutNickname(GAME_DATA.appFriendDic[DevServer.giftUserID].nickname));
                        SceneManager.Instance.messagePopup.OpenPopup(MessagePopup.PopupType.Confirm, text);
                        SceneManager.Instance.messagePopup.YesFunction = SetMyInfo;
                    }
                }
                break;
            case "kakao_logout":
                {
                    DevServer.isAutoLogin = false;
                    GoTitle();
                }
                break;
            case "BUYLIFE":
                {
                    if (DevServer.HaveSceneManager())
                    {
                        SceneManager.Instance.messagePopup.OpenPopup(MessagePopup.PopupType.Confirm, Defines.SystemMessage(Defines.SystemEnum.BUYHEART_COMPLETE));
                        SceneManager.Instance.messagePopup.YesFunction = SetMyInfo;
                    }
                }
                break;
            case "BUYCOIN":
                {
                    if (DevServer.HaveSceneManager())
                    {
                        SceneManager.Instance.messagePopup.OpenPopup(MessagePopup.PopupType.Confirm, Defines.SystemMessage(Defines.SystemEnum.BUYMONEY_COMPLETE));
                        SceneManager.Instance.messagePopup.YesFunction = SetMyInfo;
                    }
                }
                break;
            case "PAYMENT":
                {
                    SetMyInfo();
                }
                break;
            case "REMOVEDATA":
                {
                    DevServer.isAutoLogin = false;
                    GoTitle();
                }
                break;
            case "details":
                {
                    OpenPopup(Defines.LOBBY_POPUP.OPTION);
                }
                break;
        }

        // After any command, queued notify messages are shown if the message popup is free.
        if (!SceneManager.Instance.messagePopup.onActive)
            SceneManager.Instance.messagePopup.ViewNotifyMsg();
    }

    /// <summary>
    /// Undoes a game start that was in progress: returns the locally taken life if the heart
    /// animation is still playing, resets the start counter, and lowers the input wall.
    /// </summary>
    void OnServerError(string cmd, string msg, int errorcode, int errorlevel)
    {
        CloseLoading();
        if (DevServer.HaveSceneManager())
        {
            if (heartAnim.isPlay)
            {
                heartAnim.Stop();
                GAME_DATA.life++;
            }
            Defines.ToS_CheckHeart = false;
            this.buttonWall.Enable(false);
            syncStartCount = 0;
            
            switch (errorcode)
            {
                // Error code 10004 always shows the server message. Otherwise the error level
                // decides: levels 0, 1 and 6 show nothing, level 3 offers GoMarket, and levels 2,
                // 4 and 5 return to the title with auto-login turned on.
                case 10004:
                    SceneManager.Instance.messagePopup.OpenPopup(MessagePopup.PopupType.Confirm, msg);
                    break;
                default:
                    switch (errorlevel)
                    {
                        case 0:
                            break;
                        case 1:
                        case 6:
                            break;
                        case 3:
                            SceneManager.Instance.messagePopup.OpenPopup(MessagePopup.PopupType.Confirm, msg);
                            SceneManager.Instance.messagePopup.YesFunction = GoMarket;
                            break;
                        case 2:
                        case 4:
                        case 5:
                            DevServer.isAutoLogin = true;
                            SceneManager.Instance.messagePopup.OpenPopup(MessagePopup.PopupType.Confirm, msg);
                            SceneManager.Instance.messagePopup.YesFunction = GoTitle;
                            break;
                        default:
                            break;
                    }
                    break;
            }
        }
    }

    void onLineComplete(LineManager.LineRequest request)
    {
        CloseLoading();

        switch(request)
        {
            case LineManager.LineRequest.LOGIN_CHECK:
                {
                    // If the member number no longer matches the one stored in Initialize, another
                    // account is active, so the lobby returns to the title and logs in again.
                    if (DevServer.memberNo != LineManager.instance.currentMemberNo().ToString())
                    {
                        DevServer.isAutoLogin = true;
                        GoTitle();
                    }
                }
                break;
            case LineManager.LineRequest.PURCHASE:
                {
                    // After a store purchase the loading cover is reopened while the gold balance
                    // is refreshed from the server.
                    OpenLoading(false);
                    DevServer.refreshGold();
                }
                break;
            case LineManager.LineRequest.WAITFORSECOND:
                {
                    // Blocks input and shows loading until a later callback closes the cover.
                    this.buttonWall.Enable(true);
                    OpenLoading(false);
                }
                break;
            case LineManager.LineRequest.REMAPPING:
                {
                    DevServer.isAutoLogin = true;
                    GoTitle();
                }
                break;
        }
        
    }

    void onLineError(LineManager.LineRequest request, int errorcode, string msg)
    {
        CloseLoading();
        
        switch (request)
        {
            // Purchase and remapping failures only show the message and skip the error-code switch
            // below.
            case LineManager.LineRequest.PURCHASE:
                {
                    SceneManager.Instance.messagePopup.OpenPopup(MessagePopup.PopupType.Confirm, msg);
                    return;
                }
            case LineManager.LineRequest.REMAPPING:
                {
                    SceneManager.Instance.messagePopup.OpenPopup(MessagePopup.PopupType.Confirm, msg);
                    return;
                }
        }
        
        switch (errorcode)
        {
            // This code offers only Quit. Codes 1000018 to 1000020 send the player to the title
            // with auto-login turned on, and 1000025 and 1000001 only show the message.
            case 1000039:
                {
                    SceneManager.Instance.messagePopup.OpenPopup(MessagePopup.PopupType.Confirm, msg);
                    SceneManager.Instance.messagePopup.YesFunction = Quit;
                    break;
                }
            case 1000018:
            case 1000019:
            case 1000020:
                {
                    DevServer.isAutoLogin = true;
                    SceneManager.Instance.messagePopup.OpenPopup(MessagePopup.PopupType.Confirm, msg);
                    SceneManager.Instance.messagePopup.YesFunction = GoTitle;
                    break;
                }
            case 1000025:
            case 1000001:
                {
                    SceneManager.Instance.messagePopup.OpenPopup(MessagePopup.PopupType.Confirm, msg);
                    break;
                }
            default:
                break;
        }

    }


    /// <summary>
    /// Gold is bought with real payment through LineManager, with no in-game confirmation prompt.
    /// </summary>
    void BuyGold(StorePopup.BuyItem item)
    {
        choiceGold = item;
        BuyGoldOK();
    }

    void BuyGoldOK()
    {
        OpenLoading(false);
        string gameName;
        // The product id prefix depends on whether the app runs on iPhone or on any other
        // platform.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
            gameName = "i_10201_";
        else
            gameName = "a_10201_";
        // Each of the five store slots maps to a fixed product id; any other value sends nothing,
        // but the loading cover stays open.
        switch (choiceGold)
        {
            case StorePopup.BuyItem.ONE:
                LineManager.instance.purchase(gameName + "17gold", true);
                break;
            case StorePopup.BuyItem.TWO:
                LineManager.instance.purchase(gameName + "55gold", true);
                break;
            case StorePopup.BuyItem.THREE:
                LineManager.instance.purchase(gameName + "230gold", true);
                break;
            case StorePopup.BuyItem.FOUR:
                LineManager.instance.purchase(gameName + "375gold", true);
                break;
            case StorePopup.BuyItem.FIVE:
                LineManager.instance.purchase(gameName + "730gold", true);
                break;
        }
    }

    /// <summary>
    /// Money is bought with gold. If the gold covers the slot's price, a confirmation prompt leads
    /// to BuyMoneyOK; otherwise the player is offered the gold store. The slot's integer value
    /// indexes Shop.moneyPriceList.
    /// </summary>
    void BuyMoney(StorePopup.BuyItem item)
    {
        choiceMoney = item;

        if (DevServer.HaveSceneManager())
        {
            if (GAME_DATA.gold >= Shop.moneyPriceList[(int)item].gold)
            {
                string text = string.Format(Defines.SystemMessage(Defines.SystemEnum.BUYMONEY), Shop.moneyPriceList[(int)item].amount);
                SceneManager.Instance.messagePopup.OpenPopup(MessagePopup.PopupType.YesOrNo, text);
                SceneManager.Instance.messagePopup.YesFunction = BuyMoneyOK;
            }
            else
            {
                SceneManager.Instance.messagePopup.OpenPopup(MessagePopup.PopupType.YesOrNo, Defines.SystemMessage(Defines.SystemEnum.NOGOLD_TO_BUYMONEY));
                SceneManager.Instance.messagePopup.YesFunction = GoGoldStore;
            }
        }
    }

    void BuyMoneyOK()
    {
        OpenLoading(false);
        // Sends the amount for the remembered slot, not the slot index.
        DevServer.buyCoin(Shop.moneyPriceList[(int)choiceMoney].amount);
    }

    /// <summary>
    /// Hearts are bought with gold using the same pattern as BuyMoney, prices from
    /// Shop.lifePriceList and a confirmation that leads to BuyHeartOK.
    /// </summary>
    void BuyHeart(StorePopup.BuyItem item)
    {
        choiceHeart = item;

        if (DevServer.HaveSceneManager())
        {
            if (GAME_DATA.gold >= Shop.lifePriceList[(int)item].gold)
            {
                string text = string.Format(Defines.SystemMessage(Defines.SystemEnum.BUYHEART), Shop.lifePriceList[(int)item].amount);
                SceneManager.Instance.messagePopup.OpenPopup(MessagePopup.PopupType.YesOrNo, text);
                SceneManager.Instance.messagePopup.YesFunction = BuyHeartOK;
            }
            else
            {
                SceneManager.Instance.messagePopup.OpenPopup(MessagePopup.PopupType.YesOrNo, Defines.SystemMessage(Defines.SystemEnum.NOGOLD_TO_BUYHEART));
                SceneManager.Instance.messagePopup.YesFunction = GoGoldStore;
            }
        }
    }

    void BuyHeartOK()
    {
        OpenLoading(false);
        // Sends the heart amount for the remembered slot; the BUYLIFE reply shows the confirmation
        // and refreshes the info bar.
        DevServer.buyLife(Shop.lifePriceList[(int)choiceHeart].amount);
    }
}
