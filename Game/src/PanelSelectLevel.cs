/*
 * Runs the level-selection screen for two modes: a fixed chain of story levels, and a set of
 * bounty levels whose goals come from saved data. On enable it registers click handlers and picks
 * a panel from DataManager's panel state. It then spawns pooled level buttons, refreshes the
 * level-requirement cards built once in Awake, and may start a guide step. OnButtonClick routes
 * every click: story levels are gated by progress, player level and a cooldown before a detail
 * page slides in, and that page's play button closes this panel and loads the level. Drop-box
 * helpers animate a reward box, and Update polls its Animator before opening the reward panel.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using DG.Tweening;
using System.Linq;

public class PanelSelectLevel : MonoBehaviour
{
    [Header("剧情模式")]
    public Button specialLevelBtn;
    public Button playNormalModelGame;
    public Button exitNormalLevelMessBtn;
    public GameObject NormalModelPanel;
    public GameObject normalLevelMessPage;
    public Button normalLevelMainGun;
    public Button normalLevelStandbyGun;
    public Text normalMedicineCount;
    public Text normalBoomCount;
    public Text levelID;
    public Text goldText;
    public Text demondText;
    public Text EXPText;
    public Button normalBoom;
    public Button normalMedicine;
    public GameObject normalLevelObjPrefab;

    public Transform normalLevelObjTran;
    /// <summary>
    /// Slots indexed by story level index; level buttons, requirement cards and the selection
    /// effect are parented to the slot whose index matches their level, so the array needs at least
    /// ChapterMaxNum entries.
    /// </summary>
    public RectTransform[] normalLevelItems;
    /// <summary>
    /// Rebuilt by CreateLevelItem(true); position i holds the button for level i, which
    /// OnButtonClick relies on when it compares the clicked object with normallevels[i].
    /// </summary>
    public List<Button> normallevels = new List<Button>();
    /// <summary>
    /// Kept so the next CreateLevelItem(true) can destroy the previous effect before placing a new
    /// one.
    /// </summary>
    GameObject selectEffect;

    [Header("赏金模式")]
    public GameObject awardModelPanel;
    public Button awardLevelMainGun;
    public Button awardLevelStandbyGun;
    public Text awardMedicineCount;
    public Text awardBoomCount;
    public Text awardLevelTask;
    public Text awardLevelTask1;
    public Text awardLevelTask2;
    public Text awgoldText;
    public Text awdemondText;
    public Text awEXPText;
    public Button awBoom;
    public Button awMedicine;
    public Button playAwardModelGame;
    public Button exitAwardLevelMessBtn;
    public Transform awardLevelObjTran;
    public GameObject awardLevelMessPage;
    /// <summary>
    /// Bounty slots are picked through LevelManager.instance.AwardLevelPos, not by list position.
    /// </summary>
    public Transform[] awardLevelItems;
    /// <summary>
    /// Membership in this list is how OnButtonClick recognises a bounty level click.
    /// </summary>
    public List<Button> awardlevels = new List<Button>();
    /// <summary>
    /// Filled once in Awake; later openings only toggle each card's visibility in
    /// MissionLimitRefresh.
    /// </summary>
    private List<MissionlimitCard> limitcards = new List<MissionlimitCard>();
    private List<LevelSheet> levelsinfo = new List<LevelSheet>();

    [Header("特殊关卡信息配置")]
    public LevelItem[] specialLevelItems;

    public GameObject awardLevelObjPrefab;

    [Header("在线宝箱")]
    public GameObject boxPanel;

    /// <summary>
    /// Both detail pages are reset to this position before their slide-in tween starts.
    /// </summary>
    public Transform levelMessPageMovePos;
    public float levelMessPageMoveTime;
    /// <summary>
    /// Defaults to one minute expressed in ticks.
    /// </summary>
    public long timeScale = TimeSpan.TicksPerMinute;
    /// <summary>
    /// Set in Awake from the level config, which is keyed by level id.
    /// </summary>
    private Dictionary<int, LevelSheet> levels;
    public Sprite passLevelImg;
    public GameObject lockPrefab;
    public GameObject unLockPrefab;

    public Vector3 awardStoryTextMovePos;

    public GameObject dropBoxPrefab;
    public Button openBoxBtn;
    /// <summary>
    /// Taken from the most recently spawned drop box; the story branch of OpenBoxAward and the
    /// polling in Update both read it, so a box must exist before the open button is used in that
    /// state.
    /// </summary>
    private Animator boxAnim;
    public GameObject finishLevelPrefab;

    public DoubleExp ExpCard;
    public DoubleGold GoldCard;

    public Text playLevelTimeText;

    [SerializeField]
    [CNNameAttribute("插屏广告ID")]
    private int OpenScreenAd = 15;

    /// <summary>
    /// Remaining cooldown from the latest JudgeTime call, in the units TimeCalculagraph returns.
    /// </summary>
    private long lastPassLevelTime = 0;
    public int timeCount;
    public int timesprit;

    public Button OnlineBoxBtn;


    /// <summary>
    /// True from the moment OpenBoxAward starts the "Open" animation until Update has opened the
    /// reward panel; it also stops a second open click from replaying the animation.
    /// </summary>
    private bool CheckOpen = false;

    public SpecialAd Spcontent;

    /// <summary>
    /// Last box spawned by CreateDropBox; the bounty branch of OpenBoxAward shrinks this instance.
    /// </summary>
    public GameObject box;
    /// <summary>
    /// Shown on the story detail page when the standby gun is not owned; SetnormalLevelMessPage
    /// hides it first on every opening.
    /// </summary>
    public GameObject NormalNone;
    /// <summary>
    /// Bounty counterpart of NormalNone, driven the same way by SetAwardLevelMessPage.
    /// </summary>
    public GameObject AwardNone;
    /// <summary>
    /// Handed to ContiuneGuide when a story detail page opens while the guide is active.
    /// </summary>
    public TeachStep goLevelStep2;
    void Awake()
    {
        MissionLimitInit();     //任务关卡初始化
    }

    /// <summary>
    /// Order matters here. PanelSelectInit builds normallevels, and the guide block below indexes
    /// that list, so the guide can only run after the buttons exist. ReFresh then hides requirement
    /// cards whose level condition the player now meets.
    /// </summary>
    void OnEnable()
    {
        // Deactivates GameManager's uiSence object for as long as this panel is the current
        // screen.
        GameManager.instance.uiSence.SetActive(false);
        Singleton<UIManager>.mInstance.PushUIPanelStack(EnumUIType.PanelSelectLevel);
        AddListening();
        PanelSelectInit();

        OnlineBoxBtn.gameObject.SetActive(PlayerPrefsExtend.Instance().LoadADLookNum(ADLookNum.OnlineBox)); //在线宝箱 是否可以看
        // Each double-reward card is shown only while the player owns at least one of that card.
        ExpCard.gameObject.SetActive(DataManager.Instance.DoubleExpCardNum >= 1);
        GoldCard.gameObject.SetActive(DataManager.Instance.DoubleGoldCardNum >= 1);

        ReFresh();
        // The guide only runs while savePassChapterI is at most 1 and the story panel state is
        // active, and it targets the next unplayed level. For example, savePassChapterI 0
        // highlights button 1 at (-232, -64), while savePassChapterI 1 highlights button 2 at
        // (-13, -20).
        if (DataManager.Instance.isNeedGuide)
        {
            if (DataManager.Instance.savePassChapterI <= 1 && DataManager.Instance.curPanelLevelState == PanelLevelState.打开普通模式关卡)
            {
                TeachStep step = new TeachStep();
                step.TeachTF = normallevels[DataManager.Instance.savePassChapterI + 1].GetComponent<RectTransform>();
                // The slot the button came from is recorded in both OriginalParentTF and
                // OriginalTopTF before the button is moved under this panel's transform on the
                // next line.
                step.OriginalParentTF = normalLevelItems[DataManager.Instance.savePassChapterI + 1];
                step.OriginalTopTF = normalLevelItems[DataManager.Instance.savePassChapterI + 1];
                step.TeachTF.transform.SetParent(this.transform);
                step.isSetPos = true;
                step.pos = DataManager.Instance.savePassChapterI == 0 ? new Vector3(-232, -64, 0) : new Vector3(-13, -20, 0);
                // Both anchors sit at the centre, so pos is measured from the middle of the parent
                // rect.
                step.anchorMax = new Vector2(0.5f, 0.5f);
                step.anchorMin = new Vector2(0.5f, 0.5f);
                DataManager.Instance.OpenGuide(step);
            }
        }
    }

    /// <summary>
    /// These static buttons are registered without an extra parameter, so their clicks reach
    /// OnButtonClick with an empty _params and an index of 0.
    /// </summary>
    void AddListening()
    {
        EventTriggerListener.Get(specialLevelBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(playNormalModelGame.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(exitNormalLevelMessBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(playAwardModelGame.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(exitAwardLevelMessBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);

        EventTriggerListener.Get(openBoxBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);

        EventTriggerListener.Get(normalLevelMainGun.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(normalLevelStandbyGun.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);

        EventTriggerListener.Get(awardLevelMainGun.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(awardLevelStandbyGun.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(normalBoom.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(normalMedicine.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(awBoom.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(awMedicine.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
    }




    /// <summary>
    /// Chooses the visible mode from DataManager.curPanelLevelState and builds that mode's buttons.
    /// A state not listed in the switch leaves both panels as they were.
    /// </summary>
    void PanelSelectInit()
    {
        switch (DataManager.Instance.curPanelLevelState)
        {
            case PanelLevelState.打开普通模式关卡:
                DataManager.Instance.isClickBtn = true;
                NormalModelPanel.SetActive(true);
                awardModelPanel.SetActive(false);


                CreateLevelItem(true);

                break;
            case PanelLevelState.打开奖励模式关卡:
                DataManager.Instance.isClickBtn = true;
                awardModelPanel.SetActive(true);
                NormalModelPanel.SetActive(false);
                CreateLevelItem(false);

                break;
            // Clicks are locked in this state, so only the open-box button (checked before the
            // lock in OnButtonClick) responds until Update or OpenBoxAward clears the lock.
            case PanelLevelState.普通模式弹出宝厢:
                // 弹出宝箱
                DataManager.Instance.isClickBtn = false;
                NormalModelPanel.SetActive(true);
                awardModelPanel.SetActive(false);
                CreateLevelItem(true);
                Singleton<UIManager>.mInstance.OpenUI(EnumUIType.PanelGetSomething);
                break;
            case PanelLevelState.奖励模式弹出宝箱:
                DataManager.Instance.isClickBtn = true;
                awardModelPanel.SetActive(true);
                NormalModelPanel.SetActive(false);
                // Runs before CreateLevelItem(false) so the buttons are built from
                // saveAwardLevelGoalInfo after this call. The state is then set back to the plain
                // bounty state, so the next opening does not repeat it.
                DataManager.Instance.InitAwardLevelGoalData(1, DataManager.Instance.curSelectLevelID);
                CreateLevelItem(false);
                DataManager.Instance.curPanelLevelState = PanelLevelState.打开奖励模式关卡;
                break;
        }
    }
    void ReFresh()
    {
        MissionLimitRefresh();
    }

    void OnDisable()
    {
    }
    /// <summary>
    /// Start runs once per object lifetime, so the ad is requested on the first activation only,
    /// not on every OnEnable.
    /// </summary>
    void Start()
    {
        DataManager.Instance.OpenScreenAdvertisement(OpenScreenAd);

    }

    /// <summary>
    /// JudgeTime runs every frame for the next unplayed level so the countdown text stays current.
    /// </summary>
    void Update()
    {
        JudgeTime(DataManager.Instance.savePassChapterI + 1);
        if (CheckOpen)
        {
            // normalizedTime reaches 1 when the first pass of the "Open" state ends. Clearing
            // CheckOpen at that point makes the reward panel open exactly once per box.
            if (boxAnim.GetCurrentAnimatorStateInfo(0).IsName("Open"))
            {
                if (boxAnim.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1f)  //动画播放完毕
                {
                    DataManager.Instance.awardPanelType = OpenAwardPanelType.UI中;
                    Singleton<UIManager>.mInstance.OpenUI(EnumUIType.PanelGetSomething); //打开面板
                    openBoxBtn.gameObject.SetActive(false);
                    DataManager.Instance.isClickBtn = true;
                    CheckOpen = false;
                }
            }
        }

    }

    #region 限制等级   

    /// <summary>
    /// Builds requirement cards once. The outer test compares each level's LevelCondition with a
    /// fixed level of 1, and the inner test compares it with the player's current level. A card is
    /// made only when the level id is a slot index below both normalLevelItems.Length and
    /// ChapterMaxNum. For example, with id 7, LevelCondition 5, player level 3 and ChapterMaxNum
    /// 20, one card goes under slot 7. A level whose condition is already met gets no card at all.
    /// </summary>
    private void MissionLimitInit()
    {
        int playerlevel = 1;                                               //玩家等级
        levels = ConfigData.Instance().levelConfigData;             //配置关卡表数据     
        List<LevelSheet> levelList = new List<LevelSheet>();             //配置关卡表数据
        foreach (int item in levels.Keys)
        {
            levelList.Add(levels[item]);
        }
        for (int i = 0; i < levelList.Count; i++)
        {
            if (playerlevel < levelList[i].LevelCondition)
            {
                //  生成card 并且添加到对应的item父集下
                for (int j = 0; j < normalLevelItems.Length; j++)
                {
                    if (j == levelList[i].id)
                    {
                        if (j < DataManager.Instance.ChapterMaxNum && DataManager.Instance.playerLevel < levelList[i].LevelCondition)
                        {
                            // The prefab is loaded from Resources on every match; each card keeps
                            // its LevelSheet in CardData for the later refresh.
                            GameObject go = Instantiate(Resources.Load("Prefab/UI/MissionLimitCard")) as GameObject;
                            go.transform.SetParent(normalLevelItems[j]);
                            go.transform.localPosition = Vector3.zero;
                            go.transform.localScale = Vector3.one;
                            MissionlimitCard Card = go.GetComponent<MissionlimitCard>();
                            Card.CardData = levelList[i];
                            Card.gameObject.SetActive(true);
                            limitcards.Add(Card);
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// A card stays visible only while its condition is strictly above the player's level. With a
    /// condition of 5, the card is shown at level 4 and hidden at level 5.
    /// </summary>
    private void MissionLimitRefresh()
    {

        int Playerlevel = DataManager.Instance.playerLevel;

        for (int i = 0; i < limitcards.Count; i++)
        {
            limitcards[i].gameObject.SetActive(limitcards[i].CardData.LevelCondition > Playerlevel);
        }
    }


    #endregion


    #region 按钮方法

    /// <summary>
    /// Handles clicks from every registered button. The open-box button is checked before the
    /// isClickBtn gate, so it still works while the box states lock all other clicks.
    /// </summary>
    void OnButtonClick(GameObject go, object _args, params object[] _params)
    {

        if (go == openBoxBtn.gameObject && !CheckOpen)
        {
            SoundManager.self.SetPlayAudio(UIAudioType.普通按钮点击);
            OpenBoxAward();
        }
        // Story level buttons pass their list index, and bounty buttons pass their level id.
        // Static buttons pass nothing, so they get 0, and the later comparison with
        // normallevels[0] simply fails for them.
        int i = _params.Length == 0 ? 0 : (int)_params[0];
        if (DataManager.Instance.isClickBtn == false)
            return;
        if (go == playNormalModelGame.gameObject)
        {
            SetPlayNormalModelGame();
        }
        else if (go == playAwardModelGame.gameObject)
        {
            SetPlayAwardModelGame();
        }
        else if (normallevels.Count > i && go == normallevels[i].gameObject)
        {
            // Only levels up to one past the last passed level can be opened. With
            // savePassChapterI 3, levels 0 to 4 respond and level 5 returns silently.
            if (DataManager.Instance.savePassChapterI + 1 < i)
            {
                return;
            }
            // A level that needs downloaded content starts the asset bundle load while the saved
            // "Version" preference is below 1; the detail page does not open in that case.
            if (LevelManager.instance.levelInfors[i].isDoNotNeedDonLoad == false && PlayerPrefs.GetInt("Version", 0) < 1)
            {
                GameManager.instance.StartLoadGameAssetBundle();
            }
            else if (JudgePlayerLevel(i))
            {
                if (JudgeTime(i))
                {
                    // 可以进入关卡             
                    SoundManager.self.SetPlayAudio(UIAudioType.普通按钮点击);
                    DataManager.Instance.curSelectLevelID = i;
                    SetLevelId(i);
                    SetnormalLevelMessPage(i);
                }
                else
                    //还是可以播放广告
                    DataManager.Instance.SetSendMessage("5-1-time", DataManager.MessageState.AD, string.Empty, string.Empty);

            }
            else
            {
                DataManager.Instance.SetSendMessage("5-2-levelLow", DataManager.MessageState.GotoAward, string.Empty, string.Empty);
            }

        }
        else if (go.GetComponent<Button>() != null && awardlevels.Contains(go.GetComponent<Button>()))
        {
            SoundManager.self.SetPlayAudio(UIAudioType.普通按钮点击);
            // The bounty cooldown is checked with the same one-minute period as the story
            // cooldown, 3 being passed as the wait amount. A positive remainder means the level is
            // still cooling down.
            if (DataManager.Instance.TimeCalculagraph(DataManager.Instance.GetAwardLevlIsInCd(i), TimeSpan.TicksPerMinute, 3) > 0)
            {
                DataManager.Instance.SetSendMessage("Time-Is-Cd", DataManager.MessageState.None, string.Empty, string.Empty);
            }
            else
            {
                // curSelectLevelID keeps the bounty id. curSelectChapterI, set through SetLevelId,
                // receives the playable level id that SetPlayAwardModelGame later loads.
                DataManager.Instance.curSelectLevelID = i;

                // DataManager's awardLevelItems is indexed by the bounty id here.
                SetLevelId(DataManager.Instance.awardLevelItems[i].awardLevelId);
                SetAwardLevelMessPage(i);

            }
        }
        else if (go == exitNormalLevelMessBtn.gameObject)
        {
            SoundManager.self.SetPlayAudio(UIAudioType.普通按钮点击);
            ExitnormalLevelMess();
        }
        else if (go == exitAwardLevelMessBtn.gameObject)
        {
            SoundManager.self.SetPlayAudio(UIAudioType.普通按钮点击);
            ExitAwardLevelMess();
        }
        else if (go == normalLevelMainGun.gameObject || go == normalLevelStandbyGun.gameObject || go == awardLevelMainGun.gameObject || go == awardLevelStandbyGun.gameObject)
        {
            SoundManager.self.SetPlayAudio(UIAudioType.普通按钮点击);
            // The top panel on the UI stack is closed before the gun panel opens, for both modes
            // and both gun slots.
            Singleton<UIManager>.mInstance.CloseUI(Singleton<UIManager>.mInstance.GetPopUIPanelStack());
            Singleton<UIManager>.mInstance.OpenUI(EnumUIType.PanelGun);
        }
        else if (go == specialLevelBtn.gameObject)
        {
            // When special levels are open, the saved special index selects an entry whose
            // specialLevelId is used both as the chosen chapter and as the story detail page's
            // config key. When they are closed, the SpecialAd content is shown instead.
            if (InitData.self.isOpenSpecial)
            {
                DataManager.Instance.curSepcialLevelID = PlayerPrefsExtend.Instance().LoadSpecialLevelID();
                SetLevelId(specialLevelItems[DataManager.Instance.curSepcialLevelID].specialLevelId);
                SetnormalLevelMessPage(specialLevelItems[DataManager.Instance.curSepcialLevelID].specialLevelId);
            }
            else {
                Spcontent.gameObject.SetActive(true);
            }
        }
        else if (go == normalMedicine.gameObject || go == normalBoom.gameObject || go == awBoom.gameObject || go == awMedicine.gameObject)
        {
            SoundManager.self.SetPlayAudio(UIAudioType.普通按钮点击);
            Singleton<UIManager>.mInstance.CloseUI(Singleton<UIManager>.mInstance.GetPopUIPanelStack());
            DataManager.Instance.storePanelState = StorePanelState.礼包界面;
            Singleton<UIManager>.mInstance.OpenUI(EnumUIType.PanelShop);
        }
    }

    /// <summary>
    /// Looks up the level's LevelCondition in the config dictionary, keyed by level index; a
    /// missing key makes the indexer throw. A player level equal to the condition passes.
    /// </summary>
    public bool JudgePlayerLevel(int i)
    {
        if (DataManager.Instance.playerLevel < ConfigData.Instance().levelConfigData[i].LevelCondition)
        {
            return false;

        }
        else
        {
            return true;
        }
    }
    /// <summary>
    /// Returns true when the cooldown has run out or when level i is already passed, so replays are
    /// never blocked. For example, with savePassChapterI 3, level 2 always passes, while level 4
    /// with time remaining returns false and leaves the timer text visible.
    /// </summary>
    public bool JudgeTime(int i)
    {
        // The remaining cooldown is measured from the last story-level clear, using this level's
        // waitTime as the wait in minutes. The result is also written to a field and displayed,
        // so every call updates the shared timer text.
        lastPassLevelTime = DataManager.Instance.TimeCalculagraph(PlayerPrefsExtend.Instance().lastPassNormalLevelTime, TimeSpan.TicksPerMinute, ConfigData.Instance().levelConfigData[i].waitTime); // 和当前局部时间相减的所用时间
        DataManager.Instance.ShowTime(lastPassLevelTime, playLevelTimeText, TiemUnit.分);
        // The timer text is hidden whenever entry is allowed, so it only appears while the next
        // unpassed level is still cooling down.
        if (lastPassLevelTime <= 0 || i <= DataManager.Instance.savePassChapterI)
        {
            playLevelTimeText.gameObject.SetActive(false);
            return true;
        }
        else
        {
            playLevelTimeText.gameObject.SetActive(true);
            return false;
        }

    }
    #endregion

    #region  生成关卡图

    /// <summary>
    /// Rebuilds one mode's buttons from the UI pool, recycling the previous set first so repeated
    /// openings do not stack duplicates. In the story branch one button is made per chapter, and
    /// LevelInfo gets its index, whether it is passed (index at most savePassChapterI) and a depth
    /// offset.
    /// </summary>
    public void CreateLevelItem(bool isNormal)
    {
        if (isNormal)
        {
            // The buttons an earlier opening made give way to new ones.
            for (int i = 0; i < normallevels.Count; i++)
            {
                Pool.SetRecycleOrDestroy(normallevels[i].gameObject);
            }
            normallevels.Clear();
            for (int i = 0; i < DataManager.Instance.ChapterMaxNum; i++)
            {
                GameObject go = GameManager.instance.UIPool.SetSpawn(normalLevelObjPrefab, Vector3.zero, Quaternion.identity, null, true); ;
                // Even indices get z -11 and odd indices z 11, so neighbouring buttons alternate
                // in depth; level 3, for example, gets 11.
                float parity = i % 2;
                Vector3 localPos = new Vector3(0, 0, parity == 0 ? -11 : 11);
                go.GetComponent<LevelInfo>().Init(isNormal, i, i <= DataManager.Instance.savePassChapterI, localPos);
                go.transform.SetParent(normalLevelItems[i]);
                go.transform.localScale = new Vector3(1, 1, 1);
                go.transform.localPosition = Vector3.zero;
                normallevels.Add(go.GetComponent<Button>());
                // The index registered here is the same as the position in normallevels, which
                // starts out empty.
                EventTriggerListener.Get(normallevels[i].gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick, i);
                // Called for every index, but SetLevelPos only acts for the last passed level.
                SetLevelPos(i);
            }
            // The selection effect goes on the next unplayed level, and is skipped when the last
            // chapter has been passed because there is no next slot. The effect of an earlier
            // showing goes first.
            if (DataManager.Instance.savePassChapterI < DataManager.Instance.ChapterMaxNum - 1)
            {
                if (selectEffect != null)
                {
                    Destroy(selectEffect);
                }
                GameObject go = Instantiate(Resources.Load("Prefab/UI/Effect_Select")) as GameObject;
                selectEffect = go;
                // The effect is parented to the slot after the last passed level and drawn at
                // triple scale.
                go.transform.SetParent(normalLevelItems[DataManager.Instance.savePassChapterI + 1]);
                go.transform.localPosition = Vector3.zero;
                go.transform.localScale = new Vector3(3, 3, 3);
                go.SetActive(true);
            }
        }
        else
        {
            for (int i = 0; i < awardlevels.Count; i++)
            {
                Pool.SetRecycleOrDestroy(awardlevels[i].gameObject);
            }
            awardlevels.Clear();
            // One button is made per saved bounty goal entry. The level id, rather than the loop
            // index, is registered as the click parameter.
            for (int i = 0; i < DataManager.Instance.saveAwardLevelGoalInfo.Count; i++)
            {
                GameObject go = GameManager.instance.UIPool.SetSpawn(awardLevelObjPrefab, Vector3.zero, Quaternion.identity, null, true);
                go.transform.SetParent(awardLevelItems[LevelManager.instance.AwardLevelPos[i]]);
                go.transform.localScale = new Vector3(1, 1, 1);
                go.transform.localPosition = Vector3.zero;
                awardlevels.Add(go.GetComponent<Button>());
                go.GetComponent<LevelInfo>().Init(isNormal, DataManager.Instance.saveAwardLevelGoalInfo[i].id, false, Vector3.zero);
                EventTriggerListener.Get(awardlevels[i].gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick, DataManager.Instance.saveAwardLevelGoalInfo[i].id);
            }
        }
    }
    /// <summary>
    /// Acts only for the last passed level when its index is 4 or more, and shifts the slots'
    /// shared parent so that level lines up with slot 0. New x = parent x − level x + slot 0 x;
    /// with the parent at 0, the level at 600 and slot 0 at −400, the parent moves to −1000.
    /// </summary>
    void SetLevelPos(int level)
    {
        if (level != DataManager.Instance.savePassChapterI || level < 4)
        {
            return;
        }

        MyTool.SetLocalPositionX(normalLevelItems[level].parent, normalLevelItems[level].parent.position.x - normalLevelItems[level].position.x + normalLevelItems[0].position.x);
    }



    #endregion

    #region 宝箱相关     剧情关卡不开宝箱  排名关卡中   全部生成想关 赏金关卡随机生成
    public void CreateDropBox(int id, Transform parentTran, RectTransform[] levelItem, Transform tarn)  // 需要知道是否是剧情模式  是 的使用level  不是使用賞金的
    {
        // The target panel is activated first so the box is visible while its tweens run.
        tarn.gameObject.SetActive(true);

        // The box starts at zero scale at the level slot's local position inside parentTran. It is
        // then reparented to tarn, keeping its world position, and jumps to tarn's origin over 0.8
        // seconds with a 170-unit arc while growing to full scale.
        box = GameManager.instance.UIPool.SetSpawn(dropBoxPrefab, new Vector3(0, 0, 0), Quaternion.identity, parentTran, true);
        box.transform.localScale = new Vector3(0, 0, 0);
        box.transform.localPosition = levelItem[id].localPosition;
        box.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));

        box.transform.SetParent(tarn);
        // Stored for Update and OpenBoxAward, which need the Animator of this latest box.
        boxAnim = box.GetComponentInChildren<Animator>();
        box.transform.DOLocalJump(new Vector3(0, 0, 0), 170f, 1, 0.8f, false);
        box.transform.DOScale(new Vector3(1, 1, 1), 0.8f);

    }
    public void SetDropBoxAnim(int id, List<Button> btns, Transform tran, RectTransform[] levels)   //抖动之后生成宝箱
    {
        // The spin uses the level's background when the button has a LevelInfo, and otherwise the
        // button's own transform. DOKill stops any running tween on it first so rotations do not
        // overlap.
        Transform tf = btns[id].transform;
        if (btns[id].GetComponent<LevelInfo>() != null)
        {
            tf = btns[id].GetComponent<LevelInfo>().levelBg.transform;
        }
        tf.DOKill();
        // A 0.25-second full turn is played 5 times back and forth, then the rotation is reset. A
        // 0.35-second shake follows, and after a further 0.3 seconds the box is created. That adds
        // up to about 1.9 seconds before the drop begins.
        tf.DOLocalRotate(tf.localEulerAngles + new Vector3(0, 360, 0), 0.25f, RotateMode.FastBeyond360).
        SetLoops(5, LoopType.Yoyo).
        SetEase(Ease.Linear).
        OnComplete(() =>
        {
            tf.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
            tf.DOShakeRotation(0.35f, new Vector3(0, 30, 0), 10, 90, true).OnComplete(() =>
            {
                MyTool.SetCoroutine(this, () =>
                {
                    CreateDropBox(id, tran, levels, boxPanel.transform);
                }, 0.3f, false);
            });
        });
    }
    public void CreatFinishLevel(int i, GameObject levelPrefab, Transform parentTran, LevelItem[] levelItem)
    {
        // Spawns a pass marker 10 units in front of the level's position. Only the first marker
        // made for the last passed level, while isShowPassLogo is set, animates from triple scale
        // to normal after a 0.5-second delay; clearing the flag stops later rebuilds from
        // repeating it.
        GameObject go = GameManager.instance.UIPool.SetSpawn(levelPrefab, new Vector3(0, 0, 0), Quaternion.identity, parentTran, true);

        if (DataManager.Instance.savePassChapterI == i && levelItem[i].isPass && DataManager.Instance.isShowPassLogo)
        {
            DataManager.Instance.isShowPassLogo = false;
            go.transform.localScale = new Vector3(3, 3, 3);
            go.transform.localPosition = levelItem[i].levelPos.localPosition + new Vector3(0, 0, -10);
            go.transform.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutBack).SetDelay(0.5f);
        }
        else
        {
            go.transform.localScale = new Vector3(1, 1, 1);
            go.transform.localPosition = levelItem[i].levelPos.localPosition + new Vector3(0, 0, -10);
        }

    }
    /// <summary>
    /// The story box state plays "Open" from its start and leaves the rest to Update through
    /// CheckOpen. The bounty box state shrinks the box over 0.8 seconds, then hides the button and
    /// panel, returns to the plain bounty state and unlocks clicks. Any other state does nothing.
    /// </summary>
    public void OpenBoxAward()
    {
        switch (DataManager.Instance.curPanelLevelState)
        {
            case PanelLevelState.普通模式弹出宝厢:
                boxAnim.Play("Open", -1, 0);
                CheckOpen = true;
                break;
            case PanelLevelState.奖励模式弹出宝箱:
                box.transform.DOScale(new Vector3(0, 0, 0), 0.8f).OnComplete(() =>
                {
                    openBoxBtn.gameObject.SetActive(false);
                    boxPanel.SetActive(false);
                    DataManager.Instance.curPanelLevelState = PanelLevelState.打开奖励模式关卡;
                    DataManager.Instance.isClickBtn = true;
                });
                break;
        }

    }

    #endregion

    #region 选择弹窗


    /// <summary>
    /// The value stored here is what both play methods read when they load a level.
    /// </summary>
    void SetLevelId(int levelId)
    {
        DataManager.Instance.curSelectChapterI = levelId;
    }

    /// <summary>
    /// Clicks stay locked while the page slides 1000 units right; the tween is 0.1 seconds longer
    /// than the slide-in. SetUpdate(true) lets it run independently of Time.timeScale, and the
    /// completion callback hides the page's parent and unlocks clicks.
    /// </summary>
    void ExitnormalLevelMess()
    {
        DataManager.Instance.isClickBtn = false;
        normalLevelMessPage.transform.DOLocalMove(new Vector3(1000, 0, 0), levelMessPageMoveTime + 0.1f).SetUpdate(true).SetEase(Ease.InBack).OnComplete(() =>
             {
                 normalLevelMessPage.transform.parent.gameObject.SetActive(false);
                 DataManager.Instance.isClickBtn = true;
             });
    }
    /// <summary>
    /// Same slide-out and click lock as the story page, applied to the bounty detail page.
    /// </summary>
    void ExitAwardLevelMess()
    {
        DataManager.Instance.isClickBtn = false;
        awardLevelMessPage.transform.DOLocalMove(new Vector3(1000, 0, 0), levelMessPageMoveTime + 0.1f).SetUpdate(true).SetEase(Ease.InBack).OnComplete(() =>
             {
                 awardLevelMessPage.transform.parent.gameObject.SetActive(false);
                 DataManager.Instance.isClickBtn = true;
             });
    }
    void SetPlayNormalModelGame()
    {
        SoundManager.self.SetPlayAudio(UIAudioType.跳转界面按钮);
        // The chapter is read before the tween so the level chosen at click time is the one loaded
        // when the tween ends.
        int choice = DataManager.Instance.curSelectChapterI;
        normalLevelMessPage.transform.DOLocalMoveX(1000, levelMessPageMoveTime + 0.1f).SetUpdate(true).SetEase(Ease.InBack).OnComplete(() =>
            {
                normalLevelMessPage.transform.parent.gameObject.SetActive(false);
                DataManager.Instance.CloseGuide();
                Singleton<UIManager>.mInstance.CloseUI(EnumUIType.PanelSelectLevel);
                // Chapters 0, 4, 14 and 16 open the story panel instead of loading the level
                // directly; the guide and this panel are closed in both cases.
                if (choice==0|| choice == 4 || choice == 14 || choice == 16)
                {
                    Singleton<UIManager>.mInstance.OpenUI(EnumUIType.PanelStory);
                }
                else
                {
                    GameManager.instance.loadGameLevel(choice);
                }
            });
    }

    void SetPlayAwardModelGame()
    {
        SoundManager.self.SetPlayAudio(UIAudioType.跳转界面按钮);
        // The bounty level loaded is curSelectChapterI, set from DataManager's awardLevelItems
        // when the bounty button was clicked.
        awardLevelMessPage.transform.DOLocalMoveX(1000, levelMessPageMoveTime + 0.1f).SetUpdate(true).SetEase(Ease.InBack).OnComplete(() =>
            {
                awardLevelMessPage.transform.parent.gameObject.SetActive(false);
                Singleton<UIManager>.mInstance.CloseUI(EnumUIType.PanelSelectLevel);
                GameManager.instance.loadGameLevel(DataManager.Instance.curSelectChapterI);
            });
    }
    void SetnormalLevelMessPage(int id)
    {
        normalLevelMessPage.transform.parent.gameObject.SetActive(true);
        // The page is reset to the stored position each time so that From() always slides it in
        // from x = 1000 back to that spot.
        normalLevelMessPage.transform.localPosition = levelMessPageMovePos.localPosition;
        normalLevelMessPage.transform.DOLocalMoveX(1000, levelMessPageMoveTime).SetUpdate(true)
            .From().SetEase(Ease.OutBack); //滑屏物体（到达位置，持续时间）滑入之前位置

        NormalNone.SetActive(false);
        // The main gun sprite always comes from the current player's first gun slot. The standby
        // sprite is replaced only when that gun is owned; otherwise it keeps its previous image
        // and the NormalNone overlay is shown.
        normalLevelMainGun.GetComponent<Image>().sprite = ImageManager.instance.ReturnImageSprite(DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].gunId[0]).curGunImage;
        int gunid = DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].gunId[1];
        if (DataManager.Instance.Guns[gunid].isHave)
        {
            normalLevelStandbyGun.GetComponent<Image>().sprite = ImageManager.instance.ReturnImageSprite(DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].gunId[1]).curGunImage;
        }
        else
        {
            NormalNone.SetActive(true);
        }

        // Each count shows the carry limit first and then the stock above that limit, floored at
        // zero. With 7 bombs and a limit of 3 the text reads "3/4"; with 2 bombs it reads "3/0".
        int BoomMax = DataManager.Instance.ReturnBombMax();
        int BoomNum = DataManager.Instance.BombNum - BoomMax > 0 ? (DataManager.Instance.BombNum - BoomMax) : 0;
        int medicineMax = DataManager.Instance.ReturnMedicineMax();
        int medicineNum = DataManager.Instance.MedicineNum - medicineMax > 0 ? (DataManager.Instance.MedicineNum - medicineMax) : 0;
        normalMedicineCount.text = medicineMax + "/" + medicineNum;
        normalBoomCount.text = BoomMax + "/" + BoomNum;

        // 关卡id  
        if(ConfigData.Instance().levelConfigData[id].LevelType == ChapterType.基础模式)
        {
            levelID.gameObject.SetActive(true);
            levelID.text = "Level " + (id + 1).ToString();
        } else
        {
            levelID.gameObject.SetActive(false);
        }
       

        goldText.text = ConfigData.Instance().levelConfigData[id].awardGold.ToString();
        // The diamond row is hidden when the selected chapter is already passed or when the level
        // awards no diamonds, so replays show gold and experience only.
        if (DataManager.Instance.curSelectChapterI <= DataManager.Instance.savePassChapterI || ConfigData.Instance().levelConfigData[id].awradDiamond <= 0)
        {
            demondText.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            demondText.transform.parent.gameObject.SetActive(true);
            demondText.text = ConfigData.Instance().levelConfigData[id].awradDiamond.ToString();
        }
        EXPText.text = ConfigData.Instance().levelConfigData[id].awardExp.ToString();
        if (DataManager.Instance.isNeedGuide)
        {
            DataManager.Instance.ContiuneGuide(goLevelStep2);
        }
    }

    /// <summary>
    /// Finds the saved goal entry whose id matches and copies its two goals into LevelManager's
    /// current bounty info. Each target is initNum + awardHistoryGunStar × upNum, so initNum 10, 2
    /// stars and upNum 5 give 20, and curNum starts equal to that target. If no entry matches, both
    /// messages stay empty and the current info keeps its earlier values.
    /// </summary>
    void SetAwardLevelMessPage(int id)
    {
        awardLevelMessPage.transform.parent.gameObject.SetActive(true);
        awardLevelMessPage.transform.localPosition = levelMessPageMovePos.localPosition;
        awardLevelMessPage.transform.DOLocalMoveX(1000, levelMessPageMoveTime).SetUpdate(true).From().SetEase(Ease.OutBack); //滑屏物体（到达位置，持续时间）滑入之前位置

        AwardNone.SetActive(false);
        awardLevelMainGun.GetComponent<Image>().sprite = ImageManager.instance.ReturnImageSprite(DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].gunId[0]).curGunImage;
        int gunid = DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].gunId[1];
        if (DataManager.Instance.Guns[gunid].isHave)
        {
            awardLevelStandbyGun.GetComponent<Image>().sprite = ImageManager.instance.ReturnImageSprite(DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].gunId[1]).curGunImage;
        }
        else
        {
            AwardNone.SetActive(true);
        }

        int BoomMax = DataManager.Instance.ReturnBombMax();
        int BoomNum = DataManager.Instance.BombNum - BoomMax > 0 ? (DataManager.Instance.BombNum - BoomMax) : 0;
        int medicineMax = DataManager.Instance.ReturnMedicineMax();
        int medicineNum = DataManager.Instance.MedicineNum - medicineMax > 0 ? (DataManager.Instance.MedicineNum - medicineMax) : 0;
        awardMedicineCount.text = medicineMax + "/" + medicineNum;
        awardBoomCount.text = BoomMax + "/" + BoomNum;

        string awardMess = string.Empty;
        string awardMess2 = string.Empty;
        for (int i = 0; i < DataManager.Instance.saveAwardLevelGoalInfo.Count; i++)
        {
            if (DataManager.Instance.saveAwardLevelGoalInfo[i].id == id)
            {
                awardMess = DataManager.Instance.saveAwardLevelGoalInfo[i].awardLevelGoal[0].awardLevelGoalMess;
                awardMess2 = DataManager.Instance.saveAwardLevelGoalInfo[i].awardLevelGoal[1].awardLevelGoalMess;
                int awardHistoryGunStar = PlayerPrefsExtend.Instance().awardHistoryGunStar;
                LevelManager.instance.curAwardLevelInfo.awardLevelGoal[0].AwardLevelType = DataManager.Instance.saveAwardLevelGoalInfo[i].awardLevelGoal[0].AwardLevelType;
                LevelManager.instance.curAwardLevelInfo.awardLevelGoal[0].num = DataManager.Instance.saveAwardLevelGoalInfo[i].awardLevelGoal[0].initNum + awardHistoryGunStar * DataManager.Instance.saveAwardLevelGoalInfo[i].awardLevelGoal[0].upNum;
                LevelManager.instance.curAwardLevelInfo.awardLevelGoal[0].curNum = LevelManager.instance.curAwardLevelInfo.awardLevelGoal[0].num;
                LevelManager.instance.curAwardLevelInfo.awardLevelGoal[0].awardLevelGoalMess = DataManager.Instance.saveAwardLevelGoalInfo[i].awardLevelGoal[0].awardLevelGoalMess;

                LevelManager.instance.curAwardLevelInfo.awardLevelGoal[1].AwardLevelType = DataManager.Instance.saveAwardLevelGoalInfo[i].awardLevelGoal[1].AwardLevelType;
                LevelManager.instance.curAwardLevelInfo.awardLevelGoal[1].num = DataManager.Instance.saveAwardLevelGoalInfo[i].awardLevelGoal[1].initNum + awardHistoryGunStar * DataManager.Instance.saveAwardLevelGoalInfo[i].awardLevelGoal[1].upNum;
                LevelManager.instance.curAwardLevelInfo.awardLevelGoal[1].curNum = LevelManager.instance.curAwardLevelInfo.awardLevelGoal[1].num;
                LevelManager.instance.curAwardLevelInfo.awardLevelGoal[1].awardLevelGoalMess = DataManager.Instance.saveAwardLevelGoalInfo[i].awardLevelGoal[1].awardLevelGoalMess;
                break;
            }
        }
        awardLevelTask.text = LanguageManager.instance.GetLanguageText("5-3-PassLevel"); //"通关该关卡达成赏金达成";
        // The goal count is appended to the translated text unless it is zero, in which case only
        // the text is shown.
        awardLevelTask1.text = LanguageManager.instance.GetLanguageText(awardMess) + (LevelManager.instance.curAwardLevelInfo.awardLevelGoal[0].curNum == 0 ? string.Empty : LevelManager.instance.curAwardLevelInfo.awardLevelGoal[0].curNum.ToString());
        awardLevelTask2.text = LanguageManager.instance.GetLanguageText(awardMess2) + (LevelManager.instance.curAwardLevelInfo.awardLevelGoal[1].curNum == 0 ? string.Empty : LevelManager.instance.curAwardLevelInfo.awardLevelGoal[1].curNum.ToString());
        // The reward figures come from GetAwardEnemyInfo, not from the id passed to this method.
        AwardEnemyInfoSheet sheet = DataManager.Instance.GetAwardEnemyInfo();
        awgoldText.text = sheet.Gold.ToString();
        awdemondText.text = sheet.Diamond.ToString();
        awEXPText.text = sheet.Exp.ToString();

    }

    #endregion


}
