using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 开门/开箱读条：显示后进度条在 loadTime 秒内走满，然后隐藏并执行回调。
/// Runs in unscaled time, since opening a box pauses the game while the bar fills.
/// </summary>
public class BoxDoorOpenLoading : MonoBehaviour
{
    [NonSerialized]
    public bool IsDoor;
    public Image progressImg;
    public GameObject doorIcon;
    public GameObject boxIcon;
    public float loadTime = 1f;

    private Action overAction;
    private float curTime;

    /// <summary>
    /// callback runs when the bar is full; null when nothing has to follow (a box).
    /// </summary>
    public void SetInit(Action callback)
    {
        overAction = callback;
        curTime = 0;
        progressImg.fillAmount = 0;
        doorIcon.SetActive(IsDoor);
        boxIcon.SetActive(!IsDoor);
        gameObject.SetActive(true);
    }

    void Update()
    {
        curTime += Time.unscaledDeltaTime;
        progressImg.fillAmount = Mathf.Clamp01(curTime / loadTime);
        if (curTime >= loadTime)
        {
            gameObject.SetActive(false);
            if (overAction != null)
            {
                overAction();
            }
        }
    }
}
