/// <summary>
/// 手臂操作状态（选择手的动画）
/// </summary>
public enum ArmState
{
    操作,
    和枪匹配,
    扔手雷,
    砸墙
}
