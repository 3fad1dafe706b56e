using UnityEngine;

/// <summary>
/// 怪物可交互的障碍物，说明怪物如何越过它
/// </summary>
public class Interactive : MonoBehaviour
{
    public ClimbType cType;
}
