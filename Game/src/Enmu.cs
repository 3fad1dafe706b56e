/// <summary>
/// Declares two item-kind enums; members are numbered from zero in the order written, so reordering
/// changes their values.
/// </summary>
public enum ImageType
{
    金币,
    钻石,
    经验,
    手雷,
    药剂,
    复活卡,
    双倍金币,
    双倍经验,
    打折卡,
    绿宝箱,
    红宝箱,
    金宝箱,
    空的

};

/// <summary>
/// 打折卡 and 钻石 also appear in ImageType, but with different integer values.
/// </summary>
public enum SupplyType
{
    双倍经验卡,
    双倍金币卡,
    打折卡,
    怪物卡,
    钻石
}
