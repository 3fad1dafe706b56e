/*
 * A trigger volume that forces any living Enemy entering it into the configured enemyState, using
 * that enemy's own animation index for the state, and clears its invincibility.
 */
using UnityEngine;

/// <summary>
/// 设置敌人停止做什么
/// </summary>
public class SetEnemyStopToDoSomething : MonoBehaviour
{
    public EnemyState enemyState;

    [VisibilityWithEnum("enemyState", true, new int[] { (int)EnemyState.出场 })]
    public int enemyComeStateI;

    private bool isOntrigger;


    void OnTriggerEnter(Collider other)
    {
        if (isOntrigger == false)
        {
            if(other.GetComponent<Enemy>() != null)
            {
                Enemy enemy = other.GetComponent<Enemy>();
                // Enemies already in enemyState or dead are left alone, so the state is not
                // restarted.
                if(enemy.curState != enemyState && !enemy.GetIsAlreadDead())
                {
                    enemy.ChangerEnemyState(enemyState,enemy.GetAnimationPlayI(enemyState));
                    enemy.isInvincible = false;
                }
            }
        }
    }
}
