using UnityEngine;

/// <summary>
/// 渲染持枪手臂的相机（开倍镜时关闭）
/// </summary>
public class WeaponCamera : MonoBehaviour
{
}
