using System;

/// <summary>
/// 关卡对应的广告位
/// </summary>
[Serializable]
public class AdItem
{
    public int level;
    public int AdID;
}
