/*
 * Declares shared enums and delegate signatures in the global namespace, with no logic. Some enums
 * fix their values explicitly, while the rest number from zero in declaration order, so inserting
 * or reordering members changes the integer values of the members after them.
 */
using UnityEngine;

/// <summary>
/// id如果需要与数据库对应，需要保证唯一性
/// 道具的id需要和后台配置一致
/// </summary>
public enum ItemIdFor
{
    /// <summary>
    /// Implicit numbering runs from here, so 钻石 is 1 and 枪械卡 is 9.
    /// </summary>
    金币 = 0,
    钻石,
    经验,
    手雷,
    药剂,
    复活卡,
    双倍金币,
    双倍经验,
    怪物卡,
    枪械卡,

    /// <summary>
    /// Restarting at 11 leaves 10 unassigned; this run covers 11 through Vip at 14.
    /// </summary>
    绿宝箱 = 11,
    红宝箱,
    金宝箱,
    Vip,

    /// <summary>
    /// 15 is skipped; this run covers 16 through 复活礼包 at 20.
    /// </summary>
    枪械升级 = 16,
    枪械合成,
    枪械快速升级合成,
    枪械购买,
    复活礼包,

    /// <summary>
    /// Values 21 to 29, 31 and 32 have no member; the run from 33 ends at 36.
    /// </summary>
    SubsistenceGunDrawNum_30 = 30,
    三星枪奖池 = 33,
    四星枪奖池,
    五星枪奖池,
    钻石刷新枪械奖池,

    空的 = 99,

}

public delegate void JoystickMoveDelegate(JoystickData data);

public enum LanguageType
{
    中文,
    英文,

}

public delegate void MessageEvent(Message message);

public enum MoveState
{
    Idle = 0,
    Walking = 1,
    Running = 2,
    Flying = 3
}

public delegate bool MyDelegate();

public enum NPCState
{
    待机,
    行走,
    攻击,
    受伤,
    死亡,
    害怕,
    抓脸,
    挥手,
    维修,
    鼓掌,
    自杀,
    换弹
}

public delegate void NoneParamDelegate();

public enum NpcEventType
{
    做某个动作,
    移动到某个点
}

public enum NpcType
{
    Larissa,
    Ward,
    Grant,
    Martin
}

/// <summary>
/// Both numbers arrive as object, so handlers must cast them; the new value comes before the old
/// one.
/// </summary>
public delegate void NumberChangedEvent(object sender, object newNumber, object oldNumber);

public delegate void OnAllEnemyDie(GameObject obj);

public delegate void OnEvent(object sender, GameEvent evt);

public delegate void OnTouchEventHandle(GameObject _listener, object _args, params object[] _params);

public enum OpenAwardPanelType
{
    UI中,
    游戏中
}

public enum OpenDoorType
{
    推开式,
    拉开式,
    抬起式,
}

public enum PageItemType
{
    第一章,
    第二章,
    第三章,
    第四章,
}

public enum PanelLevelState
{
    打开普通模式关卡,
    打开奖励模式关卡,
    普通模式弹出宝厢,
    奖励模式弹出宝箱
}

public enum PlotActionType
{
    无,
    碰撞触发,
    事件触发,
    碰撞加事件,
}

public enum PlotType
{
    对话,
    动画,
    镜头移动,
    开门,
    关门,
    创建道具,
    开启新的产怪点,
    过场动画,
    无
}

public enum PromotionPos
{
    NONE,
    封面,
    失败,
    胜利,
}
public enum PromotionType
{
    ICON,
    Banner,
}

public enum PropsType
{
    血量,
    猪头
}

public enum PropType
{
    钥匙,
    芯片,
    机密文件,
    修理工具,
    食物,
    笔记本,
    人质,
    U盘,
    引爆器,
    零件,
    警报器,
    开关,
    宝箱,
    空
}

public enum QualityLevel
{
    None,
    Low,
    Middle,
    High
}

public enum RewardType
{
    金币,
    钻石,
    经验,
}

public enum RoleTalkType
{
    主角,
    Ward,
    Grant,
    Larissa,
    Martin,
    剧情
}

public enum RoleType
{
    主角,
    僵尸,
    NPC
}

public enum RoleUpdate
{
    /// <summary>
    /// The two members share one line and are 0 and 1 in that order.
    /// </summary>
    普通升级, 解锁关卡的升级
}

public enum SelfType
{
    Player,
    Enemy,
    GoodDog
}

public enum SetMode
{
	ActiveMode,
	AnimationMode
}

public enum SignPanelType
{
    签到30天,
    签到7天,
}

public enum SpecialState
{
    无,
    冰冻,
    灼烧,
    感电,
    中毒,
    束缚,
    治疗,
}

/// <summary>
/// New state comes before old, in the same order as NumberChangedEvent.
/// </summary>
public delegate void StateChangedEvent(object sender, EnumObjectState newState, EnumObjectState oldState);

public enum StorePanelState
{
    货币界面,
    VIP购买,
    礼包界面,
    每日礼包界面,
}

public delegate void StringParamDelegate(string _string);

/// <summary>
/// Numbering starts at 1, so an unset field, which is 0, matches no named member.
/// </summary>
public enum SupplyState
{
    未领取 = 1,
    运输中,
    到货,
}

public enum SurfaceType
{
    Default,
    金币,
    血量,
    猪头,
    墙面,
    地面,
    草地,
    金属,
    水面,
    木板,
    道具箱,
    油桶,
    头盔,
    防弹衣,
    盾牌,
    警报器,
    圣诞帽,
}

public enum ThirdVedioWatchPos
{
    /// <summary>
    /// Values fall in three bands: 0 to 4, then 101, then 201.
    /// </summary>
    HomeEnterVideo = 0,
    PanelMain,
    GamePause,
    PanelSelectRole,
    PanelSelectChapter,

    PanelSuccess = 101,

    PanelFailed = 201,
}

public enum TiemUnit
{
    天,
    时,
    分,
    秒
}

public enum UIAudioType
{
    跳转界面按钮,
    普通按钮点击,
    返回,
    进入商店,
    升级,
    胜利,
    失败死亡,
    获得奖品,
    获得道具1,
    获得道具2,
}

public enum UIEnemyState
{
    敲门,
    待机,
    行走1,
    行走2,
    行走3,
    行走4,
    行走5,
}

public enum VedioWatchPos
{
    /// <summary>
    /// Every value is negative, so an unset field, which is 0, matches no member.
    /// </summary>
    ReviveVideo = -101,// 复活视频
    ShopVideo = -1,
    SelectAotemanVideo = -2,
    GoldTanChuanVideo = -3,//弹窗下的金币视频
    DiamondTanChuanVideo = -4,//弹窗下钻石视频
    SuccessVideo = -201,//胜利页的双倍奖励视频
}

