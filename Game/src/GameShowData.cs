using System;

/// <summary>
/// 推广游戏的数据
/// </summary>
[Serializable]
public class GameShowData
{
    public string id;
    public string downloadUrl;
}
