/// <summary>
/// 剧情事件任务的类型
/// </summary>
public enum ActionTaskType
{
    收集道具,
    破坏道具,
    击杀敌人,
    等待时间
}
