/// <summary>
/// Goal kind of a bounty level. The names are also the sprite names ImageManager looks the goal
/// icons up by.
/// </summary>
public enum AwardLevelGoalType
{
    击杀数量,
    爆头击杀,
    断肢数,
    步枪击杀,
    手枪击杀,
    机枪击杀,
    手雷击杀,
    收集道具,
    时间限制,
    满血通关,
    NPC满血
}
