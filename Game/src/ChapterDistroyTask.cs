using System;

/// <summary>
/// 破坏任务：破坏 getNum 个 propType 道具
/// </summary>
[Serializable]
public class ChapterDistroyTask
{
    public PropType propType;//破坏的道具类型
    public int getNum;//破坏数量
    public bool isLimitTime;//是否有时间限制
    [VisibilityWithBool("isLimitTime", true)]
    public float limitTime;
}
