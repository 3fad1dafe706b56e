using System;

/// <summary>
/// 赏金关卡冷却：关卡ID和冷却开始的时间（ticks 字符串）
/// </summary>
[Serializable]
public class AwardLevelTypeInfo
{
    public int id;
    public string cd;
}
