/*
 * A trigger zone that starts its spawner once: the first collider tagged Player to enter calls
 * CreateEnemy, and later entries are ignored. SetEnemySpawnScript must have been called before
 * that happens.
 */
using UnityEngine;

/// <summary>
/// 生成器的触发区：玩家第一次进入时开始生成怪物
/// </summary>
public class EnemySpawnCollider : MonoBehaviour
{
    private BaseEnemySpawn enemySpawnScript;

    private bool isOnTrigger;

    public void SetEnemySpawnScript(BaseEnemySpawn script)
    {
        enemySpawnScript = script;
    }

    void OnTriggerEnter(Collider other)
    {
        if (!isOnTrigger && other.CompareTag("Player"))
        {
            isOnTrigger = true;
            enemySpawnScript.CreateEnemy();
        }
    }
}
