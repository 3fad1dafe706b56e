/// <summary>
/// Task kind of a normal-level goal. The order follows the VisibilityWithEnum indexes in LevelGoal
/// (0 gather, 1 guard, 2 kill, 3 destroy, 4 open door, 5 none).
/// </summary>
public enum ChapterTaskType
{
    收集任务,
    防守任务,
    击杀任务,
    破坏任务,
    开门,
    空
}
