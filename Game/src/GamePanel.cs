/*
 * Drives the in-battle HUD: it links button clicks and GameEventDispatcher events to gameplay
 * calls on GameManager, GameSceneManager, DataManager and LevelManager, and redraws counters,
 * timers, health bars, crosshair and dialogue from their shared state. Awake resets per-level
 * counters. Start draws health, registers listeners, sets up the chapter's gun and buttons, then
 * shows task 0. OnDisable saves data and clears the dispatcher's listeners. Update runs the
 * per-frame work: held fire, Escape pause, lock cooldown, rifle zoom, the drink meter, level
 * timers and the NPC dialogue queue. Goal progress and item counts live in the DataManager and
 * LevelManager singletons, so the panel reads and writes those instead of owning the numbers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

/// <summary>
/// Most public fields are scene references set in the Inspector; Start, Update and the click
/// handler dereference them without null checks, so each one must be assigned in the scene.
/// </summary>
public class GamePanel : MonoBehaviour
{
    /// <summary>
    /// Icons for the bounty goals, in parallel with awardLevelGoals; SetAwardLevelGoal writes
    /// goalimg[index], so it needs at least as many entries as there are goals shown.
    /// </summary>
    [SerializeField, Header("任务图标")]
    Image[] goalimg;

    public GameObject PauseBtn;
    public GameObject ChangeBullit;
    public GameObject crossStart;
    public Transform bulletNumTran;
    public float crossStarMoveSpeed;
    public GameObject gamePauseImg;
    public GameObject notGamePauseImg;
    public GameObject pausePanel;
    /// <summary>
    /// Copied into GameSceneManager.CameraRotateSensitivity every frame in Update, so any other
    /// value written there is replaced by this one on the next frame.
    /// </summary>
    private float lookspeed = 0.5f;

    public Text surplus;
    public Text taskGoalLimitTime;
    public Text totalTime;

    /// <summary>
    /// 赏金模式任务、选关界面从左至右
    /// </summary>
    public Text[] awardLevelGoals;

    public Text surplusNum;
    public Text taskGoalLimitTimeNum;
    public int taskSurplusNum;
    public int plotSurplusNum;
    public GameObject UIObj;
    private bool isChack = false;
    /// <summary>
    /// Max life from the role config for the current player's level, stored by ShowRoleInit and
    /// used to draw a full health bar.
    /// </summary>
    public int RecoverHpNum;

    public SkillControl skill;
    public Button changeGunBtn;                         // 换枪
    public Button lockBtn;                              // 锁血
    public Button BoomBtn;                              // 手雷
    public Transform BoomBtnEffect;                     // 引导手雷特效
    [Header("手动射击按钮")]
    public Button LeftShootBtn;
    public Button RightShootBtn;

    [Header("射击按钮")]
    public Transform ShootBtn;

    public Button drinkBtn;                             // 喝酒一拳超人
    /// <summary>
    /// True only while the wine meter is full and no drink is running; OnButtonClick ignores
    /// drinkBtn unless it is set.
    /// </summary>
    public bool isCankDrink = false;                    // 是否可以喝酒
    [CNName("喝酒等待CD")]
    public float WaitDrinkCD = 40;                      // 喝酒累积时间
    [CNName("喝酒时长")]
    public float SuperDrinkCD = 20;                     // 喝酒后无敌时间
    /// <summary>
    /// While true, SetWineValue counts drinkCD down. Awake sets it true with drinkCD at 0, so the
    /// first frame runs the reset branch once and turns it off until the next drink.
    /// </summary>
    public bool isReduice;                              // 是否累积喝酒
    /// <summary>
    /// Gates the filling phase and makes the pulse tween and isCankDrink get set once per fill
    /// rather than every frame.
    /// </summary>
    private bool isAddWine = true;
    public float drinkCD = 0;

    public Button sniperBtn;
    public Button sniperShoot;
    public Button recoverBtn;

    public Transform RoleBloodTran;                     // 主角血量
    public Transform RoleBloodRed;
    public Transform RoleBloodGrey;
    public float roleBloodShakeTime;
    public GameObject awardLevelGoldShow;

    public NumberController ScorePanel;
    public GameObject SpcailTaskObj;

    public Sprite[] bulletSprite;
    public GameObject bullteNum;
    public GameObject wujing;

    public GameObject golePig;
    public GameObject HPInvrease;
    private GameObject objCreat;
    public ShowKillNum showKillNum;
    public ShowEnemyEffect headKillEffect;

    public Transform talkWithStoryTran;
    public Text storyTalkText;

    public Transform talkWithNpcTran;
    public Transform roleTalkTran;
    public Transform npcTalkTran;
    public Sprite[] npcIcons;
    public Sprite[] roleIcons;

    public Text roleTalkText;
    public Text NpcTalkText;

    public Text bombNumText;
    public Text recoverNumText;

    public Image wine;
    /// <summary>
    /// Seconds accumulated toward a full meter; reset to 0 when a drink runs out.
    /// </summary>
    public float wineValue;

    // 特殊任务相关
    public Text[] specialTasks;
    public Image[] specialTaskAwards;
    public GameObject[] specialTaskFinishs;

    public Sprite[] awardBoxTypeImg;

    /// <summary>
    /// Resets the drink state, the gold count and DataManager.ReliveCount before Start, then logs
    /// the level start through SDKManager with the selected chapter index and chapter type.
    /// </summary>
    private void Awake()
    {
        wineValue = 0;// 一拳超人喝酒
        isAddWine = true;
        isCankDrink = false;
        isReduice = true;
        goldNum = 0;
        DataManager.Instance.ReliveCount = 0;
        SDKManager.instance.SetGameLevelLog(DataManager.Instance.curSelectChapterI, GameManager.instance.curChapterType, false, string.Empty);
    }

    /// <summary>
    /// Runs when the panel object is disabled or destroyed: saves role, achievement and enemy-card
    /// data, sets awardPanelType back to UI中, and drops the dispatcher listeners.
    /// </summary>
    private void OnDisable()
    {//存储数据
        DataManager.Instance.SaveRoleData();
        DataManager.Instance.SaveAchieve();
        DataManager.Instance.SaveEnemyCardData();

        DataManager.Instance.awardPanelType = OpenAwardPanelType.UI中;

        // The handlers registered in AddListener are lambdas that capture this panel, so they are
        // cleared here along with the panel going inactive.
        GameEventDispatcher.ClearListener();//移除事件监听
    }

    // Use this for initialization
    void Start()
    {
        // Order matters: health is drawn first, and AddListener runs before InitGamePanel, so
        // events raised while the starting gun is switched in already find their handlers.
        ShowRoleInit();
        SoundManager.self.SetPlayBgAC(LevelManager.instance.curLevelInfo.level_bgfight);

        isChack = true;
        AddListener();
        InitGamePanel();

        // The buttons below all share OnButtonClick, which tells them apart by comparing the
        // clicked GameObject; a new button needs both a line here and a branch there.
        EventTriggerListener.Get(changeGunBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(openDoorBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(clossDoorBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(recoverBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(BoomBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(nextStoryBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(sniperBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(PauseBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);

        EventTriggerListener.Get(sniperShoot.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(lockBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(drinkBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);

        // Task 0 becomes levelGoal here, which Update then reads every frame for the counters.
        ShowChapterTask(0);          // 显示第一个任务

        // Caches the pickup label's resting position; ShowGetSomething moves the label back to it
        // before each animation, so this has to run before the first pickup message.
        getSomethingVet = getSomething.localPosition;

        // 设置关卡中的剧情剩余次数和防守任务的倒计时（此时数据已初始化完成）
        PlotManager.self.SetNextGamePlot();
    }

	/// <summary>
	/// 测试用的胜利按钮
	/// </summary>
    public void WinClick()
    {
        // Forces the 胜利 state and runs the same fade-to-win path that a real victory uses.
        GameManager.instance.gamestate = GameState.胜利;
        Singleton<UIManager>.mInstance.uiGamePanel.SetGameWin(true);
    }

    //特殊任务数据结果展示
    public void ShowSpeicalTaskMess()
    {
        // specialTasks and specialTaskAwards need at least as many entries as specailGoaal;
        // awardBoxType is used directly as an index into awardBoxTypeImg.
        for (int i = 0; i < LevelManager.instance.curLevelInfo.specailGoaal.Length; i++)
        {
            // The label is the localized taskMess text followed by the required kill count, for
            // example the text then "30".
            specialTasks[i].text = LanguageManager.instance.GetLanguageText(LevelManager.instance.curLevelInfo.specailGoaal[i].taskMess) + string.Empty + LevelManager.instance.curLevelInfo.specailGoaal[i].killnum;
            specialTaskAwards[i].sprite = awardBoxTypeImg[LevelManager.instance.curLevelInfo.specailGoaal[i].awardBoxType];
        }
    }

    //判断特殊任务是否完成
    public void JudgeSpecialLevelTaskIsFinish()
    {
        // A special goal completes when the running total of all kills (the 不限种类 slot) reaches its
        // killnum. Example: killnum 20 and a total of 20 finishes it. The isFinish check means the
        // finish marker is switched on at most once per goal.
        for (int i = 0; i < LevelManager.instance.curLevelInfo.specailGoaal.Length; i++)
        {
            //判断是否超过需要击杀数量并且判断特殊任务是否完成
            if (LevelManager.instance.curLevelInfo.specailGoaal[i].killnum <= DataManager.Instance.statisticsKillEnemyNumber[(int)EnemyType.不限种类].allKillNum && LevelManager.instance.curLevelInfo.specailGoaal[i].isFinish == false)
            {
                LevelManager.instance.curLevelInfo.specailGoaal[i].isFinish = true;
                specialTaskFinishs[i].SetActive(true);
            }
        }
    }

    /// <summary>
    /// 加载这一关中的主角初次需要的武器以及本关需要的初次武器
    /// </summary>
    public void InitGamePanel()
    {
        // Starts on the primary slot; only the sniper branch below changes it to 1.
        DataManager.Instance.curSelectGunType = 0;
        drinkBtn.gameObject.SetActive(false);

        // Gun ids 28 and 34 are fixed picks for the sniper and 一拳超人 chapters; the other chapters
        // start with the player's first saved gun, gunId[0].
        if (GameManager.instance.curChapterType == ChapterType.狙击关卡)
        {
            GameManager.instance.SwitchGun(28);
            DataManager.Instance.curSelectGunType = 1;
            // The sniper chapter shows the sniper controls' parent and the lock button, which the
            // other chapters leave as they are.
            sniperBtn.transform.parent.gameObject.SetActive(true);
            lockBtn.gameObject.SetActive(true);                       //开启锁血按钮（白嫖按钮）
            ShowSpeicalTaskMess();
        }
        else if (GameManager.instance.curChapterType == ChapterType.一拳超人)
        {
            GameManager.instance.SwitchGun(34);
            // 一拳超人 hides the recover button's parent and shows the drink button with an empty
            // meter in its place.
            recoverBtn.transform.parent.gameObject.SetActive(false);
            drinkBtn.gameObject.SetActive(true);
            wine.fillAmount = 0;
            ShowSpeicalTaskMess();
        }
        else if (GameManager.instance.curChapterType == ChapterType.赏金模式)
        {
            GameManager.instance.SwitchGun(DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].gunId[0]);
            // Bounty mode draws its first two goals with isInit true, so timers and counters are
            // shown without being decremented; awardLevelGoal needs at least two entries.
            SetAwardLevelGoal(LevelManager.instance.curAwardLevelInfo.awardLevelGoal[0].AwardLevelType, 0, true);
            SetAwardLevelGoal(LevelManager.instance.curAwardLevelInfo.awardLevelGoal[1].AwardLevelType, 1, true);
        }
        else if (GameManager.instance.curChapterType == ChapterType.修女关卡)
        {
            GameManager.instance.SwitchGun(DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].gunId[0]);
            ShowSpeicalTaskMess();
        }
        else if (GameManager.instance.curChapterType == ChapterType.Boss关卡)
        {
            GameManager.instance.SwitchGun(DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].gunId[0]);
            ShowSpeicalTaskMess();
        }
        else if (GameManager.instance.curChapterType == ChapterType.基础模式)
        {
            GameManager.instance.SwitchGun(DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].gunId[0]);
            // In chapter index 0, when gun 1 isn't owned, gun 34 is switched in through
            // GameSceneManager after the saved gun was switched in through GameManager.
            if (DataManager.Instance.curSelectChapterI == 0 && DataManager.Instance.Guns[1].isHave == false)
            {
                GameSceneManager.Instance.SwitchGun(34);
            }
        }
        // Runs after the gun is chosen, for every chapter type.
        ButtonInit();
    }

    /// <summary>
    /// 按钮生成状态
    /// </summary>
    private void ButtonInit()
    {
        // 射击方式
        GameManager.instance.isAutomaticShoot = PlayerPrefsExtend.Instance().LoadShootMode();

        // Hides the grenade, recover, skill and gun-change buttons first, then turns them back on
        // only for the four standard chapter types; sniper and 一拳超人 chapters keep them hidden.
        ChapterType t = GameManager.instance.curChapterType;

        // 先把所有按钮都关闭掉，在一一初始化他们
        BoomBtn.gameObject.SetActive(false);                // 隐藏手雷按钮
        recoverBtn.gameObject.SetActive(false);             // 隐藏烈酒按钮
        skill.gameObject.SetActive(false);                  // 隐藏技能按钮
        changeGunBtn.gameObject.SetActive(false);           // 隐藏武器切换按钮

        // Inside this branch BMInit turns the grenade and recover buttons on, but the two lines
        // after it override that with isActiveGrenade, so both stay hidden until the grenade guide
        // flag is set.
        if (t == ChapterType.基础模式 || t == ChapterType.赏金模式 || t == ChapterType.修女关卡 || t == ChapterType.Boss关卡)
        {
            ShootBtn.gameObject.SetActive(!GameManager.instance.isAutomaticShoot);

            BMInit();                                       // 初始化手雷药剂按钮
            SkillBtnInit();                                 // 初始化技能按钮

            BoomBtn.gameObject.SetActive(PlayerPrefsExtend.Instance().isActiveGrenade); // 激活手雷按钮
            recoverBtn.gameObject.SetActive(PlayerPrefsExtend.Instance().isActiveGrenade);// 激活烈酒按钮

            // The gun-change button appears only once the second-gun guide flag is saved.
            changeGunBtn.gameObject.SetActive(PlayerPrefsExtend.Instance().isTeachEquipSecondGun); // 武器切换按钮
        }

        // Placed outside the if so every chapter type gets the manual fire button whenever
        // automatic shooting is off.
        ShootBtn.gameObject.SetActive(!GameManager.instance.isAutomaticShoot);              // 射击按钮状态影响战局，所以特殊处理相反显示
    }

    /// <summary>
    /// Shows the skill button only when the current saved player has isHaveRunSkill; it is never
    /// hidden here, since ButtonInit has already hidden it.
    /// </summary>
    private void SkillBtnInit()
    {
        if (DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].isHaveRunSkill)
        {
            skill.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 注册界面的事件监听
    /// </summary>
    public void AddListener()
    {
        // Each handler casts the event args to the concrete type that matches the event name;
        // raising a name with a different args type throws InvalidCastException here.
        GameEventDispatcher.addListener("GunSetFire", (sender, e) =>
        {
            GunSetFireEvent eventType = (GunSetFireEvent)e;
            SetBulletNum(eventType.bulletNum);

        });
        GameEventDispatcher.addListener("EnemyBeShootPoint", (sender, e) =>
        {
            EnemyBeShootPointEvent eventType = (EnemyBeShootPointEvent)e;
            ShowHitEnemyEffect(eventType.enemySite, eventType.enemy);
        });
        GameEventDispatcher.addListener("CreatEnemyBlood", (sender, e) =>
        {
            CreatEnemyBloodEvent eventType = (CreatEnemyBloodEvent)e;
            CreatEnemyBlood(eventType.enemy, eventType.headOffset);
        });

        // Forwards the dialogue id and text key to ShowTalkPanel, which localizes the key.
        GameEventDispatcher.addListener("ShowTalkPanel", (sender, e) =>// 显示剧情对话
        {
            ShowTalkPanelEvent eventType = (ShowTalkPanelEvent)e;
            ShowTalkPanel(eventType.id, eventType.key);
        });
        // The kill-streak event is the entry point for all per-kill bookkeeping in
        // SetContinuouHit.
        GameEventDispatcher.addListener("SetKillEnemyNum", (sender, e) =>
        {
            SetKillEnemyNumEvent eventType = (SetKillEnemyNumEvent)e;
            SetContinuouHit(eventType.num, eventType.enemyType);
        });

        // Uses fixed 0.3-second fades in both directions.
        GameEventDispatcher.addListener("SetSenceBlask", (sender, e) =>
        {
            SetSenceBlaskEvent eventType = (SetSenceBlaskEvent)e;
            SetGamePanelBlack(eventType.isBlack, 0.3f, 0.3f, eventType.tran);
        });
        // Stores the door and box that the open and close buttons will act on, unless the loading
        // bar is already showing.
        GameEventDispatcher.addListener("ShowOpenDoorBtn", (sender, e) =>
        {
            ShowOpenDoorBtnEvent eventType = (ShowOpenDoorBtnEvent)e;
            SetShowOpenDoorBtn(eventType.isOpen, eventType.isclose, eventType.plot, eventType.box);
        });

        GameEventDispatcher.addListener("TalkWithNPC", (sender, e) =>
        {
            TalkWithNPCEvent eventType = (TalkWithNPCEvent)e;
            TalkWithNPC(eventType.curPlot);
        });

        GameEventDispatcher.addListener("ShowCurTask", (sender, e) =>
        {
            ShowCurTaskEvent eventType = (ShowCurTaskEvent)e;
            ShowChapterTask(eventType.id);
        });
        GameEventDispatcher.addListener("ShowRoadDiatance", (sender, e) =>
        {
            ShowRoadDiatanceEvent eventType = (ShowRoadDiatanceEvent)e;
            ShowRoadDistance(eventType.tran);
        });

        // Achievement counting goes straight to DataManager without any UI change.
        GameEventDispatcher.addListener("StatisticsAvhieveNum", (sender, e) =>
        {
            StatisticsAvhieveNumEvent eventType = (StatisticsAvhieveNumEvent)e;
            DataManager.Instance.StatisticsAvhieveNum(eventType.achieveTP);
        });

        GameEventDispatcher.addListener("JudgeAwardLevelGoal", (sender, e) =>
        {
            JudgeAwardLevelGoalEvent eventType = (JudgeAwardLevelGoalEvent)e;
            JudgeCurAwardLevelGoalFinish(eventType.algt);
        });

        // Sent to switch on the grenade button partway through play.
        GameEventDispatcher.addListener("ActiveGrenade", (sender, e) =>//触发手雷
        {
            activeGrenade();
        });

        // Counts refresh only when items are gained (count > 0), and the shadow overlay object is
        // turned off by passing state false.
        GameEventDispatcher.addListener("ItemDataChange", (sender, e) =>//道具数量变化
        {
            ItemDataChange eventType = (ItemDataChange)e;
            if (eventType.item == ItemIdEnum.手雷 && eventType.count > 0) SetBombNum(DataManager.Instance.AllowUseBombNum, false);
            if (eventType.item == ItemIdEnum.药剂 && eventType.count > 0) SetRecoverNum(DataManager.Instance.AllowUseMedNum, false);
        });
        GameEventDispatcher.addListener("HurtEnemySite", (sender, e) =>
        {
            HurtEnemySite eventType = (HurtEnemySite)e;
        });

        //用来播放敌人血量减少数据特效
        GameEventDispatcher.addListener("HurtEnemyNumEvent", (sender, e) =>
        {
            HurtEnemyNumEvent eventType = (HurtEnemyNumEvent)e;
            HurtEnemyNumEffect(eventType.pos, eventType.hurtnum, eventType.IsDanger);
        });

        // Starts the coroutine that keeps calling SwitchGun each physics step until the weapon-box
        // gun is the equipped one.
        GameEventDispatcher.addListener("GetWeaponBox", (sender, e) =>
        {
            GetWeaponBox eventType = (GetWeaponBox)e;
            StartCoroutine(DealChangeGun(eventType.GunID));
        });
    }

    // 激活手雷
    private void activeGrenade()
    {
        // Saves the guide flag so ButtonInit shows the grenade button in later levels too, and
        // lights the guide effect until UseBomb hides it.
        PlayerPrefsExtend.Instance().isActiveGrenade = true;//手动激活备忘录手雷按钮
        PlayerPrefsExtend.Instance().SaveGuideInfo();
        BoomBtn.gameObject.SetActive(PlayerPrefsExtend.Instance().isActiveGrenade); // 激活手雷按钮
        BoomBtnEffect.gameObject.SetActive(true);
    }

    /// <summary>
    /// Shared click handler for the buttons bound in Start. While isClickBtn is false, as it is
    /// during SetGameWin's fade, every click is dropped.
    /// </summary>
    private void OnButtonClick(GameObject go, object _args, params object[] _params)
    {
        if (DataManager.Instance.isClickBtn == false) return;
        int _type = _params.Length == 0 ? 0 : (int)_params[0];       // 默认类型为0

        if (go == changeGunBtn.gameObject)  // 切换武器
        {
            ChangeGun();
        }
        if (go.gameObject == openDoorBtn.gameObject)
        {
            OpenDoorEvent(true);
        }
        if (go.gameObject == clossDoorBtn.gameObject)
        {
            OpenDoorEvent(false);
        }
        if (go == PauseBtn.gameObject)
        {
            SetGamePause();
        }
        // Recover and grenade respond only while the gun is in the 待机 or 射击 state; taps in any
        // other gun state are ignored.
        if (GameSceneManager.Instance.curPlayerGun.curGunStateType == GunState.待机 || GameSceneManager.Instance.curPlayerGun.curGunStateType == GunState.射击)
        {
            if (go.gameObject == recoverBtn.gameObject)
            {
                RecoverHP();
            }
            if (go == this.BoomBtn.gameObject)
            {
                UseBomb();
            }
        }
        if (go == nextStoryBtn.gameObject)
        {
            SetNextStory();
        }
        if (go == sniperBtn.gameObject)
        {
            ShowSniper();
        }
        if (go == sniperShoot.gameObject)
        {
            SetSniperShoot();
        }
        if (go == lockBtn.gameObject)
        {
            SetLockEnemyHead();
        }
        // Drinking is taken only once the meter is full. It stops the pulse tween, restores the
        // button scale and starts a SuperDrinkCD countdown that SetWineValue drains; when drinkCD
        // reaches 0 the meter resets to filling.
        if (go == drinkBtn.gameObject && isCankDrink == true)
        {
            DOTween.Kill(drinkBtn.transform);
            drinkBtn.transform.localScale = Vector3.one;
            drinkCD = SuperDrinkCD;
            isReduice = true;
            GameManager.instance.SetPlayerDrinkWine(SuperDrinkCD);
            isCankDrink = false;
        }

    }

    #region 锁血
    /// <summary>
    /// 设置锁血敌人
    /// </summary>
    public void SetLockEnemyHead()
    {
        // Enforces a 4-second cooldown that Update ticks down only while timeScale is nonzero;
        // presses inside it do nothing. When allowed, one lock head is spawned for each enemy in
        // LevelEnemys.
        if (lockCD <= 0)
        {
            lockCD = 4f;
            // 生成锁血敌人
            for (int i = 0; i < GameSceneManager.Instance.LevelEnemys.Count; i++)
            {
                CreatLockEnemyHead(GameSceneManager.Instance.LevelEnemys[i]);
            }
        }
    }

    /// <summary>
    /// Seconds left before SetLockEnemyHead works again; 0 or below means ready.
    /// </summary>
    public float lockCD = 0;
    public GameObject lockHeadPrefab;
    public Transform lockHeadParent;
    /// <summary>
    /// 创建锁血头像
    /// </summary>
    /// <param name="enemy">锁血敌人</param>
    public void CreatLockEnemyHead(Enemy enemy)
    {
        // Heads come from ResourcePool at the enemy's world position under lockHeadParent, are
        // scaled 4x, and ShowLockEnemyHead is given the enemy it belongs to.
        Transform lockHead = ResourcePool.Instance.Spawn(lockHeadPrefab, enemy.transform.position, Quaternion.identity, lockHeadParent);
        lockHead.localScale = new Vector3(4f, 4f, 4f);
        lockHead.GetComponent<ShowLockEnemyHead>().enemy = enemy;
    }
    #endregion

    #region 狙击
    public GameObject sniperPanel;
    public Slider sniperMagnify;
    public int zoomFov;

    public void ShowSniper()//显示狙击镜
    {
        // Each open resets zoom to 40, the widest value the scroll wheel in Update allows (7 to
        // 40), and keeps the slider in step with it.
        zoomFov = 40;
        sniperMagnify.value = zoomFov;
        GameManager.instance.OpenGunMagnification(zoomFov);
    }

    public void SetSniperShoot()
    {
        // The scope's fire button uses the same SetGunFire call as held fire in Update.
        GameManager.instance.SetGunFire();
    }
    #endregion

    #region 恢复HP
    public void RecoverHP()
    {
        // Heals the HP lost, capped at a fraction of max HP. Example: max 100, current 30, rate
        // 0.5 gives loss 70, cap 50, addHP 50; at current 80 the loss of 20 is under the cap, so
        // addHP is 20. The int cast truncates, so a loss under 1 HP heals nothing and uses no
        // item.
        float curHP = GameSceneManager.Instance.curMoveController.healthController.curHp;
        float roleMaxHP = GameSceneManager.Instance.curMoveController.healthController.HP;
        float hpLose = roleMaxHP - curHP;                                      // 主角损失的血量

        if (DataManager.Instance.AllowUseMedNum > 0)
        {
            float recoverRate = DataManager.Instance.ReturnMedicineHp();        // 药剂w任务产物加成
            int addHP = (int)(hpLose > roleMaxHP * recoverRate ? roleMaxHP * recoverRate : hpLose); // 实际恢复的血量
            if (addHP > 0)
            {
                // Payment.UseItem gates the heal; if it returns false, neither HP nor the
                // allowance changes, but the counter below still refreshes.
                if (Payment.Instance.UseItem(ItemIdEnum.药剂, 1, ItemIdFor.药剂))
                {
                    GameSceneManager.Instance.curMoveController.healthController.AddHp(addHP);
                    DataManager.Instance.AllowUseMedNum--;
                    DataManager.Instance.StatisticsAvhieveNum(Achievetype.使用药剂);
                }
                // Passing state true keeps the overlay object active; SetRecoverNum also sets
                // IsFreeze whenever any remain.
                SetRecoverNum(DataManager.Instance.AllowUseMedNum, true);
            }
        }
    }
    #endregion

    #region 手雷
    public void UseBomb()
    {
        // Both the per-level allowance and the item payment must pass before the throw; the first
        // successful throw hides the guide effect lit by activeGrenade.
        if (DataManager.Instance.AllowUseBombNum > 0)
        {
            if (Payment.Instance.UseItem(ItemIdEnum.手雷, 1, ItemIdFor.手雷))
            {
                GameManager.instance.DoArmOperation(ArmState.扔手雷);
                BoomBtnEffect.gameObject.SetActive(false);
                DataManager.Instance.AllowUseBombNum--;
                SetBombNum(DataManager.Instance.AllowUseBombNum, true);
            }
        }
    }
    #endregion

    #region 手雷和药剂按钮
    public SetFreeze recoverShadow;
    public SetFreeze bombShadow;

    private void BMInit()
    {
        // Per-level allowances start at DataManager's max values; each shadow shows only when its
        // count is zero, and both start with IsFreeze false.
        DataManager.Instance.AllowUseBombNum = DataManager.Instance.ReturnBombMax();
        DataManager.Instance.AllowUseMedNum = DataManager.Instance.ReturnMedicineMax();
        BoomBtn.gameObject.SetActive(true);
        recoverBtn.gameObject.SetActive(true);
        recoverNumText.text = DataManager.Instance.AllowUseMedNum.ToString();
        bombNumText.text = DataManager.Instance.AllowUseBombNum.ToString();
        recoverShadow.gameObject.SetActive(DataManager.Instance.AllowUseMedNum == 0 ? true : false);
        recoverShadow.IsFreeze = false;//药剂解冻
        bombShadow.gameObject.SetActive(DataManager.Instance.AllowUseBombNum == 0 ? true : false);
        bombShadow.IsFreeze = false;//手雷解冻
        recoverShadow.Init();
        bombShadow.Init();
    }
    /// <summary>
    /// Updates the label and the overlay: IsFreeze is true whenever num is nonzero, and state
    /// decides whether the overlay object is active before Init runs.
    /// </summary>
    public void SetBombNum(int num, bool state)
    {
        bombNumText.text = num.ToString();
        bombShadow.IsFreeze = num != 0;
        bombShadow.gameObject.SetActive(state);
        bombShadow.Init();
    }
    /// <summary>
    /// Same as SetBombNum, applied to the medicine label and overlay.
    /// </summary>
    public void SetRecoverNum(int num, bool state)
    {
        recoverNumText.text = num.ToString();
        recoverShadow.IsFreeze = num != 0;
        recoverShadow.gameObject.SetActive(state);
        recoverShadow.Init();
    }
    #endregion

    #region 暂停
    /// <summary>
    /// 家在失去焦点的时候
    /// </summary>
    /// <param name="isFocus">isFocus</param>
    void OnApplicationFocus(bool isFocus)
    {
    }

    /// <summary>
    /// 加载失去焦点的事件
    /// </summary>
    /// <param name="isPause">isPause</param>
    void OnApplicationPause(bool isPause)
    {
        // When the app goes to the background, the pause panel opens unless the game is already 暂停
        // or 失败.
        if (isPause)
        {
            //暂停失效时间
            if (GameManager.instance.curGameState != GameState.暂停 && GameManager.instance.curGameState != GameState.失败)
                SetGamePause();
        }
    }

    #endregion

    #region 显示血量
    /// <summary>
    /// 显示角色的血量
    /// </summary>
    public void ShowRoleBlood(float bloodCount, float curRoleBloodCount)
    {
        // Bars are 300 units wide at full health. Red snaps to the new width at once, while grey
        // tweens to it over 1 second, leaving a trailing strip. Example: 40 of 160 gives
        // 40/160*300 = 75. bloodCount must be nonzero.
        RoleBloodRed.GetComponent<RectTransform>().sizeDelta = new Vector2(curRoleBloodCount / bloodCount * 300, 7);
        DOTween.To(() => RoleBloodGrey.GetComponent<RectTransform>().sizeDelta, r => RoleBloodGrey.GetComponent<RectTransform>().sizeDelta = r, new Vector2(curRoleBloodCount * 300 / bloodCount, 5), 1f).SetEase(Ease.Linear);
        // Shakes the whole bar vertically by up to 10 units for roleBloodShakeTime seconds on
        // every call, the initial draw included.
        RoleBloodTran.DOShakePosition(roleBloodShakeTime, new Vector3(0, 10f, 0));
    }

    /// <summary>
    /// 角色生成初始化
    /// </summary>
    public void ShowRoleInit()
    {
        // Max life is read from config row 0, indexed by the current player's saved level, and
        // drawn as a full bar.
        RecoverHpNum = ConfigData.Instance().roleConfigData[0][DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].level].life;
        ShowRoleBlood(RecoverHpNum, RecoverHpNum);
    }

    #endregion

    void Update()
    {
        // Held fire: while gunFireShooting is set, the gun fires every frame. If UIObj is hidden,
        // for example by a fade, the flag is cleared, but this frame still fires once.
        if (gunFireShooting)//射击
        {
            if (!UIObj.activeInHierarchy) { gunFireShooting = false; }
            GameManager.instance.SetGunFire();
        }
        // Escape pauses only while time is running and the state is 游戏中.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (Time.timeScale != 0 && GameManager.instance.curGameState == GameState.游戏中) SetGamePause();
        }


        if (Time.timeScale != 0)
        {
            // The lock cooldown stops while timeScale is 0, so pausing doesn't use it up.
            if (lockCD > 0)
            {
                lockCD -= Time.deltaTime;
            }
        }

        // 狙击镜缩放
        if (GameSceneManager.Instance.curPlayerGun.curGunProperty.curGuntype == GameGunType.步枪)
        {
            // Editor-only controls: Q triggers the lock, the wheel scrolled back widens the view
            // up to 40, and the wheel scrolled forward narrows it down to 7.
            if (Application.isEditor)
            {
                if (Input.GetKeyUp(KeyCode.Q))
                {
                    SetLockEnemyHead();                 // 点击q锁血用
                }
                if (Input.GetAxis("Mouse ScrollWheel") < 0)             //滚轮向后扩大视野
                {
                    if (sniperMagnify.value < 40)
                        sniperMagnify.value++;
                }
                else if (Input.GetAxis("Mouse ScrollWheel") > 0)      //滚轮向前拉近物体
                {
                    if (sniperMagnify.value > 7)
                        sniperMagnify.value--;
                }
            }
            // Every frame while a 步枪 is held, the slider value (from ShowSniper, the wheel or the
            // slider itself) is pushed to the camera's view.
            zoomFov = (int)sniperMagnify.value;
            GameSceneManager.Instance.curMoveController.playerCamera.GetComponent<CameraViewChange>().ChangeView(zoomFov);
        }


        // Does nothing outside 一拳超人 chapters.
        SetWineValue();

        if (Application.isEditor)
        {
            TestSwitchGun();
        }
        GameSceneManager.Instance.CameraRotateSensitivity = lookspeed;
        // Refreshes the timers and task counters every frame; levelGoal stays null until
        // ShowChapterTask picks a goal, and SetChapterSurplusNum handles that case.
        SetChapterSurplusNum(levelGoal);
        // Advances the NPC dialogue queue if one is running.
        ShowTalkWithNpc();
    }

    /// <summary>
    /// 一拳超人设置喝酒
    /// </summary>
    public void SetWineValue()
    {
        // Three phases in 一拳超人: the meter fills over WaitDrinkCD seconds; when full, the button
        // pulses and one drink is allowed; after a drink, drinkCD drains and then everything
        // resets to filling. Example: with WaitDrinkCD 40, the fill reaches 0.5 after 20 seconds.
        if (GameManager.instance.curChapterType == ChapterType.一拳超人)
        {
            // Filling stops as soon as wineValue passes WaitDrinkCD, and it also stops while a
            // drink is available.
            if (wineValue <= WaitDrinkCD && isAddWine && !isCankDrink)
            {
                wineValue += Time.deltaTime;
                wine.fillAmount = wineValue / WaitDrinkCD;
            }
            else if (isAddWine)//onece
            {
                // The loop count of -1 makes the yoyo pulse repeat until OnButtonClick kills the
                // tweens on drinkBtn's transform.
                drinkBtn.transform.DOScale(Vector3.one * 1.05f, 0.4f).SetLoops(-1, LoopType.Yoyo);
                isCankDrink = true;
                isAddWine = false;
            }

            // Runs in the same frame as the filling step, so after a drink the drain overwrites
            // wine.fillAmount.
            if (isReduice)
            {
                if (drinkCD > 0)
                {
                    drinkCD -= Time.deltaTime;
                    wine.fillAmount = drinkCD / SuperDrinkCD;
                }
                else
                {
                    // Re-arms filling from zero and blocks drinking until the meter fills again.
                    isAddWine = true;
                    isReduice = false;
                    isCankDrink = false;
                    wineValue = 0;
                    wine.fillAmount = 0;
                }
            }
        }
    }

    /// <summary>
    /// Set by SetAttack on press and cleared by SetNotAttack on release, then read each frame in
    /// Update.
    /// </summary>
    private bool gunFireShooting;
    public Text bulletNumText;
    private int gunIndex;

    /// <summary>
    /// 设置射击状态为真
    /// </summary>
    public void SetAttack()
    {
        // Firing happens in Update, not here, so a press keeps firing until SetNotAttack or a
        // hidden UIObj clears the flag.
        gunFireShooting = true;
    }//射击事件
    /// <summary>
    /// 外部调用方法：设置不射击状态
    /// </summary>
    public void SetNotAttack()
    {
        gunFireShooting = false;
    }//射击事件取消（鼠标放开）
     /// <summary>
     /// 更新子弹
     /// </summary>
    public void RefreshBullet()
    {
        // A reload is requested only while DataManager.isClick allows it.
        if (DataManager.Instance.isClick)
        {
            GameManager.instance.SetReload();
        }
    }

    /// <summary>
    /// 显示设置子弹发射的数量
    /// </summary>
    /// <param name="num">数字</param>
    public void SetBulletNum(int num)
    {
        // Shown as plain text; the digit-sprite version is ShowBulletNum.
        bulletNumText.text = num.ToString();//显示子弹数量
    }

    /// <summary>
    /// 预制体显示子弹数量的方法
    /// </summary>
    /// <param name="num">数字</param>
    /// <param name="sprites">数字的图组</param>
    public void ShowBulletNum(int num, Sprite[] sprites)
    {
        // 900 or more shows the wujing object instead of digits. Below that, each decimal digit
        // spawns one pooled image under bulletNumTran. Example: 125 gives '1', '2', '5', so
        // sprites[1], sprites[2] and sprites[5].
        if (num >= 900)
            wujing.SetActive(true);
        else
        {
            wujing.SetActive(false);
            string str = num.ToString();
            char[] _num = str.ToCharArray();
            for (int i = 0; i < _num.Length; i++)
            {
                // Subtracting '0' turns the character into its digit value, so '7' becomes 7;
                // sprites must hold ten digit sprites indexed 0 to 9.
                int index = _num[i] - '0';

                GameObject obj = GameManager.instance.UIPool.SetSpawn(bullteNum, bulletNumTran.position, Quaternion.identity);

                obj.transform.SetParent(bulletNumTran);

                // The scale is reset to 1 after reparenting so the parent's scale doesn't change
                // the digit size.
                obj.transform.localScale = new Vector3(1f, 1f, 1f);

                obj.GetComponent<Image>().sprite = sprites[index];
            }

        }
    }

    /// <summary>
    /// 设置遊戲暫停
    /// </summary>
    public void SetGamePause()
    {
        // Switches only the state and the panels; TimeScale.SetPause isn't called here, while
        // SetGameNotPause calls it with false.
        SoundManager.self.SetPlayAudio(UIAudioType.普通按钮点击);
        GameManager.instance.curGameState = GameState.暂停;
        gamePauseImg.SetActive(false);
        notGamePauseImg.SetActive(true);
        pausePanel.SetActive(true);
        // Closes the scope if it is open.
        if (sniperPanel.gameObject.activeInHierarchy) { GameSceneManager.Instance.CloseGunMagnification(); }

    }

    /// <summary>
    /// 取消暫停
    /// </summary>
    public void SetGameNotPause()
    {
        SoundManager.self.SetPlayAudio(UIAudioType.普通按钮点击);
        // Restores the 游戏中 state and the pause icons, and unpauses time.
        GameManager.instance.curGameState = GameState.游戏中;
        gamePauseImg.SetActive(true);
        notGamePauseImg.SetActive(false);
        pausePanel.SetActive(false);
        TimeScale.SetPause(false);
        // Re-reads the saved ShootMode on resume: automatic mode hides the manual fire button, and
        // isAutomaticShoot is updated to match.
        ShootBtn.gameObject.SetActive(!PlayerPrefsExtend.Instance().ShootMode);             // 射击按钮状态影响战局，所以特殊处理相反显示
        GameManager.instance.isAutomaticShoot = PlayerPrefsExtend.Instance().ShootMode;
    }

    IEnumerator DealChangeGun(int GunID)//此枪乃自动换枪
    {
        // Calls SwitchGun every physics step while the equipped gun index differs from GunID; if
        // that gun is already equipped, the loop body never runs. The trial message appears only
        // on the step where the check right after SwitchGun sees the match.
        while (GameSceneManager.Instance.curPlayerGun.curGunI != GunID)
        {
            GameManager.instance.SwitchGun(GunID);
            if (GameSceneManager.Instance.curPlayerGun.curGunI == GunID)
            {
                GameObject obj = GameManager.instance.UIPool.SetSpawn(Resources.Load("Prefab/UI/WeaponTrialMess") as GameObject, GameManager.instance.UIPool.transform.position, Quaternion.identity);
                // The message is the localized "WeaponTrialMess" text followed by the gun's name
                // from DataManager.Guns.
                obj.GetComponent<WeaponTrialMess>().MessTxt.text = LanguageManager.instance.GetLanguageText("WeaponTrialMess") + DataManager.Instance.Guns[GunID].gunName;
                obj.GetComponent<WeaponTrialMess>().Init();
            }
            yield return new WaitForFixedUpdate();
        }
    }

    /// <summary>
    /// 测试方法：测试枪械
    /// </summary>
    private void TestSwitchGun()
    {
        // Editor-only keys called from Update: E swaps slots, G throws a grenade, and the number
        // row, F-keys and letters pick fixed gun ids from 0 to 34; Home forces a win.
        if (Input.GetKeyUp(KeyCode.E)) ChangeGun();
        if (Input.GetKeyUp(KeyCode.G)) GameManager.instance.DoArmOperation(ArmState.扔手雷);
        if (Input.GetKeyUp(KeyCode.Alpha0)) GameManager.instance.SwitchGun(0);
        if (Input.GetKeyUp(KeyCode.Alpha1)) GameManager.instance.SwitchGun(1);
        if (Input.GetKeyUp(KeyCode.Alpha2)) GameManager.instance.SwitchGun(2);
        if (Input.GetKeyUp(KeyCode.Alpha3)) GameManager.instance.SwitchGun(3);
        if (Input.GetKeyUp(KeyCode.Alpha4)) GameManager.instance.SwitchGun(4);
        if (Input.GetKeyUp(KeyCode.Alpha5)) GameManager.instance.SwitchGun(5);
        if (Input.GetKeyUp(KeyCode.Alpha6)) GameManager.instance.SwitchGun(6);
        if (Input.GetKeyUp(KeyCode.Alpha7)) GameManager.instance.SwitchGun(7);
        if (Input.GetKeyUp(KeyCode.Alpha8)) GameManager.instance.SwitchGun(8);
        if (Input.GetKeyUp(KeyCode.Alpha9)) GameManager.instance.SwitchGun(9);
        if (Input.GetKeyUp(KeyCode.F1)) GameManager.instance.SwitchGun(10);
        if (Input.GetKeyUp(KeyCode.F2)) GameManager.instance.SwitchGun(11);
        if (Input.GetKeyUp(KeyCode.F3)) GameManager.instance.SwitchGun(12);
        if (Input.GetKeyUp(KeyCode.F4)) GameManager.instance.SwitchGun(13);
        if (Input.GetKeyUp(KeyCode.F5)) GameManager.instance.SwitchGun(14);
        if (Input.GetKeyUp(KeyCode.F6)) GameManager.instance.SwitchGun(15);
        if (Input.GetKeyUp(KeyCode.F7)) GameManager.instance.SwitchGun(16);
        if (Input.GetKeyUp(KeyCode.F8)) GameManager.instance.SwitchGun(17);
        if (Input.GetKeyUp(KeyCode.F9)) GameManager.instance.SwitchGun(18);
        if (Input.GetKeyUp(KeyCode.F10)) GameManager.instance.SwitchGun(19);
        if (Input.GetKeyUp(KeyCode.F11)) GameManager.instance.SwitchGun(20);
        if (Input.GetKeyUp(KeyCode.Z)) GameManager.instance.SwitchGun(21);
        if (Input.GetKeyUp(KeyCode.X)) GameManager.instance.SwitchGun(22);
        if (Input.GetKeyUp(KeyCode.C)) GameManager.instance.SwitchGun(23);
        if (Input.GetKeyUp(KeyCode.V)) GameManager.instance.SwitchGun(24);
        if (Input.GetKeyUp(KeyCode.B)) GameManager.instance.SwitchGun(25);
        if (Input.GetKeyUp(KeyCode.N)) GameManager.instance.SwitchGun(26);
        if (Input.GetKeyUp(KeyCode.M)) GameManager.instance.SwitchGun(27);
        if (Input.GetKeyUp(KeyCode.L)) GameManager.instance.SwitchGun(28);
        if (Input.GetKeyUp(KeyCode.K)) GameManager.instance.SwitchGun(29);
        if (Input.GetKeyUp(KeyCode.J)) GameManager.instance.SwitchGun(30);
        if (Input.GetKeyUp(KeyCode.F12)) GameManager.instance.SwitchGun(31);
        if (Input.GetKeyUp(KeyCode.P)) GameManager.instance.SwitchGun(32);
        if (Input.GetKeyUp(KeyCode.O)) GameManager.instance.SwitchGun(33);
        if (Input.GetKeyUp(KeyCode.I)) GameManager.instance.SwitchGun(34);
        if (Input.GetKeyUp(KeyCode.U)) GameManager.instance.SwitchGun(34);      //测试拳击超人
        if (Input.GetKeyUp(KeyCode.Y)) GameManager.instance.SwitchGun(34);      //测试拳击超人
        if (Input.GetKeyUp(KeyCode.U)) GameManager.instance.SwitchGun(34);      //测试拳击超人
        if (Input.GetKeyUp(KeyCode.Home))                                               //测试游戏胜利代码
        {
            // Same forced-win path as WinClick.
            GameManager.instance.gamestate = GameState.胜利;
            Singleton<UIManager>.mInstance.uiGamePanel.SetGameWin(true);
        }
    }

    #region 预制体
    /// <summary>
    /// 生成预制体
    /// </summary>
    /// <param name="type">被射击物体的表面类型</param>
    public void SetShootWoodenCreatThing(SurfaceType type)
    {
        // Picks the prefab by surface type, 血量 for HPInvrease and 猪头 for golePig; the spawned copy
        // is doubled in scale and destroyed after 2 seconds.
        switch (type)
        {
            case SurfaceType.血量:
                objCreat = HPInvrease;
                break;
            case SurfaceType.猪头:
                objCreat = golePig;
                break;
        }
        GameObject obj = Instantiate(objCreat);
        obj.transform.localScale = new Vector3(2f, 2f, 2f);
        Destroy(obj, 2f);
    }
    #endregion

    #region 预制体显示暂时没有用
    public GameObject crossPoint;
    public GameObject fireEffect;
    public GameObject flashEffect;
    public GameObject iceEffect;
    public Transform nonViewEnemyTipP;

    /// <summary>
    /// 设定准星的显示与隐藏
    /// </summary>
    /// <param name="isShow"></param>
    public void SetCrossPointActive(bool isShow)
    {
        // An already visible crosshair is switched off first, so SetActive(isShow) re-enables it
        // and OnEnable runs again on its components.
        if (crossPoint.activeSelf)
        {
            crossPoint.SetActive(!isShow);
        }
        crossPoint.SetActive(isShow);
    }
    /// <summary>
    /// 显示枪口开火的特效
    /// </summary>
    /// <param name="effect"></param>
    public void SetUIEffectShow(GameObject effect)
    {
        effect.SetActive(true);
    }
    /// <summary>
    /// 显示枪口开火的特效
    /// </summary>
    public void SetUIEffectShow()
    {
        fireEffect.SetActive(true);
    }

    /// <summary>
    /// 设置Toggle切换武器
    /// </summary>
    public void ChangeGun()//换枪方法
    {
        // Only when GameManager allows a switch: gunLan toggles between slots 0 and 1,
        // curSelectGunType follows it, and the player's saved gunId for that slot is equipped.
        if (GameManager.instance.JudgeSwitchGun())
        {
            switch (gunLan)
            {
                case 0:
                    gunLan = 1;
                    DataManager.Instance.curSelectGunType = 1;
                    break;
                case 1:
                    gunLan = 0;
                    DataManager.Instance.curSelectGunType = 0;
                    break;
            }
            GameManager.instance.SwitchGun(DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].gunId[gunLan]);
        }
    }
    #endregion
    #region 准星动态效果
    /// <summary>
    /// Slot index into the saved player's gunId array, starting at 0 and toggled by ChangeGun.
    /// </summary>
    int gunLan = 0;//z正在使用的枪
    public CrossProperty[] crossImages;
    /// <summary>
    /// 设置十字线颜色
    /// </summary>
    /// <param name="isRed">是否显示为红色</param>
    public void SetCrossChangeColor(bool isRed)
    {
        // Red and white are the only two colours; every arm in crossImages gets the same one.
        for (int i = 0; i < crossImages.Length; i++)
        {
            if (isRed)
            { crossImages[i].ima.color = Color.red; }
            else
            { crossImages[i].ima.color = Color.white; }
        }
    }
    /// <summary>
    /// 设置十字线颜色大小（非狙击）
    /// </summary>
    /// <param name="isChangeBig"></param>
    public void SetCrossChangeScale(bool isChangeBig)
    {
        // Only while 游戏中, so the crosshair keeps its last spread while paused.
        if (GameManager.instance.curGameState == GameState.游戏中)
        {
            for (int i = 0; i < crossImages.Length; i++)
            {
                // bili places the current spread between the gun's min and max damage radius: 0 at
                // min, 1 at max. Example: min 2, max 10, current 6 gives 0.5. The min and max must
                // differ, or the division gives NaN or infinity.
                float bili = (GameSceneManager.Instance.curPlayerGun.curGunProperty.curShootRadius - GameSceneManager.Instance.curPlayerGun.curGunProperty.gunData.damageMinRadius) / (GameSceneManager.Instance.curPlayerGun.curGunProperty.gunData.damageMaxRadius - GameSceneManager.Instance.curPlayerGun.curGunProperty.gunData.damageMinRadius);

                // The offset is bili times the gap between the absolute goal and rest positions.
                // Example: oriPos 10, goalPos 30, bili 0.5 gives 10.
                float pointNeedChangeDis = bili * (Mathf.Abs(crossImages[i].goalPos) - Mathf.Abs(crossImages[i].oriPos));

                if (crossImages[i].isChangeX)
                {
                    // Moves the arm along x to oriPos plus the offset toward the side it is on
                    // now. Example: oriPos -10, current x -10, offset 10 gives -20. An arm sitting
                    // exactly at 0 has sign +1.
                    crossImages[i].ima.rectTransform.anchoredPosition = new Vector2(crossImages[i].oriPos + Mathf.Sign(crossImages[i].ima.rectTransform.anchoredPosition.x) * pointNeedChangeDis, 0);
                }
                else
                {
                    // Same rule on the y axis for vertical arms; the other coordinate is forced to
                    // 0.
                    crossImages[i].ima.rectTransform.anchoredPosition = new Vector2(0, crossImages[i].oriPos + Mathf.Sign(crossImages[i].ima.rectTransform.anchoredPosition.y) * pointNeedChangeDis);
                }
                
                
            }
        }
    }
    /// <summary>
    /// One crosshair arm: its image, its rest and fully spread positions on a single axis, and
    /// which axis it moves on (isChangeX).
    /// </summary>
    [Serializable]
    public class CrossProperty
    {
        public Image ima;
        public float oriPos;
        public float goalPos;
        public bool isChangeX;
    }
    #endregion

    /// <summary>
    /// 设置敌人不在瞄准镜上的软提示
    /// </summary>
    /// <param name="isShow">true：enAble  false：disAble</param>
    public void SetShowShootEnemyNotEnoughIma(bool isShow)
    {
        ShootEnemyNotEnoughIma.gameObject.SetActive(isShow);
    }
    #region 敌人的效果
    public GameObject EnemtBloodPer;
    public Transform ShootEnemyNotEnoughIma;
    /// <summary>
    /// 创建敌人身上的血条
    /// </summary>
    public void CreatEnemyBlood(RoleBase enemy, Vector3 offset)
    {
        // Zombie types also re-show the crosshair through SetCrossPointActive.
        if (enemy.curRoleType == RoleType.僵尸)
        {
            SetCrossPointActive(true);
        }
        // A bar is spawned once per enemy and cached on enemy.blood; later calls reactivate that
        // bar and play its cut effect instead of spawning another.
        if (enemy.blood == null)
        {
            enemy.blood = GameManager.instance.UIPool.SetSpawn(EnemtBloodPer, enemy.transform.position, Quaternion.identity).GetComponent<ShowRoleBlood>();
            enemy.blood.SetInit(enemy, offset);
        }
        else
        {
            enemy.blood.gameObject.SetActive(true);
            enemy.blood.ShowBloodCut();
        }
    }
    #endregion
    #region 主角受伤效果

    public GameObject hurtEffert;
    /// <summary>
    /// 显示主角受伤效果（当主角被攻击的时候）
    /// </summary>
    /// <param name="isHurt">是否显示效果</param>
    public void ShowRoleHurt(bool isHurt)
    {
        // Same off-then-on step as the crosshair, so repeated hits restart the effect.
        if (hurtEffert.activeSelf)
        {
            hurtEffert.SetActive(false);
        }
        hurtEffert.SetActive(isHurt);

        // Taking damage also resets the kill-streak count and hides its display.
        DataManager.Instance.killEnemyNum = 0;
        showKillNum.gameObject.SetActive(false);
    }
    #endregion

    #region 显示剧情文本
    public TalkPanel talkPanel;

    /// <summary>
    /// 显示剧情对话方法
    /// </summary>
    /// <param name="id">剧情对话里面的id</param>
    /// <param name="key">对话显示的文本文件中的key值</param>
    public void ShowTalkPanel(int id, string key)
    {
        // The id, -1 included, is passed to TalkPanel.ShowTalk with the localized text for key,
        // and the panel is activated first.
        if (id == -1)
        {
            talkPanel.gameObject.SetActive(true);
            talkPanel.ShowTalk(id, LanguageManager.instance.GetLanguageText(key));
        }
        else
        {
            talkPanel.gameObject.SetActive(true);
            talkPanel.ShowTalk(id, LanguageManager.instance.GetLanguageText(key));
        }
    }
    #region 射击命中头脑爆头记录（爆头比例）
    /// <summary>
    /// Counters for this panel instance, copied into DataManager each time they change.
    /// </summary>
    public int headKillNum;
    public int NormalKill;
    /// <summary>
    /// 用于记录角色受伤害的位置
    /// </summary>
    /// <param name="enemySite"></param>
    /// <param name="enemy"></param>
    public void ShowHitEnemyEffect(EnemySite enemySite, Transform enemy)
    {
        // Only 左脑 counts as a headshot: it raises headKillNum, plays the headshot effect, records
        // the achievement and advances any bounty goal of type 爆头击杀. Every other site counts as a
        // normal hit.
        switch (enemySite)
        {
            case EnemySite.左脑:
                {
                    headKillNum++;
                    DataManager.Instance.HeadKillNum = headKillNum;
                    HeadKillEffect(enemy);
                    DataManager.Instance.StatisticsAvhieveNum(Achievetype.爆头次数);
                    JudgeCurAwardLevelGoalFinish(AwardLevelGoalType.爆头击杀);
                }
                break;
            default:
                NormalKill++;
                DataManager.Instance.NormalKillNum = NormalKill;
                break;
        }
    }
    #endregion
    #endregion
    #region 特效显示
    /// <summary>
    /// 显示角色伤害数字显示
    /// </summary>
    /// <param name="enemy">敌人位置</param>
    /// <param name="HurtNum">伤害数字</param>
    /// <param name="isdanger">是否危险</param>
    private void HurtEnemyNumEffect(Vector3 enemy, int HurtNum, bool isdanger)
    {
        // Loads the prefab through Resources on each call and spawns it from UIPool at the pool's
        // position; HurtNumChild gets the world position, the amount and the danger flag before
        // Init.
        var obj = GameManager.instance.UIPool.SetSpawn(Resources.Load("Prefab/UI/HurtNumChild") as GameObject, GameManager.instance.UIPool.transform.position, Quaternion.identity);
        obj.GetComponent<HurtNumChild>().Enemy = enemy;
        obj.GetComponent<HurtNumChild>().HurtNum = HurtNum;
        obj.GetComponent<HurtNumChild>().isDanger = isdanger;
        obj.GetComponent<HurtNumChild>().Init();
    }

    public void HurtDownEnemyEffect(Vector3 enemy)
    {
        // Same spawn pattern for the limb-fracture effect, given only the enemy's world position.
        var obj = GameManager.instance.UIPool.SetSpawn(Resources.Load("Prefab/UI/LimbFractureEffect") as GameObject, GameManager.instance.UIPool.transform.position, Quaternion.identity);
        obj.GetComponent<LimbFractureEffect>().Enemy = enemy;
        obj.GetComponent<LimbFractureEffect>().Init();
    }

    /// <summary>
    /// 显示爆头效果
    /// </summary>
    /// <param name="enemy">敌人位置</param>
    public void HeadKillEffect(Transform enemy)
    {
        // Spawns the headshot effect and gives it the enemy's Transform to follow before
        // ShowEffect.
        var obj = GameManager.instance.UIPool.SetSpawn(Resources.Load("Prefab/UI/HeadKillEffect") as GameObject, GameManager.instance.UIPool.transform.position, Quaternion.identity);
        obj.GetComponent<ShowEnemyEffect>().enemy = enemy;
        obj.GetComponent<ShowEnemyEffect>().ShowEffect();
    }

    #endregion

    #region 关卡任务
    public GameObject taskMessPre;
    public Transform taskMessTran;
    /// <summary>
    /// Task banners spawned by ShowChapterTask; HideChapterTask goes through this list to hide
    /// every banner except the finished one.
    /// </summary>
    public List<GameObject> taskMessList;

    //连杀
    public void SetContinuouHit(int killNum, EnemyType enemyType)
    {
        // Runs on each counted kill: updates the streak display, counts per-type and total kills,
        // re-checks special goals, stores task and plot kill counts, and advances bounty goals of
        // type 击杀数量. StatisticsKillEnemyNum has to come before the special-goal check, since that
        // check reads the total it updates.
        showKillNum.SetKillNum(killNum);
        StatisticsKillEnemyNum(enemyType);

        // 判断特殊任务是否达成
        JudgeSpecialLevelTaskIsFinish();

        //存储任务击杀数量-用于显示 
        DataManager.Instance.SaveTastKillNum(enemyType);
        //存储剧情 任务击杀数量
        DataManager.Instance.SavePlotKillNum(enemyType);
        //存储同时记录赏金模式相关任务
        JudgeCurAwardLevelGoalFinish(AwardLevelGoalType.击杀数量);
    }

    /// <summary>
    /// Only the goal at index is shown, and only if it isn't finished. It becomes levelGoal for
    /// Update's counters and gets a banner at (-600,100) with a 2-second delay. An out-of-range or
    /// finished index leaves levelGoal unchanged.
    /// </summary>
    public void ShowChapterTask(int index)//关卡
    {
        for (int i = 0; i < LevelManager.instance.curLevelInfo.levelGoals.Length; i++)
        {
            if (LevelManager.instance.curLevelInfo.levelGoals[i].isFinish == false && i == index)
            {
                levelGoal = LevelManager.instance.curLevelInfo.levelGoals[i];
                var task = GameManager.instance.UIPool.SetSpawn(taskMessPre, new Vector3(-600, 100, 0), Quaternion.identity, taskMessTran);
                task.GetComponent<TaskMessItem>().id = i;
                task.GetComponent<TaskMessItem>().delayTime = 2f;
                task.GetComponent<TaskMessItem>().ShowTaskMess(LevelManager.instance.curLevelInfo.levelGoals[i]);
                taskMessList.Add(task);
            }
        }
        // Runs even when nothing was spawned, hiding every banner whose id isn't curFinishId, the
        // new one included unless it is that id.
        HideChapterTask();
    }
    /// <summary>
    /// Sets the label for the goal type: 防守任务 shows a time label and starts the defence timer
    /// through LevelManager.SetDefendTask; kill, destroy and gather goals show a count label plus
    /// the limit-time row when isLimitTime is set; 开门 and 空 hide the label.
    /// </summary>
    public void ShowChapterSurplusNum(ChapterTaskType ctt, LevelGoal lg)
    {
        switch (ctt)
        {
            case ChapterTaskType.防守任务:
                surplus.gameObject.SetActive(true);
                surplus.text = LanguageManager.instance.GetLanguageText("3-1-time");
                LevelManager.instance.SetDefendTask();
                break;
            case ChapterTaskType.击杀任务:
                surplus.gameObject.SetActive(true);
                surplus.text = LanguageManager.instance.GetLanguageText("3-2-number");

                if (lg.curChapterKillEnemy.isLimitTime == true)
                {
                    taskGoalLimitTime.gameObject.SetActive(true);
                }
                break;
            case ChapterTaskType.破坏任务:
                surplus.gameObject.SetActive(true);
                surplus.text = LanguageManager.instance.GetLanguageText("3-2-number");

                if (lg.curChapterDistroyTask.isLimitTime == true)
                {
                    taskGoalLimitTime.gameObject.SetActive(true);
                }
                break;
            case ChapterTaskType.收集任务:
                surplus.gameObject.SetActive(true);
                surplus.text = LanguageManager.instance.GetLanguageText("3-2-number");

                if (lg.curChapterGatherTask.isLimitTime == true)
                {
                    taskGoalLimitTime.gameObject.SetActive(true);
                }
                break;
            case ChapterTaskType.开门:
                surplus.gameObject.SetActive(false);
                break;
            case ChapterTaskType.空:
                surplus.gameObject.SetActive(false);
                break;
        }
    }

    public void SetChapterSurplusNum(LevelGoal lg)
    {
        // The overall clock appears only while curGameTime is under 180 in a time-limited level.
        // Example: 125.7 truncates to 125 and shows "2:05".
        if (LevelManager.instance.curLevelInfo.isTimeLimit)
        {
            if ((int)LevelManager.instance.curGameTime < 180)
            {
                totalTime.gameObject.SetActive(true);
                SetSecondToMinute((int)LevelManager.instance.curGameTime);
                totalTime.text = string.Format("{0}{1}{2}", minute, ":", second);
            }
            else
            {
                totalTime.gameObject.SetActive(false);
            }

        }

        // Returns before the goal counters when no goal is chosen; the overall clock above has
        // already been updated.
        if (lg == null) return;
        switch (lg.chapterTaskType)
        {
            case ChapterTaskType.防守任务:
                // When the defence goal doesn't need a visible timer, both its label and count are
                // hidden every frame.
                if (lg.curChapterGuardTask.isNeedShowTime)
                {
                    surplusNum.gameObject.SetActive(true);
                    SetSecondToMinute((int)LevelManager.instance.defendTaskTm);
                    surplusNum.text = string.Format("{0}{1}{2}", minute, ":", second);
                }
                else
                {
                    surplus.gameObject.SetActive(false);
                    surplusNum.gameObject.SetActive(false);
                }
                break;
            case ChapterTaskType.击杀任务:
                surplusNum.gameObject.SetActive(true);
                // Remaining kills are the goal's killNum minus the stored count for that enemy
                // type, so 15 minus 9 shows 6; the kill-task limit time is formatted the same way
                // as the clocks.
                surplusNum.text = (lg.curChapterKillEnemy.killNum - DataManager.Instance.GetTastKillNum(lg.curChapterKillEnemy.enemyType)).ToString();

                SetSecondToMinute((int)LevelManager.instance.killTaskTime);
                taskGoalLimitTimeNum.text = string.Format("{0}{1}{2}", minute, ":", second);
                break;
            case ChapterTaskType.破坏任务:
                // Destroy and gather counts are shown only while some remain; once the difference
                // reaches zero, the label, the count and the limit-time row are hidden.
                if ((lg.curChapterDistroyTask.getNum - DataManager.Instance.GetPropNum(lg.curChapterDistroyTask.propType)) > 0)
                {
                    surplusNum.gameObject.SetActive(true);
                    surplusNum.text = (lg.curChapterDistroyTask.getNum - DataManager.Instance.GetPropNum(lg.curChapterDistroyTask.propType)).ToString();

                    SetSecondToMinute((int)LevelManager.instance.distroyTaskTime);
                    taskGoalLimitTimeNum.text = string.Format("{0}{1}{2}", minute, ":", second);
                }
                else
                {
                    surplus.gameObject.SetActive(false);
                    surplusNum.gameObject.SetActive(false);
                    taskGoalLimitTime.gameObject.SetActive(false);
                }
                break;
            case ChapterTaskType.收集任务:
                if ((lg.curChapterGatherTask.getNum - DataManager.Instance.GetPropNum(lg.curChapterGatherTask.propType)) > 0)
                {
                    surplusNum.gameObject.SetActive(true);
                    surplusNum.text = (lg.curChapterGatherTask.getNum - DataManager.Instance.GetPropNum(lg.curChapterGatherTask.propType)).ToString();

                    SetSecondToMinute((int)LevelManager.instance.gatherTaskTime);
                    taskGoalLimitTimeNum.text = string.Format("{0}{1}{2}", minute, ":", second);
                }
                else
                {
                    surplus.gameObject.SetActive(false);
                    surplusNum.gameObject.SetActive(false);
                    taskGoalLimitTime.gameObject.SetActive(false);
                }
                break;
            case ChapterTaskType.开门:
                surplusNum.gameObject.SetActive(false);
                taskGoalLimitTime.gameObject.SetActive(false);
                break;
            case ChapterTaskType.空:
                surplusNum.gameObject.SetActive(false);
                taskGoalLimitTime.gameObject.SetActive(false);
                break;

        }
    }

    /// <summary>
    /// Writes its result into the minute and second fields rather than returning it; the parameter
    /// hides the field of the same name, hence this.second. Minutes are padded only when zero.
    /// Examples: 7 gives "00","07"; 45 gives "00","45"; 65 gives "1","05"; 605 gives "10","05".
    /// </summary>
    public void SetSecondToMinute(int second)
    {
        if ((second / 60) <= 0)
        {
            minute = "00";
            if (second < 10)
                this.second = "0" + second.ToString();
            else
                this.second = second.ToString();
        }
        else if ((second / 60) > 0)
        {
            minute = (second / 60).ToString();
            if ((second % 60) < 10)
                this.second = "0" + (second % 60).ToString();
            else
                this.second = (second % 60).ToString();
        }
    }

    public void HideChapterTask()
    {
        // The finished task keeps its banner, and every other banner in the list is asked to hide.
        if (taskMessList != null)
        {
            for (int i = 0; i < taskMessList.Count; i++)
            {
                if (taskMessList[i].GetComponent<TaskMessItem>().id != LevelManager.instance.curLevelInfo.curFinishId)
                {
                    taskMessList[i].GetComponent<TaskMessItem>().SetHideTaskMess();
                }
            }
        }

        // The remaining-count label is hidden once the game is in the 胜利 state.
        if (GameManager.instance.gamestate == GameState.胜利)
        {
            surplus.gameObject.SetActive(false);
        }
    }
    #endregion
    #region 通行界面
    /// <summary>
    /// The goal whose counters Update shows, set by ShowChapterTask.
    /// </summary>
    public LevelGoal levelGoal;
    /// <summary>
    /// Results of SetSecondToMinute, read right after each call to build "m:ss" text.
    /// </summary>
    private string minute;
    private string second;
    /// <summary>
    /// 利用外部控制通关界面
    /// </summary>
    /// <param name="isWin"></param>
    public void SetGameWin(bool isWin)
    {
        // Blocks input and fades the black overlay in over 0.5 seconds on unscaled time, so it
        // runs even with timeScale at 0. At full black it hides the HUD and door button, then
        // either closes this panel and opens PanelWin, or opens PanelRelive.
        blackBg.gameObject.SetActive(true);
        if (sniperPanel.gameObject.activeInHierarchy) { GameSceneManager.Instance.CloseGunMagnification(); }
        DataManager.Instance.isClickBtn = false;
        blackBg.DOFade(1, 0.5f).SetUpdate(true).OnComplete(() =>
        {
            UIObj.SetActive(false);
            openDoorBtn.gameObject.SetActive(false);
            if (isWin)
            {
                Singleton<UIManager>.mInstance.CloseUI(EnumUIType.GamePanel);
                Singleton<UIManager>.mInstance.OpenUI(EnumUIType.PanelWin);
            }
            else
            {
                Singleton<UIManager>.mInstance.OpenUI(EnumUIType.PanelRelive);
            }
            // The fade-out takes 1 second, and the overlay object is switched off when it ends.
            blackBg.DOFade(0, 1f).SetUpdate(true).OnComplete(() =>
            {
                blackBg.gameObject.SetActive(false);
            });
            // Clicks are re-enabled as soon as the fade-out starts, not when it ends.
            DataManager.Instance.isClickBtn = true;
        });
    }

    /// <summary>
    /// 屏幕变黑(代码控制)
    /// </summary>
    /// <param name="isblask"></param>
    /// <param name="fadetime1"></param>
    /// <param name="fadetime2"></param>
    /// <param name="tran"></param>
    public void SetGamePanelBlack(bool isblask, float fadetime1 = 0.3f, float fadetime2 = 0.3f, Transform tran = null)
    {
        // Fades to black, swaps what is visible at full black, then fades back out: true shows
        // tran and hides the HUD, false restores the HUD and hides tran. Both fades ignore
        // timeScale.
        if (isblask)
        {
            blackBg.gameObject.SetActive(true);
            blackBg.DOFade(1, fadetime1).SetUpdate(true).OnComplete(() =>
            {
                if (tran != null)
                {
                    tran.gameObject.SetActive(true);
                }
                UIObj.SetActive(false);
                blackBg.DOFade(0, fadetime2).SetUpdate(true).OnComplete(() =>
                {
                    blackBg.gameObject.SetActive(false);
                });
            });
        }
        else
        {
            blackBg.gameObject.SetActive(true);
            blackBg.DOFade(1, fadetime1).SetUpdate(true).OnComplete(() =>
            {
                UIObj.SetActive(true);
                if (tran != null)
                {
                    tran.gameObject.SetActive(false);
                }
                blackBg.DOFade(0, fadetime2).SetUpdate(true).OnComplete(() =>
                {
                    blackBg.gameObject.SetActive(false);
                });
            });
        }
    }

    public Image blackBg;
    public GameObject openDoorBtn;
    public GameObject clossDoorBtn;

    /// <summary>
    /// Set by SetShowOpenDoorBtn and cleared after the door opens or closes; the open and close
    /// buttons act on whatever door is stored here.
    /// </summary>
    [NonSerialized]
    public Plot doorOp;//时序门的对象 - 供开门按钮操作得到
    /// <summary>
    /// Set together with doorOp; when not null, Opening opens it and shows the loading bar without
    /// a callback.
    /// </summary>
    [NonSerialized]
    public BoxContral box;//箱子对象 - 供开箱子按钮操作使用
    private bool isOpenLoading;

    // 供开启UI界面
    public void SetShowOpenDoorBtn(bool isOpen, bool isclose, Plot doorOp, BoxContral box)
    {
        // Ignored while the loading bar is showing, so an open in progress can't have its door or
        // box replaced.
        if (loadingParent.gameObject.activeSelf == false)
        {
            this.doorOp = doorOp;
            this.box = box;
            openDoorBtn.SetActive(isOpen);
            clossDoorBtn.SetActive(isclose);
        }
    }

    public void OpenDoorEvent(bool isOpen)
    {
        // Opening hides its button and hands off to Opening; closing tells the stored door to
        // close, if there is one, and then forgets it.
        if (isOpen)
        {
            SoundManager.self.SetPlayAudio(UIAudioType.普通按钮点击);
            openDoorBtn.SetActive(false);
            Opening();
        }
        else
        {
            if (doorOp != null)
                doorOp.CloseDoor();
            clossDoorBtn.SetActive(false);
            doorOp = null;
        }
    }//点击开门方法
    /// <summary>
    /// 开门动画播放
    /// </summary>
    private void Opening()
    {
        // A box opens at once, runs the loading bar with no callback and pauses time; with no box,
        // a random door sound plays. The door check is separate, so when both are set the loading
        // bar is set up a second time with the door callback.
        if (box != null)
        {
            box.OpenBox(true);
            loadingParent.IsDoor = false;
            loadingParent.SetInit(null);
            TimeScale.SetPause(true);
        }
        else
        {
            // Picks one clip at random from openDoorAc; Random.Range with ints excludes the upper
            // bound, so the index stays in range.
            SoundManager.self.SetPlayUIBtnSound(SoundManager.self.openDoorAc[UnityEngine.Random.Range(0, SoundManager.self.openDoorAc.Length)]);
        }

        if (doorOp != null)
        {
            loadingParent.IsDoor = true;
            doorOp.isState = true;
            // The door opens only when the loading bar calls back, and doorOp is cleared then.
            loadingParent.SetInit(() =>
            {
                doorOp.OpenDoor();
                doorOp = null;
            });
        }
    }
    /// <summary>
    /// 时序门
    /// </summary>
    public BoxDoorOpenLoading loadingParent;
    #endregion

    #region 统计代码
    /// <summary>
    /// 获取击杀怪的种类数量
    /// </summary>
    public void StatisticsKillEnemyNum(EnemyType enemyType)
    {
        // Finds the first slot whose enemyType matches, raises it and the 不限种类 total, records a
        // main- or secondary-weapon kill from curSelectGunType, and records category achievements
        // for some zombie types. A type with no matching slot isn't counted at all.
        for (int i = 0; i < DataManager.Instance.statisticsKillEnemyNumber.Length; i++)
        {
            if (enemyType == DataManager.Instance.statisticsKillEnemyNumber[i].enemyType)
            {
                // The total is read at the index given by the enum value of 不限种类, while matching
                // compares each slot's enemyType, so the array order must follow the enum for that
                // index to reach the total slot.
                DataManager.Instance.statisticsKillEnemyNumber[i].allKillNum++;
                // The 不限种类 slot is incremented for every counted kill. JudgeSpecialLevelTaskIsFinish
                // compares against it as the running total.
                DataManager.Instance.statisticsKillEnemyNumber[(int)EnemyType.不限种类].allKillNum++;

                // Slot 0 counts as the main weapon; any other curSelectGunType counts as the
                // secondary one.
                if (DataManager.Instance.curSelectGunType == 0)
                {
                    DataManager.Instance.StatisticsAvhieveNum(Achievetype.使用主武器击杀次数);
                }
                else
                {
                    DataManager.Instance.StatisticsAvhieveNum(Achievetype.使用副武器击杀次数);
                }

                if (enemyType == EnemyType.普通帽子僵尸1 || enemyType == EnemyType.普通帽子僵尸2 || enemyType == EnemyType.普通胖僵尸1 || enemyType == EnemyType.普通胖僵尸2 || enemyType == EnemyType.普通痩僵尸1 || enemyType == EnemyType.普通痩僵尸2)
                {
                    DataManager.Instance.StatisticsAvhieveNum(Achievetype.杀死普通僵尸);
                }
                else if (enemyType == EnemyType.轮椅自爆怪)
                {
                    DataManager.Instance.StatisticsAvhieveNum(Achievetype.杀死轮椅僵尸);
                }
                else if (enemyType == EnemyType.爬行怪)
                {
                    DataManager.Instance.StatisticsAvhieveNum(Achievetype.杀死爬行僵尸);
                }
                else if (enemyType == EnemyType.胖自爆怪)
                {
                    DataManager.Instance.StatisticsAvhieveNum(Achievetype.杀死自爆僵尸);
                }

                // Stops after the first matching slot, so a duplicated enemyType further down is
                // never counted.
                break;
            }
        }
    }
    #endregion

    #region 设置对话功能
    /// <summary>
    /// 启动NPC对话
    /// </summary>
    /// <param name="curPlot"></param>
    public void TalkWithNPC(Plot curPlot)
    {
        // Starts the dialogue queue that ShowTalkWithNpc plays from Update. talkCD isn't reset
        // here: the very first conversation waits the initial 2 seconds, and later ones start on
        // the next frame, since the previous one ended with talkCD at 0.
        if (sniperPanel.gameObject.activeInHierarchy) { GameSceneManager.Instance.CloseGunMagnification(); }
        talkList = curPlot.roleTalkList;
        talkId = 0;
        isStartShowTalkNPC = true;
        // With isPauseGame, the state becomes 暂停 until one tick after the last line.
        isStop = curPlot.isPauseGame;
        if (isStop)
        {
            GameManager.instance.gamestate = GameState.暂停;
        }
    }
    public List<RoleTalk> talkList;
    public Button nextStoryBtn;
    [NonSerialized]
    public bool isStartShowTalkNPC;
    [CNName("对话CD")]
    public float talkCD = 2f;
    public int talkId;//需要对话的下标
    public bool isStop = false;//是否需要暂停

    public void ShowTalkWithNpc()
    {
        if (isStartShowTalkNPC)
        {
            // Counts unscaled time so dialogue still advances while timeScale is 0. Each time
            // talkCD reaches zero one line is shown, talkId advances, and the timer restarts at 2
            // seconds.
            talkCD -= Time.unscaledDeltaTime;
            if (talkCD <= 0)
            {
                talkCD = 2f;
                // One tick after the last line, both dialogue boxes close and play resumes if it
                // was paused. Example: three lines show on ticks 1 to 3 and the boxes close on
                // tick 4.
                if (talkId > talkList.Count - 1)
                {
                    isStartShowTalkNPC = false;
                    talkCD = 0;
                    talkWithNpcTran.gameObject.SetActive(false);
                    talkWithStoryTran.gameObject.SetActive(false);
                    if (isStop)
                    {
                        GameManager.instance.gamestate = GameState.游戏中;
                    }
                    return;
                }
                // 剧情 lines use the story box and every other speaker uses the NPC box; the two are
                // never shown together.
                talkWithStoryTran.gameObject.SetActive(talkList[talkId].curRoleTalkType == RoleTalkType.剧情);
                talkWithNpcTran.gameObject.SetActive(talkList[talkId].curRoleTalkType != RoleTalkType.剧情);
                switch (talkList[talkId].curRoleTalkType)
                {
                    case RoleTalkType.主角:
                        // Player index 0 gets roleIcons[0]; any other index gets roleIcons[1].
                        if (DataManager.Instance.curPlayerI == 0)
                        {
                            roleTalkTran.GetComponent<Image>().sprite = roleIcons[0];
                        }
                        else
                        {
                            roleTalkTran.GetComponent<Image>().sprite = roleIcons[1];
                        }
                        roleTalkTran.gameObject.SetActive(true);
                        npcTalkTran.gameObject.SetActive(false);
                        roleTalkText.gameObject.SetActive(true);
                        NpcTalkText.gameObject.SetActive(false);
                        roleTalkText.text = LanguageManager.instance.GetLanguageText(talkList[talkId].talkStr);
                        break;
                    // Each named NPC type maps to a fixed npcIcons index from 0 to 3, so npcIcons
                    // needs four entries.
                    case RoleTalkType.Grant:
                        npcTalkTran.GetComponent<Image>().sprite = npcIcons[0];
                        ShowNPCIconTalk(talkId, talkList);
                        break;
                    case RoleTalkType.Larissa:
                        npcTalkTran.GetComponent<Image>().sprite = npcIcons[1];
                        ShowNPCIconTalk(talkId, talkList);
                        break;
                    case RoleTalkType.Martin:
                        npcTalkTran.GetComponent<Image>().sprite = npcIcons[2];
                        ShowNPCIconTalk(talkId, talkList);
                        break;
                    case RoleTalkType.Ward:
                        npcTalkTran.GetComponent<Image>().sprite = npcIcons[3];
                        ShowNPCIconTalk(talkId, talkList);
                        break;
                    case RoleTalkType.剧情:
                        storyTalkText.text = LanguageManager.instance.GetLanguageText(talkList[talkId].talkStr);
                        break;
                }
                talkId++;
            }

        }
    }

    public void SetNextStory()
    {
        // Skips ahead: the next line appears after 0.1 seconds of unscaled time instead of waiting
        // out the rest of the 2 seconds.
        talkCD = 0.1f;
    }

    /// <summary>
    /// Swaps the dialogue box to the NPC side and shows the localized text of talks[i]; the caller
    /// sets the NPC icon first.
    /// </summary>
    void ShowNPCIconTalk(int i, List<RoleTalk> talks)//小剧情
    {
        roleTalkTran.gameObject.SetActive(false);
        npcTalkTran.gameObject.SetActive(true);
        roleTalkText.gameObject.SetActive(false);
        NpcTalkText.gameObject.SetActive(true);
        NpcTalkText.text = LanguageManager.instance.GetLanguageText(talks[i].talkStr);
    }
    #endregion

    #region 捡武器代码
    public Transform getSomething;
    public Vector3 getSomethingVet;
    public string getSomethingStr;
    public GameObject roadDistancePre;                      //跑酷界面
    /// <summary>
    /// 奔跑界面 - 暂时无用
    /// </summary>
    /// <param name="tran"></param>
    public void ShowRoadDistance(Transform tran)
    {
        // Spawns the distance display under the HUD at the target's position and gives it the
        // Transform to track.
        var obj = Instantiate(roadDistancePre, tran.position, Quaternion.identity, UIObj.transform).transform;
        obj.GetComponent<RoadDistance>().roadTran = tran;
    }

    public void ShowGetSomething(string str)//获得图片闪烁效果
    {
        // Resets the text, position, 3x scale and full alpha so a repeated pickup starts over. It
        // then scales down to 1 in 0.2 seconds after a 0.1-second delay, and through
        // MyTool.SetCoroutine with 0.5 rises 150 units while fading out.
        getSomething.GetComponent<Text>().text = LanguageManager.instance.GetLanguageText("Game-Get") + str;
        getSomething.localPosition = getSomethingVet;
        getSomething.localScale = new Vector3(3, 3, 3);
        getSomething.GetComponent<Text>().color = new Color(1, 1, 1, 1);
        getSomething.gameObject.SetActive(true);
        getSomething.DOScale(new Vector3(1, 1, 1), 0.2f).SetDelay(0.1f).SetUpdate(true).SetEase(Ease.OutQuint).OnComplete(() =>
        {
            MyTool.SetCoroutine(this, () =>
            {
                getSomething.DOLocalMove(getSomethingVet + new Vector3(0, 150f, 0), 0.5f);
                getSomething.GetComponent<Text>().DOFade(0, 0.5f);
            }, 0.5f);
        });
    }

    #endregion

    #region 掉落物
    public Text goldNumText;
    public int goldNum = 0;
    public void ShowFightGetGold()
    {
        // Shows goldNum, copies it into DataManager.dropGoldNum, and pops the label to 2x and
        // back, 0.15 seconds each way.
        goldNumText.text = goldNum.ToString();
        DataManager.Instance.dropGoldNum = goldNum;
        goldNumText.transform.DOScale(new Vector3(2, 2, 2), 0.15f).SetUpdate(true).OnComplete(() =>
        {
            goldNumText.transform.DOScale(Vector3.one, 0.15f);
        });
    }
    #endregion

    #region 任务完成条件
    /// <summary>
    /// 判断奖励任务是否完成
    /// </summary>
    /// <param name="algt">任务类型</param>
    public void JudgeCurAwardLevelGoalFinish(AwardLevelGoalType algt)
    {
        // Bounty mode only. Every goal whose type matches algt is advanced through
        // SetAwardLevelGoal, so two goals of the same type both advance on one event.
        if (GameManager.instance.curChapterType != ChapterType.赏金模式) return;
        for (int i = 0; i < LevelManager.instance.curAwardLevelInfo.awardLevelGoal.Length; i++)
        {
            if (algt == LevelManager.instance.curAwardLevelInfo.awardLevelGoal[i].AwardLevelType)
            {
                SetAwardLevelGoal(algt, i);
            }
        }
    }/// <summary>
     /// 任务详情设置
     /// </summary>
     /// <param name="algt">任务类型</param>
     /// <param name="index">赏金模式正在进行的任务值</param>
     /// <param name="isInit">是否为初始化 -- 默认为false</param>
    private void SetAwardLevelGoal(AwardLevelGoalType algt, int index, bool isInit = false)
    {
        // Nothing changes outside the 游戏中 state, which covers the init calls from InitGamePanel as
        // well.
        if (GameManager.instance.curGameState != GameState.游戏中) return;

        awardLevelGoals[index].transform.parent.gameObject.SetActive(true);

        // Child 0 shows when a counted goal completes and child 1 when a timed goal runs out; both
        // are switched off at the start of each call.
        awardLevelGoals[index].transform.GetChild(0).gameObject.SetActive(false);
        awardLevelGoals[index].transform.GetChild(1).gameObject.SetActive(false);
        goalimg[index].sprite = ImageManager.instance.ReturnAwardGoalMess(algt);
        switch (algt)
        {
            case AwardLevelGoalType.NPC满血:
                // The NPC goal holds only while every NPC is at full HP; the loop stops at the
                // first NPC below max and sets isFinish false. With no NPCs, the text isn't set
                // and isFinish stays unchanged.
                for (int i = 0; i < GameManager.instance.curNpc.Count; i++)
                {
                    awardLevelGoals[index].text = LanguageManager.instance.GetLanguageText(LevelManager.instance.curAwardLevelInfo.awardLevelGoal[index].awardLevelGoalMess);
                    if (GameManager.instance.curNpc[i].curHp >= GameManager.instance.curNpc[i].HP)
                    {
                        LevelManager.instance.curAwardLevelInfo.awardLevelGoal[index].isFinish = true;
                    }
                    else
                    {
                        LevelManager.instance.curAwardLevelInfo.awardLevelGoal[index].isFinish = false;
                        break;
                    }
                }
                break;
            case AwardLevelGoalType.满血通关:
                awardLevelGoals[index].text = LanguageManager.instance.GetLanguageText(LevelManager.instance.curAwardLevelInfo.awardLevelGoal[index].awardLevelGoalMess);
                // Re-evaluated on each call, so the goal can return to unfinished after the player
                // takes damage.
                if (GameSceneManager.Instance.curMoveController.healthController.curHp >= GameSceneManager.Instance.curMoveController.healthController.HP)
                {
                    LevelManager.instance.curAwardLevelInfo.awardLevelGoal[index].isFinish = true;
                }
                else
                {
                    LevelManager.instance.curAwardLevelInfo.awardLevelGoal[index].isFinish = false;
                }
                break;
            case AwardLevelGoalType.时间限制:
                // Each non-init call subtracts one frame's deltaTime, so the timer runs down only
                // while something keeps calling this with 时间限制. The goal counts as finished while
                // time remains and fails at zero.
                if (isInit == false)
                {
                    if (LevelManager.instance.curAwardLevelInfo.awardLevelGoal[index].curNum > 0)
                    {
                        LevelManager.instance.curAwardLevelInfo.awardLevelGoal[index].curNum -= Time.deltaTime;
                        LevelManager.instance.curAwardLevelInfo.awardLevelGoal[index].isFinish = true;

                    }
                    else
                    {
                        LevelManager.instance.curAwardLevelInfo.awardLevelGoal[index].isFinish = false;
                        awardLevelGoals[index].transform.GetChild(1).gameObject.SetActive(true);
                    }
                }
                // Shows the whole seconds left, so 12.8 shows as 12.
                awardLevelGoals[index].text = LanguageManager.instance.GetLanguageText(LevelManager.instance.curAwardLevelInfo.awardLevelGoal[index].awardLevelGoalMess) + " " + (int)LevelManager.instance.curAwardLevelInfo.awardLevelGoal[index].curNum;
                break;
            default:
                // For counted goals, curNum is what remains: each event lowers it by one, and at
                // zero the goal finishes and child 0 shows. Example: num 10 and curNum 3 become
                // curNum 2 after one kill, shown as "8/10".
                if (isInit == false)
                {
                    if (LevelManager.instance.curAwardLevelInfo.awardLevelGoal[index].curNum > 0)
                    {
                        LevelManager.instance.curAwardLevelInfo.awardLevelGoal[index].curNum -= 1;
                        LevelManager.instance.curAwardLevelInfo.awardLevelGoal[index].isFinish = false;
                    }
                }

                if (LevelManager.instance.curAwardLevelInfo.awardLevelGoal[index].curNum <= 0)
                {
                    LevelManager.instance.curAwardLevelInfo.awardLevelGoal[index].isFinish = true;
                    awardLevelGoals[index].transform.GetChild(0).gameObject.SetActive(true);
                }
                // reNum is the progress made so far, num minus what remains, shown against num.
                float reNum = LevelManager.instance.curAwardLevelInfo.awardLevelGoal[index].num - LevelManager.instance.curAwardLevelInfo.awardLevelGoal[index].curNum;
                awardLevelGoals[index].text = LanguageManager.instance.GetLanguageText(LevelManager.instance.curAwardLevelInfo.awardLevelGoal[index].awardLevelGoalMess) + " " + reNum.ToString() + "/" + LevelManager.instance.curAwardLevelInfo.awardLevelGoal[index].num;
                break;
        }
    }
    #endregion
}
