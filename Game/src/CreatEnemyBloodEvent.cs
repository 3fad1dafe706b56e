/*
 * Carries the role that needs a health bar and the bar's offset above it, tagged CreatEnemyBlood
 * for GameEvent.
 */
using UnityEngine;

/// <summary>
/// 创建敌人身上的血条
/// </summary>
public class CreatEnemyBloodEvent : GameEvent
{
    public const string EVENT_TAG = "CreatEnemyBlood";
    public RoleBase enemy;
    public Vector3 headOffset;
    public CreatEnemyBloodEvent(Enemy enemy, Vector3 headOffset)
        : base(EVENT_TAG)
    {
        this.enemy = enemy;
        this.headOffset = headOffset;
    }
}
