using System;

/// <summary>
/// 赏金关卡目标组：ID 和两个目标
/// </summary>
[Serializable]
public class AwardLevelInfo
{
    public int id;
    public AwardLevelGoal[] awardLevelGoal;
}
