/*
 * Opens the promoted game's download URL from the given data through Unity.
 */
using UnityEngine;

/// <summary>
/// 互推：打开推广游戏的下载地址
/// </summary>
public class PromotionManager
{
    public static PromotionManager instance = new PromotionManager();

    public void OpenUrl(PromotionPos pos, GameShowData data)
    {
        Application.OpenURL(data.downloadUrl);
    }
}
