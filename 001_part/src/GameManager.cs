/*
 * Runs one round of a box-stacking game: it sets up the round's state and UI, turns drop-button
 * presses into falling boxes, and judges each landing by its horizontal distance from the last
 * stacked box. A good landing adds a floor, score, time bonus, gauge and item effects, while a
 * miss costs a life. Each landing calls NextMove, which picks the next box type from a shuffled
 * seed list and re-arms the drop. Time-up and running out of lives both go through GameStop and
 * LastShow, which add combo and level bonus floors one box at a time before the score is sent to
 * the server. Begin must run before play so the server and Line callbacks are hooked, and End
 * removes them again.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameManager : MonoBehaviour {
    public enum SoundList {
        GOOD, FEVER, DIVE, SUPER, TIMEUP, LASTBONUS, LIFEON, BGM, 
        BOX_PUT, MAGNET, BOX_FAIL, BOX_LANDING, GET_SUGAR, BOOM, PARTICLE
    }
    /// <summary>
    /// Scene references below are wired in the inspector; Initialize resets each of them and hooks
    /// its callbacks at the start of every round.
    /// </summary>
    public GameTimer gameTimer;
    public Angel angel;
    public Scroll scroll;
    public PausePopup pausePopup;
	public ItemRebirthPopup itemRebirthPopup;
	public StorePopup goldPopup;

    public GameObject DropButton;
    public GameObject PauseButton;
    public GameObject BoxPrefab;
		public GameObject buffCombo;

    /// <summary>
    /// Gold pack picked in the store popup, held so BuyGoldOK knows which product to request.
    /// </summary>
    StorePopup.BuyItem choiceGold;

    public BoxManager boxManager;
    public ParticleManager particleManager;
    public SugarManager sugarManager;

    public GameNotice    notice;
    public NumberUI      score;
    public FloorDisplay  floorDisplay;    
    public GaugeBar      gaugebar;
    public FriendView    friendView;
    public SugarUI       sugarUI;

    public TimeBonusUI   timebonusUI;
    public BoomAni       boomani;
    public Before        before;
    public ReadyStart    readyStart;
    public Combo         combo;

    public GameObject    HelpHand;

    public TutorialHand  THand;


    public UISpriteAnimationCustom diveAnimation;

    public GameLife      gameLife;
    public FeverLife     feverLife;

    public AnimationControl good;
    public AnimationControl levelBonus;
    public AnimationControl timeUp;
    public AnimationControl speedUp;

    public Magnet        magnetEffect;
    public CountDown321  countDown321;
    public TalkBox       talkBox;

    public GameObject    tutorialScreen;

    public bool isEndGameByLife = false;
    public bool isRebirthItemUsed = false;


    /// <summary>
    /// Queue of upcoming box types from floor 5 upward. GetBoxSeed takes from the front and refills
    /// it with CreateBoxSeed when it is empty.
    /// </summary>
    private List<Box.Type> boxSeed = new List<Box.Type>();
    private List<ItemPopup.ItemType> itemList;
    /// <summary>
    /// Type of the most recently landed box. DoMagnetEffect reads it to start a magnet run, and
    /// FailBox resets it to NORMAL unless it was MAGNET.
    /// </summary>
    private Box.Type oldBoxType = Box.Type.NORMAL;

    /// <summary>
    /// True while no dropped box is in flight. CreateBox clears it, and it is set again after a
    /// landing or a miss, so only one box falls at a time.
    /// </summary>
    private bool isLandBox = true;

    /// <summary>
    /// Number of landings left in the current magnet run. While it is above zero, boxes are pulled
    /// to prevboxX and the seed list is not used.
    /// </summary>
    private Sint magnetcount = 0;
    private Sint beforefloor     = 0;
    private Sint life = 0;
    private Sint floor = 0;
    /// <summary>
    /// Bonus floors still to add at the end of the round. StartComboBonus and StartLevelBonus set
    /// it, and NextBonusBox counts it down.
    /// </summary>
    private Sint addfloor = 0;
    private Sint lifeFloor = 0;
    private Sint boxSeedCount = 0;
    /// <summary>
    /// X position of the last box that landed well. CheckBox, CheckGood, the magnet pull and the
    /// tutorial snap all measure against it.
    /// </summary>
    private Sfloat prevboxX = 0;
    private Sfloat timebonus = 0;
    /// <summary>
    /// Cooldown in seconds that blocks CreateBox until Update counts it back down to exactly zero.
    /// </summary>
    private Sfloat touchDelay = 0;
    private Sint myscore = 0;
    private Sfloat totalscore = 0;

    private bool _isGame = false;
    public bool isGame {
        get { return _isGame; }
    }

    private bool _isPause = false;
    public bool isPause {
        get { return _isPause; }
    }

    private bool _isTutorial = false;
    public bool isTutorial {
        get { return _isTutorial; }
        set { _isTutorial = value; }
    }

    private static GameManager instance = null;
    public static GameManager Instance {
        get { return instance; }
    }

    private void OnApplicationPause(bool pause) {
        if (pause) {
            PauseGame();
        }
    }

    /// <summary>
    /// Keeps the first GameManager as the singleton. Destroy(this) removes only the component of a
    /// later copy, not its GameObject.
    /// </summary>
    void Awake() {
        if (instance != null) Destroy(this);
        else instance = this;
    }

    bool isStart = false;
    bool isPress = false;
    bool isItemTime = false;

    GameObject prevBox = null;

    /// <summary>
    /// Counts FINISH failures that ended in a message popup; nothing in this class reads it.
    /// </summary>
    int gamdEndStep = 0;
    /// <summary>
    /// End-of-round bonus phase: 0 means none yet, 1 means combo bonus floors are being added, and
    /// 2 means level bonus floors are being added. NextBonusBox uses it to choose what follows.
    /// </summary>
    int bonustStep = 0;
    int sendFinishTryCount = 0;

    void Update() {
        if (!isPause && isGame) {
            // Play time is summed only while the game runs unpaused, so pauses and the ready or
            // bonus phases are not counted.
            DevServer.GameDeltaTime += Time.deltaTime;

            if (touchDelay > 0) {
                touchDelay -= Time.deltaTime;
            }
            else {
                // Clamps to exactly zero, because CreateBox compares touchDelay == 0 and a small
                // negative leftover would block every drop.
                touchDelay = 0;
            }

            if (_isTutorial) {
                if (talkBox.turn == 3) DoTurn(3);// 1st floor drop
                if (talkBox.turn == 7) DoTurn(7);// magnet drop
                if (talkBox.turn == 13) DoTurn(13);// star drop
            }

            // Holding the button keeps dropping boxes only in fever (full gauge) or during a
            // magnet run. Otherwise each press drops one box through PressDropButton.
            if (isPress && DropButton.active) {
                if (gaugebar.IsFullGauge() || magnetEffect.isPlay) {
                    CreateBox();
                }
            }
        }
        // The Escape key, which is the Android back button, goes through the same guarded path as
        // the on-screen pause button.
        if (Input.GetKeyDown(KeyCode.Escape)) {
            PressPauseButton(PauseButton);
        }
    }

    private void CheckMouse(GameObject go, bool pressed) {
        if (pressed) {
            DevServer.AddMousePress(Input.mousePosition);
        }
        else {
            DevServer.AddMouseRelease(Input.mousePosition);
        }
    }


    /// <summary>
    /// Hooks the Line and server callbacks, then resets the round. End removes the same handlers.
    /// Removing a newly built delegate works because delegate equality compares the target and the
    /// method.
    /// </summary>
    public void Begin() {
        SoundControl.instance.StopAll();
        LineManager.instance.onLineReqComplete += new LineManager.LineRequestComplete(onLineComplete);
        LineManager.instance.onLineReqError += new LineManager.LineRequestError(onLineError);
        DevServer.onServerReqComplete += new DevServer.SeverRequsetComplete(OnServerComplete);
        DevServer.onServerReqError += new DevServer.SeverRequestError(OnServerError);
        Initialize();
    }

    public void End() {
        RemoveAllParticle();
        scroll.Reset();
        SoundControl.instance.StopAll();
        // Restores the volumes from options, because PauseGame mutes all three channels and a
        // round may end while paused.
        SoundControl.instance.SetVolume(OptionConfig.GetVolume(OptionConfig.OPTION_EFFECT));
        SoundControl.instance.SetVoiceVolume(OptionConfig.GetVolume(OptionConfig.OPTION_EFFECT));
        SoundControl.instance.SetBGMVolume(OptionConfig.GetVolume(OptionConfig.OPTION_MUSIC));
        friendView.RemoveFriend();
        LineManager.instance.onLineReqComplete -= new LineManager.LineRequestComplete(onLineComplete);
        LineManager.instance.onLineReqError -= new LineManager.LineRequestError(onLineError);
        DevServer.onServerReqComplete -= new DevServer.SeverRequsetComplete(OnServerComplete);
        DevServer.onServerReqError -= new DevServer.SeverRequestError(OnServerError);
    }

    /// <summary>
    /// Outside the tutorial the ready animation starts half a second after the scene fade. In the
    /// tutorial, StartTutorial drives the start instead.
    /// </summary>
    public void FadeComplete() {
        if (!_isTutorial) {
            Invoke("Ready", 0.5f);
        }
    }

    public void EnableButton() {
        PauseButton.active = true;
        // In the tutorial the drop button is left alone, because NextTurn and DoTurn switch it on
        // and off per step.
        if (!_isTutorial) DropButton.active = true;
    }

    public void DisableButton() {
        PauseButton.active = false;
        if (!_isTutorial) DropButton.active = false;
    }

    public void CreateDropButton() {
        // Listeners are added only when the button has no UIEventListener yet, so calling
        // Initialize again on a new round does not add the handlers twice.
        if (DropButton.GetComponent<UIEventListener>() == null) {
            UIEventListener ButtonListener = UIEventListener.Get(DropButton);
            ButtonListener.onPress += PressDropButton;
            ButtonListener.onPress += CheckMouse;
        }
    }

    public void CreatePauseButton() {
        if (PauseButton.GetComponent<UIEventListener>() == null) {
            UIEventListener ButtonListener = UIEventListener.Get(PauseButton);
            ButtonListener.onClick += PressPauseButton;
        }
    }

    void PressPauseButton(GameObject go) {
        // Presses made during a scene fade are ignored.
        if (DevServer.HaveSceneManager() && SceneManager.Instance.isFadeScene) {
            return;
        }
        PauseGame();
    }

    void PauseGame() {
        // Pauses only a running, unpaused game that is not loading. Setting timeScale to 0 freezes
        // deltaTime-based motion and the Update countdowns, and all sound channels are muted until
        // ResumeGame.
        if (!isPause && isGame && !DevServer.onLoading) {
            _isPause = true;
            DevServer.gamePause = true;
            DisableButton();
            pausePopup.PauseGame();
            Time.timeScale = 0;
            SoundControl.instance.SetVolume(0);
            SoundControl.instance.SetBGMVolume(0);
            SoundControl.instance.SetVoiceVolume(0);
        }
    }

		/// <summary>
		/// Fills the rebirth popup from the items picked for this round. Only heart, star and combo
		/// items, normal or sale, are shown. The item at index 3 goes to the special slot and the
		/// others go to the slot matching their index.
		/// </summary>
		void ShowItemRebirthPopup(){
			if(Defines.itemList.Count > 0){
				for(int i = 0; i < Defines.itemList.Count; i++){
					// itemList is the same list as Defines.itemList, assigned in Initialize, so
					// the index stays within range.
					ItemPopup.ItemType type = ItemPopup.GetSaleItemType_To_ItemType(itemList[i]);
					switch(type){
					case ItemPopup.ItemType.HEART:
					case ItemPopup.ItemType.STAR:
					case ItemPopup.ItemType.COMBO:
					case ItemPopup.ItemType.HEART_SALE:
					case ItemPopup.ItemType.STAR_SALE:
					case ItemPopup.ItemType.COMBO_SALE:
						Debug.Log("ShowItemRebirthPopup"+type);
						if(i == 3){
							itemRebirthPopup.AddSpecialItem(type);
						}else{
							itemRebirthPopup.AddItem(i, type);
						}
						break;
					}
				}
			}
			itemRebirthPopup.SetVisible(true);
		}

		/// <summary>
		/// Checks gold against the fixed rebirth fee before buying. If gold is short, the popup
		/// closes and a confirm message offers the gold store. Otherwise the entry at index 6 of
		/// the shop price list is sent to the server, and ToC_BUYITEMS handles the reply.
		/// </summary>
		void OnRebirthBuyItemsOk(){
			int totalFee = (int)Defines.RebirthItemGold;
			
			if(lormevex.GAME_DATA.gold - totalFee < 0) {
				// 돈이 모자람
				itemRebirthPopup.SetVisible(false);
				SceneManager.Instance.messagePopup.OpenPopup(MessagePopup.PopupType.Confirm, Defines.SystemMessage(Defines.SystemEnum.NOGOLD));
				SceneManager.Instance.messagePopup.YesFunction = OpenGoldPopup;
			} else {
				string[] items = new string[] {};
				int no = 6;
				items = ArrayTools.Push<string>(items, lormevex.Shop.itemPriceList[no].name);
				OpenLoading(false);
				DevServer.buyItems(items);
				Debug.Log("OnRebirthBuyItemsOk "+lormevex.Shop.itemPriceList[no].name);
			}
		}
		void OnRebirthBuyItemsCancel(){
			itemRebirthPopup.SetVisible(false);
			RebirthCancelAndEndGame();
		}

		/// <summary>
		/// Reads the stored purchase result, not the parameter. On success it hides the popup, runs
		/// the 3-2-1 countdown and prepares the next box, then resumes play 3.1 seconds later in
		/// RebirthWithExtraTime.
		/// </summary>
		void ToC_BUYITEMS(bool result){
			if(lormevex.GAME_DATA.buyItemsResult){
				isRebirthItemUsed = true;
				countDown321.Play();
				itemRebirthPopup.SetVisible(false);
				angel.BodyAnimation(Angel.AnimationType.IDLE);
				angel.HandUp(false);
				NextMove();
				angel.StopMove();
				Invoke("RebirthWithExtraTime", 3.1f);
			}
			else{
				isRebirthItemUsed = false;
			}
		}

		/// <summary>
		/// Undoes the stop done by TimeUp: it sets the game flag, buttons and time scale again and
		/// sets the timer to the rebirth item's extra time.
		/// </summary>
		void RebirthWithExtraTime(){
			_isGame = true;
			EnableButton();
			gameTimer.StartTimer();
			_isPause = false;
			DevServer.gamePause = false;			
			gameTimer.LastTime(Defines.RebirthItemTime);
			gameTimer.StartTimer();
			Time.timeScale = 1f;
        angel.StartMove();
		}

		
		/// <summary>
		/// Ends the round the same way a plain time-up does, going straight to the bonus count
		/// without the time-up animation.
		/// </summary>
		void RebirthCancelAndEndGame(){
			angel.BodyAnimation(Angel.AnimationType.END);
			gaugebar.EndGauge();
			angel.SetBoxVisible(false);
			GameStop();
			LastShow();
		}

    void ResumeGame() {
        _isPause = false;
        DevServer.gamePause = false;
        Time.timeScale = 1f;
        EnableButton();
        SoundControl.instance.SetVolume(OptionConfig.GetVolume(OptionConfig.OPTION_EFFECT));
        SoundControl.instance.SetBGMVolume(OptionConfig.GetVolume(OptionConfig.OPTION_MUSIC));
        SoundControl.instance.SetVoiceVolume(OptionConfig.GetVolume(OptionConfig.OPTION_EFFECT));
    }

    /// <summary>
    /// Resets every counter and component for a new round and wires the callbacks. The order
    /// matters: SetServerBalance must run before SetItemEffect, which copies the balance values it
    /// writes.
    /// </summary>
    void Initialize() {

        DevServer.InitMouse();

        // 초기화
        HelpHand.active = false;
        THand.Initialize();
        talkBox.SetVisible(false);
        notice.SetVisible(false);

        buffCombo.active = false;

        // Shows the server notice only when one was sent.
        if (lormevex.GAME_DATA.GAME_NOTICE != string.Empty) {
            notice.SetNotice(lormevex.GAME_DATA.GAME_NOTICE);
        }

        itemList = Defines.itemList;

        // 초기화 변수
        ResumeGame();
        isLandBox = true;
        isStart = false;
        _isGame = false;
        isPress = false;
        myscore = 0;
        totalscore = 0;
        lormevex.PlayResult.COMBOBONUS = 0;
        prevboxX = 0;
        floor = 0;
        addfloor = 0;
        magnetcount = 0;
        touchDelay = 0;
        Box.depth = 10;
        gamdEndStep  = 0;
        bonustStep = 0;
        sendFinishTryCount = 0;
				showRebirthItemPopup = true;
        boxSeed.Clear();
        isEndGameByLife = false;
				isRebirthItemUsed = false;

        oldBoxType = Box.Type.NORMAL;

        diveAnimation.Stop();

        floorDisplay.Initialize();
        boxManager.Initialize();
        sugarManager.Initialize();
        sugarManager.CompleteFunction = AddSugar;
        angel.Initialize();
        score.Initialize();
        combo.Initialize();
        before.Initialize();
        sugarUI.Initialize();
        good.Initialize();
        boomani.Initialize();
        friendView.Initialize();
        scroll.Initialize();
        gameLife.Initialize();
        feverLife.Initialize();
        gaugebar.Initialize();
        timebonusUI.Initialize();
        talkBox.Initialize();
        particleManager.Initialize();
        // 파티클 여백
        Vector3 lb = new Vector3(999.0f, 999.0f, 999.0f);
        Vector3 lbx = new Vector3(998.0f, 999.0f, 999.0f);
        Vector3 lby = new Vector3(997.0f, 999.0f, 999.0f);
        // Plays a particle once at coordinates far outside the play area, with a 0.1 duration.
        particleManager.Play(lb, lbx, lby, 0.1f);

        talkBox.CompleteFunction = NextTurn;

        gaugebar.StartFeverTime = StartFeverTime;
        gaugebar.EndFeverTime = EndFeverTime;
        gaugebar.ParticleFunction = PlayFeverParticle;

        gameTimer.Initialize();
        gameTimer.TimeUp = TimeUp;
        // A round starts at 60 seconds. The timer starts only on the first drop press, or at the
        // last tutorial step.
        gameTimer.SetTimer(60f, 60f);

        timeUp.Initialize();
        timeUp.completeFunction = LastShow;
        levelBonus.Initialize();
        levelBonus.completeFunction = AddBonusBox;

        readyStart.Initialize();
        readyStart.StartFunction = OnStart;

        pausePopup.Initialize();
        pausePopup.ExitFunction = ExitGame;
        pausePopup.ResumeFunction = ResumeGame;

        itemRebirthPopup.Initialize();
        itemRebirthPopup.SetEnableButton(-1); // ALL OFF   
				itemRebirthPopup.StartFunction = OnRebirthBuyItemsOk;
				itemRebirthPopup.CloseFunction = OnRebirthBuyItemsCancel;

        goldPopup.Initialize();
        goldPopup.CloseFunction = CloseGoldPopup;
        goldPopup.BuyFunction = BuyGold;
        goldPopup.ClickFunction = ViewGoldProvisition;

        speedUp.Initialize();
        magnetEffect.Initialize();

        CreateDropButton();

        DisableButton();

        CreatePauseButton();

        // Server options go into Defines first, so SetItemEffect below copies the updated hint
        // floor and seed counts.
        SetServerBalance();
        SetItemEffect();

        tutorialScreen.active = false;

        if (_isTutorial) {
            angel.SetBoxType(Box.Type.NORMAL);
            VectorUtil.ZeroX(tutorialScreen.transform);
            Invoke("StartTutorial", 1.0f);
        }

            // Runs in the tutorial too, so the first box type comes from GetBoxSeed. At floor 0
            // that is NORMAL unless a superstar item was picked.
            angel.SetBoxType(GetBoxSeed());
    }

    /// <summary>
    /// Sets the per-round defaults (3 lives, combo score 50) and then applies the items picked
    /// before the round. In the tutorial only the defaults apply.
    /// </summary>
    void SetItemEffect() {
        Defines.AngelHeight = 0;
        isItemTime = false;
        life = 3;
        combo.score = 50;
        lifeFloor = Defines.lifeFloor;
        beforefloor = Defines.BeforeMark;
        boxSeedCount = Defines.BoxSeedCount;
        if (_isTutorial) return;

        if (itemList.Contains(ItemPopup.ItemType.TIME) || itemList.Contains(ItemPopup.ItemType.TIME_SALE)) {
            isItemTime = true;
        }
        if (itemList.Contains(ItemPopup.ItemType.HEART) || itemList.Contains(ItemPopup.ItemType.HEART_SALE)) {
            life = 4;
        }
        if (itemList.Contains(ItemPopup.ItemType.STAR) || itemList.Contains(ItemPopup.ItemType.STAR_SALE)) {
            boxSeedCount = Defines.BoxSeedCountItem;
        }
        if (itemList.Contains(ItemPopup.ItemType.HINT) || itemList.Contains(ItemPopup.ItemType.HINT_SALE)) {
            // The hint item shows the placement marker up to floor 70 instead of the server's
            // BeforeMark value.
            beforefloor = 70;
        }
        if (itemList.Contains(ItemPopup.ItemType.COMBO) || itemList.Contains(ItemPopup.ItemType.COMBO_SALE)) {
        	buffCombo.active = true;
				// The combo item doubles the per-combo score from 50 to 100, and SetScore also
				// records the extra part as COMBOBONUS.
				combo.score = 100;	
        }
    }

    /// <summary>
    /// Overwrites the tuning values in Defines with any server options present. Floats use the
    /// invariant culture so a dot decimal parses the same on every device locale. int.Parse throws
    /// on a malformed value.
    /// </summary>
    void SetServerBalance() {
        Defines.BeforeMark = 50;
        if (lormevex.GAME_DATA.gameOptions.ContainsKey("HINT")) Defines.BeforeMark = int.Parse(lormevex.GAME_DATA.gameOptions["HINT"]);
        if (lormevex.GAME_DATA.gameOptions.ContainsKey("BZS")) Defines.BoxSuccessZoneStart = int.Parse(lormevex.GAME_DATA.gameOptions["BZS"]);
        if (lormevex.GAME_DATA.gameOptions.ContainsKey("BZE")) Defines.BoxSuccessZoneEnd = int.Parse(lormevex.GAME_DATA.gameOptions["BZE"]);
        if (lormevex.GAME_DATA.gameOptions.ContainsKey("BZA")) Defines.BoxSuccessZoneAdd = float.Parse(lormevex.GAME_DATA.gameOptions["BZA"], System.Globalization.CultureInfo.InvariantCulture);
        if (lormevex.GAME_DATA.gameOptions.ContainsKey("BGZ")) Defines.BoxGoodZone = int.Parse(lormevex.GAME_DATA.gameOptions["BGZ"]);
        if (lormevex.GAME_DATA.gameOptions.ContainsKey("BSC")) Defines.BoxSeedCount = int.Parse(lormevex.GAME_DATA.gameOptions["BSC"]);
        if (lormevex.GAME_DATA.gameOptions.ContainsKey("BSCI")) Defines.BoxSeedCountItem = int.Parse(lormevex.GAME_DATA.gameOptions["BSCI"]);
        if (lormevex.GAME_DATA.gameOptions.ContainsKey("DD")) Defines.DoubleSet = int.Parse(lormevex.GAME_DATA.gameOptions["DD"]);
        if (lormevex.GAME_DATA.gameOptions.ContainsKey("SS")) Defines.StarSet = int.Parse(lormevex.GAME_DATA.gameOptions["SS"]);
        if (lormevex.GAME_DATA.gameOptions.ContainsKey("MS")) Defines.MagnetSet = int.Parse(lormevex.GAME_DATA.gameOptions["MS"]);
        if (lormevex.GAME_DATA.gameOptions.ContainsKey("TB")) Defines.TimeBonus = float.Parse(lormevex.GAME_DATA.gameOptions["TB"], System.Globalization.CultureInfo.InvariantCulture);
        if (lormevex.GAME_DATA.gameOptions.ContainsKey("ASS")) Defines.AngelSpeedStart = float.Parse(lormevex.GAME_DATA.gameOptions["ASS"], System.Globalization.CultureInfo.InvariantCulture);
        if (lormevex.GAME_DATA.gameOptions.ContainsKey("ASA")) Defines.AngelSpeedAdd = float.Parse(lormevex.GAME_DATA.gameOptions["ASA"], System.Globalization.CultureInfo.InvariantCulture);       
    }

    void StartTutorial() {
        tutorialScreen.active = true;
        talkBox.SetVisible(true);
        talkBox.PlayTurn(0);
    }
    
    /// <summary>
    /// Runs when a tutorial talk step finishes. Most steps hide the overlay and hand the drop
    /// button back to the player. Steps 18 to 20 play the item hand demo, and step 19 grants the
    /// lives.
    /// </summary>
    void NextTurn(int turn) {
        switch (turn) {
            case 1:
                tutorialScreen.active = false;
                OnStart();
                HelpHand.active = true;
                break;
            case 5:   // 1st floor on : help hand on
                tutorialScreen.active = false;
                DropButton.active = true;
                HelpHand.active = true;
                break;
            case 6:   // 1st floor off
                HelpHand.active = true;
                tutorialScreen.active = false;
                DropButton.active = true;
                break;
            case 9:   // magnet on : help hand on
                isPress = false;
                tutorialScreen.active = false;
                DropButton.active = true;
                HelpHand.active = true;
                break;
            case 11:   // magnet off
                isPress = false;
                tutorialScreen.active = false;
                DropButton.active = true;
                HelpHand.active = true;
                break;
            case 15:   // star on : help hand on
                isPress = false;
                tutorialScreen.active = false;
                DropButton.active = true;
                HelpHand.active = true;
                break;
            case 17:   // star off
                isPress = false;
                tutorialScreen.active = false;
                DropButton.active = true;
                HelpHand.active = true;
                break;
            case 18:  // item-touch :: TutorialHand on // start step 1


                THand.PlayStep(1);
                talkBox.PlayTurn(turn);
                break;
            case 19:  // item 3 touch

                THand.PlayStep(2);
                gameLife.life = life;
                SoundPlay(SoundList.LIFEON);
                talkBox.PlayTurn(turn);
                break;
            case 20:    // item 3 off  :: TutorialHand off
                talkBox.PlayTurn(turn);
                THand.SetVisible(false);
                break;
            case 21:   // final floor on : help hand on
                tutorialScreen.active = false;
                DropButton.active = true;
                HelpHand.active = true;
                break;
        }
    }

    /// <summary>
    /// Advances the tutorial after a landing, or each frame for turns 3, 7 and 13. It switches on
    /// talkBox.turn rather than the argument. At drop turns, once the angel is within 5 units of
    /// prevboxX it stops and snaps exactly above the stack.
    /// </summary>
    void DoTurn(int turn) {
        switch (talkBox.turn) {
            case 1:
                tutorialScreen.active = true;
                DropButton.active = false;
                HelpHand.active = false;
                talkBox.PlayTurn(2);
                break;
            case 3:   // 1st floor drop
                if (Mathf.Abs(angel.transform.position.x - prevboxX) < 5.0f) {
                    talkBox.PlayTurn(4);
                    angel.StopMove();
                    VectorUtil.x(angel.transform, prevboxX);
                }
                break;
            case 5:   // drop point explain
                tutorialScreen.active = true;
                HelpHand.active = false;
                DropButton.active = false;
                talkBox.PlayTurn(5);
                break;
            case 6:
                HelpHand.active = false;
                // The magnet step begins only at floor 5, the star step at floor 9 and the final
                // step at floor 15, so the player stacks freely in between.
                if (floor == 5) {
                    tutorialScreen.active = true;
                    DropButton.active = false;
                    talkBox.PlayTurn(6);
                    angel.SetBoxType(Box.Type.MAGNET);
                }
                break;
            case 7:   // magnet drop
                if (Mathf.Abs(angel.transform.position.x - prevboxX) < 5.0f) {
                    talkBox.PlayTurn(8);
                    angel.StopMove();
                    VectorUtil.x(angel.transform, prevboxX);
                }
                break;
            case 9:  // magnet explain
                tutorialScreen.active = true;
                HelpHand.active = false;
                DropButton.active = false;
                talkBox.PlayTurn(10);
                break;
            case 11:
                if (floor == 9) {
                    tutorialScreen.active = true;
                    HelpHand.active = false;
                    DropButton.active = false;
                    talkBox.PlayTurn(12);
                    angel.SetBoxType(Box.Type.STAR);
                }
                break;
            case 13:   // STAR drop
                if (Mathf.Abs(angel.transform.position.x - prevboxX) < 5.0f) {
                    talkBox.PlayTurn(14);
                    angel.StopMove();
                    VectorUtil.x(angel.transform, prevboxX);
                }
                break;
            case 15: // Star explain
                tutorialScreen.active = true;
                HelpHand.active = false;
                DropButton.active = false;
                talkBox.PlayTurn(16);
                break;
            case 17:
                if (floor == 15) {
                    angel.StopMove();
                    VectorUtil.x(angel.transform, prevboxX);
                    tutorialScreen.active = true;
                    DropButton.active = false;
                    talkBox.PlayTurn(17);
                    angel.SetBoxType(Box.Type.NORMAL);
                }
                break;
            // Ending the tutorial starts the timer here, since PressDropButton skips StartTimer in
            // tutorial mode.
            case 21:  // FINAL FLOOR
                HelpHand.active = false;
                talkBox.SetVisible(false);
                gameTimer.StartTimer();
                talkBox.Exit();
                _isTutorial = false;
                break;
        }
    }

    void Ready() {
        readyStart.Play();
    }

    void OnStart() {
        _isGame = true;
        EnableButton();
        HelpHand.active = true;
        SoundPlay(SoundList.BGM);
    }

    /// <summary>
    /// Records the hold state for Update. The first press of a round also starts the timer, except
    /// in the tutorial.
    /// </summary>
    void PressDropButton(GameObject go, bool pressed) {
        isPress = pressed;
        // A release still drops a box in fever or during a magnet run.
        if (pressed || gaugebar.IsFullGauge() || magnetEffect.isPlay) {
            if (!isStart) {
                isStart = true;
                if (!isTutorial) gameTimer.StartTimer();
            }
            CreateBox();
        }
    }

    void CreateBox() {
        // Drops only while the game runs, no box is in flight and the cooldown has ended.
        if (isGame && isLandBox && touchDelay == 0) {
            isLandBox = false;
            angel.SetBoxVisible(false);

            Vector3 newBoxPosition = angel.box.transform.position;

            GameObject go = boxManager.GetBox();
            go.transform.position = newBoxPosition;
            VectorUtil.localz(go.transform, 0);

            Box newBox = go.GetComponent<Box>();
            Box.Type CreateBoxType = angel.GetBoxType();
            // Normal, combo and space boxes copy the angel's current image, so the dropped box
            // looks like the one carried. Other types use the default image for their type.
            if (CreateBoxType == Box.Type.NORMAL || CreateBoxType == Box.Type.COMBO || CreateBoxType == Box.Type.SPACE) {
                newBox.SetType(CreateBoxType, angel.GetBoxImage());
            }
            else {
                newBox.SetType(CreateBoxType);
            }

            newBox.LandingBox = LandingBox;
            DropBox(go);
        }
    }
    /// <summary>
    /// Starts the fall. The target height is the box's own targetY plus one floor height per floor
    /// stacked. Example: targetY 100, floorHeight 60, floor 3 gives 280.
    /// </summary>
    void DropBox(GameObject go) {
				angel.StopMove();
        SoundPlay(SoundList.BOX_PUT);
        Box box = go.GetComponent<Box>();
        // Each new box gets a higher depth, so it draws above the earlier ones.
        box.SetDepth(++Box.depth);

        box.Initialize();
        box.floor = floor;

        float ty = box.targetY + Defines.floorHeight * floor;

        // A full gauge ends any magnet run, so fever boxes fall freely instead of being pulled.
        if(gaugebar.IsFullGauge()){
            magnetcount = 0;
            magnetEffect.Stop();
        }

        // During a magnet run the box is pulled to prevboxX, which in effect lines it up with the
        // stack.
        if (magnetcount > 0) {
            box.PlayMagnet(ty, prevboxX);
						SoundPlay(SoundList.MAGNET);
        }
        else {
            if (box.GetTypeBox() == Box.Type.FEVER) {
                float gravity = 5.0f;
                int angelY = angel.GetY();
                // Fever boxes fall faster as the angel rises. Example: angelY 40 gives 5 + 40 ×
                // 0.05 = 7.
                if (angelY > 0) gravity += angelY * 0.05f;
                box.SetGravity(gravity);
            }
						// When the gauge maximum is above 50, gravity is replaced by floor: 2 +
						// floor below floor 5, 5 above floor 50, and 300 from floor 5 to 50.
						if(gaugebar.MaxCount() > 50){
							if(floor < 5){
				            box.SetGravity(2 + floor); //50까지는 고정한다.
							}else if(floor > 50){
			            	box.SetGravity(5.0f);
	            	}else{
			            	box.SetGravity(300);
		            	}
	            }
            box.Play(ty);
        }
        ShiftBox();
    }

    /// <summary>
    /// Landing callback set on every dropped box. Landings after the game stops are ignored. A hit
    /// becomes the new stack reference. A miss within 100 units either side tips the box 30 degrees
    /// away from the stack before it falls to failHeight.
    /// </summary>
    public void LandingBox(GameObject go) {
        if (isGame) {
            if (CheckBox(go)) {
								SuccessBox(go);
                prevboxX = go.transform.position.x;
                prevBox = go;
            }else{
				            	float checkdis = prevboxX - go.transform.position.x;
				            	if(checkdis > 0 && checkdis < 100){
				            		go.transform.Rotate(new Vector3(0,0,30));
				            		go.GetComponent<Box>().InitSpeed();
										SoundPlay(SoundList.BOX_FAIL);
				            	}else if( checkdis < 0 && checkdis > -100 ){
				            		go.transform.Rotate(new Vector3(0,0,-30));
										SoundPlay(SoundList.BOX_FAIL);
				            		 go.GetComponent<Box>().InitSpeed();
				            	}
                Box glog = go.GetComponent<Box>();
                glog.Play(Defines.failHeight);
                FailBox(glog);
            }
        }
    }

    /// <summary>
    /// The first box always counts. After that the allowed offset shrinks by BoxSuccessZoneAdd per
    /// floor down to BoxSuccessZoneEnd. Example: start 40, add 0.5 and end 15 give 30 at floor 20
    /// and 15 at floor 60.
    /// </summary>
    bool CheckBox(GameObject go) {
        if (floor < 1) {
            return true;
        }
        else {
            float checkZoneSize = Defines.BoxSuccessZoneStart - (floor * Defines.BoxSuccessZoneAdd);
            if (Defines.BoxSuccessZoneEnd > checkZoneSize) {
                checkZoneSize = Defines.BoxSuccessZoneEnd;
            }
            if (Mathf.Abs(prevboxX - go.transform.position.x) <= checkZoneSize) {
                return true;
            }
        }
        return false;
    }

    void SuccessBox(GameObject go) {
			SoundPlay(SoundList.BOX_LANDING);
			// Scroll speed is set per landing for the floor count reached.
			if(gaugebar.MaxCount() > 50){
				if(floor > 60){
					scroll.speed = 0.2f;
				}else{
					scroll.speed = 0.5f;
				}
			}else{
					scroll.speed = 0.1f;
			}
			// 틱수로 속도가 달라지므로 여기서 스피드 지정.

        UpStair();

        // floor was already raised by UpStair above, so the score, gauge, good-zone check and
        // tutorial step that follow all see the new floor.
        Box glog = go.GetComponent<Box>();
        glog.animation.Play();

        SuccessBonusTime(glog.transform.position);

        oldBoxType = glog.GetTypeBox();

        ViewBeforeMark(glog.transform.position.x);
        DoMagnetEffect(glog.transform.localPosition, glog.GetTypeEffect());
        UseEffectBox(oldBoxType);

        combo.AddCombo();
        
        // Only plain boxes above floor 1 fill the gauge. Fever, magnet and star boxes do not.
        if (glog.GetTypeBox() != Box.Type.FEVER
             && glog.GetTypeBox() != Box.Type.MAGNET
             && glog.GetTypeBox() != Box.Type.STAR
             && floor > 1) {
            AddGauge(glog.transform.position, glog.GetTypeEffect());
        }

        // Because && binds before ||, this adds the cooldown when both the effect and the type
        // cast to 0, or when the box is DOUBLE.
        if ((int)glog.GetTypeEffect() == 0 && (int)glog.GetTypeBox() == 0 || glog.GetTypeBox() == Box.Type.DOUBLE) {
            touchDelay += Defines.TouchDelay;
        }
        SetScore();

        NextMove();
        if (_isTutorial) DoTurn(talkBox.turn);
        // The help hand stays up until the first box lands outside the tutorial.
        if (!isTutorial && floor == 1) HelpHand.active = false;
    }

    /// <summary>
    /// Destroys the friend marker at the floor just reached, if any. Its destroy callback then
    /// awards sugar through OnSugarEffect.
    /// </summary>
    void AttackFriend() {
        Friend f = friendView.GetFloorToFriend(floor);
        if (f != null) {
            boomani.Play(f.transform.position);
            SoundPlay(SoundList.BOOM);
            f.DestroyFunction = OnSugarEffect;
            f.destroy();
        }
    }

    /// <summary>
    /// Sugar depends on whose marker it was: 3 for "me", 2 for "user", otherwise 1. One flying
    /// sugar is played per point, and AddSugar runs as each one completes.
    /// </summary>
    void OnSugarEffect(bool me, bool user, Vector3 pos) {
        if (me) {
            sugarUI.Value += 3;
            sugarManager.Play(pos);
            sugarManager.Play(pos);
            sugarManager.Play(pos);
        }
        else if (user) {
            sugarUI.Value += 2;
            sugarManager.Play(pos);
            sugarManager.Play(pos);
        }
        else {
            sugarUI.Value += 1;
            sugarManager.Play(pos);
        }
    }

    void AddSugar() {
        SoundPlay(SoundList.GET_SUGAR);
        sugarUI.AddSugar(1);
    }

    /// <summary>
    /// Each success adds 10000. From combo 2 upward it also adds combo.score times the combo,
    /// capped at 50. Example: combo 60 with score 50 adds 10000 + 2500.
    /// </summary>
    void SetScore() {
        myscore += 10000;
        int comboCalcCount = combo.GetCombo();
        if(comboCalcCount > 50) comboCalcCount = 50;
        if (combo.GetCombo() > 1) {
            myscore += combo.score * comboCalcCount;
        }
				 if(combo.GetCombo() > 1 && (itemList.Contains(ItemPopup.ItemType.COMBO) || itemList.Contains(ItemPopup.ItemType.COMBO_SALE))){
				 	lormevex.PlayResult.COMBOBONUS += ( 50 * comboCalcCount);
				 }

        score.value = myscore;
    }

    /// <summary>
    /// The placement marker shows at the landed box's x only up to beforefloor.
    /// </summary>
    void ViewBeforeMark(float tx) {
        if (floor <= beforefloor) {
            before.Visible = true;
            before.Move(tx, angel.GetY());
        }
        else {
            before.Visible = false;
        }
    }

    /// <summary>
    /// Counts down an active magnet run. The landing that ends it adds a touch cooldown if the box
    /// had the magnet effect. A magnet box landing without a full gauge starts a new run of
    /// MagnetCount landings.
    /// </summary>
    void DoMagnetEffect(Vector3 pos, Box.Type effectType) {        
        if (magnetcount > 0) {
            magnetcount--;
            if (magnetcount == 0) {
                magnetEffect.Stop();
                if (effectType == Box.Type.MAGNET) {
                    touchDelay += Defines.TouchDelay;
                }
            }
        }
        if (oldBoxType == Box.Type.MAGNET && !gaugebar.IsFullGauge()) {
            magnetcount = Defines.MagnetCount;            
            magnetEffect.Play(pos);
        }
    }

    /// <summary>
    /// The time bonus drops in a straight line with distance from screen center x = 0. Example:
    /// TimeBonus 1 and TimeBonusDistance 200 give 0.75 at x = 50. Past the distance it goes
    /// negative and is still passed to AddTime.
    /// </summary>
    void SuccessBonusTime(Vector3 v) {
        float value = (Mathf.Abs(v.x) / Defines.TimeBonusDistance);
        timebonus = Defines.TimeBonus - (Defines.TimeBonus * value);

        if (timebonus > 0)
            timebonusUI.Play(TimeBonusUI.Type.ONE);

        // Fever landings use up gauge and give a fifth of the bonus. When the gauge is empty a
        // cooldown is added. Magnet landings give a third. Plain landings give the full bonus, or
        // double it inside the good zone.
        if (gaugebar.IsFullGauge()) {
            gaugebar.UseGauge();
            feverLife.RemoveLife(gaugebar.RemainCount);
            if (gaugebar.RemainCount == 0) {
                touchDelay += Defines.TouchDelay;
            }
            gameTimer.AddTime(timebonus / 5);
        }
        else if (magnetEffect.isPlay) {
            gameTimer.AddTime(timebonus / 3);
        }
        else {
            gameTimer.AddTime(timebonus);

            if (CheckGood(v)) {
                gameTimer.AddTime(timebonus);
                if (timebonus > 0)
                    timebonusUI.Play(TimeBonusUI.Type.TWO);
            }
        }
    }

    /// <summary>
    /// Raises the floor by one and updates everything tied to it. The lives appear only when
    /// lifeFloor is reached. The view starts scrolling from floor 3, and before that the angel
    /// itself rises.
    /// </summary>
    void UpStair() {
        floor++;

        if (floor == lifeFloor && !_isTutorial) {
            gameLife.life = life;
            SoundPlay(SoundList.LIFEON);
        }

        friendView.UpdateView();
        floorDisplay.ChangeFloor(floor);
        AttackFriend();

        if (floor > 2) {
            scroll.StartScroll(-((floor - 2) * Defines.floorHeight));

            if (angel.GetY() < Defines.AngelMaxUp) {
                angel.UpBalance();
            }
        }
        else {
            angel.UpBalance();
            angel.UpStair();
        }
				// 스피드 업 체크
        if ((floor % Defines.SpeedUpFloor) == 0) {
            angel.SpeedUp();
            speedUp.Play();
        }
    }

    public void PlayNormalParticle(Vector3 v) {
        particleManager.PlayUp(v, 0.3f);
    }

    /// <summary>
    /// Uses prevBox, so at least one box must have landed before the gauge calls this.
    /// </summary>
    public void PlayFeverParticle() {
        particleManager.PlayDown(prevBox.transform.position, 0.3f);
    }

    void RemoveAllParticle() {
        particleManager.AllStop();
    }

    /// <summary>
    /// Superstar sets a custom gauge value of 59, star fills the gauge, and double scores and
    /// climbs a second floor at once.
    /// </summary>
    void UseEffectBox(Box.Type type) {
        switch (type) {
            case Box.Type.SUPERSTAR:
                gaugebar.SetCustomGauge(59);
                break;
            case Box.Type.STAR:
                gaugebar.SetGauge(gaugebar.MaxCount());
                break;
            case Box.Type.DOUBLE:
                SetScore();
                UpStair();
                break;
        }
    }

    /// <summary>
    /// A good landing is within BoxGoodZone of the previous box and above floor 1.
    /// </summary>
    bool CheckGood(Vector3 v) {
        float Dist = Mathf.Abs(prevboxX - v.x);
        if (Dist <= Defines.BoxGoodZone && floor > 1) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// A good landing adds 2 to the gauge and a normal one adds 1. The effects play only if that
    /// did not fill the gauge. A magnet box that would fill the gauge with 1 more adds nothing.
    /// </summary>
    void AddGauge(Vector3 v, Box.Type type) {
        if (CheckGood(v) && type != Box.Type.MAGNET) {            
            gaugebar.AddGauge(2);
            if (!gaugebar.IsFullGauge()) {
                good.Play();
                SoundPlay(SoundList.GOOD);
                PlayNormalParticle(v);
                PlayNormalParticle(v);
                SoundPlay(SoundList.PARTICLE);
            }
        }
        else {            
            if (type == Box.Type.MAGNET && gaugebar.CheckFull(1)) {
                return;
            }
            gaugebar.AddGauge(1);
            if (!gaugebar.IsFullGauge()) {
                PlayNormalParticle(v);
								SoundPlay(SoundList.PARTICLE);
            }
        }
    }

    public void SoundPlay(SoundList name) {
        switch (name) {
            case SoundList.GOOD:
                // Picks one of five voice clips with suffix 0 to 4. The int overload of
                // Random.Range excludes its maximum.
                int rValue = Random.Range(0,5);
                SoundControl.instance.PlayVoice("VoiceGood"+rValue);
                break;
            case SoundList.FEVER:
                SoundControl.instance.PlayVoice("VoiceSugarTime");
                break;
            case SoundList.DIVE:
                SoundControl.instance.Play("Dive");
                break;
            case SoundList.TIMEUP:
                SoundControl.instance.PlayVoice("VoiceTimeUp");
                break;
            case SoundList.LASTBONUS:
                SoundControl.instance.PlayVoice("VoiceLastBonus");
                break;
            case SoundList.LIFEON:
                SoundControl.instance.Play("LifeOn");
                break;
            case SoundList.BGM:
                SoundControl.instance.PlayBGM("BGM_Game");
                break;
            case SoundList.BOX_PUT:
                SoundControl.instance.Play("BoxPut");
                break;
            case SoundList.MAGNET:
                SoundControl.instance.PlayWithNoStop("Item_Magnet");
                break;
            case SoundList.BOX_FAIL:
                SoundControl.instance.Play("BoxFail");
                break;
            case SoundList.BOX_LANDING:
                SoundControl.instance.Play("BoxLanding");
                break;
            case SoundList.GET_SUGAR:
                SoundControl.instance.PlayWithNoStop("GetSugar");
                break;
            case SoundList.BOOM:
                SoundControl.instance.Play("balloon1");
                break;
            // PARTICLE has no sound.
            case SoundList.PARTICLE:
                break;
        }
    }

    /// <summary>
    /// Gauge callback for fever start. It shows the fever lives, flips the screen and shows the
    /// help hand. Calls after the game stops are ignored.
    /// </summary>
    public void StartFeverTime() {
        if (isGame) {
            feverLife.SetLife(gaugebar.RemainCount);
            SoundPlay(SoundList.FEVER);
            angel.BodyAnimation(Angel.AnimationType.HAPPY);
            scroll.ScreenInversion(true);
            HelpHand.active = true;
        }
    }

    public void EndFeverTime() {
        if (isGame) {
            angel.StartMove();
            angel.BodyAnimation(Angel.AnimationType.IDLE);
            scroll.ScreenInversion(false);
            HelpHand.active = false;
        }
    }

    /// <summary>
    /// Handles a missed box. Below floor 5 the box gets the dive animation. From lifeFloor on, each
    /// miss costs a life. With no lives left and no last-time phase running, the time item gives
    /// TimeUp's 5 extra seconds, and without it the round ends.
    /// </summary>
    public void FailBox(Box box) {
        if (floor < 5) {
            box.DiveBox = StartDiveAnimation;
        }

        if (floor >= lifeFloor)
            gameLife.life = --life;

        angel.BodyAnimation(Angel.AnimationType.SUPRISE);

        if (life <= 0 && !gameTimer.isLastTime()) {
            // 아이템 타임 시간을 사용함
            if (isItemTime) {
                TimeUp();
            }
            else {
                // 게임을 끝냄
                angel.BodyAnimation(Angel.AnimationType.SAD);
                GameStop();
                LastShow();
								return;
            }
        }

        // A miss resets the combo and lets the player drop again.
        combo.Initialize();
        isLandBox = true;
        if (oldBoxType == Box.Type.MAGNET) {
            oldBoxType = Box.Type.MAGNET;
        }
        else {
            oldBoxType = Box.Type.NORMAL;
        }

        NextMove();
    }

    /// <summary>
    /// Plays the dive animation at the box's position and hides the box.
    /// </summary>
    void StartDiveAnimation(GameObject go) {
        Vector3 boxPos = go.transform.position;
        SoundPlay(SoundList.DIVE);
        diveAnimation.transform.position = boxPos;
        diveAnimation.loop = true;
        diveAnimation.OnComplete = EndDiveAnimation;
        diveAnimation.Play();
        go.SetActiveRecursively(false);
    }

    /// <summary>
    /// Moves the finished animation to x 1500 before stopping it.
    /// </summary>
    void EndDiveAnimation() {
        VectorUtil.x(diveAnimation.transform, 1500);
        diveAnimation.Stop();
    }

    /// <summary>
    /// Prepares the next drop after any landing or miss. When the gauge maximum is above 50, the
    /// next box drops at once.
    /// </summary>
    void NextMove() {
        angel.SetBoxVisible(true);
        angel.SetBoxType(GetBoxSeed());
	        if(!gaugebar.IsFullGauge()){
	    	    scroll.ScreenInversion(false);
	            angel.StartMove();
	        }
        isLandBox = true;

			if(gaugebar.MaxCount() > 50){
				CreateBox();
			}
    }

    /// <summary>
    /// Priority order: fever while the gauge is full, plain boxes during a magnet run, superstar at
    /// floor 0 with that item, normal below floor 5, then the shuffled seed list. NORMAL seeds are
    /// rolled again by GetNormalBox.
    /// </summary>
    Box.Type GetBoxSeed() {
        if (gaugebar.IsFullGauge()) {
					return Box.Type.FEVER;
        }
        if (magnetcount > 0) {
						return GetNormalBox();
        }
        if (floor == 0) {
            if (itemList.Contains(ItemPopup.ItemType.SUPERSTAR)
                 || itemList.Contains(ItemPopup.ItemType.SUPERSTAR_SALE)) {
				return Box.Type.SUPERSTAR;
            }
        }
        if (floor < 5) {
            return Box.Type.NORMAL;
        }
        if (boxSeed.Count == 0) {
            CreateBoxSeed();
        }
        Box.Type type = boxSeed[0];
        boxSeed.RemoveAt(0);

        if (type == Box.Type.NORMAL) {
			return GetNormalBox();
        }
        else {
			return type;
        }
    }

    /// <summary>
    /// From combo 10, half of normal boxes become COMBO. From floor 100, half of the rest become
    /// SPACE, so with both the chances are 50%, 25% and 25%.
    /// </summary>
    Box.Type GetNormalBox() {
        if (combo.GetCombo() >= 10 && Random.Range(0, 2) == 0) {
			return Box.Type.COMBO;
        }
        else if (floor >= 100 && Random.Range(0, 2) == 0) {
			return Box.Type.SPACE;
        }
        else {
			return Box.Type.NORMAL;
        }
    }

    /// <summary>
    /// Adds the server's counts of double, magnet and star boxes, pads with NORMAL up to
    /// boxSeedCount and draws them all in random order. Example: 1, 2 and 1 with count 10 gives 4
    /// specials among 6 normals. If the specials exceed the count, only boxSeedCount of them are
    /// drawn.
    /// </summary>
    void CreateBoxSeed() {
        int i = 0;

        List<Box.Type> seed = new List<Box.Type>();
        for (i = 0; i < Defines.DoubleSet; i++) {
            seed.Add(Box.Type.DOUBLE);
        }
        for (i = 0; i < Defines.MagnetSet; i++) {
            seed.Add(Box.Type.MAGNET);
        }
        for (i = 0; i < Defines.StarSet; i++) {
            seed.Add(Box.Type.STAR);
        }
        while (seed.Count < boxSeedCount) {
            seed.Add(Box.Type.NORMAL);
        }

        for (i = 0; i < boxSeedCount; i++) {
            int rand = Random.Range(0, seed.Count);
            boxSeed.Add(seed[rand]);
            seed.RemoveAt(rand);
        }
    }

    /// <summary>
    /// From floor 10, boxes more than 9 floors below the top are hidden. Example: at floor 15,
    /// boxes on floors 0 to 5 are hidden.
    /// </summary>
    void ShiftBox() {
        for (int i = 0; i < boxManager.boxs.Length; i++) {
            if (boxManager.boxs[i] != null) {
                if (floor >= 10) {
                    if (boxManager.boxs[i].GetComponent<Box>().floor < floor - 9) {
                        boxManager.boxs[i].SetActiveRecursively(false);
                    }
                }
            }
        }
    }

		/// <summary>
		/// Allows the rebirth offer only once per round. Initialize sets it back to true.
		/// </summary>
		bool showRebirthItemPopup = true;

    /// <summary>
    /// Timer callback, also called from FailBox. With the time item, the first call grants 5 more
    /// seconds. From floor 10, the first time-up while a box is not falling stops play without
    /// GameStop and offers rebirth. Otherwise the round ends and the time-up animation leads into
    /// LastShow.
    /// </summary>
    public void TimeUp() {
			Debug.Log("timeup");
        if (isItemTime) {
            // TIME 아이템 사용시
            isItemTime = false;
            gameTimer.LastTime(5.0f);
			Debug.Log("timeup 1");
        }else if (floor >= 10 && life >= 0 && showRebirthItemPopup && isGame && isLandBox) {
				showRebirthItemPopup = false;
			// The completion callback is cleared so the time-up animation does not start the end
			// bonus while the rebirth popup is open.
			timeUp.completeFunction = null;
			angel.BodyAnimation(Angel.AnimationType.END);
			gaugebar.EndGauge();
			angel.SetBoxVisible(false);
			SoundPlay(SoundList.TIMEUP);
				_isGame = false;
				magnetcount = 0;
			angel.StopMove();
			magnetEffect.Stop();

			DisableButton();
			gameTimer.StopTimer();

			timeUp.Play();

				// 유저가 10층 이상 성공시 아이템 구입 팝업
				Invoke("ShowItemRebirthPopup", 1.5f);
			Debug.Log("timeup 2");
        }else if (!_isPause && isGame && isLandBox) {
			timeUp.completeFunction = LastShow;
			angel.BodyAnimation(Angel.AnimationType.END);
			gaugebar.EndGauge();
			angel.SetBoxVisible(false);
			SoundPlay(SoundList.TIMEUP);
			GameStop();
            timeUp.Play();
			Debug.Log("timeup 3 "+_isPause+isGame+_isGame+isLandBox);
        }
    }

    void LastShow() {
        // The level bonus is a percentage of the score. Example: myscore 200000 with levelBonus 20
        // gives totalscore 240000.
        totalscore = myscore + ((int)myscore * lormevex.GAME_DATA.levelBonus * 0.01f);
        Invoke("StartComboBonus", 1.0f);
    }
    /// <summary>
    /// Drops one bonus box 80 units above the top of the stack, at the stack's x. Its landing runs
    /// NextBonusBox instead of the normal check.
    /// </summary>
    void AddBonusBox() {
        GameObject newBox = boxManager.GetBox();
        float y = prevBox.transform.position.y + 80;
        newBox.transform.position = new Vector3(prevboxX, y, 0);

        Box beforeBox = newBox.GetComponent<Box>();
        beforeBox.LandingBox = NextBonusBox;
        beforeBox.SetType(GetNormalBox());
        DropBox(newBox);

        prevBox = newBox;
    }

    /// <summary>
    /// Each bonus landing climbs a floor without judging position. During the level phase the shown
    /// score also rises by 10000 per box, until that would pass totalscore.
    /// </summary>
    void NextBonusBox(GameObject go) {
        floor++;
        addfloor--;

        friendView.UpdateView();
        floorDisplay.ChangeFloor(floor);
        AttackFriend();

        scroll.speed = 0.3f;
        scroll.StartScroll(-((floor - 2) * Defines.floorHeight));

					if(bonustStep == 2){
						if(totalscore >= (score.value + 10000)){
							score.value += 10000;
						}
					}

        // Bonus boxes are chained 0.05 s apart until addfloor runs out. The combo phase then hands
        // over to the level phase, and the level phase shows totalscore and ends the game a second
        // later.
        if ((int) addfloor > 0) {
            Invoke("AddBonusBox", 0.05f);
        }
        else {

						// Combo보너스 계산 끝났을때
						if(bonustStep == 1){					
	            score.value = myscore;
	            Invoke("StartLevelBonus", 0.05f);
						}else if(bonustStep == 2){
							// Level보너스 계산끝났을 때
	            score.value = totalscore;
	            Invoke("GameEnd", 1.0f);
						}
        }
    }

    /// <summary>
    /// Adds a floor for each 10000 of totalscore above the current floor. Example: totalscore
    /// 264000 at floor 25 gives 26 - 25 = 1 bonus floor.
    /// </summary>
    void StartLevelBonus() {
        int upFloor = (int)((float)totalscore * 0.0001f);
        addfloor = upFloor - floor;
        if ((int) addfloor > 0) {
			// Without combo bonus floors the levelBonus animation plays first; after them this goes
			// straight to AddBonusBox and the animation is not replayed.
            if (bonustStep == 0) {
				bonustStep = 2;
                levelBonus.Play();
                SoundPlay(SoundList.LASTBONUS);
            }
            else {
				bonustStep = 2;
                AddBonusBox();
            }
        }
        else {
            score.value = totalscore;
            Invoke("GameEnd", 1.0f);
        }
    }

    /// <summary>
    /// Adds a floor for each 10000 of myscore above the current floor, then goes on to the level
    /// bonus. Example: myscore 253000 at floor 20 gives 25 - 20 = 5 bonus floors.
    /// </summary>
    void StartComboBonus() {
        int upFloor = (int)((float)myscore * 0.0001f);
        addfloor = upFloor - floor;
        if ((int) addfloor > 0) {
			bonustStep = 1;
            levelBonus.Play();
            SoundPlay(SoundList.LASTBONUS);
        }
        else {
            StartLevelBonus();
        }
    }

    void ChangeAngelHeight() {
        angel.RefreshY();        
    }

    void QuestionHeartStore(Defines.LOBBY_POPUP lobbymenu) {
        Defines.LOBBY_START_VIEW = lobbymenu;
        if (DevServer.HaveSceneManager()) {
            SceneManager.Instance.Go(Defines.Scenes.SceneLobby);
        }
    }

    /// <summary>
    /// Resets pause and time scale before leaving the scene, because a pause sets timeScale to 0.
    /// Logged-in players go to the lobby view passed in, and guests go to the title.
    /// </summary>
    void ExitGame(Defines.LOBBY_POPUP lobbymenu) {
        _isGame = false;
        _isPause = false;
        DevServer.gamePause = false;
        Time.timeScale = 1f;
        gameTimer.StopTimer();
        angel.StopMove();

        Defines.LOBBY_START_VIEW = lobbymenu;
        if (DevServer.HaveSceneManager()) {
            if (DevServer.onLogin) {
                SceneManager.Instance.Go(Defines.Scenes.SceneLobby);
            }
            else {
                GuestExit();
            }
        }
    }

    /// <summary>
    /// Stops input, movement, timer and effects. myscore is taken back from the displayed score.
    /// isEndGameByLife is set when lives ran out and no rebirth item was used.
    /// </summary>
    void GameStop() {
        _isGame = false;
			magnetcount = 0;
        myscore = (int)score.value;
        scroll.ScreenInversion(false);
        angel.StopMove();
        feverLife.SetLife(0);
        magnetEffect.Stop();
        DisableButton();
        gameTimer.StopTimer();
		if(life <= 0 && !isRebirthItemUsed){
			isEndGameByLife = true;
		}
    }

    void GuestExit() {
        if (DevServer.HaveSceneManager()) {
            SceneManager.Instance.Go(Defines.Scenes.SceneTitle);
        }
    }

    /// <summary>
    /// Logged-in players send the result under a loading screen. Guests go straight to the title.
    /// </summary>
    void GameEnd() {
        if (DevServer.onLogin) {
            if (DevServer.HaveSceneManager()) {
                SceneManager.Instance.loadingUI.Open(false);
            }
            ToS_SendFinish();
        }
        else {
            GuestExit();
        }
    }

    void RetrySendFinish() {
        if (DevServer.HaveSceneManager()) {
            SceneManager.Instance.loadingUI.Open(false);
        }
        ToS_SendFinish();
    }

    /// <summary>
    /// Sends the final score and sugar. The reply comes back through OnServerComplete or
    /// OnServerError with the command "FINISH".
    /// </summary>
    void ToS_SendFinish() {
        DevServer.sendFinish(myscore, sugarUI.Value);
    }

    void ToC_SendFinish() {
        if (DevServer.HaveSceneManager()) {
            SceneManager.Instance.loadingUI.Close();
        }
        ExitGame(Defines.LOBBY_POPUP.RESULT);
    }

    void GoTitle() {
        if (DevServer.HaveSceneManager()) {
        	SceneManager.Instance.loadingUI.Close();
        }
        SceneManager.Instance.Go(Defines.Scenes.SceneTitle);
    }

    /// <summary>
    /// Each server reply closes the loading screen first. FINISH leaves for the result view, and
    /// BUYITEMS completes the rebirth purchase.
    /// </summary>
    public void OnServerComplete(string cmd) {
    	CloseLoading();
        switch (cmd) {
            case "FINISH":
                ToC_SendFinish();
                break;
						case "BUYITEMS":
		                ToC_BUYITEMS(true);
                break;
						case "PAYMENT":
								break;
        }
    }

    /// <summary>
    /// A failed FINISH is retried once on its own. The second failure shows the message with a
    /// manual retry. Other errors are then checked by code and level, and level 5 sets auto-login
    /// and sends the player to the title.
    /// </summary>
    public void OnServerError(string cmd, string msg, int errorcode, int errorlevel) {
        if (DevServer.HaveSceneManager()) {
            SceneManager.Instance.loadingUI.Close();
            switch (cmd) {
                case "FINISH":
                    sendFinishTryCount++;
                    if (sendFinishTryCount < 2) {
                        ToS_SendFinish();
                    }
                    else {
                        if (DevServer.HaveSceneManager()) {
                            gamdEndStep++;
                            SceneManager.Instance.messagePopup.OpenPopup(MessagePopup.PopupType.Confirm, msg);
                            SceneManager.Instance.messagePopup.YesFunction = new MessagePopup.YesDelegate(RetrySendFinish);
                        }
                    }
                    return;
            }
            switch (errorcode) {
                case 10004:
                    SceneManager.Instance.messagePopup.OpenPopup(MessagePopup.PopupType.Confirm, msg);
                    SceneManager.Instance.messagePopup.YesFunction = new MessagePopup.YesDelegate(RetrySendFinish);
                    break;
            }
            switch (errorlevel) {
                case 5:
                    DevServer.isAutoLogin = true;
                    SceneManager.Instance.messagePopup.OpenPopup(MessagePopup.PopupType.Confirm, msg);
                    SceneManager.Instance.messagePopup.YesFunction = new MessagePopup.YesDelegate(GoTitle);
                    break;
            }
        }
    }


	/// <summary>
	/// The gold store and the rebirth popup take turns, so closing the store brings the rebirth
	/// offer back.
	/// </summary>
	void OpenGoldPopup(){
		goldPopup.SetVisible(true);
		itemRebirthPopup.SetVisible(false);
	}

	void CloseGoldPopup(){
		goldPopup.SetVisible(false);
		itemRebirthPopup.SetVisible(true);
	}

	void OpenLoading(bool black){
		if(DevServer.HaveSceneManager()){
				Debug.Log("Game OpenLoading");
			SceneManager.Instance.loadingUI.Open(black);
		}
	}
	void CloseLoading(){
		if(DevServer.HaveSceneManager()){
				Debug.Log("Game CloseLoading");
			SceneManager.Instance.loadingUI.Close();
		}
	}

	/// <summary>
	/// If the Line login check finds a different member, the game is resumed to restore time scale
	/// and volume and the player is sent to the title. After a Line purchase, gold is fetched again
	/// under a loading screen.
	/// </summary>
	public void onLineComplete(LineManager.LineRequest request){
				Debug.Log("Game onLineComplete");
			CloseLoading();
		        switch (request) {
		            case LineManager.LineRequest.LOGIN_CHECK:
		                if (DevServer.memberNo != LineManager.instance.currentMemberNo().ToString()) {
		                ResumeGame();
		                    GoTitle();
		                }
		                break;
		            case LineManager.LineRequest.PURCHASE:
                    OpenLoading(false);
						DevServer.refreshGold();

		                break;
		        }
	}


	   void onLineError(LineManager.LineRequest request, int error, string msg) { 
				Debug.Log("Game onLineError");
			CloseLoading();
	        switch (request)
	        {
	            case LineManager.LineRequest.PURCHASE:
	                SceneManager.Instance.messagePopup.OpenPopup(MessagePopup.PopupType.Confirm, msg);
	                break;
	        }
	    }

	    void BuyGold(StorePopup.BuyItem item) {
	        Debug.Log("BuyGold");
	        choiceGold = item;
	        BuyGoldOK();
	    }
	    /// <summary>
	    /// The product ID is a platform prefix, one for iPhone and one for every other platform,
	    /// joined with the suffix of the chosen gold pack.
	    /// </summary>
	    void BuyGoldOK() {
	    	OpenLoading(false);
	        string shopHead;
	        if (Application.platform == RuntimePlatform.IPhonePlayer) {
					shopHead = "i_10201_";
	        } else {
					shopHead = "a_10201_";
	        }
	        switch (choiceGold) {
		        case StorePopup.BuyItem.ONE:
	            	LineManager.instance.purchase(shopHead +"17gold", true);
	                break;
	            case StorePopup.BuyItem.TWO:
	            	LineManager.instance.purchase(shopHead +"55gold", true);
	                break;
	            case StorePopup.BuyItem.THREE:
	            	LineManager.instance.purchase(shopHead +"230gold", true);
	                break;
	            case StorePopup.BuyItem.FOUR:
	            	LineManager.instance.purchase(shopHead +"375gold", true);
	                break;
	            case StorePopup.BuyItem.FIVE:
	            	LineManager.instance.purchase(shopHead +"730gold", true);
	                break;
	          }
	    }
	    void ViewGoldProvisition(StorePopup.ClickItem item) {
	         Debug.Log("Game ViewGoldProvisition");
	         switch (item) {
	            case StorePopup.ClickItem.ONE: 
			      	   OpenURL(Defines.LINE_URL.GOLD1);
	                break;
	            case StorePopup.ClickItem.TWO:
		      	    OpenURL(Defines.LINE_URL.GOLD2);
	                break;
	          }
	    }

	    /// <summary>
	    /// Opens the matching page in the Line webview.
	    /// </summary>
	    void OpenURL(Defines.LINE_URL urltype) {
	        Debug.Log("Game OpenURL");
	        switch (urltype) {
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



}
