/*
 * Routes log calls through a delegate bound to a private writer. The writer runs each call under a
 * lock shared by every instance and reports any exception it throws through Unity's error log.
 */
using System;

public class LogWriter
{
    /// <summary>
    /// Static, so calls from all LogWriter instances and threads are serialized, not just the calls
    /// on one instance.
    /// </summary>
    static readonly object _locker = new object();

    Action<string, E_LogLevel, bool> _logWriter;

    public LogWriter()
    {
        try
        {
            this._logWriter = this.Write;
        }
        catch (Exception e)
        {
            UnityEngine.Debug.LogError(e.Message);
        }
    }

    public void Release()
    {
    }

    public void WriteLog(string msg, E_LogLevel level, bool writeEditorLog)
    {
        // Invokes the delegate that the constructor set to Write.
        _logWriter(msg, level, writeEditorLog);
    }

    void Write(string msg, E_LogLevel level, bool writeEditorLog)
    {
        lock (_locker)
        {
            try
            {
                if (writeEditorLog)
                {
                    switch (level)
                    {
                        case E_LogLevel.DEBUG:
                        case E_LogLevel.INFO:
                            break;
                        case E_LogLevel.WARNING:
                            break;
                        case E_LogLevel.ERROR:
                        case E_LogLevel.EXCEPTION:
                        case E_LogLevel.CRITICAL:
                            break;
                        default:
                            break;
                    }
                }
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogError(e.Message);
            }
        }
    }

}
