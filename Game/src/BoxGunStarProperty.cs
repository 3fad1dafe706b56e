using System;

/// <summary>
/// 某个星级的所有枪械ID
/// </summary>
[Serializable]
public class BoxGunStarProperty
{
    public int gunStar;
    public int[] gunId;
}
