using System;

/// <summary>
/// 剧情中的角色动画（剧情类型为动画时不执行任何操作）
/// </summary>
[Serializable]
public class PlayAnimationEvent
{
}
