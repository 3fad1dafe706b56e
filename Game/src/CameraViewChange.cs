/*
 * Eases the camera's field of view toward the value set by ChangeView. Each frame it closes a
 * share of the remaining gap, using unscaled time so the zoom keeps running while the game is
 * paused.
 */
using UnityEngine;

/// <summary>
/// 相机视野缩放（开倍镜），视野平滑过渡到目标值
/// </summary>
public class CameraViewChange : MonoBehaviour
{
    public float changeSpeed = 10;//视野过渡速度

    private Camera curCamera;

    private float targetView;

    void Awake()
    {
        curCamera = GetComponent<Camera>();
        targetView = curCamera.fieldOfView;
    }

    /// <summary>
    /// 设置目标视野
    /// </summary>
    public void ChangeView(float view)
    {
        targetView = view;
    }

    void Update()
    {
        if (curCamera.fieldOfView != targetView)
        {
            // t = unscaledDeltaTime * changeSpeed: at 0.016 s and speed 10 about 16% of the gap
            // closes per frame, and once t reaches 1 it lands at once.
            curCamera.fieldOfView = Mathf.Lerp(curCamera.fieldOfView, targetView, Time.unscaledDeltaTime * changeSpeed);
            // 足够接近时直接到位
            if (Mathf.Abs(curCamera.fieldOfView - targetView) < 0.05f)
            {
                curCamera.fieldOfView = targetView;
            }
        }
    }
}
