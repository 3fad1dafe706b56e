/// <summary>
/// 保存所有需要储存的数据
/// 枪械， 角色 等等
/// </summary>
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the player's loaded save state and shared helpers in one scene object. Awake fills the
/// guns, roles, achievements, cards and item counts from PlayerPrefsExtend and ItemManager. Later
/// calls change these arrays in place and write them back through the Save methods. The item counts
/// are cached copies that GetPlayerPropNum and ItemChangeCallBack refresh from ItemManager.
/// </summary>
public class DataManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so it stays null for any script whose Awake runs before this one. A
    /// second DataManager in a scene would replace it.
    /// </summary>
    public static DataManager Instance;
    //---------------------------------
    //关于数据 都是存储在 PlayerPrefsExtend
    //--数据存储
    [Header("枪械")]
    public SaveGunProperty[] Guns;
    [Header("角色列表")]
    public SavePlayer[] _savePlayers;
    [Header("怪物卡片")]
    public EnemyCardMess[] enemyCard;
    [Header("成就")]
    public Achieve[] achieves;
    [Header("开启的金箱子的阶段")]
    public ObscuredInt openGoldBoxStep;
    [Header("玩家当前经验值")]
    public ObscuredInt playerExp;
    [Header("玩家等级")]
    public int playerLevel;
    [Header("当前特殊关卡ID")]
    public int curSepcialLevelID;
    public bool isShowPassLogo;
    [Header("赏金模式关卡信息配置")]
    public LevelItem[] awardLevelItems;
    [Header("已通过关卡")]
    public ObscuredInt savePassChapterI;//从0开始

    //--道具变化
    [Header("金币数量")]
    public int GoldNum;
    [Header("钻石数量")]
    public int DiamondNum;
    [Header("手雷数量")]
    public int BombNum;
    [Header("药剂数量")]
    public int MedicineNum;
    [Header("复活卡数量")]
    public int ReliveCardNum;
    [Header("双倍金币卡数量")]
    public int DoubleGoldCardNum;
    [Header("双倍经验卡数量")]
    public int DoubleExpCardNum;
    [Header("玩家原本的经验值（升级时用）")]
    public int OldLv;
    [Header("当前选择的人物")]
    public int curPlayerI;
    [Header("当前选择的关卡")]
    public int curSelectChapterI;
    [Header("当前选择的枪")]
    public int curSelectGun;
    public int curSelectGunType;
    [Header("是否初始化选择枪支")]
    public bool InitGunflag;
    
    //记录击杀敌人数量(永久储存)
    [Header("记录击杀敌人数量(永久储存)")]
    public EveryKillEnemyNum[] statisticsKillEnemyNumber= new EveryKillEnemyNum[20];

    //--------------------------------------
    //关于支付信息
    [NonSerialized]
    public bool isPaying;
    public PayConfig[] PayConfigItems;
    [NonSerialized]
    public ItemIdEnum ItemType;//判断当前是获得的是哪种道具
    [NonSerialized]
    public int dropGoldNum;

    /// <summary>
    /// 统计杀死怪物数量
    /// </summary>
    [NonSerialized]
    public int HeadKillNum;
    [NonSerialized]
    public int NormalKillNum;
    //--------------------------------------
    public bool isNeedGuide;
    //---------------------------
    [NonSerialized]
    public int day;
    [NonSerialized]
    public int hour;
    [NonSerialized]
    public int minute;
    [NonSerialized]
    public int second;


    [Header("所有道具数量")]
    public SaveProp[] propData = new SaveProp[14];
    [Header("是否可以点击按钮")]
    public bool isClickBtn;
    [Header("当前 选择关卡面板状态")]
    public PanelLevelState curPanelLevelState;
    [Header("当前角色是否升级状态")]
    public RoleUpdate curRoleIsUp;
    [Header("增加的经验值")]
    public int addExpNum;

    public StorePanelState storePanelState;
    //是否签到
    public SupplyIsGet[] mySupplyIsGet;
    [Header("是否购买了vip")]
    public bool isBuyVip;

    /// <summary>
    /// 连击
    /// </summary>
    [Header("连续击杀敌人的数量")]
    public int killEnemyNum;
    [Header("是否触发空的任务事件")]
    public bool isTriggerNullObj;

    [CNName("低级宝箱")]
    public int GreenBoxNum;
    [CNName("中级宝箱")]
    public int RedBoxNum;
    [CNName("高级宝箱")]
    public int GoldBoxNum;

    public OpenAwardPanelType awardPanelType;//打开  世界击杀BOSS 赛季击杀BOSS 弹窗的类型
    public SignPanelType signType;
    public string SendMessageStr;
    public MessageState SendMessageType;
    public int curSelectLevelID;
    //---------------------
    //在线奖励
    public long OnlineAwardTime;

    //复活的次数
    public int ReliveCount;

    //--生成枪械码随机用的权重
    int weigth,oldrand;

    //是否开启保存击杀任务怪物数量
    public bool isStartSaveTaskKillNum;
    public bool isStartSavePlotKillNum;

    [Header("最高关卡")]
    public int ChapterMaxNum = 32;
    [Header("赏金关关卡数")]
    public int AwardChapterMaxNum = 5;
    //定义一个变量存储 每关允许携带的手雷数量
    public int AllowUseBombNum;
    public int AllowUseMedNum;

    [Header("保存奖励关ID和奖励关卡目标ID")]
    public List<AwardLevelGoalInfo> saveAwardLevelGoalInfo = new List<AwardLevelGoalInfo>();
    /// <summary>
    /// Cooldown records whose cd holds a tick count as a string. CheckAwardLevelCd drops them 3
    /// minutes after that time.
    /// </summary>
    public List<AwardLevelTypeInfo> CurAwardLevelTypeInfo = new List<AwardLevelTypeInfo>();

    public BoxGunInfo[] BoxGunInfoConfig;//箱子枪械属性
    public BoxGunStarProperty[] BoxGunStarPropertys;//箱子枪械属性

    /// <summary>
    /// 6,000,000,000 ticks of 100 ns each is 600 seconds. DoubleGoldCardInit and DoubleExpCardInit
    /// use one card for each whole period that has passed.
    /// </summary>
    long doubleGoldCardTimeScale = 6000000000;//10分钟
    long doubleExpCardTimeScale = 6000000000;//10分钟

    //--------------------------------------
    //各种回调函数
    private static Action<bool, PushType, AdPlayResultCode, int> RewardAdById;
    //--------------
    [Serializable]
    public class ADLookNumInfo
    {
        [CNName("广告类型")]
        public ADLookNum type;
        [CNName("限制次数")]
        public int num;
    }

    public enum MessageState
    {
        None,
        GotoAward,
        GotoShop,
        AD,
        Download,
    }

    [Header("人物最高等级")]
    public int maxLevel = 15;
    public bool isClick = true;
    [Header("广告次数配置")]
    public List<ADLookNumInfo> ADLookNumList = new List<ADLookNumInfo>();
    /// <summary>
    /// Filled from ADLookNumList by ChangeADListToDic during SetLoadData.
    /// </summary>
    public Dictionary<ADLookNum, int> ADLookNumConfig = new Dictionary<ADLookNum, int>();

    [Header("天赋页面的全部数据 男性")]
    public List<TalentMess[]> ManTalentItems = new List<TalentMess[]>();
    [Header("天赋页面的全部数据 女性")]
    public List<TalentMess[]> WomenTalentItems = new List<TalentMess[]>();

    /// <summary>
    /// Chapter numbers parsed from the remote parameter in GetLoadFBGroupInfo. CheckFB uses them to
    /// decide when to offer the group panel.
    /// </summary>
    public List<int> FaceBookPos = new List<int>();
    //--------------------------------------
    private void Awake()
    {
        // Set first, so code reached from SetLoadData that reads DataManager.Instance finds this
        // object.
        Instance = this;
        isClickBtn = true;
        killEnemyNum = 0;
        OnlineAwardTime = DateTimeOffset.Now.Ticks;
        // Loading must come before the guide check below, because that check reads flags from the
        // PlayerPrefsExtend data loaded here.
        SetLoadData();
        isNeedGuide = InitData.self.isNeedGuide && !PlayerPrefsExtend.Instance().isTeachEquipSecondGun;

        if (InitData.self.isVip)
        {
            isBuyVip = true;
        }

        // This flag replaces the saved progress with InitData's level and marks the grenade and
        // second-gun tutorials as done, so no guide is shown.
        if (InitData.self.isUnclockEveryLeve)
        {
            savePassChapterI = InitData.self.level;
            isNeedGuide = false;
            PlayerPrefsExtend.Instance().isActiveGrenade = true;
            PlayerPrefsExtend.Instance().isTeachEquipSecondGun = true;
        }
    }
    public void ShopItemLostInit()
    {
        SDKManager.instance.GetLoseShopItem();
    }
    private void Start()
    {
     isShowPassLogo = false;
     PlayerPrefsExtend.Instance().lastGetOnlineTime = DateTimeOffset.Now.Ticks.ToString();
     // Selects the current role's first gun, so every role's gunId array must have at least one
     // element.
     curSelectGun = _savePlayers[curPlayerI].gunId[0];
     // Passing -1 builds all five bounty goals without removing any, and restores saved cooldowns
     // instead of starting new ones.
     InitAwardLevelGoalData(AwardChapterMaxNum, -1);
    }

    /// <summary>
    /// Copies every kind of saved data into this object's fields. Arrays are sized from the
    /// ConfigData table counts, so a config that grows gets matching save slots.
    /// </summary>
    public void SetLoadData()
    {
        //--读取所有数据
        #region 各种类型的数据
        Guns = PlayerPrefsExtend.Instance().GetGunsData(ConfigData.Instance().gunConfigData.Count);
        _savePlayers = PlayerPrefsExtend.Instance().GetRoleData(ConfigData.Instance().roleConfigData.Count);

        achieves = PlayerPrefsExtend.Instance().GetAvhieve(ConfigData.Instance().achieveConfigData.Count);
        enemyCard = PlayerPrefsExtend.Instance().GetEnemyCardData(ConfigData.Instance().enemyCardConfigdata.Count);

        PlayerPrefsExtend.Instance().GetEveryTimeData();
        PlayerPrefsExtend.Instance().GetSupplyIsGet();
        PlayerPrefsExtend.Instance().GetKillEnemyNum();
        PlayerPrefsExtend.Instance().GetGuideInfo();

        PlayerPrefsExtend.Instance().GetAwardLevelStarCount();
        PlayerPrefsExtend.Instance().GetHistoryAwardLevelInfo();
        // Reads the item counts, and may use up expired double cards, after the time data above
        // has been loaded by GetEveryTimeData.
        GetPlayerPropNum();
        PlayerPrefsExtend.Instance().GetPassChapterInfo();
        PlayerPrefsExtend.Instance().GetOpenGoldBoxCntInfo();
        PlayerPrefsExtend.Instance().GetAwardLevelGoal();
        PlayerPrefsExtend.Instance().LoadOnlineGunClipData();

        ChangeADListToDic();
        GetLoadFBGroupInfo();
        #endregion
        // Reads the level of the role at curPlayerI, so the roles array must already hold that
        // index.
        playerLevel = _savePlayers[curPlayerI].level;
    }
    public void GetLoadFBGroupInfo()
    {
        // The remote value is a list of chapter numbers joined by underscores; "2_5_7" is used
        // when none is set. Empty pieces such as those from "2__5" are skipped, and a non-numeric
        // piece makes int.Parse throw.
        string s = GMGSDK.getRemoteStringParam("group_display_page", "2_5_7");
        string[] sarr = s.Split('_');
        for (int i = 0; i < sarr.Length; i++)
        {
            if (!string.IsNullOrEmpty(sarr[i]))
            {
                FaceBookPos.Add(int.Parse(sarr[i]));
            }
        }
    }
    /// <summary>
    /// The panel opens only when the group share is not yet done, Facebook is installed or this is
    /// the editor, and the current passed chapter is a configured position not shown before. The
    /// position is marked as shown when it matches, so each position can open the panel once.
    /// </summary>
    public void CheckFB()
    {
        bool res = false;
        if (!PlayerPrefsExtend.Instance().GetFaceBookGroupShare())
        {
            if (GMGSDK.isInstallFB() || Application.isEditor)
            {
                if (FaceBookPos.Count > 0)
                {
                    for (int i = 0; i < FaceBookPos.Count; i++)
                    {
                        if (Instance.savePassChapterI == FaceBookPos[i])
                        {
                            res = !PlayerPrefsExtend.Instance().IsFBGSharedPos(FaceBookPos[i]);
                            PlayerPrefsExtend.Instance().SetFBGSharedPos(FaceBookPos[i]);
                            break;
                        }
                    }
                }
                else
                {
                    Debug.Log("FaceBookPos.Count = 0");
                    res = false;
                }
            }
        }
        if (res)
        {
            PlayerPrefsExtend.Instance().RefreshFaceBookGroupShare();
            Singleton<UIManager>.mInstance.OpenUI(EnumUIType.PanelFaceBook);
        }
    }
    /// <summary>
    /// Dictionary.Add throws on a key it already holds, so each ADLookNum may appear only once in
    /// ADLookNumList. The dictionary is not cleared first, so a second call with the same list also
    /// throws.
    /// </summary>
    private void ChangeADListToDic()
    {
        for (int i = 0; i < ADLookNumList.Count; i++)
        {
            ADLookNumConfig.Add(ADLookNumList[i].type, ADLookNumList[i].num);
        }
    }

#region 马赛克枪械码
    //读取、刷新 马赛克枪械码
    List<OnlineGunClipAwardSheet> onlineGunClipAward = new List<OnlineGunClipAwardSheet>();

    /// <summary>
    /// Clears the saved slots and rebuilds them. The first slot may come from guns close to their
    /// next level, then the list is topped up to two from the general pool, and listeners are told
    /// to redraw.
    /// </summary>
    public void RefreshOnlineGunClipData()
    {
        PlayerPrefsExtend.Instance().onlineGunClipId.Clear();
        OnlineGunClipDataInit();
        LevelLimitSort();
        FirstOnlineGunClipRefresh();
        OutputOnlineGunClipId(2);
        AddOnlineGunClipEvent();
    }
    /// <summary>
    /// Copies every config entry except the last one into the pool and resets the running weight.
    /// LevelLimitSort or WillBeFullSort then narrow the pool.
    /// </summary>
    void OnlineGunClipDataInit()
    {
        var temp_data = ConfigData.Instance().OnlineGunConfig;
        onlineGunClipAward.Clear();
        for (int i = 0; i < temp_data.Count-1; i++)
        {
            onlineGunClipAward.Add(temp_data[i]);
        }
        weigth = 0;
    }

    public void AddOnlineGunClipEvent()
    {
        if (GameManager.instance != null && GameManager.instance.RefreshGunClipEvent != null)
            GameManager.instance.RefreshGunClipEvent();
    }

    /// <summary>
    /// When the refresh time check passes, one slot is drawn from guns at least 70% of the way to
    /// their next clip count. Otherwise, if a special choice is still available, it is used up and
    /// the threshold drops to 50%. Either way the pool is rebuilt for the draws that follow.
    /// Example: if no gun qualifies, nothing is added here and the caller's call for two slots
    /// draws both from the general pool.
    /// </summary>
    void FirstOnlineGunClipRefresh()
    {
        if (PlayerPrefsExtend.Instance().CheckOnlineGCRefreshTime())
        {
            WillBeFullSort(0.7f);
            if (onlineGunClipAward.Count != 0)
            {
                OutputOnlineGunClipId(1);
            }
            OnlineGunClipDataInit();
            LevelLimitSort();
        }
        else if (PlayerPrefsExtend.Instance().CheckOnlineGCSpChoiceNum())
        {
            Debug.Log("SP");
            PlayerPrefsExtend.Instance().SetOnlineGCSpChoiceNum();
            WillBeFullSort(0.5f);
            if (onlineGunClipAward.Count != 0)
            {
                OutputOnlineGunClipId(1);
            }
            OnlineGunClipDataInit();
            LevelLimitSort();
        }
    }

    /// <summary>
    /// Keeps only guns whose clip progress toward the next level is at least percent and below 1.
    /// Example: an owned gun at level 2 holding 35 clips, whose next row needs 50, scores 0.7 and
    /// stays at a 0.7 threshold; once it holds 50 it scores 1.0 and is dropped.
    /// </summary>
    private void WillBeFullSort(float percent)
    {
        for (int i = onlineGunClipAward.Count-1; i >=0; i--) 
        {
            // Indexes Guns by the config entry's GunID, so the Guns array order must match gun
            // ids.
            SaveGunProperty gunProperty = Guns[onlineGunClipAward[i].GunID];
            // An owned gun below its level count is compared with the next level's row. An unowned
            // gun, or one at its last row, is compared with the row at its current gunLevel.
            int levelOffset= gunProperty.isHave && gunProperty.gunLevel < ConfigData.Instance().gunConfigData[gunProperty.gunId].Count ? 1 : 0;
            int nextLevelClipNum = ConfigData.Instance().gunConfigData[gunProperty.gunId][gunProperty.gunLevel + levelOffset].clipNum;
            float temp_nowpercent = (int)gunProperty.gunClipNum / (float)nextLevelClipNum;
            if (temp_nowpercent < percent||temp_nowpercent>=1.0f)
            {
                onlineGunClipAward.Remove(onlineGunClipAward[i]);
            }
               
        }

    }
   

    /// <summary>
    /// Ensures that outputnum slots exist in the saved list. An existing non-null entry at a
    /// position is kept. A missing position, or a null entry, causes a freshly drawn entry to be
    /// appended at the end of the list.
    /// </summary>
    void OutputOnlineGunClipId(int outputnum)
	{
		// Adds to weigth rather than replacing it, so the pool must have been reset by
		// OnlineGunClipDataInit since the last draw.
		for (int i = 0; i < onlineGunClipAward.Count;i++) 
		{
			weigth += onlineGunClipAward [i].Weigth;
		}
        for (int i = 0; i < outputnum; i++)
        {
            if (PlayerPrefsExtend.Instance().onlineGunClipId.Count > i)
            {
                if (PlayerPrefsExtend.Instance().onlineGunClipId[i] == null)
                {
                    onlineGunClipInfo temp = new onlineGunClipInfo();
                    temp.GunJokpotID = RefreshGunClipDataArr();
                    temp.IsGet = false;
                    PlayerPrefsExtend.Instance().onlineGunClipId.Add(temp);
                }
            }
            else
            {
                onlineGunClipInfo temp = new onlineGunClipInfo();
                temp.GunJokpotID = RefreshGunClipDataArr();
                temp.IsGet = false;
                PlayerPrefsExtend.Instance().onlineGunClipId.Add(temp);
            }

        }
	}
	/// <summary>
	/// Weighted pick. Example with weights 3, 5 and 2: the total is 10 and the draw is 0 to 10
	/// (Range excludes its upper bound). A draw of 4 is not below 3, the sum becomes 3, and 4 is
	/// below 8, so the second entry is returned. A draw of 10 matches nothing and falls to the last
	/// entry.
	/// </summary>
	int RefreshGunClipDataArr() 
	{
        // An empty pool, or one with only zero weights, logs an error and returns ID 0 instead of
        // drawing.
        if (weigth == 0) 
        {
            Debug.LogError("error");
            return 0;
        }
        int randomindex = UnityEngine.Random.Range(0, weigth + 1);
        // Draws again when the raw number equals the previous one. A different number can still
        // map to the same entry.
        while (randomindex == oldrand)
            randomindex = UnityEngine.Random.Range(0, weigth + 1);
        oldrand = randomindex;
        int weightSum = 0;
		for (int i = 0; i < onlineGunClipAward.Count;i++)
		{
			if (randomindex < weightSum + onlineGunClipAward [i].Weigth) 
			{
				return onlineGunClipAward [i].ID;
			}
			weightSum += onlineGunClipAward [i].Weigth;
		}
		return onlineGunClipAward [onlineGunClipAward.Count - 1].ID;
	}

    /// <summary>
    /// Drops entries that need more passed chapters than the save has. Iterating from the end keeps
    /// the indexes valid while items are removed.
    /// </summary>
    void LevelLimitSort()
    {
        int passChapterI = Instance.savePassChapterI;
        for (int i = onlineGunClipAward.Count-1; i >=0 ; i--)
        {
            if (passChapterI < onlineGunClipAward[i].LevelCondition)
            {
                onlineGunClipAward.Remove(onlineGunClipAward[i]);
            }

        }
    }
    #endregion

    #region 玩家道具数据管理
    /// <summary>
    /// 根据id 获取道具数量 更改成直接读ItemManage的数量，
    /// Itemmanage中已经储存本地指数据
    /// </summary>
    public void GetPlayerPropNum()
    {
        // Each count is a cached copy taken from ItemManager. ItemChangeCallBack keeps these
        // copies current after this first read.
        GoldNum = ItemManager.Instance.GetItem(ItemIdEnum.金币);
        DiamondNum= ItemManager.Instance.GetItem(ItemIdEnum.钻石);
        isBuyVip = ItemManager.Instance.GetItem(ItemIdEnum.Vip) >= 1 ? true : false;
        BombNum = ItemManager.Instance.GetItem(ItemIdEnum.手雷);
        MedicineNum = ItemManager.Instance.GetItem(ItemIdEnum.药剂);
        ReliveCardNum = ItemManager.Instance.GetItem(ItemIdEnum.复活卡);
        DoubleExpCardNum = ItemManager.Instance.GetItem(ItemIdEnum.双倍经验);
        DoubleGoldCardNum = ItemManager.Instance.GetItem(ItemIdEnum.双倍金币);
        GoldBoxNum = ItemManager.Instance.GetItem(ItemIdEnum.金宝箱);
        RedBoxNum = ItemManager.Instance.GetItem(ItemIdEnum.红宝箱);
        GreenBoxNum = ItemManager.Instance.GetItem(ItemIdEnum.绿宝箱);

        // Only card holders go through the expiry step, because that step parses a stored time
        // that may be absent when no card was ever held.
        if (DoubleExpCardNum != 0) 
        {
            DoubleExpCardInit();
        }
        if (DoubleGoldCardNum != 0) 
        {
            DoubleGoldCardInit();
        }
    }

    /// <summary>
    /// Starts from 1, so a save that owns no gun, or owns only guns below one star, still reports
    /// 1.
    /// </summary>
    public int GetGunsHighestStar()
    {
        int count = 1;
        for (int i = 0; i < Guns.Length; i++)
        {
            if (Guns[i].isHave && Guns[i].gunStarNum > count)
            {
                count = Guns[i].gunStarNum;
            }
        }
        return count;
    }

    #endregion

    #region 赏金模式相关
    /// <summary>
    /// 获得当前赏金关对应的敌人信息  AwardEnemyInfoSheet
    /// </summary>
    public AwardEnemyInfoSheet GetAwardEnemyInfo()
    {
        // Indexes the config first by the stored star tier and then by the finished count, so
        // finishAwardCount must stay below the size of that tier's list.
        return ConfigData.Instance().AwardEnemyInfoConfig[PlayerPrefsExtend.Instance().awardHistoryGunStar][PlayerPrefsExtend.Instance().finishAwardCount];
    }

    /// <summary>
    /// Moves the bounty progress forward by one stage. Example: at tier 2 with 5 stages and
    /// finishAwardCount 5, the new count 6 exceeds 5. If the best owned gun has more than 2 stars,
    /// the tier becomes 3 and the count 1; if it has exactly 2, the count stays at 5.
    /// </summary>
    public void AwardLevelWinFinish()
    {
        // The stage count is taken from the old tier before any tier change below.
        int maxCount = ConfigData.Instance().AwardEnemyInfoConfig[PlayerPrefsExtend.Instance().awardHistoryGunStar].Count;
        int gunStarNum = PlayerPrefsExtend.Instance().awardHistoryGunStar;
        int branchId = PlayerPrefsExtend.Instance().finishAwardCount;

        branchId++;
        if (branchId > maxCount)//通过赏金模式该星段所有关卡
        {
            if (gunStarNum < GetGunsHighestStar())//通过不是最后一星
            {
                gunStarNum++;
                branchId = 1;
            }
            else if (gunStarNum == GetGunsHighestStar())//通过的最后一星
            {
                branchId = maxCount;
            }
            else
            {
                Debug.LogError("之前存档没删干净吧？");
            }
        }
        // Writes both values back and saves, including when the else branch only logged an error.
        PlayerPrefsExtend.Instance().awardHistoryGunStar = gunStarNum;
        PlayerPrefsExtend.Instance().finishAwardCount = branchId;

        PlayerPrefsExtend.Instance().SetHistoryAwardLevelInfo();
    }
    #endregion

    #region  //将数据储存到储存器
    public void SaveGunsData()
    {
        PlayerPrefsExtend.Instance().SaveGunsData(Guns);
    }
    public void SaveRoleData()
    {
        PlayerPrefsExtend.Instance().SaveRoleData(_savePlayers);
    }
    /// <summary>
    /// 保存成就
    /// </summary>
    public void SaveAchieve()
    {
        PlayerPrefsExtend.Instance().SaveAchieve();
    }
    /// <summary>
    /// 保存怪物卡牌库数据
    /// </summary>
    public void SaveEnemyCardData()
    {
        PlayerPrefsExtend.Instance().SaveEnemyCardData(enemyCard);
    }
    
    public void SaveSupplyIsGet()
    {
        PlayerPrefsExtend.Instance().SaveSupplyIsGet();
    }

    /// <summary>
    /// 保存所有类型击杀数量
    /// </summary>
    public void SaveKillEnemyNum()
    {
        PlayerPrefsExtend.Instance().SaveKillEnemyNum();
    }
    /// <summary>
    /// 双倍收益卡 计算时间 
    /// </summary>
    public void DoubleExpCardInit()
    {

        // Both sides are ticks from DateTimeOffset.Now, so the gap is in the same 100 ns units as
        // the ten-minute period.
        long tempTime = (DateTimeOffset.Now.Ticks - long.Parse(PlayerPrefsExtend.Instance().lastUseDoubleExpCardTime));
        int temp = 0;
        if (tempTime > doubleExpCardTimeScale)
        {
            // Example with 3 cards: after 25 minutes, 2 periods have passed, so 2 cards are used
            // and the start time moves 20 minutes forward, keeping the 5 minutes left over. After
            // 40 minutes, 4 is at least 3, so all 3 are used and the start time becomes now.
            if (tempTime /doubleExpCardTimeScale >= DoubleExpCardNum)
            {
                temp = DoubleExpCardNum;
                PlayerPrefsExtend.Instance().lastUseDoubleExpCardTime = DateTimeOffset.Now.Ticks.ToString();
            }
            else
            {
                temp = (int)(tempTime /doubleExpCardTimeScale);
                PlayerPrefsExtend.Instance().lastUseDoubleExpCardTime = (long.Parse(PlayerPrefsExtend.Instance().lastUseDoubleExpCardTime) + temp * doubleExpCardTimeScale).ToString();
            }
            // UseItem is reached only when at least one full period has passed, so temp is never 0
            // here.
            Payment.Instance.UseItem(ItemIdEnum.双倍经验, temp, ItemIdFor.双倍经验);
            PlayerPrefsExtend.Instance().SavelastUseDoubleExpCardTime();
        }
    }

    /// <summary>
    /// 双倍金币卡 计算时间 
    /// </summary>
    public void DoubleGoldCardInit()
    {

        // Same period logic as DoubleExpCardInit, applied to the double gold card count and its
        // own stored start time.
        long tempTime = (DateTimeOffset.Now.Ticks - long.Parse(PlayerPrefsExtend.Instance().lastUseDoubleGoldCardTime));
        int temp = 0;
        if (tempTime > doubleGoldCardTimeScale)
        {
            if (tempTime /doubleGoldCardTimeScale >= DoubleGoldCardNum)
            {
                temp = DoubleGoldCardNum;
                PlayerPrefsExtend.Instance().lastUseDoubleGoldCardTime = DateTimeOffset.Now.Ticks.ToString();
            }
            else
            {
                temp = (int)(tempTime /doubleGoldCardTimeScale);
                PlayerPrefsExtend.Instance().lastUseDoubleGoldCardTime = (long.Parse(PlayerPrefsExtend.Instance().lastUseDoubleGoldCardTime) + temp * doubleGoldCardTimeScale).ToString();
            }
            Payment.Instance.UseItem(ItemIdEnum.双倍金币, temp, ItemIdFor.双倍金币);
            PlayerPrefsExtend.Instance().SavelastUseDoubleGoldCardTime();
        }
    }
    #endregion


    /// <summary>
    /// Returns the first matching skill's level, or 0 when the role lacks that skill. The callers
    /// use this value as the row index into HeroSkillConfig.
    /// </summary>
    public int ReturnHeroSkillLevel(HeroSkill hkt)
    {
        for (int i = 0; i < _savePlayers[curPlayerI].heroSkill.Length; i++)
        {
            if (_savePlayers[curPlayerI].heroSkill[i].heroSkillType == hkt)
            {
                return _savePlayers[curPlayerI].heroSkill[i].skillLevel;
            }
        }

        return 0;
    }




    //----------------------------------------------------------------------
    public void SetSendMessage(string str, MessageState type = DataManager.MessageState.None, string pre="", string next="")
    {
        // Only the middle part is looked up as a language key; pre and next are joined around it
        // as they are.
        SendMessageStr = pre+LanguageManager.instance.GetLanguageText(str)+next;
        SendMessageType = type;

        Singleton<UIManager>.mInstance.OpenUI(EnumUIType.PanelSendMessage);
    }
    //--------------------

    /// <summary>
    /// 增加箱子数据
    /// </summary>
    /// <param name="green">绿箱子数量</param>
    /// <param name="red">红箱子数量</param>
    /// <param name="gold">金箱子数量</param>
    /// <param name="showflag">是否展示获得动画 </param>
    public void AddBoxData(int green= 0, int red = 0, int gold = 0,bool showflag=true)
    {
        // All three counts are added even when zero. Only the effect is optional.
        ItemManager.Instance.AddItem(ItemIdEnum.绿宝箱, green);
        ItemManager.Instance.AddItem(ItemIdEnum.红宝箱, red);
        ItemManager.Instance.AddItem(ItemIdEnum.金宝箱, gold);
        //show
        if (showflag)
        {
            Singleton<UIManager>.mInstance.ShowGetBoxEffect(green, red, gold);
        }
    }

    /// <summary>
    /// Time left before `n` periods of `time` ticks pass since `lastTime`, never below 0. The
    /// default period is one day. Example: one day with n = 1, stored 20
    /// hours ago, gives 4 hours left.
    /// </summary>
    public long TimeCalculagraph(string lastTime, long time = TimeSpan.TicksPerDay, int n = 1)
    {
        long tempCur = DateTimeOffset.Now.Ticks;
        long tempLast = long.Parse(lastTime);
        long tempDifference = tempCur - tempLast;
        if ((time * n - tempDifference) > 0)
        {
            return time * n - tempDifference;
        }
        else
        {
            return 0;
        }
    }
    //得到距离今天晚上24点的计时
    public long TimeCalculagraph(string lasttimestr)
    {
        // Reads the stored ticks with a zero offset, then adds a day and subtracts the time of day
        // to reach the midnight after that moment. Example: stored at 20:00 and read at 20:00
        // gives 4 hours. The result is not clamped, so it goes negative once that midnight has
        // passed.
        DateTimeOffset tempd= new DateTimeOffset(long.Parse(lasttimestr),new TimeSpan(0));
        return tempd.AddDays(1).Ticks - tempd.TimeOfDay.Ticks -DateTimeOffset.Now.Ticks;
    }
    /// <summary>
    /// Splits ticks into whole days, hours, minutes and seconds and keeps them in the shared
    /// fields. Example: 1 day 3 h 5 m 7 s gives "1 day 03:05:07". With zero hours the hour part is
    /// left out entirely, so 5 m 7 s gives "05:07".
    /// </summary>
    public string ShowTimeLog(long time)
    {
        day = (int)(time / TimeSpan.TicksPerDay);
        hour = (int)(time % TimeSpan.TicksPerDay / TimeSpan.TicksPerHour);
        minute = (int)(time % TimeSpan.TicksPerDay % TimeSpan.TicksPerHour / TimeSpan.TicksPerMinute);
        second = (int)(time % TimeSpan.TicksPerDay % TimeSpan.TicksPerHour % TimeSpan.TicksPerMinute / TimeSpan.TicksPerSecond);

        string dd = day > 0 ? day.ToString() + " day " : string.Empty;
        string tmp_h = hour > 9 ? hour.ToString() + ":" : 0 < hour ? "0" + hour.ToString() + ":" : string.Empty;
        string tmp_m = minute > 9 ? minute.ToString() + ":" : "0" + minute.ToString() + ":";
        string tmp_s = second > 9 ? second.ToString() : "0" + second.ToString();
        return dd + tmp_h + tmp_m + tmp_s;
    }

    /// <summary>
    /// 将指定的时间显示在指定的据点上。
    /// </summary>
    /// <param name="time">时间</param>
    /// <param name="text">文本 挂件</param>
    /// <param name="t">返回的时间类型</param>
    public int ShowTime(long time, Text text = null, TiemUnit t = TiemUnit.天)
    {
        day = (int)(time / TimeSpan.TicksPerDay);
        hour = (int)(time % TimeSpan.TicksPerDay / TimeSpan.TicksPerHour);
        minute = (int)(time % TimeSpan.TicksPerDay % TimeSpan.TicksPerHour / TimeSpan.TicksPerMinute);
        second = (int)(time % TimeSpan.TicksPerDay % TimeSpan.TicksPerHour % TimeSpan.TicksPerMinute / TimeSpan.TicksPerSecond);

        string dd = day > 0 ? day.ToString() + " day " : string.Empty;
        string tmp_h = hour > 9 ? hour.ToString() + ":" : 0 < hour ? "0" + hour.ToString() + ":" : string.Empty;
        string tmp_m = minute > 9 ? minute.ToString() + ":" : "0" + minute.ToString() + ":";
        string tmp_s = second > 9 ? second.ToString() : "0" + second.ToString();
        if (text != null)
        {
            text.text = dd + tmp_h + tmp_m + tmp_s;
        }

        switch (t)
        {
            case TiemUnit.天:
                return day;

            case TiemUnit.时:
                return hour;

            case TiemUnit.分:
                return minute;

            case TiemUnit.秒:
                return second;

            default:
                return 0;
        }
    }
    #region 新商店系统

    /// <summary>
    /// The return value is only true for the VIP path and the synchronous editor path. On device the
    /// ad callback runs later, after this method has already returned false.
    /// </summary>
    public bool OnVideoGiftPackgeClick(int pos, Action callback, Action<string> failueAct = null, 
        ADLookNum adtype = ADLookNum.None)
    {
        bool isLookSuccess = false;
        // A VIP with a pos of -11 or less is rewarded at once, with no ad.
        if (isBuyVip && pos <= -11)
        {
            callback();
            return true;
        }
        // Only the Windows editor takes this path. Other editors go through the SDK below, where
        // Application.isEditor adds the numeric result code to the failure message.
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            isLookSuccess = true;
            if (adtype!=ADLookNum.None)
            {
                PlayerPrefsExtend.Instance().SetADLookNum(adtype);
            }
            callback();
        }
        else
        {
            GMGSDK.ShowAdAndVideo(pos, (success, type, resultCode, cdTm) =>
            {
                // Only AdPlaySuccess counts as watched. It records the view for adtype and runs
                // the reward. Every other code, and any callback type other than AdBack or
                // VideoBack, leaves isLookSuccess false and reaches the failure action.
                if (type == PushType.AdBack || type == PushType.VideoBack)
                {
                    switch (resultCode)
                    {
                        case AdPlayResultCode.AdPlayFailed:
                            isLookSuccess = false;
                            break;
                        case AdPlayResultCode.AdPlayComplete:
                            isLookSuccess = false;
                            break;
                        case AdPlayResultCode.AdPlaySuccess:
                            isLookSuccess = true;
                            if (adtype != ADLookNum.None)
                            {
                                PlayerPrefsExtend.Instance().SetADLookNum(adtype);
                            }
                            callback();
                            break;
                        case AdPlayResultCode.AdPlayDontNeedUpdateAction:
                            isLookSuccess = false;
                            break;
                        case AdPlayResultCode.AdPlayStop:
                            isLookSuccess = false;
                            break;
                        case AdPlayResultCode.VideoPlayStop:
                            isLookSuccess = false;
                            break;
                        case AdPlayResultCode.VideoPlayFailed:
                            isLookSuccess = false;
                            break;
                        case AdPlayResultCode.VideoPlayCantntUpdate:
                            isLookSuccess = false;
                            break;
                    }
                }
                if (isLookSuccess == false && failueAct != null)//播放失败
                {
                    if (Application.isEditor)
                    {
                        failueAct(((int)resultCode).ToString());
                    }
                    else
                    {
                        failueAct(string.Empty);
                    }
                }
            });
        }
        return isLookSuccess;
    }
    /// <summary>
    /// str is not used. The message is always the localized "Buy-Failed" text.
    /// </summary>
    public void BuyFailed(string str = "")
    {
        Debug.Log("购买失败");
        Instance.SetSendMessage("Buy-Failed", MessageState.None, string.Empty, string.Empty);
        Singleton<UIManager>.mInstance.OpenUI(EnumUIType.PanelSendMessage);
    }

    public void VideoAdFailed(string str)
    {
        // The string passed in is added after the localized text, so an editor result code from
        // OnVideoGiftPackgeClick shows up at the end of the message.
        Instance.SetSendMessage("4-1-video", MessageState.None, string.Empty, str);
        Singleton<UIManager>.mInstance.OpenUI(EnumUIType.PanelSendMessage);
    }

    /// <summary>
    /// 在资源位所需NPC通关时触发（进入下一个场景，怪物刷新之前）
    /// 传资源位（1-1
    /// 如果是VIP，则不弹广告
    /// </summary>
    public void OpenScreenAdvertisement(int pos)
    {
        if (!isBuyVip)
        {
            // The callback is empty, so the ad result has no effect on the game.
            GMGSDK.ShowAdAndVideo(pos,(success, pushType, resultCode, id) => { });
        }
    }
    #endregion

    /// <summary>
    /// addnum 
    /// </summary>
    public int ReturnGetShopNum(ItemIdEnum type)
    {
        // Returns the first PayConfig entry for the item type, or 0 when there is none. The three
        // price and discount lookups below follow the same first-match rule.
        for (int i = 0; i < PayConfigItems.Length; i++)
        {
            if (type == PayConfigItems[i].itemType)
            {
                return PayConfigItems[i].numGet;
            }
        }
        return 0;
    }

    public int ReturnGetDiscountShopNum(ItemIdEnum type)
    {
        for (int i = 0; i < PayConfigItems.Length; i++)
        {
            if (type == PayConfigItems[i].itemType)
            {
                return PayConfigItems[i].discountNum;
            }
        }
        return 0;
    }
    public float ReturnShopPrice(ItemIdEnum type)
    {
        for (int i = 0; i < PayConfigItems.Length; i++)
        {
            if (type == PayConfigItems[i].itemType)
            {
                return PayConfigItems[i].price;
            }
        }
        return 0;
    }
    public float ReturnShopDiscountPrice(ItemIdEnum type)
    {
        for (int i = 0; i < PayConfigItems.Length; i++)
        {
            if (type == PayConfigItems[i].itemType)
            {
                return PayConfigItems[i].discountPrice;
            }
        }
        return 0;
    }

    public void GetVip()
    {
        Instance.SetSendMessage("Get-Vip", MessageState.None, string.Empty, string.Empty);
        // The ten gold boxes go through GetRewardThings, which adds them with AddBoxData and plays
        // the box effect.
        Instance.GetRewardThings(ItemIdEnum.金宝箱, 10, -1);//赠送10个金宝箱
        ItemManager.Instance.AddItem(ItemIdEnum.Vip, 1);
        //加35枪械码
        var tempGuns = Instance.Guns;
        // Stays 0 when no gun has gunId 10, so the code below then changes the first gun in the
        // array.
        int Index = 0;
        for (int i = 0; i < tempGuns.Length; i++)
        {
            if (tempGuns[i].gunId == 10)
            {
                Index = i;
                break;
            }
        }
        // An owned gun gains 35 clips. An unowned gun is only marked as owned and gains no clips.
        if (Instance.Guns[Index].isHave)
        {
            Instance.Guns[Index].gunClipNum += 35;
        }
        else
        {
            Instance.Guns[Index].isHave = true;
        }

        Instance.SaveGunsData();
    }

    public void OpenGuide(TeachStep teachStep)
    {
        Singleton<UIManager>.mInstance.OpenUI(EnumUIType.PanelTutorial);
        Singleton<UIManager>.mInstance.GetUIObject(EnumUIType.PanelTutorial).GetComponent<PanelTutorial>().
            SetStartTeach(teachStep);
    }

    public void CloseGuide()
    {
        // Returns quietly when the tutorial panel has not been created, so closing or continuing a
        // guide that was never opened does nothing.
        if (Singleton<UIManager>.mInstance.GetUIObject(EnumUIType.PanelTutorial) == null)
            return;
        Singleton<UIManager>.mInstance.GetUIObject(EnumUIType.PanelTutorial).GetComponent<PanelTutorial>().
            SetEndTeach();
    }

    public void ContiuneGuide(TeachStep teachStep)
    {
        if (Singleton<UIManager>.mInstance.GetUIObject(EnumUIType.PanelTutorial) == null)
            return;
        Singleton<UIManager>.mInstance.GetUIObject(EnumUIType.PanelTutorial).GetComponent<PanelTutorial>().
            SetContinueTeach(teachStep);
    }

    public string[] SplitString(string str)
    {
        // Splits on commas only. Spaces around items are kept, and an empty string gives one empty
        // element.
        return str.Split(',');
    }

    /// <summary>
    /// 保存任务类型击杀怪物数量
    /// </summary>
    public void SaveTastKillNum(EnemyType enemyType)
    {
        if (isStartSaveTaskKillNum)
        {
            for (int i = 0; i < statisticsKillEnemyNumber.Length; i++)
            {
                // Each matching kill also adds one to the entry at index (int)EnemyType.不限种类,
                // which acts as the total across all enemy types.
                if (statisticsKillEnemyNumber[i].enemyType == enemyType)
                {
                    statisticsKillEnemyNumber[i].taskKillNum++;
                    statisticsKillEnemyNumber[(int)EnemyType.不限种类].taskKillNum++;
                }
            }
        }
    }
    /// <summary>
    /// 为任务类型怪物数量置零
    /// 只置零  任务数量
    /// </summary>
    public void ClearTastKillNum()
    {
        for (int i = 0; i < statisticsKillEnemyNumber.Length; i++)
        {
            statisticsKillEnemyNumber[i].taskKillNum = 0;
        }
    }

    /// <summary>
    /// 得到怪物任务的数量
    /// </summary>
    public int GetTastKillNum(EnemyType enemyType)
    {
        // When several entries share a type, the last one wins. A type with no entry gives 0.
        int tempNumber = 0;
        for (int i = 0; i < statisticsKillEnemyNumber.Length; i++)
        {
            if (statisticsKillEnemyNumber[i].enemyType == enemyType)
            {
                tempNumber = statisticsKillEnemyNumber[i].taskKillNum;
            }
        }

        return tempNumber;
    }

    /// <summary>
    /// 保存剧情类型击杀怪物数量
    /// </summary>
    public void SavePlotKillNum(EnemyType enemyType)
    {
        if (isStartSavePlotKillNum)
        {
            for (int i = 0; i < statisticsKillEnemyNumber.Length; i++)
            {
                // Adds to the plot counters, mirroring SaveTastKillNum, including the same total
                // entry for all types.
                if (statisticsKillEnemyNumber[i].enemyType == enemyType)
                {
                    statisticsKillEnemyNumber[i].plotKillNum++;
                    statisticsKillEnemyNumber[(int)EnemyType.不限种类].plotKillNum++;
                }
            }
        }
    }
    /// <summary>
    /// 得到剧情任务怪物的数量
    /// </summary>
    public int GetPlotKillNum(EnemyType enemyType)
    {
        int tempNumber = 0;
        for (int i = 0; i < statisticsKillEnemyNumber.Length; i++)
        {
            if (statisticsKillEnemyNumber[i].enemyType == enemyType)
            {
                tempNumber = statisticsKillEnemyNumber[i].plotKillNum;
            }
        }

        return tempNumber;
    }


    /// <summary>
    /// 为剧情类型怪物数量置零
    /// </summary>
    public void ClearPlotKillNum()
    {
        // Only the plot counts are reset. Task counts and other fields of each entry are left
        // unchanged.
        for (int i = 0; i < statisticsKillEnemyNumber.Length; i++)
        {
            statisticsKillEnemyNumber[i].plotKillNum = 0;
        }
    }

    /// <summary>
    /// 得到道具信息
    /// </summary>
    public int GetPropNum(PropType pt)
    {
        // Like the kill lookups, the last matching entry wins, and a prop type with no entry gives
        // 0.
        int temp = 0;
        for (int i=0;i<propData.Length;i++)
        {
            if (propData[i].propType == pt)
            {
                temp = propData[i].propNum;
            }
        }
        return temp;
    }

    public void ClearPropNum()
    {
        for (int i = 0; i < propData.Length; i++)
        {
            propData[i].propNum = 0;
        }
    }

    public void SetPropNum(PropType pt,int num)
    {
        for (int i = 0; i < propData.Length; i++)
        {
            if (propData[i].propType==pt)
            {
                // Every entry with the given type is set, not only the first.
                propData[i].propNum= num;
            }
        }
    }
    #region 显示奖励给玩家

    /// <summary>
    /// Each SetShowRewardThing call appends one entry for the reward panel to show. Nothing in this
    /// class clears the list.
    /// </summary>
    public List<RewardThings> rts = new List<RewardThings>();
    RewardThings rt;
    /// <summary>
    /// 写在PanelAward
    /// </summary>
    public void SetShowRewardThing(ItemIdEnum at, string str, int num)
    {
        // Three-argument calls bind to this overload, because C# prefers the one that needs no
        // default argument. The icon comes from the item type.
        rt = new RewardThings();
        rt.ItemType = at;
        rt.rewardThingName = str;
        rt.rewardCount = num;
        rt.rewardImg = ImageManager.instance.ReturnImageSprite(at).curSprite;

        rts.Add(rt);
    }

    /// <summary>
    /// The icon comes from the gun's image entry, and the gun id is stored as ClipId so the panel
    /// knows which gun the clips belong to.
    /// </summary>
    public void SetShowRewardThing(ItemIdEnum at, string str, int num, int gunId = 0)
    {
        rt = new RewardThings();
        rt.ItemType = at;
        rt.rewardThingName = str;
        rt.rewardCount = num;
        rt.rewardImg = ImageManager.instance.ReturnImageSprite(gunId).curGunIcon;
        rt.ClipId = gunId;

        rts.Add(rt);
    }

    /// <summary>
    /// Used for monster cards. The icon comes from the card's image type, and ClipId holds the card
    /// set's index.
    /// </summary>
    public void SetShowRewardThing(ItemIdEnum at, string str, int num, EnemyCardImg enemyCardImg, int clipId = 0)
    {
        rt = new RewardThings();
        rt.ItemType = at;
        rt.rewardThingName = str;
        rt.rewardCount = num;
        rt.rewardImg = ImageManager.instance.ReturnImageSprite(enemyCardImg).curSprite;
        rt.ClipId = clipId;

        rts.Add(rt);
    }


    /// <summary>
    /// Adds a reward to ItemManager or the save arrays and queues it for display. Boxes are shown
    /// through AddBoxData's effect instead of the list. Experience only collects in addExpNum until
    /// ExpWithLevelUp applies it.
    /// </summary>
    public void GetRewardThings(ItemIdEnum at, int count, int cardId = -1)
    {
        switch (at)
        {
            case ItemIdEnum.Vip:
                // VIP is granted only once, and an item count has no effect for this case.
                if (!Instance.isBuyVip)
                {
                    Instance.GetVip();
                }
                break;
            case ItemIdEnum.红宝箱:

                AddBoxData(0, count, 0, true);
                break;
            case ItemIdEnum.绿宝箱:
                AddBoxData(count, 0, 0, true);

                break;
            case ItemIdEnum.金宝箱:

                AddBoxData(0, 0, count, true);

                break;
            case ItemIdEnum.金币:

                SetShowRewardThing(at, "Gold", count);

                ItemManager.Instance.AddItem(ItemIdEnum.金币, count);

                break;
            case ItemIdEnum.钻石:

                SetShowRewardThing(at, "Diamond", count);

                ItemManager.Instance.AddItem(ItemIdEnum.钻石, count);
                break;
            case ItemIdEnum.经验:
                SetShowRewardThing(at, "EXP", count);
                addExpNum += count;
                break;
            case ItemIdEnum.手雷:
                ItemManager.Instance.AddItem(ItemIdEnum.手雷, count);
                SetShowRewardThing(at, "Bomb", count);
                break;
            case ItemIdEnum.药剂:
                ItemManager.Instance.AddItem(ItemIdEnum.药剂, count);
                SetShowRewardThing(at, "Medicine", count);
                break;
            case ItemIdEnum.双倍金币:
                // When the player goes from zero cards to some, the period timer starts now, so
                // DoubleGoldCardInit measures from the moment the first card arrives.
                if (DoubleGoldCardNum == 0 && count!=0)
                {
                    PlayerPrefsExtend.Instance().lastUseDoubleGoldCardTime = DateTimeOffset.Now.Ticks.ToString();
                    PlayerPrefsExtend.Instance().SavelastUseDoubleGoldCardTime();
                }
                ItemManager.Instance.AddItem(ItemIdEnum.双倍金币, count);
                SetShowRewardThing(at, "DoubleGoldCard", count);
                break;
            case ItemIdEnum.双倍经验:
                SetShowRewardThing(at, "DoubleExpCard", count);
                // Same timer start as the gold card case, applied to the double experience card.
                if (DoubleExpCardNum == 0 && count != 0)
                {
                    PlayerPrefsExtend.Instance().lastUseDoubleExpCardTime = DateTimeOffset.Now.Ticks.ToString();
                    PlayerPrefsExtend.Instance().SavelastUseDoubleExpCardTime();
                }
                ItemManager.Instance.AddItem(ItemIdEnum.双倍经验, count);
                break;
            case ItemIdEnum.怪物卡:
                // -1 picks a random card set. Each of the count loops below grants cards, then
                // records one achievement step and saves the card and achievement data.
                if (cardId == -1)
                    cardId = UnityEngine.Random.Range(0, enemyCard.Length);
               
                if(cardId>= enemyCard.Length)
                {
                    Debug.LogError("cardid is wrong  out of this");
                }
                for (int i = 0; i < count; i++)
                {
                    // When the chosen set is already complete, the fallback below grants cards
                    // from the other sets that are not yet complete.
                    if (!enemyCard[cardId].isGet)
                    {
                        for (int j = 0; j < enemyCard[cardId].enemyCards.Length; j++)
                        {
                            if (!enemyCard[cardId].enemyCards[j].isHave)
                            {
                                SetShowRewardThing(at, "EnemyCard", 1, enemyCard[cardId].enemyCards[j].imageType,cardId);

                                enemyCard[cardId].enemyCards[j].isHave = true;
                                break;
                            }
                        }
                    }
                    else
                    {
                        for (int m = 0; m < enemyCard.Length; m++)
                        {
                            if (!enemyCard[m].isGet)
                            {
                                for (int n = 0; n < enemyCard[m].enemyCards.Length; n++)
                                {
                                    if (!enemyCard[m].enemyCards[n].isHave)
                                    {
                                        SetShowRewardThing(at, "EnemyCard", 1, enemyCard[m].enemyCards[n].imageType,m);

                                        enemyCard[m].enemyCards[n].isHave = true;
                                        break;
                                    }
                                }
                            }
                        }

                    }
                    StatisticsAvhieveNum(Achievetype.获得怪物卡数量);

                    SaveEnemyCardData();
                    SaveAchieve();
                }
                break;
            case ItemIdEnum.复活卡:
                SetShowRewardThing(at, "RecoverCard", count);
                ItemManager.Instance.AddItem(ItemIdEnum.复活卡, count);
                break;
            case ItemIdEnum.枪械卡:
                // -1 picks a random gun. The index is used both as the Guns slot and as the image
                // id, so the two must line up.
                if (cardId == -1)
                    cardId = UnityEngine.Random.Range(0, Guns.Length);
                SetShowRewardThing(at, "GunClip", count,cardId);
                Guns[cardId].gunClipNum += count;
                SaveGunsData();
                break;
            case ItemIdEnum.空的:
                SetShowRewardThing(at, "空的", count);
                break;
            default:
                break;
        }
    }


    /// <summary>
    /// Every achievement of the given type advances by one, then all achievements are saved.
    /// </summary>
    public void StatisticsAvhieveNum(Achievetype achieveTp)
    {
        for (int i = 0; i < achieves.Length; i++)
        {
            if (achieveTp == achieves[i].achieveTp)
            {
                achieves[i].curAchieveNum++;
            }
        }
        SaveAchieve();
    }
    #endregion
    /// <summary>
    /// Applies the collected addExpNum and levels up while the experience covers the role's
    /// totalExp. Example: exp 40 plus 100 gives 140. With totalExp 120, that leaves 20 and raises
    /// the level by one, adds a talent point, and loads the new level's totalExp and totalHp from
    /// the config row. Returns whether any level was gained.
    /// </summary>
    public bool ExpWithLevelUp(bool show = true)
    {
        bool res=false;
        int tempExp = addExpNum;
        OldLv = playerLevel;
        // A role already at or above its config row count throws the gain away without storing it
        // or sending the change event.
        if (playerLevel < ConfigData.Instance().roleConfigData[curPlayerI].Count)
        {
            Instance.playerExp += addExpNum;
            addExpNum = 0;
        }
        else
        {
            addExpNum = 0;
            return res;
        }

        while (Instance.playerExp > 0 && _savePlayers[curPlayerI].level < ConfigData.Instance().roleConfigData[curPlayerI].Count)
        {
            if (Instance.playerExp >= _savePlayers[curPlayerI].totalExp)
            {
                Instance.playerExp -= _savePlayers[curPlayerI].totalExp;
                _savePlayers[curPlayerI].level++;
                _savePlayers[curPlayerI].canAddTalentCount++;
                // The config row is indexed by the new level, so the role's config list needs a
                // row at every level up to its count.
                _savePlayers[curPlayerI].totalExp = (int)ConfigData.Instance().roleConfigData[curPlayerI][_savePlayers[curPlayerI].level].ep;
                _savePlayers[curPlayerI].totalHp = (int)ConfigData.Instance().roleConfigData[curPlayerI][_savePlayers[curPlayerI].level].life;

                res = true;
            }
            else
            {
                break;
            }
        }
        playerLevel = _savePlayers[curPlayerI].level;

        // Once the role reaches the last row, leftover experience is dropped so that curEp does
        // not keep a remainder it can never spend.
        if (playerLevel >= ConfigData.Instance().roleConfigData[curPlayerI].Count)
        {
            //满级
            Instance.playerExp = 0;
        }
        _savePlayers[curPlayerI].curEp = Instance.playerExp;

        // Sends the amount gained on this call, not the new total.
        GameEventDispatcher.dispatcherEvent(null, new ItemDataChange(ItemIdEnum.经验, tempExp));

        SaveRoleData();
        //判断是否升级了
        if (res&&show)
        {
            GoLVPanel();
        }
        return res;
    }

    public void GoLVPanel()
    {

        // A level whose config row has isLockLevel 1 shows the level-up panel in its
        // chapter-unlock form.
        if (ConfigData.Instance().roleConfigData[curPlayerI][_savePlayers[curPlayerI].level].isLockLevel == 1)
        {
            curRoleIsUp = RoleUpdate.解锁关卡的升级;
        }
        else
        {
            curRoleIsUp = RoleUpdate.普通升级;
        }

        Singleton<UIManager>.mInstance.OpenUI(EnumUIType.PanelLV);
    }


    /// <summary>
    /// Refreshes the cached count for the changed item, then sends the change on to listeners. For
    /// grenades and medicine, a positive change also raises the amount carried into a stage, within
    /// the caps.
    /// </summary>
    public void ItemChangeCallBack(ItemIdEnum itemId,int num)
    {
        switch (itemId)
        {
            case ItemIdEnum.金币:
                GoldNum = ItemManager.Instance.GetItem(itemId);
                break;
            case ItemIdEnum.钻石:
                DiamondNum = ItemManager.Instance.GetItem(itemId);
                break;
            case ItemIdEnum.Vip:
                isBuyVip = ItemManager.Instance.GetItem(itemId) == 1 ? true : false;
                break;
            case ItemIdEnum.手雷:
                BombNum = ItemManager.Instance.GetItem(itemId);
                if (num > 0)
                {
                    GetBomb(num);
                }
                break;
            case ItemIdEnum.药剂:
                MedicineNum = ItemManager.Instance.GetItem(itemId);
                if (num > 0)
                {
                    GetMedicine(num);
                }
                break;
            case ItemIdEnum.复活卡:
                ReliveCardNum = ItemManager.Instance.GetItem(itemId);
                break;
            case ItemIdEnum.双倍金币:
                DoubleGoldCardNum = ItemManager.Instance.GetItem(itemId);
                break;
            case ItemIdEnum.双倍经验:
                DoubleExpCardNum = ItemManager.Instance.GetItem(itemId);
                break;
            case ItemIdEnum.绿宝箱:
                GreenBoxNum = ItemManager.Instance.GetItem(itemId);
                break;
            case ItemIdEnum.红宝箱:
                RedBoxNum = ItemManager.Instance.GetItem(itemId);
                break;
            case ItemIdEnum.金宝箱:
                GoldBoxNum = ItemManager.Instance.GetItem(itemId);
                break;

            default:
                break;
        }
        GameEventDispatcher.dispatcherEvent(null, new ItemDataChange(itemId, num));
    }

    /// <summary>
    ///重构代码  返回现在允许携带的最大手雷数量
    /// </summary>
    public int ReturnBombMax()
    {
        // A skill row value of -1 means no override, so the cap comes from the role's level row.
        // The result is the lower of the cap and the grenades owned. Example: a cap of 3 with 5
        // owned gives 3.
        int heroMaxBomb = ConfigData.Instance().HeroSkillConfig[curPlayerI][ReturnHeroSkillLevel(HeroSkill.最大携带手雷数量)].GrenadeAdd;
        if (heroMaxBomb == -1)
        {
            heroMaxBomb = ConfigData.Instance().roleConfigData[curPlayerI][_savePlayers[curPlayerI].level].GrenadeCnt;
        }

        return BombNum > heroMaxBomb ? heroMaxBomb : BombNum;
    }

    /// <summary>
    ///重构代码  现在允许携带的手雷数量
    /// </summary>
    /// <param name="count"></param>
    public void GetBomb(int count)
    {
        AllowUseBombNum += count;
        // ReturnBombMax already limits the cap to the grenades owned, so the carried amount never
        // exceeds either limit.
        if (AllowUseBombNum >= ReturnBombMax())
        {
            AllowUseBombNum = ReturnBombMax();
        }
    }

    public int ReturnMedicineMax()
    {
        // Follows the same -1 fallback and lower-of-two rule as ReturnBombMax, using the medicine
        // fields.
        int heroMaxMedicine = ConfigData.Instance().HeroSkillConfig[curPlayerI][ReturnHeroSkillLevel(HeroSkill.药剂携带额外增加)].MedicineAdd;
        if (heroMaxMedicine == -1)
        {
            heroMaxMedicine = ConfigData.Instance().roleConfigData[curPlayerI][_savePlayers[curPlayerI].level].MedicineCnt;
        }
        return MedicineNum > heroMaxMedicine ? heroMaxMedicine : MedicineNum;
    }


    public void GetMedicine(int count)
    {
        AllowUseMedNum += count;
        if (AllowUseMedNum >= ReturnMedicineMax())
        {
            AllowUseMedNum = ReturnMedicineMax();
        }
    }


    public float ReturnMedicineHp()
    {
        // -1 in the skill row means no override, and the role level's healing bonus is used
        // instead. Unlike the two caps, the value is not limited by anything owned.
        float heroMedicineHp = ConfigData.Instance().HeroSkillConfig[curPlayerI][ReturnHeroSkillLevel(HeroSkill.药剂回复额外增加)].MedicineHpAdd;
        if (heroMedicineHp == -1)
        {
            heroMedicineHp = ConfigData.Instance().roleConfigData[curPlayerI][_savePlayers[curPlayerI].level].MedicineHpAdd;
        }
        return heroMedicineHp;
    }

    #region 奖励关的数据统计
    //列表存储奖励关卡的ID和奖励关条件
    public List<AwardLevelInfo> CacheAwardLevelTypeInfo = new List<AwardLevelInfo>();

    /// <summary>
    /// Picks count bounty levels and a goal for each. Levels are indexes into awardLevelItems not
    /// already taken. While the stored "Version" value is below 1, only levels that need no
    /// download can be picked. Goals are taken from LevelManager's goal table, minus goal types the
    /// level can't support, and a goal id is never used twice. The loops repeat until an unused
    /// index is drawn, so enough unused entries must remain.
    /// </summary>
    public void InitAwardLevelGoalData(int count, int LimitId = -1)
    {

        //遍历已经接取的奖励关卡条件  Id
        List<int> awardLevelId = new List<int>();
        //遍历已经接取的奖励关卡目的  id
        List<int> awardGoalId = new List<int>();

        // With a LimitId, entries for that level are removed. The rest are marked as taken so the
        // replacement differs from them. With -1, nothing is marked as taken beforehand.
        if (LimitId != -1)
        {
            for (int i = saveAwardLevelGoalInfo.Count - 1; i >= 0; i--)
            {
                if (saveAwardLevelGoalInfo[i].id == LimitId)
                {
                    saveAwardLevelGoalInfo.RemoveAt(i);
                }
                else
                {
                    awardLevelId.Add(saveAwardLevelGoalInfo[i].id);
                    awardGoalId.Add(saveAwardLevelGoalInfo[i].goalId);
                }
            }
        }

        int randomS = 0;
        for (int i = 0; i < count; i++)
        {
            do
            {
                do
                {
                    randomS = UnityEngine.Random.Range(0, awardLevelItems.Length);
                } while (awardLevelId.Contains(randomS));

            }
            while (PlayerPrefs.GetInt("Version", 0) < 1 && !LevelManager.instance.levelInfors[awardLevelItems[randomS].awardLevelId].isDoNotNeedDonLoad);


            awardLevelId.Add(randomS);
            // Copies the whole goal table so the filtering below works on this copy and not on
            // LevelManager's arrays.
            List<AwardLevelInfo> ss_info = new List<AwardLevelInfo>();
            //利用数组储存修改该关卡随机存储奖励目标的条件
            for (int j = 0; j < LevelManager.instance.awardLevelInfo.Length; j++)
            {
                AwardLevelInfo ss = new AwardLevelInfo();
                ss.id = LevelManager.instance.awardLevelInfo[j].id;
                ss.awardLevelGoal = LevelManager.instance.awardLevelInfo[j].awardLevelGoal;
                ss_info.Add(ss);
            }
            //如果不随机到NPC 就把存储的随机储存奖励目标的NPC筛掉
            if (!awardLevelItems[randomS].isHaveNPC)
            {
                ChceckSelectAwardLevel(ref ss_info, AwardLevelGoalType.NPC满血);
            }
            //如果不随机到道具 就把存储的随机储存奖励目标的道具筛掉
            if (!awardLevelItems[randomS].isHaveProp)
            {
                ChceckSelectAwardLevel(ref ss_info, AwardLevelGoalType.收集道具);
            }
            //如果有时间限制 就把存储的随机储存奖励目标的时间筛掉
            if (awardLevelItems[randomS].isHaveTimeLimit)
            {
                ChceckSelectAwardLevel(ref ss_info, AwardLevelGoalType.时间限制);
            }

            AwardLevelGoalInfo SaveAwardLevelInfoTmp = new AwardLevelGoalInfo();
            int z = 0;
            do
            {
                z = UnityEngine.Random.Range(0, ss_info.Count);
            } while (awardGoalId.Contains(ss_info[z].id));

            awardGoalId.Add(ss_info[z].id);
            SaveAwardLevelInfoTmp.awardLevelGoal = ss_info[z].awardLevelGoal;
            SaveAwardLevelInfoTmp.id = randomS;
            SaveAwardLevelInfoTmp.goalId = ss_info[z].id;
            saveAwardLevelGoalInfo.Add(SaveAwardLevelInfoTmp);
        }

        // On first setup, the saved cooldown times are matched to the goal entries by position, so
        // the saved list and saveAwardLevelGoalInfo must be in the same order.
        if (LimitId == -1)
        {
            for (int i = 0; i < PlayerPrefsExtend.Instance().saveAwardLevelGoalCD.Count; i++)
            {
                SetAwardLevelCd(saveAwardLevelGoalInfo[i].id, PlayerPrefsExtend.Instance().saveAwardLevelGoalCD[i]);
            }
        }
        else
        {
            // After a replacement, only the last level picked gets a cooldown starting now, and
            // the goal list is saved.
            SetAwardLevelCd(randomS, DateTimeOffset.Now.Ticks.ToString());
            PlayerPrefsExtend.Instance().SetAwardLevelGoal();
        }
    }
    public void SetAwardLevelCd(int LimitId,string tm)
    {
        AwardLevelTypeInfo SaveAwardLevelCDInfoTmp = new AwardLevelTypeInfo();
        SaveAwardLevelCDInfoTmp.id = LimitId;
        SaveAwardLevelCDInfoTmp.cd = tm;
        CurAwardLevelTypeInfo.Add(SaveAwardLevelCDInfoTmp);
    }

    /// <summary>
    /// A cooldown ends 3 minutes after its stored time. The list is only saved when at least one
    /// cooldown is removed.
    /// </summary>
    public void CheckAwardLevelCd()
    {
        bool isRemoved = false;
        for (int i = CurAwardLevelTypeInfo.Count - 1; i >= 0; i--)
        {
            // Passing a 1-minute period with n = 3 makes each cooldown last 3 minutes. Iterating
            // from the end keeps indexes valid while entries are removed.
            if (Instance.TimeCalculagraph(CurAwardLevelTypeInfo[i].cd, TimeSpan.TicksPerMinute, 3) <= 0)
            {
                CurAwardLevelTypeInfo.RemoveAt(i);
                isRemoved = true;
            }
        }

        if (isRemoved)
            PlayerPrefsExtend.Instance().SetAwardLevelGoal();
    }

    public string GetAwardLevlIsInCd(int levelId)
    {
        for (int i = CurAwardLevelTypeInfo.Count - 1; i >= 0; i--)
        {

            if (CurAwardLevelTypeInfo[i].id == levelId)
            {
               return CurAwardLevelTypeInfo[i].cd;
            }
        }

        // "0" is read as tick 0, so passing it to TimeCalculagraph leaves no time remaining.
        return "0";
    }

    /// <summary>
    /// Replaces the caller's list with a new one holding only infos that have no goal of the given
    /// type. Infos with several goals are dropped if any of their goals match.
    /// </summary>
    void ChceckSelectAwardLevel (ref List<AwardLevelInfo> LevelInfo, AwardLevelGoalType AwardLevelType)
    {
        List<AwardLevelInfo> tmp_awardLevelGoal = new List<AwardLevelInfo>();
        for (int i = 0; i < LevelInfo.Count; i++)
        {
            bool hasNoSuchGoal = true;
            for (int j = 0; j < LevelInfo[i].awardLevelGoal.Length; j++)
            {
                if (LevelInfo[i].awardLevelGoal[j].AwardLevelType == AwardLevelType)
                {
                    hasNoSuchGoal = false;
                }
            }
            if (hasNoSuchGoal)
                tmp_awardLevelGoal.Add(LevelInfo[i]);
        }
        LevelInfo = tmp_awardLevelGoal;
    }

    public List<int> StringToInt(string str)
    {
        List<int> temp = new List<int>();
        // Every comma-separated piece must be an integer. An empty string, or a trailing comma,
        // makes int.Parse throw.
        string[] strArr = str.Split(',');
        for (int i = 0; i < strArr.Length; i++)
        {
            temp.Add(int.Parse(strArr[i]));
        }

        return temp;
    }
    #endregion
}
