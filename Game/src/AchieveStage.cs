/*
 * Holds one stage's target, reward and claimed flag inside Achieve.
 */
using System;

/// <summary>
/// 成就阶段：目标数量、奖励类型（ItemIdEnum）、奖励数量、是否已领取
/// </summary>
[Serializable]
public class AchieveStage
{
    public int target;
    public int awardtype;
    public int awardNum;
    public bool isFinish;
}
