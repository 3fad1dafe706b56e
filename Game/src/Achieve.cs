using System;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// 成就 存档数据
/// One achievement with its progress and stages, filled from AchieveSheet and PlayerPrefs.
/// </summary>
[Serializable]
public class Achieve
{
    public ObscuredInt achieveId;
    public Achievetype achieveTp;
    public string achieveName;
    public ObscuredInt curAchieveNum;
    // Every achievement has three stages; AchieveSheet's lists hold one value per stage.
    public AchieveStage[] achieveStages = new AchieveStage[3];
}
