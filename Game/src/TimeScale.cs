/*
 * Pausing sets Unity's time scale to zero; resuming always restores normal speed 1.
 */
using UnityEngine;

/// <summary>
/// 游戏暂停/继续
/// </summary>
public static class TimeScale
{
    public static void SetPause(bool isPause)
    {
        Time.timeScale = isPause ? 0f : 1f;
    }
}
