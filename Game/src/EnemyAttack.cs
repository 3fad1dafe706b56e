/*
 * Applies one hit each time its object is enabled. If the parent enemy may hit now, its current
 * damage goes as a body hit at the target's position to the target's role.
 */
using UnityEngine;

/// <summary>
/// 敌人攻击的一击：挂在敌人攻击或技能（NormalSkill）的步骤物体上，每次激活打一下——目标在这次攻击的范围内就受到敌人当前的攻击力伤害
/// </summary>
public class EnemyAttack : MonoBehaviour
{
    void OnEnable()
    {
        Enemy enemy = GetComponentInParent<Enemy>();
        if (!enemy.GetIsCanAttackPlayer())
            return;

        AttackParam ap = new AttackParam();
        ap.damage = enemy.GetDamage();
        ap.enemySite = EnemySite.身体;
        ap.hitPoint = enemy.GetTarget().position;
        // 目标是主角的地面点或NPC
        enemy.GetTarget().GetComponentInParent<RoleBase>().ReceiveAttack(ap);
    }
}
