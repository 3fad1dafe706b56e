/// <summary>
/// Level mode, stored in LevelSheet.LevelType. 0 is the normal level (the level select shows
/// "Level N" only for it).
/// </summary>
public enum ChapterType
{
    基础模式,
    赏金模式,
    修女关卡,
    Boss关卡,
    狙击关卡,
    一拳超人,
    金猪关卡,
    隐藏关卡,
    活动模式,

    // The same modes under the names the win panel and the enemy-level lookup use: a story level
    // is the normal level, a treasure level is the bounty level, BOSS mode is the boss level.
    剧情模式 = 基础模式,
    寻宝关卡 = 赏金模式,
    BOSS模式 = Boss关卡
}
