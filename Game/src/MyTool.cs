using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// 工具方法：延时回调，Transform 局部坐标的单轴设置
/// </summary>
public static class MyTool
{
    /// <summary>
    /// Runs callback after delay seconds through a coroutine on mono, so it stops with mono.
    /// isRealTime waits in unscaled time (it also runs while the game is paused).
    /// </summary>
    public static void SetCoroutine(MonoBehaviour mono, Action callback, float delay, bool isRealTime = false)
    {
        mono.StartCoroutine(DelayCall(callback, delay, isRealTime));
    }

    static IEnumerator DelayCall(Action callback, float delay, bool isRealTime)
    {
        if (isRealTime)
        {
            yield return new WaitForSecondsRealtime(delay);
        }
        else
        {
            yield return new WaitForSeconds(delay);
        }
        callback();
    }

    public static void SetLocalPositionX(this Transform tf, float x)
    {
        Vector3 pos = tf.localPosition;
        pos.x = x;
        tf.localPosition = pos;
    }

    public static void SetLocalPositionY(this Transform tf, float y)
    {
        Vector3 pos = tf.localPosition;
        pos.y = y;
        tf.localPosition = pos;
    }
}
