using System;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// 在线枪械码 存档：OnlineGunConfig 的 ID 和是否已领取
/// </summary>
[Serializable]
public class onlineGunClipInfo
{
    public ObscuredInt GunJokpotID;
    public ObscuredBool IsGet;
}
