/*
 * Persists the player's progress in Unity PlayerPrefs through one component that is found or
 * created on demand and kept alive across scene loads. Load methods either copy stored keys into
 * this component's fields and into DataManager.Instance, or build arrays of guns, roles,
 * achievements and enemy cards by combining ConfigData tables with values stored under index- or
 * id-based keys. The matching save methods write those same keys back. Gun and role entries get
 * their level-dependent stats recomputed from config whenever they are loaded or saved. Daily
 * resets store the tick count of the next local midnight as a string, and DataManager arrays must
 * be populated before the save methods that iterate them run.
 */
using UnityEngine;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
public class PlayerPrefsExtend : MonoBehaviour
{
    /// <summary>
    /// Cached singleton reference that Instance() fills on first use; it stays null until then.
    /// </summary>
    private static PlayerPrefsExtend _instance;

    [Header("FaceBook")]
    public ObscuredBool FaceBookIsShared = false;

    /// <summary>
    /// The time fields below hold values as strings; the loaders default each one to "0" when its
    /// key is absent, and the matching Save methods write the current field value back under a key
    /// of the same name.
    /// </summary>
    [Header("上一次获取补给时间")]
    public ObscuredString lastGetSupplyTime = "0";
    [Header("补给面板状态")]
    public SupplyState curSupplyState = SupplyState.未领取;

    [Header("上次使用双倍经验卡的时间")]
    public ObscuredString lastUseDoubleExpCardTime = "0";
    [Header("上次使用双倍金币的时间")]
    public ObscuredString lastUseDoubleGoldCardTime = "0";

    [Header("上次领取七日抢到的时间")]
    public ObscuredString lastGetSign7DayTime = "0";
    [Header("上次领取30日抢到的时间")]
    public ObscuredString lastGetSign30DayTime = "0";
    /// <summary>
    /// Both sign-in counters default to 1 when loaded by GetEveryTimeData and are saved together
    /// with their matching time by SavelastGetSign30Day and SavelastGetSign7Day.
    /// </summary>
    [Header("30天签到记录")]
    public ObscuredInt Sign30DayID = 1;
    [Header("7天签到记录")]
    public ObscuredInt Sign7DayID = 1;
    [Header("上次领取在线奖励时间")]
    public ObscuredString lastGetOnlineTime = "0";
    [Header("上次通过关卡时间")]
    public ObscuredString lastPassNormalLevelTime = "0";
    [Header("第二天的凌晨时间")]
    public ObscuredString NextDayTime = "0";

    [Header("刷新补给的时间")]
    public ObscuredString refreshSupplyTime = "0";
    /// <summary>
    /// One string per award chapter slot, filled by GetAwardLevelGoal and overwritten slot by slot
    /// in SetAwardLevelGoal; list index i matches key suffix i.
    /// </summary>
    [Header("保存奖励关ID和奖励关卡目标ID")]
    public List<ObscuredString> saveAwardLevelGoalCD = new List<ObscuredString>();
    [Header("在线宝箱数")]
    ObscuredInt onlineBoxNum = 3;
    /// <summary>
    /// Filled by LoadOnlineGunClipData with at most two entries and written back by
    /// SetOnlineGunClipData under index-based keys.
    /// </summary>
    [Header("在线枪支")]
    public List<onlineGunClipInfo> onlineGunClipId = new List<onlineGunClipInfo>();


    [Header("上次领取奖励关奖励时间")]
    public ObscuredString lastGetAwardLevelAwardTime;

    [Header("是否教了合成第一把枪")]
    public ObscuredBool isTeachComposeGun;
    [Header("是否教了装备第一把枪")]
    public ObscuredBool isTeachEquipGun;

    [Header("是否教了合成第二把枪")]
    public ObscuredBool isTeachComposeSecondGun;
    [Header("是否教了装备第二把枪")]
    public ObscuredBool isTeachEquipSecondGun;
    [Header("是否引导了去奖励关")]
    public ObscuredBool isTeachAwardLevel;
    [Header("是否激活手雷功能")]
    public ObscuredBool isActiveGrenade;
    [Header("是否教了第一次开宝箱")]
    public ObscuredBool isTeachFirstOpenBox;
    [Header("是否教了第二次开宝箱")]
    public ObscuredBool isTeachSecondOpenBox;
    [Header("是否教了第三次开宝箱")]
    public ObscuredBool isTeachThirdOpenBox;
    [Header("是否教了升级第一把枪")]
    public ObscuredBool isTeachUpGunlevel;
    [Header("奖励关星星数")]
    public ObscuredInt saveAwardLevelStarCount;
    [Header("奖励关星星兑换到第几个宝箱")]
    public ObscuredInt saveGetAwardLevelStarBoxCount;


    /// <summary>
    /// Plain bool, unlike the obscured fields around it; its false initializer is replaced by
    /// LoadShootMode, which treats a missing key as auto mode (true).
    /// </summary>
    [Header("射击模式 是否为自动模式")]
    public bool ShootMode = false;
    /// <summary>
    /// This value and finishAwardCount persist as one comma-joined string through
    /// GetHistoryAwardLevelInfo and SetHistoryAwardLevelInfo.
    /// </summary>
    [Header("当前奖励关的难度（枪星级）")]
    public ObscuredInt awardHistoryGunStar;
    [Header("奖励关完成次数")]
    public ObscuredInt finishAwardCount;
    public ObscuredString dailyBoxItemTime = "0";

    /// <summary>
    /// Returns the cached reference, else a component already in the loaded scenes, and only if
    /// none exists a new GameObject named after the type. AddComponent runs Awake at once, so a
    /// created instance is also marked to survive scene loads.
    /// </summary>
    public static PlayerPrefsExtend Instance()
    {
        if (_instance == null)
        {
            _instance = FindObjectOfType(typeof(PlayerPrefsExtend)) as PlayerPrefsExtend;
            if (_instance == null)
            {
                GameObject go = new GameObject();
                _instance = go.AddComponent<PlayerPrefsExtend>();
                go.name = typeof(PlayerPrefsExtend).ToString();
            }
        }
        return _instance;
    }

    void Awake()
    {
        // Keeps the object, and with it the cached fields, alive across scene changes so the
        // singleton reference does not point to a destroyed object.
        DontDestroyOnLoad(this.gameObject);
    }
    /// <summary>
    /// Record Recover Button Status
    /// If player clicked it , the Recovered will be true
    /// 记录重现按钮状态
    /// 如果玩家点击了这个按钮就为真
    /// </summary>
    public void SetRecoverBtn()
    {
        PlayerPrefs.SetInt("IsRecovered", 1);
    }
    public bool LoadRecoverBtn()
    {
        // Returns true while the flag was never set or is 0, so true means the button has not been
        // clicked yet; SetRecoverBtn sets it to 1 and nothing here clears it.
        return (PlayerPrefs.GetInt("IsRecovered", 0) == 0) ? true : false;
    }
    public bool GetFaceBookShare()
    {
        // Refreshes the cached field from storage on each call, so the field is current only after
        // this method or SaveFaceBook has run.
        FaceBookIsShared = (PlayerPrefs.GetInt("FaceBookIsShared", 0) == 0) ? false : true;
        return FaceBookIsShared;
    }
    public void SaveFaceBook()
    {
        PlayerPrefs.SetInt("FaceBookIsShared", 1);
        FaceBookIsShared = true;
    }
    /// <summary>
    /// 保存枪身转盘领取的时间
    /// </summary>
    /// <param name="id">Id.</param>
    /// <param name="time">Time.</param>
    public void SaveGunClipJackpotTime(int id, string time)
    {
        // Keys are the prefix plus the numeric id, e.g. id 4 writes "GunClipJackpotTime4";
        // GetGunClipJackpotTime reads the same key with "0" as default.
        PlayerPrefs.SetString("GunClipJackpotTime" + id, time);
    }
    /// <summary>
    /// 获取枪身转盘领取的时间
    /// </summary>
    /// <returns>The gun clip jackpot time.</returns>
    /// <param name="id">Identifier.</param>
    public string GetGunClipJackpotTime(int id)
    {
        return PlayerPrefs.GetString("GunClipJackpotTime" + id, "0");
    }
    /// <summary>
    /// 记载枪支的相关数据 (枪支ID || 枪支名字 || 枪支等级 || 枪支是否拥有 || 枪支是否使用 || 购买方式（贝壳，钻石，激励视频，强化，快速合成） || 价格 || 是否打折 )
    /// </summary>
    /// <param name="length">Length.</param>
    public SaveGunProperty[] GetGunsData(int length)
    {
        // Builds one entry per index 0..length-1; length must not exceed the number of gun tables
        // in ConfigData, or the index lookup fails.
        List<SaveGunProperty> gunsList = new List<SaveGunProperty>();
        for (int i = 0; i < length; i++)
        {
            SaveGunProperty gun = new SaveGunProperty();
            // Static fields come from each gun's level-1 row, while level, ownership, use, clip
            // count and crafting state come from keys built from the index i, not the gun id, so
            // config order must match the order SaveGunsData writes in.
            gun.gunId = ConfigData.Instance().gunConfigData[i][1].id;
            gun.isGunMain = ConfigData.Instance().gunConfigData[i][1].GunMain == 1 ? true : false;
            gun.gunName = ConfigData.Instance().gunConfigData[i][1].name;
            // A gun never saved starts at level 1, not owned, not in use, with 0 clips, made state
            // 1 and made time "0".
            gun.gunLevel = PlayerPrefs.GetInt("gun" + i.ToString() + "LV", 1);
            gun.isHave = (PlayerPrefs.GetInt("gun" + i.ToString() + "have", 0) == 1) ? true : false;
            gun.isUse = (PlayerPrefs.GetInt("gun" + i.ToString() + "use", 0) == 1) ? true : false;
            gun.buyType = ConfigData.Instance().gunConfigData[i][1].buyType;
            gun.price = ConfigData.Instance().gunConfigData[i][1].price;
            gun.isDiscount = (ConfigData.Instance().gunConfigData[i][1].isDiscount == 1) ? true : false;
            gun.gunClipNum = PlayerPrefs.GetInt("gunClipNum" + i, 0);
            gun.madeState = (GunMadeState)PlayerPrefs.GetInt("madeState" + i, 1);
            gun.madeTimeStr = PlayerPrefs.GetString("madeTimeStr" + i, "0");
            // Level-dependent stats are filled only after the stored level is known;
            // RefreshGunData needs gunLevel to be a key of that gun's level table.
            RefreshGunData(gun, i);
            gunsList.Add(gun);
        }
        return gunsList.ToArray();
    }
    public void SaveGunsData(SaveGunProperty[] Guns)
    {
        // Logs and returns without writing when the array is null; an empty array writes nothing.
        if (Guns == null)
        {
            Debug.Log("Guns is Null");
            return;
        }
        for (int i = 0; i < Guns.Length; i++)
        {
            // Index i must line up with the index GetGunsData used for the same gun, because the
            // keys carry only that position.
            PlayerPrefs.SetInt("gun" + i.ToString() + "LV", Guns[i].gunLevel);
            PlayerPrefs.SetInt("gun" + i.ToString() + "have", Guns[i].isHave ? 1 : 0);
            PlayerPrefs.SetInt("gun" + i.ToString() + "use", Guns[i].isUse ? 1 : 0);
            PlayerPrefs.SetInt("gunClipNum" + i, Guns[i].gunClipNum);
            PlayerPrefs.SetInt("madeState" + i, (int)Guns[i].madeState);
            PlayerPrefs.SetString("madeTimeStr" + i, Guns[i].madeTimeStr);
            // Recomputes derived stats so the in-memory entry matches the level just stored, e.g.
            // after an upgrade.
            RefreshGunData(Guns[i], i);
        }
    }
    public void RefreshGunData(SaveGunProperty sgp, int id)
    {
        // Each gun's table maps level numbers to rows; damage, stars and type below are taken from
        // the row at the gun's current level.
        Dictionary<int, GunSheet> dic = ConfigData.Instance().gunConfigData[id];
        sgp.damage = dic[sgp.gunLevel].damage;
        sgp.gunStarNum = dic[sgp.gunLevel].startNum;
        // nextLevelOffset selects the next level's row for upgrade and quick-buy costs. It only does so for an
        // owned gun below the level count. An unowned gun, or one at the last level, shows its
        // current row. Example: owned, level 3 of 10 reads row 4's prices. Level 10 of 10 reads
        // row 10.
        int nextLevelOffset = (sgp.isHave == true && sgp.gunLevel < dic.Count) ? 1 : 0;
        sgp.upgradePayType = dic[sgp.gunLevel + nextLevelOffset].upgradeType;
        sgp.upgradePayPrice = dic[sgp.gunLevel + nextLevelOffset].upgradePrice;
        sgp.quickPayType = dic[sgp.gunLevel + nextLevelOffset].quickPayType;
        sgp.quickPayPrice = dic[sgp.gunLevel + nextLevelOffset].quickPrice;
        // Combines a star/level term with a damage-rate term. Example: 2 stars at level 3 gives
        // (2*6+3)*100000 = 1500000; damage 50 truncated to int, 1 shrapnel and shootspeed 0.5 add
        // 50*1*(1/0.5) = 100, total 1500100. While the damage term stays under 100000, stars and
        // level outweigh damage when values are compared.
        sgp.gunPerSecondDamage = (dic[sgp.gunLevel].startNum * 6 + sgp.gunLevel) * 100000 + (int)dic[sgp.gunLevel].damage * dic[sgp.gunLevel].shrapnelNum * (1.0f / dic[sgp.gunLevel].shootspeed);
        sgp.mGunType = (GameGunType)(int)dic[sgp.gunLevel].gunType;
    }

    /// <summary>
    /// 存储角色的相关数据
    /// </summary>
    public SavePlayer[] GetRoleData(int length)
    {
        // Builds one entry per role index 0..length-1, using each role's level-1 config row for id
        // and name and index-based keys for everything saved.
        List<SavePlayer> _savePlayerList = new List<SavePlayer>();
        for (int i = 0; i < length; i++)
        {
            SavePlayer _savePlayer = new SavePlayer();

            _savePlayer.id = ConfigData.Instance().roleConfigData[i][1].id;
            _savePlayer.name = ConfigData.Instance().roleConfigData[i][1].name;
            // Unsaved roles start at level 1, talent stage 1, 0 talent points and 0 current HP.
            _savePlayer.level = PlayerPrefs.GetInt("play" + i.ToString() + "LV", 1);
            _savePlayer.curTalentStage = PlayerPrefs.GetInt("play" + i.ToString() + "curTalentStage", 1);
            _savePlayer.canAddTalentCount = PlayerPrefs.GetInt("play" + i.ToString() + "canAddTalentCount", 0);
            // Role 0 is always owned, ignoring its stored flag; any other role with no stored flag
            // also counts as owned, because its default is 1.
            _savePlayer.isHave = ((i == 0 ? 1 : PlayerPrefs.GetInt("play" + i.ToString() + "isHave", 1)) == 1) ? true : false;
            _savePlayer.curHp = PlayerPrefs.GetInt("play" + i.ToString() + "curHp", 0);
            // Experience comes from one shared key, so every role receives the same curEp value.
            _savePlayer.curEp = PlayerPrefs.GetInt("playCurEp", 0);
            for (int j = 0; j < _savePlayer.gunId.Length; j++)
            {
                // Gun slot 0 defaults to 0 and every later slot to 2 when nothing was saved for
                // that role.
                if (j == 0)
                {
                    _savePlayer.gunId[j] = PlayerPrefs.GetInt("play" + i.ToString() + "Gun" + j.ToString(), 0);
                }
                else
                {
                    _savePlayer.gunId[j] = PlayerPrefs.GetInt("play" + i.ToString() + "Gun" + j.ToString(), 2);
                }
            }
            for (int j = 0; j < _savePlayer.saveSkills.Length; j++)
            {
                _savePlayer.saveSkills[j] = PlayerPrefs.GetInt("play" + i.ToString() + "Skill" + j.ToString(), 0);
            }
            for (int j = 0; j < _savePlayer.heroSkill.Length; j++)
            {
                _savePlayer.heroSkill[j] = new HeroSkillLevel();
                // Each hero skill slot's type is its position cast to HeroSkill, so slot order
                // follows the enum order; only the level is stored.
                _savePlayer.heroSkill[j].heroSkillType = (HeroSkill)j;
                _savePlayer.heroSkill[j].skillLevel = PlayerPrefs.GetInt("_savePlayers" + i.ToString() + "heroSkill" + j.ToString(), 0);
            }
            // These keys and the hero skill keys use the "_savePlayers" prefix while the others
            // use "play"; SaveRoleData writes with the same two prefixes, and both sides must stay
            // in step.
            _savePlayer.isHaveRunSkill = (PlayerPrefs.GetInt("_savePlayers" + i.ToString() + "isHaveRunSkill", 0) == 1) ? true : false;
            _savePlayer.isHaveBigHeadSkill = (PlayerPrefs.GetInt("_savePlayers" + i.ToString() + "isHaveBigHeadSkill", 0) == 1) ? true : false;
            RefreshRoleData(_savePlayer, i);
            _savePlayerList.Add(_savePlayer);
        }
        // Also pushes the shared experience into DataManager, the value SaveRoleData later writes
        // back.
        DataManager.Instance.playerExp = PlayerPrefs.GetInt("playCurEp", 0);
        return _savePlayerList.ToArray();
    }
    public void SaveRoleData(SavePlayer[] _savePlayers)
    {
        if (_savePlayers == null)
        {
            // Logs and stops without writing when the array is null.
            Debug.Log("_savePlayers is null");
            return;
        }

        for (int i = 0; i < _savePlayers.Length; i++)
        {
            PlayerPrefs.SetInt("play" + i.ToString() + "LV", _savePlayers[i].level);
            PlayerPrefs.SetInt("play" + i.ToString() + "curTalentStage", _savePlayers[i].curTalentStage);
            PlayerPrefs.SetInt("play" + i.ToString() + "canAddTalentCount", _savePlayers[i].canAddTalentCount);
            // Role 0's ownership flag is written here too, but GetRoleData does not read it back.
            PlayerPrefs.SetInt("play" + i.ToString() + "isHave", _savePlayers[i].isHave ? 1 : 0);
            PlayerPrefs.SetInt("play" + i.ToString() + "curHp", _savePlayers[i].curHp);
            for (int j = 0; j < _savePlayers[i].gunId.Length; j++)
            {
                PlayerPrefs.SetInt("play" + i.ToString() + "Gun" + j.ToString(), _savePlayers[i].gunId[j]);
            }
            for (int j = 0; j < _savePlayers[i].saveSkills.Length; j++)
            {
                PlayerPrefs.SetInt("play" + i.ToString() + "Skill" + j.ToString(), _savePlayers[i].saveSkills[j]);
            }
            for (int j = 0; j < _savePlayers[i].heroSkill.Length; j++)
            {
                PlayerPrefs.SetInt("_savePlayers" + i.ToString() + "heroSkill" + j.ToString(), _savePlayers[i].heroSkill[j].skillLevel);
            }
            PlayerPrefs.SetInt("_savePlayers" + i.ToString() + "isHaveRunSkill", _savePlayers[i].isHaveRunSkill ? 1 : 0);
            PlayerPrefs.SetInt("_savePlayers" + i.ToString() + "isHaveBigHeadSkill", _savePlayers[i].isHaveBigHeadSkill ? 1 : 0);
            RefreshRoleData(_savePlayers[i], i);
        }
        // The shared experience key is written from DataManager.playerExp, not from any role's
        // curEp, so changes must be made there to persist.
        PlayerPrefs.SetInt("playCurEp", DataManager.Instance.playerExp);
    }
    void RefreshRoleData(SavePlayer sp, int id)
    {
        // Looks up the role's config row at its current level; the level must be a key in that
        // role's table.
        sp.totalHp = ConfigData.Instance().roleConfigData[id][sp.level].life;
        sp.totalExp = ConfigData.Instance().roleConfigData[id][sp.level].ep;
    }

    /// <summary>
    /// 获取成就初始数据
    /// </summary>
    /// <param name="length">Length.</param>
    public Achieve[] GetAvhieve(int length)
    {
        // Builds one achievement per config row 0..length-1. Stored keys use the achievement id,
        // not the row index, so saved progress follows the id if rows move.
        List<Achieve> achceiveList = new List<Achieve>();
        for (int i = 0; i < length; i++)
        {
            Achieve achieve = new Achieve();

            achieve.achieveId = ConfigData.Instance().achieveConfigData[i].ID;
            // The enum value is the numeric achievement id itself.
            achieve.achieveTp = (Achievetype)(int)achieve.achieveId;
            achieve.achieveName = ConfigData.Instance().achieveConfigData[i].Condition;
            achieve.curAchieveNum = PlayerPrefs.GetInt("Achieve" + achieve.achieveId.ToString() + "Num", 0);

            // Number, AwardType and AwardNum are split lists with one element per stage; each must
            // have at least as many elements as achieveStages, and each element must parse as an
            // int, or the indexing or int.Parse throws.
            string[] numbers = DataManager.Instance.SplitString(ConfigData.Instance().achieveConfigData[i].Number);
            string[] awardTypes = DataManager.Instance.SplitString(ConfigData.Instance().achieveConfigData[i].AwardType);
            string[] awardNums = DataManager.Instance.SplitString(ConfigData.Instance().achieveConfigData[i].AwardNum);

            for (int j = 0; j < achieve.achieveStages.Length; j++)
            {
                achieve.achieveStages[j] = new AchieveStage();
                // Example: if numbers splits to "10","50","100", stage 0 targets 10, stage 1
                // targets 50 and stage 2 targets 100, each with its own finished-flag key ending
                // in the stage index.
                achieve.achieveStages[j].target = int.Parse(numbers[j]);
                achieve.achieveStages[j].awardtype = int.Parse(awardTypes[j]);
                achieve.achieveStages[j].awardNum = int.Parse(awardNums[j]);
                achieve.achieveStages[j].isFinish = (PlayerPrefs.GetInt("Achieve" + achieve.achieveId.ToString() + "Num" + j + "stage", 0) == 1) ? true : false;
            }
            achceiveList.Add(achieve);
        }
        return achceiveList.ToArray();
    }

    /// <summary>
    /// 存储所有的成就数据
    /// </summary>
    public void SaveAchieve()
    {
        // Writes back from DataManager.achieves rather than a parameter, using the same id-based
        // keys as GetAvhieve, so those achievements must be loaded first.
        for (int i = 0; i < DataManager.Instance.achieves.Length; i++)
        {
            PlayerPrefs.SetInt("Achieve" + DataManager.Instance.achieves[i].achieveId.ToString() + "Num", DataManager.Instance.achieves[i].curAchieveNum);
            for (int j = 0; j < DataManager.Instance.achieves[i].achieveStages.Length; j++)
            {
                PlayerPrefs.SetInt("Achieve" + DataManager.Instance.achieves[i].achieveId.ToString() + "Num" + j + "stage", DataManager.Instance.achieves[i].achieveStages[j].isFinish ? 1 : 0);
            }
        }
    }
    /// <summary>
    /// 存储图鉴卡的相关数据 (图鉴id || 卡牌id || 是否领取 ||  奖励类型 || 奖励数量)
    /// </summary>
    public EnemyCardMess[] GetEnemyCardData(int length)
    {
        List<EnemyCardMess> enemyCardMessList = new List<EnemyCardMess>();

        // Builds one group per config index i, with each card's ownership key built from i
        // followed by j.
        for (int i = 0; i < length; i++)
        {
            EnemyCardMess cards = new EnemyCardMess();
            cards.isGet = PlayerPrefs.GetInt("enemyCard" + i.ToString() + "isget", 0) == 1 ? true : false;
            // The group name is taken from the group's first card row.
            cards.name = ConfigData.Instance().enemyCardConfigdata[i][0].name;
            for (int j = 0; j < cards.enemyCards.Length; j++)
            {
                cards.enemyCards[j] = new EnemyCard();
                // These group-level fields are reassigned on every card row, so after the loop
                // they hold the values of the last row.
                cards.cardId = ConfigData.Instance().enemyCardConfigdata[i][j].id;
                cards.rewardTy = (ItemIdEnum)(int)ConfigData.Instance().enemyCardConfigdata[i][j].type;
                cards.rewardNum = ConfigData.Instance().enemyCardConfigdata[i][j].num;
                cards.enemyCards[j].id = ConfigData.Instance().enemyCardConfigdata[i][j].cardId;
                cards.enemyCards[j].isHave = PlayerPrefs.GetInt("enemyCard" + i.ToString() + j.ToString() + "have", 0) == 1 ? true : false;
                cards.enemyCards[j].cardMess = ConfigData.Instance().enemyCardConfigdata[i][j].cardMess;
                // Every card in group i gets image type i, so group order must follow the
                // EnemyCardImg enum order.
                cards.enemyCards[j].imageType = (EnemyCardImg)i;
            }
            enemyCardMessList.Add(cards);
        }
        return enemyCardMessList.ToArray();
    }

    /// <summary>
    /// 保存敌人图鉴的数据
    /// </summary>
    /// <param name="enemyCard">Enemy card.</param>
    public void SaveEnemyCardData(EnemyCardMess[] enemyCard)
    {
        // Writes the same keys GetEnemyCardData reads; the array index must match the config index
        // used when loading.
        for (int i = 0; i < enemyCard.Length; i++)
        {
            PlayerPrefs.SetInt("enemyCard" + i.ToString() + "isget", enemyCard[i].isGet ? 1 : 0);
            for (int j = 0; j < enemyCard[i].enemyCards.Length; j++)
            {
                PlayerPrefs.SetInt("enemyCard" + i.ToString() + j.ToString() + "have", enemyCard[i].enemyCards[j].isHave ? 1 : 0);
            }
        }
    }
    /// <summary>
    /// 获取各项刷新的时间数据 
    /// </summary>
    public void GetEveryTimeData()
    {
        // Reads all refresh timestamps with "0" as default and both sign-in counters with 1 as
        // default; the timestamps stay strings, so callers parse them.
        lastGetSupplyTime = PlayerPrefs.GetString("lastGetSupplyTime", "0");
        lastUseDoubleExpCardTime = PlayerPrefs.GetString("lastUseDoubleExpCardTime", "0");
        lastUseDoubleGoldCardTime = PlayerPrefs.GetString("lastUseDoubleGoldCardTime", "0");
        lastGetSign7DayTime = PlayerPrefs.GetString("lastGetSign7DayTime", "0");
        lastGetSign30DayTime = PlayerPrefs.GetString("lastGetSign30DayTime", "0");
        lastGetOnlineTime = PlayerPrefs.GetString("lastGetOnlineTime", "0");
        refreshSupplyTime = PlayerPrefs.GetString("refreshSupplyTime", "0");
        dailyBoxItemTime = PlayerPrefs.GetString("dailyBoxItemTime", "0");
        Sign30DayID = PlayerPrefs.GetInt("Sign30DayID", 1);
        Sign7DayID = PlayerPrefs.GetInt("Sign7DayID", 1);
    }


    /// <summary>
    /// 保存补给时间数据
    /// </summary>
    public void SavelastGetSupplyTime()
    {
        PlayerPrefs.SetString("lastGetSupplyTime", lastGetSupplyTime);
    }
    /// <summary>
    /// 保存30天签到领取的时间
    /// </summary>
    public void SavelastGetSign30Day()
    {
        PlayerPrefs.SetString("lastGetSign30DayTime", lastGetSign30DayTime);
        PlayerPrefs.SetInt("Sign30DayID", Sign30DayID);
    }
    /// <summary>
    /// 保存7天签到领取的时间
    /// </summary>
    public void SavelastGetSign7Day()
    {
        PlayerPrefs.SetString("lastGetSign7DayTime", lastGetSign7DayTime);
        PlayerPrefs.SetInt("Sign7DayID", Sign7DayID);
    }
    /// <summary>
    /// 保存双倍经验卡使用的时间
    /// </summary>
    public void SavelastUseDoubleExpCardTime()
    {
        PlayerPrefs.SetString("lastUseDoubleExpCardTime", lastUseDoubleExpCardTime);
    }
    /// <summary>
    /// 保存双倍金币卡使用的时间
    /// </summary>
    public void SavelastUseDoubleGoldCardTime()
    {
        PlayerPrefs.SetString("lastUseDoubleGoldCardTime", lastUseDoubleGoldCardTime);
    }
    public void SavelastGetOnlineTime()
    {
        PlayerPrefs.SetString("lastGetOnlineTime", lastGetOnlineTime);
    }
    public void SaverefreshSupplyTime()
    {
        // Now plus one day minus the time of day gives the tick count of the next local midnight.
        // Example: at 15:30, adding a day and subtracting 15:30 lands on 00:00 of the following
        // day. The result is stored as a decimal string.
        long nextdaytime = System.DateTimeOffset.Now.AddDays(1).Ticks;
        refreshSupplyTime = (nextdaytime - System.DateTimeOffset.Now.TimeOfDay.Ticks).ToString();
        PlayerPrefs.SetString("refreshSupplyTime", refreshSupplyTime);
    }
    public void SavedailyBoxItemTime()
    {
        long nextdaytime = System.DateTimeOffset.Now.AddDays(1).Ticks;
        // Same next-midnight computation as SaverefreshSupplyTime, kept under its own key.
        dailyBoxItemTime = (nextdaytime - System.DateTimeOffset.Now.TimeOfDay.Ticks).ToString();
        PlayerPrefs.SetString("dailyBoxItemTime", dailyBoxItemTime);
    }

    /// <summary>
    /// 获取补给的领取情况
    /// </summary>
    public void GetSupplyIsGet()
    {
        // Needs DataManager.mySupplyIsGet already allocated; entries with no stored flag are
        // marked not taken.
        for (int i = 0; i < DataManager.Instance.mySupplyIsGet.Length; i++)
        {
            DataManager.Instance.mySupplyIsGet[i].isGet = (PlayerPrefs.GetInt("mySupplyIsGet" + i, 0) == 1) ? true : false;
        }
        // A missing state key defaults to 1 cast to SupplyState.
        curSupplyState = (SupplyState)PlayerPrefs.GetInt("curSupplyState", 1);
    }

    /// <summary>
    /// 获取补给列表权重
    /// <param name="refresh">是否是刷新补给列表</param>
    /// </summary>
    public List<int> GetSupplyIsChoice(int length, bool refresh)
    {
        // Returns length distinct ids from 0 to 6 and always saves the result; length must be at
        // most 7, since the retry loops end only when an unused id exists.
        List<int> mysupplychoice = new List<int>();
        if (refresh == true)
        {
            for (int i = 0; i < length; i++)
            {
                // Random.Range with int arguments excludes the upper bound, so ids range over
                // 0..6.
                int id = UnityEngine.Random.Range(0, 7);
                while (mysupplychoice.Contains(id))
                {
                    id = UnityEngine.Random.Range(0, 7);
                }
                mysupplychoice.Add(id);
            }
        }
        else
        {
            for (int i = 0; i < length; i++)
            {
                // Missing keys are skipped, not filled with a placeholder, so later stored values
                // move up to earlier positions.
                if (PlayerPrefs.HasKey("mySupplyChoice" + i))
                {
                    mysupplychoice.Add(PlayerPrefs.GetInt("mySupplyChoice" + i));
                }
            }
            if (length != mysupplychoice.Count)
            {
                // Tops up with fresh distinct ids. Example: length 3, stored slots 0 and 1 hold 4
                // and 2, slot 2 missing: the list starts as [4, 2] and one random id other than 4
                // or 2 is appended.
                for (int i = mysupplychoice.Count; i < length; i++)
                {
                    int id = UnityEngine.Random.Range(0, 7);
                    while (mysupplychoice.Contains(id))
                    {
                        id = UnityEngine.Random.Range(0, 7);
                    }
                    mysupplychoice.Add(id);
                }
            }
        }
        // Saving here means the next non-refresh call returns the same list as long as length does
        // not grow.
        SaveSupplyIsChoice(mysupplychoice);
        return mysupplychoice;
    }

    /// <summary>
    /// 保存补给领取的相关数据
    /// </summary>
    public void SaveSupplyIsGet()
    {
        for (int i = 0; i < DataManager.Instance.mySupplyIsGet.Length; i++)
        {
            // Writes the flags at the same indices GetSupplyIsGet reads, plus the current panel
            // state as its int value.
            PlayerPrefs.SetInt("mySupplyIsGet" + i, DataManager.Instance.mySupplyIsGet[i].isGet ? 1 : 0);
        }
        PlayerPrefs.SetInt("curSupplyState", (int)curSupplyState);
    }

    /// <summary>
    /// 保存补给查看的相关数据
    /// </summary>
    /// <param name="choices">Choices.</param>
    public void SaveSupplyIsChoice(List<int> choices)
    {
        for (int i = 0; i < choices.Count; i++)
        {
            // Each choice passes through ObscuredInt and is stored as a plain int under its list
            // index.
            ObscuredInt _c = choices[i];
            PlayerPrefs.SetInt("mySupplyChoice" + i, _c);
        }
    }

    /// <summary>
    /// 获取统计数据的存储数据
    /// </summary>
    public void GetKillEnemyNum()
    {
        for (int i = 0; i < DataManager.Instance.statisticsKillEnemyNumber.Length; i++)
        {
            // The key is the enum name of enemyType, so renaming an enum member leaves its stored
            // count behind; missing keys read as 0.
            DataManager.Instance.statisticsKillEnemyNumber[i].allKillNum = PlayerPrefs.GetInt(DataManager.Instance.statisticsKillEnemyNumber[i].enemyType.ToString(), 0);
        }
    }
    /// <summary>
    /// 存储统计数据
    /// </summary>
    public void SaveKillEnemyNum()
    {
        for (int i = 0; i < DataManager.Instance.statisticsKillEnemyNumber.Length; i++)
        {
            PlayerPrefs.SetInt(DataManager.Instance.statisticsKillEnemyNumber[i].enemyType.ToString(), DataManager.Instance.statisticsKillEnemyNumber[i].allKillNum);
        }
    }

    /// <summary>
    /// 获取新手指引的相关数据
    /// </summary>
    public void GetGuideInfo()
    {
        // Each flag is true only when its stored int is exactly 1, and missing keys read as false;
        // SaveGuideInfo writes each flag under the same name.
        isTeachEquipGun = (PlayerPrefs.GetInt("isTeachEquipGun", 0) == 1) ? true : false;
        isTeachComposeGun = (PlayerPrefs.GetInt("isTeachComposeGun", 0) == 1) ? true : false;

        isTeachComposeSecondGun = (PlayerPrefs.GetInt("isTeachComposeSecondGun", 0) == 1) ? true : false;
        isTeachEquipSecondGun = (PlayerPrefs.GetInt("isTeachEquipSecondGun", 0) == 1) ? true : false;
        isActiveGrenade = (PlayerPrefs.GetInt("isActiveGrenade", 0) == 1) ? true : false;
        isTeachAwardLevel = (PlayerPrefs.GetInt("isTeachAwardLevel", 0) == 1) ? true : false;
        isTeachFirstOpenBox = (PlayerPrefs.GetInt("isTeachFirstOpenBox", 0) == 1) ? true : false;
        isTeachSecondOpenBox = (PlayerPrefs.GetInt("isTeachSecondOpenBox", 0) == 1) ? true : false;
        isTeachThirdOpenBox = (PlayerPrefs.GetInt("isTeachThirdOpenBox", 0) == 1) ? true : false;
        isTeachUpGunlevel = (PlayerPrefs.GetInt("isTeachUpGunlevel", 0) == 1) ? true : false;
    }

    /// <summary>
    /// 保存新手指引的数据
    /// </summary>
    public void SaveGuideInfo()
    {
        PlayerPrefs.SetInt("isTeachEquipGun", isTeachEquipGun ? 1 : 0);
        PlayerPrefs.SetInt("isTeachComposeGun", isTeachComposeGun ? 1 : 0);

        PlayerPrefs.SetInt("isTeachComposeSecondGun", isTeachComposeSecondGun ? 1 : 0);
        PlayerPrefs.SetInt("isTeachEquipSecondGun", isTeachEquipSecondGun ? 1 : 0);
        PlayerPrefs.SetInt("isActiveGrenade", isActiveGrenade ? 1 : 0);
        PlayerPrefs.SetInt("isTeachAwardLevel", isTeachAwardLevel ? 1 : 0);
        PlayerPrefs.SetInt("isTeachFirstOpenBox", isTeachFirstOpenBox ? 1 : 0);
        PlayerPrefs.SetInt("isTeachSecondOpenBox", isTeachSecondOpenBox ? 1 : 0);
        PlayerPrefs.SetInt("isTeachThirdOpenBox", isTeachThirdOpenBox ? 1 : 0);
        PlayerPrefs.SetInt("isTeachUpGunlevel", isTeachUpGunlevel ? 1 : 0);
    }

    /// <summary>
    /// 获取奖励关收集的星星数量
    /// </summary>
    public void GetAwardLevelStarCount()
    {
        // Star count and box count default to 0, the last award time to "0".
        saveAwardLevelStarCount = PlayerPrefs.GetInt("saveAwardLevelStarCount", 0);
        saveGetAwardLevelStarBoxCount = PlayerPrefs.GetInt("saveGetAwardLevelStarBoxCount", 0);
        lastGetAwardLevelAwardTime = PlayerPrefs.GetString("lastGetAwardLevelAwardTime", "0");
    }

    /// <summary>
    /// 保存奖励关收集的星星数量
    /// </summary>
    public void SaveAwardLevelStarCount()
    {
        PlayerPrefs.SetInt("saveAwardLevelStarCount", saveAwardLevelStarCount);
        PlayerPrefs.SetInt("saveGetAwardLevelStarBoxCount", saveGetAwardLevelStarBoxCount);
        PlayerPrefs.SetString("lastGetAwardLevelAwardTime", lastGetAwardLevelAwardTime);
    }
    /// <summary>
    /// 获取奖励关的CD时间信息
    /// </summary>
    public void GetAwardLevelGoal()
    {
        // Appends one slot per chapter up to AwardChapterMaxNum without clearing the list, so it
        // is meant to run once, before SetAwardLevelGoal, which only touches as many slots as the
        // list holds.
        for (int i = 0; i < DataManager.Instance.AwardChapterMaxNum; i++)
        {
            saveAwardLevelGoalCD.Add(PlayerPrefs.GetString("saveAwardLevelGoalCD" + i, "0"));
        }
    }
    /// <summary>
    /// 保存奖励关ID和奖励CD
    /// </summary>
    public void SetAwardLevelGoal()
    {
        // Slots with a matching entry in CurAwardLevelTypeInfo take its cd; the rest are reset to
        // "0". Example: 5 slots and 3 current entries write cds to slots 0..2 and "0" to slots 3
        // and 4.
        for (int i = 0; i < saveAwardLevelGoalCD.Count; i++)
        {
            if (DataManager.Instance.CurAwardLevelTypeInfo.Count > i)
            {
                saveAwardLevelGoalCD[i] = DataManager.Instance.CurAwardLevelTypeInfo[i].cd;
                PlayerPrefs.SetString("saveAwardLevelGoalCD" + i, DataManager.Instance.CurAwardLevelTypeInfo[i].cd);
            }
            else
            {
                saveAwardLevelGoalCD[i] = "0";
                PlayerPrefs.SetString("saveAwardLevelGoalCD" + i, "0");
            }

        }
    }

    public void GetPassChapterInfo()
    {
        // Returns -1 when nothing has been saved yet.
        DataManager.Instance.savePassChapterI = PlayerPrefs.GetInt("savePassChapterI", -1);
        lastPassNormalLevelTime = PlayerPrefs.GetString("lastPassNormalLevelTime", "0");

    }
    /// <summary>
    /// 保存已经通过的常规关卡ID
    /// </summary>
    public void SavePassChapterInfo()
    {
        PlayerPrefs.SetInt("savePassChapterI", DataManager.Instance.savePassChapterI);
        PlayerPrefs.SetString("lastPassNormalLevelTime", lastPassNormalLevelTime);
    }
    public void SaveOpenGoldBoxCntInfo()
    {
        PlayerPrefs.SetInt("openGoldBoxStep", DataManager.Instance.openGoldBoxStep);
    }
    public void GetOpenGoldBoxCntInfo()
    {
        // Defaults to 0 when never saved.
        DataManager.Instance.openGoldBoxStep = PlayerPrefs.GetInt("openGoldBoxStep", 0);
    }
    /// <summary>
    /// 获取当前奖励关的难度（枪星级）
    /// </summary>
    public void GetHistoryAwardLevelInfo()
    {
        // Both values share one string in "star,count" form; the default yields star 1 and count
        // 1, and "3,7" yields star 3 and count 7. A value without a comma or with non-numeric
        // parts makes the parse throw.
        string str = PlayerPrefs.GetString("AwardLevelFinishInfo", 1 + "," + 1);
        string[] temp = str.Split(',');
        awardHistoryGunStar = int.Parse(temp[0]);
        finishAwardCount = int.Parse(temp[1]);
    }
    /// <summary>
    /// 保存当前奖励关的难度（枪星级）
    /// </summary>
    public void SetHistoryAwardLevelInfo()
    {
        // Writes the same "star,count" form the loader splits.
        PlayerPrefs.SetString("AwardLevelFinishInfo", awardHistoryGunStar + "," + finishAwardCount);
    }
    public int GetOnlineBoxNum()
    {

        // Defaults to 3 boxes when never saved.
        ObscuredInt _num = PlayerPrefs.GetInt("OnlineBoxNum", 3);
        return _num;
    }
    public void SetOnlineBoxNum(ObscuredInt num)
    {
        PlayerPrefs.SetInt("OnlineBoxNum", num);
    }
    /// <summary>
    /// 保存在线枪身转盘的数据
    /// </summary>
    public void SetOnlineGunClipData()
    {
        for (int i = 0; i < onlineGunClipId.Count; i++)
        {
            // Writes the GunID and IsHave keys for every entry at its list index.
            PlayerPrefs.SetInt("onlineGunClipId" + i + "GunID", onlineGunClipId[i].GunJokpotID);
            PlayerPrefs.SetInt("onlineGunClipId" + i + "IsHave", onlineGunClipId[i].IsGet ? 1 : 0);
        }
    }
    /// <summary>
    /// 加载在线枪身转盘的数据
    /// </summary>
    public void LoadOnlineGunClipData()
    {
        // Reads up to two slots. If a slot has no stored gun id, DataManager regenerates the data,
        // which is saved right away, and loading stops; entries already added before that stay in
        // the list.
        for (int i = 0; i < 2; i++)
        {
            if (PlayerPrefs.HasKey("onlineGunClipId" + i + "GunID"))
            {
                onlineGunClipInfo _o = new onlineGunClipInfo();
                _o.GunJokpotID = (ObscuredInt)(PlayerPrefs.GetInt("onlineGunClipId" + i + "GunID"));
                // The stored IsHave flag is not read back; each loaded entry starts with IsGet
                // false.
                _o.IsGet = (ObscuredBool)(false);
                onlineGunClipId.Add(_o);
            }
            else
            {
                DataManager.Instance.RefreshOnlineGunClipData();
                SetOnlineGunClipData();
                break;
            }
        }
    }
    /// <summary>
    /// 检查在线枪身转盘刷新时间
    /// </summary>
    public bool CheckOnlineGCRefreshTime()
    {
        System.DateTimeOffset _dto = System.DateTimeOffset.Now;
        // The stored value is a tick count; the "0" default makes the first call always due, and a
        // non-numeric stored string makes long.Parse throw.
        if (_dto.Ticks >= long.Parse(PlayerPrefs.GetString("OnlineGCRefreshTime", "0")))
        {
            // Next local midnight, as in the other daily resets; resetting the special choice
            // count here ties its daily limit to this refresh.
            long _nextday = (_dto.AddDays(1).Ticks) - _dto.TimeOfDay.Ticks;
            PlayerPrefs.SetString("OnlineGCRefreshTime", (ObscuredString)_nextday.ToString());
            PlayerPrefs.SetInt("OnlineGCSpChoiceNum", (ObscuredInt)0);
            return true;
        }
        else
        {
            return false;
        }
    }
    public bool CheckOnlineGCSpChoiceNum()
    {
        ObscuredInt _num = PlayerPrefs.GetInt("OnlineGCSpChoiceNum", 0);
        // Allows up to five special choices per refresh: counts 0..4 return true, 5 or more false.
        return _num < 5;

    }
    public void SetOnlineGCSpChoiceNum()
    {
        // Increments the same counter CheckOnlineGCSpChoiceNum reads; CheckOnlineGCRefreshTime
        // resets it to 0.
        ObscuredInt _num = PlayerPrefs.GetInt("OnlineGCSpChoiceNum", 0);
        _num++;
        PlayerPrefs.SetInt("OnlineGCSpChoiceNum", _num);

    }
    /// <summary>
    /// 设置是否自定开火
    /// </summary>
    public void SetShootMode(bool isauto)
    {
        PlayerPrefs.SetInt("ShootMode", isauto ? 1 : 0);
        ShootMode = isauto;
    }
    /// <summary>
    /// 加载射击模式
    /// </summary>
    public bool LoadShootMode()
    {
        // Assigns the field and returns it; a missing key counts as auto mode.
        return ShootMode = (PlayerPrefs.GetInt("ShootMode", 1) == 1) ? true : false;
    }
    /// <summary>
    /// 保存观看广告的次数
    /// </summary>
    public void SetADLookNum(ADLookNum adtype)
    {
        // None is ignored, so it is never counted.
        if (adtype == ADLookNum.None)
        {
            return;
        }
        ObscuredInt _num = PlayerPrefs.GetInt("ADLookNum" + adtype.ToString(), 0);
        _num++;
        PlayerPrefs.SetInt("ADLookNum" + adtype.ToString(), _num);
    }
    /// <summary>
    /// 检查广告刷新时间
    /// </summary>
    public long GetRefreshADLookNumTime()
    {
        // Returns the stored next-reset tick, 0 when never set; long.Parse throws if the stored
        // string is not numeric.
        return long.Parse(PlayerPrefs.GetString("ADLookNumtime", "0"));
    }
    public void RefreshADLookNumTime()
    {

        // Stores the next local midnight and zeros the count of every ad type listed in
        // DataManager.ADLookNumList; types not in that list keep their counts.
        ObscuredLong _nextday = (System.DateTimeOffset.Now.AddDays(1).Ticks - System.DateTimeOffset.Now.TimeOfDay.Ticks);
        PlayerPrefs.SetString("ADLookNumtime", _nextday.ToString());
        for (int i = 0; i < DataManager.Instance.ADLookNumList.Count; i++)
        {
            PlayerPrefs.SetInt("ADLookNum" + DataManager.Instance.ADLookNumList[i].type.ToString(), 0);
        }
    }
    /// <summary>
    /// 获取观看广告的次数
    /// </summary>
    public bool LoadADLookNum(ADLookNum adtype)
    {
        // None always passes; other types pass while their count is below the configured limit,
        // e.g. limit 3 allows counts 0, 1 and 2.
        if (adtype == ADLookNum.None)
        {
            return true;
        }
        int _num = PlayerPrefs.GetInt("ADLookNum" + adtype.ToString(), 0);
        return _num < DataManager.Instance.ADLookNumConfig[adtype];
    }
    /// <summary>
    /// 获取分享到FaceBookGroup 的次数
    /// </summary>
    public bool GetFaceBookGroupShare()
    {
        // Returns true only when the remaining count is exactly 0; it starts at 3 when never
        // saved, and RefreshFaceBookGroupShare lowers it by one per call.
        return PlayerPrefs.GetInt("FaceBookGroupShareNum", 3) == 0 ? true : false;

    }
    /// <summary>
    /// 获取当前位置是否已经分享过
    /// </summary>
    public bool IsFBGSharedPos(int pos)
    {
        // Each position has its own flag, kept apart from the remaining share count.
        return PlayerPrefs.GetInt("FaceBookGroupShare" + pos, 0) == 1;
    }
    public void SetFBGSharedPos(int pos)
    {
        PlayerPrefs.SetInt("FaceBookGroupShare" + pos, 1);
    }
    /// <summary>
    /// 设置分享一次数次
    /// </summary>
    public void RefreshFaceBookGroupShare()
    {
        int _num = PlayerPrefs.GetInt("FaceBookGroupShareNum", 3);
        _num -= 1;
        PlayerPrefs.SetInt("FaceBookGroupShareNum", _num);

    }
    /// <summary>
    /// 设置分享次数
    /// </summary>
    public void SetFaceBookGroupShare()
    {
        // Forces the count to 0, so GetFaceBookGroupShare returns true afterwards.
        PlayerPrefs.SetInt("FaceBookGroupShareNum", 0);
    }
    /// <summary>
    /// 获取当前保存的特殊关卡ID
    /// </summary>
    public int LoadSpecialLevelID()
    {
        // Returns 0 when never saved.
        return PlayerPrefs.GetInt("SpecailLevelIDversion:7", 0);
    }
    public void SetSpecialLevelID(int id)
    {
        // Stores the id after the given one, wrapping into the range 1..7: 3 becomes 4, 7 becomes
        // 1 and any larger value also becomes 1.
        if (id >= 7)
        {
            id = 1;
        }
        else
        {
            id++;
        }
        PlayerPrefs.SetInt("SpecailLevelIDversion:7", id);
    }
    /// <summary>
    /// 限时购 限购次数
    /// </summary>
    /// <param name="shopitem"></param>
    public void SaveRestrictedPurchaseNum(ShopItemInfoSheet shopitem)
    {
        // Counts purchases per ChargeID; LoadRestrictedPurchaseNum compares this count with the
        // item's BuyCount.
        ObscuredInt _num = PlayerPrefs.GetInt("RestrictedPurchaseNum" + shopitem.ChargeID, 0);
        _num++;
        PlayerPrefs.SetInt("RestrictedPurchaseNum" + shopitem.ChargeID, _num);
    }
    /// <summary>
    /// 清除限时购数量
    /// </summary>
    public void ClearRestrictedPurchaseNum()
    {
        // Resets only existing counters for ChargeIDs 0..49; ids outside that range keep their
        // counts.
        for (int i = 0; i < 50; i++)
        {
            if (PlayerPrefs.HasKey("RestrictedPurchaseNum" + i))
            {
                PlayerPrefs.SetInt("RestrictedPurchaseNum" + i, 0);
            }
        }
    }
    public bool LoadRestrictedPurchaseNum(ShopItemInfoSheet shopitem)
    {
        ObscuredInt _num = PlayerPrefs.GetInt("RestrictedPurchaseNum" + shopitem.ChargeID, 0);
        // BuyCount -1 disables the limit; otherwise the item is blocked once the count reaches
        // BuyCount, e.g. BuyCount 2 allows purchases at counts 0 and 1.
        if (_num >= shopitem.BuyCount && (int)shopitem.BuyCount != -1)
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// 保存下一天时间
    /// </summary>
    public void SetNextDayTime()
    {
        // Same next-midnight ticks as the other daily resets, kept in both the field and storage.
        long _time = System.DateTimeOffset.Now.AddDays(1).Ticks - System.DateTimeOffset.Now.TimeOfDay.Ticks;
        NextDayTime = (_time).ToString();
        PlayerPrefs.SetString("NextDayTime", NextDayTime);
    }
    public void LoadNextDayTime()
    {
        // Only reads the stored value into the field; comparing it with the current time is left
        // to callers.
        NextDayTime = PlayerPrefs.GetString("NextDayTime", "0");
    }
}
