using System;

/// <summary>
/// 防守任务：坚持 guardTime 秒
/// </summary>
[Serializable]
public class ChapterGuardTask
{
    public float guardTime;//防守时间
    public bool isNeedShowTime;//是否显示倒计时
}
