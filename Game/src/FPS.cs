/*
 * Measures frame rate from real time since startup, averaging over windows of updateInterval
 * seconds. It draws the rate in a top-right box with the quality level, plus a list of device and
 * graphics details. Update accumulates frames and elapsed time and replaces fps when a window
 * closes; OnGUI only reads the result.
 */
using UnityEngine;

public class FPS : MonoBehaviour
{
    public float updateInterval = 1.0f;
    private double accum = 0;
    private int frames = 0;
    private float timeleft;
    private float lastSample = 0.0f;
    private int gotIntervals = 0;

    /*GUI*/
    private float fps = 15.0f;
    void Start()
    {
        timeleft = updateInterval;
        // Seeding lastSample here keeps the first frame's delta from spanning the whole time since
        // startup.
        lastSample = Time.realtimeSinceStartup;

    }

    float GetFPS()
    {
        return fps;
    }
    private bool HasFPS()
    {
        // True only after three windows have closed.
        return gotIntervals > 2;
    }
    void Update()
    {
        ++frames;

        // Real time is used so the rate stays correct when timeScale is changed or zero.
        float newSample = Time.realtimeSinceStartup;
        float deltaTime = newSample - lastSample;
        lastSample = newSample;

        timeleft -= deltaTime;
        // Frames over the time they took; for example frames of 0.01 s and 0.03 s give
        // 2 / 0.04 = 50.
        accum += deltaTime;
        if (timeleft <= 0.0)
        {
            fps = (float)(frames / accum);
            // Any overshoot below zero is dropped, so the next window starts a full interval.
            timeleft = updateInterval;
            accum = 0.0f;
            frames = 0;
            ++gotIntervals;
        }
    }
    void OnGUI()
    {
        // The box spans the 200 pixels at the right edge, 60 pixels from the top, and shows fps to
        // two decimals.
        GUI.Box(new Rect(Screen.width - 200, 60, 200, 40), fps.ToString("f2") + " | QSetting: " + QualitySettings.GetQualityLevel());

        //显示所有属性  
        GUILayout.Space(10);
        GUILayout.Label("设备的详细信息");
        GUILayout.Space(8);

        GUILayout.Label("设备模型:" + SystemInfo.deviceModel);
        GUILayout.Space(8);
        GUILayout.Label("设备名称:" + SystemInfo.deviceName);
        GUILayout.Space(8);
        GUILayout.Label("设备类型:" + SystemInfo.deviceType);
        GUILayout.Space(8);
        GUILayout.Label("设备唯一标识符:" + SystemInfo.deviceUniqueIdentifier);
        GUILayout.Label("处理器的名称:" + SystemInfo.processorType);
        GUILayout.Label("处理器的频率:" + SystemInfo.processorFrequency);
        GUILayout.Label("处理器的数量:" + SystemInfo.processorCount);
        GUILayout.Space(8);
        GUILayout.Label("是否支持纹理复制:" + SystemInfo.copyTextureSupport);
        GUILayout.Label("显卡ID:" + SystemInfo.graphicsDeviceID);
        GUILayout.Label("显卡名称:" + SystemInfo.graphicsDeviceName);
        GUILayout.Label("显卡类型:" + SystemInfo.graphicsDeviceType);
        GUILayout.Label("显卡供应商:" + SystemInfo.graphicsDeviceVendor);
        GUILayout.Label("显卡供应商ID:" + SystemInfo.graphicsDeviceVendorID);
        GUILayout.Label("显卡版本号:" + SystemInfo.graphicsDeviceVersion);
        GUILayout.Label("显存大小（单位：MB）:" + SystemInfo.graphicsMemorySize);
        GUILayout.Label("显卡是否支持多线程渲染:" + SystemInfo.graphicsMultiThreaded);
        GUILayout.Label("支持的渲染目标数量:" + SystemInfo.supportedRenderTargetCount);
        GUILayout.Label("系统内存大小(单位：MB):" + SystemInfo.systemMemorySize);
        GUILayout.Label("操作系统:" + SystemInfo.operatingSystem);
    }
}
