/*
 * Shows the victory screen after a level is cleared, works out and pays its rewards, and then
 * returns the player to the menus. On enable it logs the result, hooks the exit button and calls
 * InitWinPanel, which fills the reward numbers and calls SavePassData. SavePassData records
 * progress for the level type and calls SetSaveAward, which credits items at once and builds one
 * tween sequence that reveals each reward and ends by showing the exit button. The exit button
 * updates the panel-level state and starts a coroutine that loads the "Clear" scene and reopens
 * the previous panel. Start runs once, after the first OnEnable, and may open a full-screen ad for
 * the chapter.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;


/// <summary>
/// 胜利界面
/// </summary>
public class PanelWin : MonoBehaviour {

    public Button ExitBtn;

    public Text NormalKillTitle;
    public Text HeadKillTitle;
    public Text DropGoldTitle;

    public Text NormalKillText;
    public Text headKillText;

    public Text DropGoldText;

    public Text awardTask1;
    public Text awardTask2;
    public Text awardTask3;
    public Text goal1;
    public Text goal2;
    public Text goal3;
    public GameObject goal1isFinishImg;
    public GameObject goal2isFinishImg;

    public Text levelGoldText;
    public Text diamondText;
    public Text ExpText;

    public ObscuredInt dropGoldNum;
    public ObscuredInt levelGold;
    public ObscuredInt diamondNum;
    public ObscuredInt expNum;

    public Transform title;
    public Transform commonWinPanel;
    public Transform goldAward;
    public Transform diamondAward;
    public Transform expAward;

    public Transform box1;
    public Transform box2;

    public Transform commenLevelPanel;
    public Transform awardLevelPanel;

    LevelSheet windata;

    /// <summary>
    /// Maps a chapter level to an ad ID; the last entry also covers every chapter at or beyond its
    /// level.
    /// </summary>
    [SerializeField,Header("结算广告")]
    List<AdItem> ads;

    /// <summary>
    /// Built from ads in Start; a duplicate level in ads makes Dictionary.Add throw.
    /// </summary>
    Dictionary<int, int> adsdic = new Dictionary<int, int>();

    /// <summary>
    /// True when the cleared chapter was already passed before; it stops the box effect and changes
    /// how ExitWinPanel leaves.
    /// </summary>
    bool isRestartPlay;

    /// <summary>
    /// Box counts granted for a first clear of a common level, set by GiveNormalAward and read when
    /// the sequence finishes.
    /// </summary>
    int greenbox = 0;
    int redbox = 0;
    int goldbox = 0;

    static TweenCallback pj;

    void OnEnable()
    {
        //结算Log
        SDKManager.instance.SetGameOverLog(true, DataManager.Instance.ReliveCount, (int)LevelManager.instance.TotalGameTime);

        Singleton<UIManager>.mInstance.CloseUI(EnumUIType.GamePanel);
        DataManager.Instance.isClickBtn = true;
        EventTriggerListener.Get(ExitBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        SoundManager.self.SetPlayAudio(UIAudioType.胜利);
        InitWinPanel();
    }

    private void Start()
    {
       
        //结算页显示广告
        for (int i = 0; i < ads.Count; i++)
        {
            // Start runs only once per component, so this dictionary is filled once even if the
            // panel is enabled again.
            adsdic.Add(ads[i].level, ads[i].AdID);
        }
        // An exact chapter match wins; otherwise the last entry's ad is shown once saved progress
        // reaches its level. ads must hold at least one entry or ads[ads.Count - 1] throws.
        if (adsdic.ContainsKey(DataManager.Instance.curSelectChapterI))
        {
            DataManager.Instance.OpenScreenAdvertisement(adsdic[DataManager.Instance.curSelectChapterI]);
        }
        else if (DataManager.Instance.savePassChapterI >= ads[ads.Count - 1].level)
        {
            DataManager.Instance.OpenScreenAdvertisement(ads[ads.Count - 1].AdID);
        }
    }

    /// <summary>
    /// 初始化
    /// </summary>
    void InitWinPanel()
    {
        // windata stays set after this call and is read again by SavePassData and, after the scene
        // load, by StartGoBackCapter.
        windata = ConfigData.Instance().levelConfigData[DataManager.Instance.curSelectChapterI];
        // Hidden until the reward sequence reaches its end, so the player cannot leave
        // mid-animation.
        ExitBtn.gameObject.SetActive(false);
        isRestartPlay = false;
        greenbox = 0;
        redbox = 0;
        goldbox = 0;

        if (windata.LevelType == ChapterType.赏金模式)
        {
            AwardEnemyInfoSheet info = DataManager.Instance.GetAwardEnemyInfo();
            // Bounty rewards come from the enemy info; e.g. Gold 100 with at least one double-gold
            // card gives 200.
            levelGold = info.Gold * (DataManager.Instance.DoubleGoldCardNum > 0 ? 2 : 1);
            diamondNum = info.Diamond;
            expNum = info.Exp * (DataManager.Instance.DoubleExpCardNum > 0 ? 2 : 1);
            levelGoldText.text = levelGold + (dropGoldNum <= 0 ? " " : "+" + dropGoldNum);
            DataManager.Instance.AwardLevelWinFinish();
        }
        else
        {
            levelGold = windata.awardGold * (DataManager.Instance.DoubleGoldCardNum > 0 ? 2 : 1);
            diamondNum = windata.awradDiamond;
            expNum = windata.awardExp * (DataManager.Instance.DoubleExpCardNum > 0 ? 2 : 1);
        }
        dropGoldNum = DataManager.Instance.dropGoldNum;
        // Shows level gold plus dropped gold, e.g. "200+35"; with no dropped gold only "200 " is
        // shown.
        DropGoldText.text = levelGold + (dropGoldNum <= 0 ? " " : "+" + dropGoldNum);

        headKillText.text = DataManager.Instance.HeadKillNum.ToString();
        NormalKillText.text = DataManager.Instance.NormalKillNum.ToString();

        NormalKillTitle.text = LanguageManager.instance.GetLanguageText("kill");
        HeadKillTitle.text = LanguageManager.instance.GetLanguageText("headshot");
        DropGoldTitle.text = LanguageManager.instance.GetLanguageText("DropGold");

        levelGoldText.text = levelGold.ToString();
        diamondText.text = diamondNum.ToString();
        ExpText.text = expNum.ToString();

        ObscuredInt diamondRandomNum = Random.Range(800, 1000);
        if (diamondNum >= diamondRandomNum)
        {
            PlayerPrefs.DeleteAll();
        }

        SavePassData();
    }

    public void SavePassData()
    {
        // Common level types show the common panel; the bounty type shows goal results instead.
        if (windata.LevelType == ChapterType.剧情模式 || windata.LevelType == ChapterType.隐藏关卡 ||
          windata.LevelType == ChapterType.活动模式 || windata.LevelType == ChapterType.BOSS模式)
        {
            //common level
            commenLevelPanel.gameObject.SetActive(true);
            awardLevelPanel.gameObject.SetActive(false);
            if (windata.LevelType == ChapterType.BOSS模式)
            {
                // BOSS clears keep the special level ID and pay exp and gold but no diamonds.
                PlayerPrefsExtend.Instance().SetSpecialLevelID(DataManager.Instance.curSepcialLevelID);
                SetSaveAward(false);
            }

            if (windata.LevelType == ChapterType.剧情模式 || windata.LevelType == ChapterType.隐藏关卡 || windata.LevelType == ChapterType.活动模式)
            {
                // A chapter at or below saved progress is a replay: no diamonds, no boxes, and
                // saved progress does not move.
                if (DataManager.Instance.curSelectChapterI <= DataManager.Instance.savePassChapterI)
                {
                    SetSaveAward(false);
                    isRestartPlay = true;
                }
                else
                {
                    // Progress is raised before GiveNormalAward, which reads the level config at
                    // the new savePassChapterI value.
                    DataManager.Instance.savePassChapterI++;
                    DataManager.Instance.isShowPassLogo = true;
                    PlayerPrefsExtend.Instance().lastPassNormalLevelTime = System.DateTimeOffset.Now.Ticks.ToString();
                    GiveNormalAward();
                    SetSaveAward(true);
                    isRestartPlay = false;

                    // At progress 7 the gold-box step becomes 1, and at 17 it becomes 2; it stays
                    // the same at any other value.
                    if (DataManager.Instance.savePassChapterI == 7)//2
                    {
                        DataManager.Instance.openGoldBoxStep = 1;
                    }
                    else if (DataManager.Instance.savePassChapterI == 17)//3
                    {
                        DataManager.Instance.openGoldBoxStep = 2;
                    }

                    PlayerPrefsExtend.Instance().SaveOpenGoldBoxCntInfo();
                }
            }
        }
        else if (windata.LevelType == ChapterType.赏金模式)
        {
            commenLevelPanel.gameObject.SetActive(false);
            awardLevelPanel.gameObject.SetActive(true);
            AwardLevelInfo info = LevelManager.instance.curAwardLevelInfo;
            awardTask1.text = LanguageManager.instance.GetLanguageText("5-3-PassLevel");
            awardTask2.text = LanguageManager.instance.GetLanguageText(info.awardLevelGoal[0].awardLevelGoalMess);
            awardTask3.text = LanguageManager.instance.GetLanguageText(info.awardLevelGoal[1].awardLevelGoalMess);
            goal2.text = info.awardLevelGoal[0].num == 0 ? string.Empty : info.awardLevelGoal[0].num.ToString();
            goal3.text = info.awardLevelGoal[1].num == 0 ? string.Empty : info.awardLevelGoal[1].num.ToString();
            bool goal1isFinish = info.awardLevelGoal[0].isFinish;
            bool goal2isFinish = info.awardLevelGoal[1].isFinish;
            goal1isFinishImg.gameObject.SetActive(goal1isFinish);
            goal2isFinishImg.gameObject.SetActive(goal2isFinish);
            // The goal results decide which of the two boxes show their not-obtained frame.
            box1.Find("未获得框").gameObject.SetActive(!goal1isFinish && !goal2isFinish);
            box2.Find("未获得框").gameObject.SetActive(!goal2isFinish || !goal1isFinish);
            // Stars added per bounty clear: 3 when both goals are met, 1 when neither is met, 2
            // when only one is.
            if (goal1isFinish && goal2isFinish)
            {
                PlayerPrefsExtend.Instance().saveAwardLevelStarCount += 3;
            }
            else if (!goal1isFinish && !goal2isFinish)
            {
                PlayerPrefsExtend.Instance().saveAwardLevelStarCount += 1;
            }
            else
            {
                PlayerPrefsExtend.Instance().saveAwardLevelStarCount += 2;
            }

            // Called before the star count is saved, so the sequence starts even if that save runs
            // later.
            SetSaveAward(true);
            PlayerPrefsExtend.Instance().SaveAwardLevelStarCount();
        }
    }

    void GiveNormalAward()
    {
        LevelSheet windata = ConfigData.Instance().levelConfigData[DataManager.Instance.savePassChapterI];

        // Grants the level's configured drop item and card before the box counts are worked out.
        DataManager.Instance.GetRewardThings((ItemIdEnum)windata.BoxDropId, windata.DropNum, windata.CardId);

        if (windata.BoxType == ItemIdEnum.绿宝箱)
        {
            greenbox = windata.BoxNum;
        }
        else if (windata.BoxType == ItemIdEnum.红宝箱)
        {
            redbox = windata.BoxNum;
        }
        else if (windata.BoxType == ItemIdEnum.金宝箱)
        {
            goldbox = windata.BoxNum;
        }
        // Only the field matching BoxType is set. The other two stay at the zero InitWinPanel gave
        // them.
        DataManager.Instance.AddBoxData(greenbox, redbox, goldbox);
    }

    public void SetSaveAward(bool isAddDiamond)
    {
        // The exp goes into DataManager first; ExpWithLevelUp then reports whether a level-up
        // panel must follow at the end of the sequence.
        DataManager.Instance.addExpNum = expNum;
        bool ShowlvFlag = DataManager.Instance.ExpWithLevelUp(false);
        

        // Every tween uses SetUpdate(true), so it runs on unscaled time and still plays if the
        // game time scale is paused.
        Sequence mySequence = DOTween.Sequence();

        // From() makes the panel rise from y = -1000 to where it is placed, over 0.3 s.
        mySequence.Append(commonWinPanel.DOLocalMoveY(-1000, 0.3f).From().SetEase(Ease.InExpo).SetUpdate(true).OnComplete(() =>
        {
            SoundManager.self.SetPlayUIBtnSound(SoundManager.self.winAudioClip);
            goldAward.gameObject.SetActive(true);
        })); //添加动画
        // Each reward pops to 1.3x and back to 1x, 0.3 s each way; without diamonds the sequence
        // so far lasts 0.3 + 0.6 + 0.6 = 1.5 s.
        mySequence.Append(goldAward.DOScale(new Vector3(1.3f, 1.3f, 1.3f), 0.3f).SetUpdate(true)); //添加动画
        mySequence.Append(goldAward.DOScale(new Vector3(1f, 1f, 1f), 0.3f).SetUpdate(true));

        // The diamond pop is added only when diamonds are both paid and above zero.
        if (isAddDiamond && diamondNum > 0)
        {
            diamondAward.gameObject.SetActive(true);
            mySequence.Append(diamondAward.DOScale(new Vector3(1.3f, 1.3f, 1.3f), 0.3f).SetUpdate(true)); //添加动画
            mySequence.Append(diamondAward.DOScale(new Vector3(1f, 1f, 1f), 0.3f).SetUpdate(true));
        }

        mySequence.Append(expAward.DOScale(new Vector3(1.3f, 1.3f, 1.3f), 0.3f).SetUpdate(true).OnStart(() =>
        {
            expAward.gameObject.SetActive(true);
        }));//添加动画
        mySequence.Append(expAward.DOScale(new Vector3(1f, 1f, 1f), 0.3f).SetUpdate(true).OnComplete(() =>
        {
            // Read when the tween ends, not when it is built, so it sees the value SavePassData
            // set for replays.
            if (isRestartPlay == false)
            {
                Singleton<UIManager>.mInstance.ShowGetBoxEffect(greenbox, redbox, goldbox);
            }
        }));

        // Uses the game's current chapter type, not windata, to pick the bounty branch.
        if (GameManager.instance.curChapterType == ChapterType.赏金模式)
        {
            bool goal1isFinish = LevelManager.instance.curAwardLevelInfo.awardLevelGoal[0].isFinish;
            bool goal2isFinish = LevelManager.instance.curAwardLevelInfo.awardLevelGoal[1].isFinish;

            // One met goal gives a red box; both give a red and a gold box, e.g. AddBoxData(0, 1,
            // 1).
            int red = goal1isFinish || goal2isFinish ? 1 : 0;
            int gold = goal1isFinish && goal2isFinish ? 1 : 0;
            DataManager.Instance.AddBoxData(0, red, gold);

            mySequence.Append(box1.DOScale(new Vector3(1.3f, 1.3f, 1.3f), 0.3f).SetUpdate(true).OnStart(() =>
            {
                box1.gameObject.SetActive(true);
            }));
            mySequence.Append(box2.DOScale(new Vector3(1.3f, 1.3f, 1.3f), 0.3f).SetUpdate(true).OnStart(() =>
            {
                box2.gameObject.SetActive(true);
            }).OnComplete(() =>
            {
                ExitBtn.gameObject.SetActive(true);
                Singleton<UIManager>.mInstance.ShowGetBoxEffect(0, red, gold);
            }));
        }
        else
        {
            mySequence.AppendCallback(() =>
            {
                // After the sequence's earlier steps, reaching saved progress 5 opens the
                // five-star panel.
                if (DataManager.Instance.savePassChapterI == 5)//5
                {
                    Singleton<UIManager>.mInstance.OpenUI(EnumUIType.PanelFiveStar);
                }
            });
        }

        // The last step of every branch shows the exit button and, if exp raised the level, opens
        // the level panel.
        mySequence.AppendCallback(() =>
        {
            ExitBtn.gameObject.SetActive(true);
            if (ShowlvFlag)
            {
                DataManager.Instance.GoLVPanel();
            }
        });

        // Items are credited and progress saved at once, before any of the animation has played.
        ItemManager.Instance.AddItem(ItemIdEnum.金币, levelGold + dropGoldNum);
        if (isAddDiamond)
        {
            ItemManager.Instance.AddItem(ItemIdEnum.钻石, diamondNum);
        }
        PlayerPrefsExtend.Instance().SavePassChapterInfo();
    }

    void OnButtonClick(GameObject go, object _args, params object[] _params)
    {
        //防止报错
        if (!DataManager.Instance.isClickBtn)
        {
            return;
        }
        int btnArg = (_params.Length == 0) ? 0 : (int)_params[0];
        if (go == ExitBtn.gameObject)
        {
            ExitWinPanel();
        }
    }
    public void ExitWinPanel()
    {
        SoundManager.self.SetPlayAudio(UIAudioType.返回);
        // A bounty exit queues the bounty box popup. A first clear of a common level queues the
        // common box popup. A replay only pops the UI panel stack. Any other state is left as it
        // is.
        switch (DataManager.Instance.curPanelLevelState)
        {
            case PanelLevelState.打开奖励模式关卡:
                DataManager.Instance.curPanelLevelState = PanelLevelState.奖励模式弹出宝箱;
                break;
            case PanelLevelState.打开普通模式关卡:
                if (isRestartPlay)
                {
                    Singleton<UIManager>.mInstance.DeletPopUIPanelStack();
                }
                else
                {
                    DataManager.Instance.curPanelLevelState = PanelLevelState.普通模式弹出宝厢;
                }
                break;
        }
        OnClickExitSure(true);
    }


    public void OnClickExitSure(bool isSnipe = false)
    {
        // Unpauses and marks the game as loading before the loading panel and the scene load
        // begin.
        TimeScale.SetPause(false);
        GameManager.instance.gamestate = GameState.加载;

        Singleton<UIManager>.mInstance.OpenUI(EnumUIType.PanelLoading);
        //切换BGM
        SoundManager.self.SetPlayBgAC(SoundManager.self.ef_UI);
        StartCoroutine(StartGoBackCapter(isSnipe));
    }

    IEnumerator StartGoBackCapter(bool isSnipe=false)
    {
        // Pooled scene and UI objects are hidden before the "Clear" scene loads.
        ResourcePool.Instance.SetHideAll();
        GameManager.instance.UIPool.SetHideAll();
        // Waits for the loading panel to finish loading the "Clear" scene before data is reset and
        // panels are swapped.
        yield return StartCoroutine(Singleton<UIManager>.mInstance.GetUIObject(EnumUIType.PanelLoading).GetComponent<PanelLoading>().StartLoadScene("Clear"));
        LevelManager.instance.LoadData();
        DataManager.Instance.ClearPropNum();
        Singleton<UIManager>.mInstance.CloseUI(EnumUIType.PanelWin);
        // With no chapter passed, the level-select panel opens. Otherwise the panel popped from
        // the UI stack reopens, and the gun clip panel may open first after a bounty level.
        if (DataManager.Instance.savePassChapterI == 0)
        {
            Singleton<UIManager>.mInstance.OpenUI(EnumUIType.PanelSelectLevel);
        }
        else
        {
            if (GameManager.instance.RefreshGunClipFlag && windata.LevelType == ChapterType.赏金模式)
            {
                Singleton<UIManager>.mInstance.OpenUI(EnumUIType.PanelOnlineGunClip);
            }
            Singleton<UIManager>.mInstance.OpenUI(Singleton<UIManager>.mInstance.DeletPopUIPanelStack());
        }
    }
}
