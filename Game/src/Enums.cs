/// <summary>
/// Declares the game's enumerations for enemies, guns, hero skills, hurt types, UI panels, item
/// ids, logging and object state. Most take implicit values that start at zero in declaration
/// order, so inserting or reordering members changes their numbers. E_LogLevel and ItemIdEnum set
/// their values explicitly. No methods or logic live here; the types only give names to integer
/// values.
/// </summary>
public enum CrossType
{
    十字,
    交叉,
    圆,
    花
}

/// <summary>
/// Each named level is a distinct power of two and NONE is zero, so levels can be combined and
/// tested bitwise; for example, WARNING|ERROR is 12. The type carries no Flags attribute.
/// </summary>
public enum E_LogLevel
{
    NONE = 0,
    DEBUG = 1,
    INFO = 2,
    WARNING = 4,
    ERROR = 8,
    EXCEPTION = 16,
    CRITICAL = 32
}

public enum EnemyCardImg
{
    怪物卡1,
    怪物卡2,
    怪物卡3,
    怪物卡4,
    怪物卡5,
    怪物卡6,
    怪物卡7,
    怪物卡8,
    怪物卡9,
    怪物卡10,
    怪物卡11,
    怪物卡12,
    怪物卡13,
    怪物卡14,
    怪物卡15,
    怪物卡16,
    怪物卡17,
    怪物卡18,
    怪物卡19
}

public enum EnemySite
{
    身体,
    左脑,
    左手,
    右手,
    左腿,
    右腿,
    右脑
}

public enum EnemyState
{
    待机,
    行走,
    跑步,
    攻击,
    受伤,
    死亡,
    销毁,
    出场,
    翻越,
    挑衅,
    技能,
    起身,
    接头,
    抖动,
    自爆
}

public enum EnemyType
{
    /// <summary>
    /// The nineteen named kinds take the values 0 to 18, and the final member 不限种类 is 19.
    /// </summary>
    普通痩僵尸1,
    普通痩僵尸2,
    普通胖僵尸1,
    普通胖僵尸2,
    打工妹女丧尸1,
    打工妹女丧尸2,
    普通帽子僵尸1,
    普通帽子僵尸2,
    胖自爆怪,
    轮椅自爆怪,
    爬行怪,
    背枪小怪,
    警察,
    长发女僵尸,
    小丑,
    修女,
    斧子怪,
    最终爪子怪,
    双头怪,
    不限种类
}

public enum EnumObjectState
{
    None,
    Initial,
    Loading,
    Ready,
    Disabled,
    Closing
}

public enum EnumTouchEventType
{
    OnClick,
    OnDown,
    OnUp,
    OnEnter,
    OnExit
}

public enum EnumUIShowAnimStyle
{
    Normal,
    CenterScaleBigNormal,
    TopToSlide,
    DownToSlide,
    LeftToSlide,
    RightToSlide
}

public enum EnumUIType
{
    /// <summary>
    /// None takes 0, so every panel member has a nonzero value, starting with PanelMain at 1.
    /// </summary>
    None,
    PanelMain,
    PanelLoading,
    GamePanel,
    PanelRoleSelect,
    PanelSelectLevel,
    PanelRoleMess,
    PanelGun,
    PanelDown,
    PanelTop,
    PanelShop,
    PanelAchieve,
    PanelEnemyCard,
    PanelBox,
    PanelTalent,
    PanelWin,
    PanelLost,
    PanelRelive,
    PanelSet,
    PanelLV,
    PanelSupply,
    PanelTutorial,
    PanelGetSomething,
    PanelSignIn,
    PanelSendMessage,
    PanelEffectGetBox,
    PanelStory,
    PanelFiveStar,
    PanelOnlineGunClip,
    PanelFaceBook,
    PanelMoneyLack
}

public enum ExplainEnum
{
    Top,
    Middle,
    Bottom
}

public enum GameGunType
{
    普通手枪,
    步枪,
    散弹枪,
    机关枪,
    电枪,
    榴弹枪,
    拳头,
    手雷,
    健力士
}

public enum GameState
{
    登陆,
    选枪,
    暂停,
    游戏中,
    加载,
    胜利,
    失败
}

public enum GoodType
{
    Equipment,
    Goods,
    Other
}

public enum GunMadeState
{
    正在制造,
    未制造,
    正在升级
}

public enum GunSkillType
{
    ICESKILL,
    ClockBoomSkell,
    AutoCollimation,
    SnipeSkill,
    flashShill
}

public enum GunState
{
    待机,
    射击,
    拔枪,
    收枪,
    装弹,
    上膛,
    拳头蓄力
}

public enum HeadDropType
{
    掉左头,
    掉右头
}

public enum HeroSkill
{
    道具收集距离,
    手枪伤害额外增加,
    药剂携带额外增加,
    药剂回复额外增加,
    疾跑冷却,
    机枪伤害额外增加,
    体力额外增加,
    机枪射程额外增加,
    最大携带手雷数量,
    手雷伤害范围增加,
    大头技能冷却,
    移动速度额外增加,
    散弹枪射程额外增加,
    狙击枪有几率爆头后不消化子弹,
    被攻击后所有枪支伤害额外增加,
    被攻击后所有枪支伤害额外增加持续时间,
    疾跑技能,
    大头技能
}

public enum HurtType
{
    头部受伤,
    左手受伤,
    右手受伤,
    腿部受伤,
    腹部受伤,
    重度受伤1,
    重度受伤2,
    断腿倒地
}

/// <summary>
/// The values are explicit and not contiguous: 10 is skipped between 枪械卡 (9) and 绿宝箱 (11), and 空的
/// is 99. A cast from a loop counter running 0 to 15 therefore hits the undefined value 10.
/// </summary>
public enum ItemIdEnum
{
    金币 = 0,
    钻石 = 1,
    经验 = 2,
    手雷 = 3,
    药剂 = 4,
    复活卡 = 5,
    双倍金币 = 6,
    双倍经验 = 7,
    怪物卡 = 8,
    枪械卡 = 9,
    绿宝箱 = 11,
    红宝箱 = 12,
    金宝箱 = 13,
    Vip = 14,
    圣诞帽 = 15,
    空的 = 99
}
