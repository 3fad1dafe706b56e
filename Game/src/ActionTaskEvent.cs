/*
 * Each field after actionTaskType is tagged with the task types it belongs to through
 * VisibilityWithEnum. propType serves both collecting and destroying props, and every other field
 * serves one type.
 */
using System;

/// <summary>
/// 剧情的事件任务：收集、破坏道具，击杀敌人或等待一段时间
/// </summary>
[Serializable]
public class ActionTaskEvent
{
    public ActionTaskType actionTaskType;

    [VisibilityWithEnum("actionTaskType", true, (int)ActionTaskType.收集道具, (int)ActionTaskType.破坏道具)]
    public PropType propType;
    [VisibilityWithEnum("actionTaskType", true, (int)ActionTaskType.收集道具)]
    public int getPropNum;
    [VisibilityWithEnum("actionTaskType", true, (int)ActionTaskType.破坏道具)]
    public int destroyPropNum;

    [VisibilityWithEnum("actionTaskType", true, (int)ActionTaskType.击杀敌人)]
    public EnemyType enemyType;
    [VisibilityWithEnum("actionTaskType", true, (int)ActionTaskType.击杀敌人)]
    public int killEnemyNum;

    [VisibilityWithEnum("actionTaskType", true, (int)ActionTaskType.等待时间)]
    public float waitTime;
}
