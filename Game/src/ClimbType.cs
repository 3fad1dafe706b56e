/// <summary>
/// 怪物越过障碍的方式
/// </summary>
public enum ClimbType
{
    翻越
}
