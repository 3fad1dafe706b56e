/// <summary>
/// 调试日志：写入 LogWriter，writeEditorLog 时也打印到控制台
/// </summary>
public static class DebugUtil
{
    private static readonly LogWriter logWriter = new LogWriter();

    public static void Debug(string msg, bool writeEditorLog)
    {
        // Every message goes to the log writer at DEBUG level, and the same flag also decides
        // whether it is echoed to the console.
        logWriter.WriteLog(msg, E_LogLevel.DEBUG, writeEditorLog);
        if (writeEditorLog)
        {
            UnityEngine.Debug.Log(msg);
        }
    }
}
