using System;

/// <summary>
/// 枪械星级和抽中几率（百分比）
/// </summary>
[Serializable]
public class BoxGunProperty
{
    public int gunStar;
    public int property;
}
