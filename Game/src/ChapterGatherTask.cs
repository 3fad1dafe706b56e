using System;

/// <summary>
/// 收集任务：收集 getNum 个 propType 道具
/// </summary>
[Serializable]
public class ChapterGatherTask
{
    public PropType propType;//收集的道具类型
    public int getNum;//收集数量
    public bool isLimitTime;//是否有时间限制
    [VisibilityWithBool("isLimitTime", true)]
    public float limitTime;
}
