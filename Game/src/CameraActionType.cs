/// <summary>
/// 剧情摄像机的动作类型
/// </summary>
public enum CameraActionType
{
    移动,
    旋转,
    震动
}
