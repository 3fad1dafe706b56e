/*
 * goalId names an AwardLevelInfo group, and the goals array carries their progress.
 */
using System;

/// <summary>
/// 保存的赏金关卡目标：关卡ID、目标组ID和目标
/// </summary>
[Serializable]
public class AwardLevelGoalInfo
{
    public int id;
    public int goalId;
    public AwardLevelGoal[] awardLevelGoal;
}
