using System;

/// <summary>
/// 赏金关卡目标. num = initNum + gun star * upNum; curNum counts down during the level.
/// awardLevelGoalMess is a language key.
/// </summary>
[Serializable]
public class AwardLevelGoal
{
    public AwardLevelGoalType AwardLevelType;
    public string awardLevelGoalMess;
    public float initNum;
    public float upNum;
    public float num;
    public float curNum;
    public bool isFinish;
}
