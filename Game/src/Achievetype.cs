/// <summary>
/// Achievement kinds. An achievement's type is its AchieveSheet.ID cast to this enum, so the
/// ordinals must match the table's IDs.
/// </summary>
public enum Achievetype
{
    杀死普通僵尸,
    杀死轮椅僵尸,
    杀死爬行僵尸,
    杀死自爆僵尸,
    爆头次数,
    打断手,
    打断腿,
    手雷击杀,
    使用药剂,
    使用主武器击杀次数,
    使用副武器击杀次数,
    获得怪物卡数量
}
