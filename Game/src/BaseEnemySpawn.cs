/*
 * Base for enemy spawners. CreateEnemy marks the scene as spawning a wave and registers the
 * spawner with GameSceneManager. DoPause and DoResume only toggle isPause, and allSpawned is left
 * to subclasses. InstateEnemy builds one enemy from an EnemyClass entry at its creation point.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 怪物生成器基类：玩家进入触发区后开始生成，可暂停/恢复
/// </summary>
public class BaseEnemySpawn : MonoBehaviour
{
    //玩家进入后开始生成的触发区
    public EnemySpawnCollider _colliderScript;

    //开始生成时切换显示的物体
    public List<GameObject> waveStart = new List<GameObject>();

    //怪物全部生成并死亡后切换显示的物体
    public List<GameObject> waveEnd = new List<GameObject>();

    //是否已全部生成
    protected bool allSpawned = false;

    //是否暂停生成
    protected bool isPause = false;

    /// <summary>
    /// 开始生成，登记到场景的生成器列表
    /// </summary>
    public virtual void CreateEnemy(int _endlessWaveCount = 0)
    {
        // An override skips this flag and registration unless it calls base.CreateEnemy.
        GameSceneManager.Instance.isWaveCreate = true;
        GameSceneManager.Instance.RegisterWaveSpawnedScript(this);
    }

    public void DoPause()
    {
        isPause = true;
    }

    public void DoResume()
    {
        isPause = false;
    }

    /// <summary>
    /// 切换物体的显示
    /// </summary>
    protected void ChangeObject(GameObject obj)
    {
        // Flips the current state, so calling it twice restores the object.
        obj.SetActive(!obj.activeSelf);
    }

    /// <summary>
    /// 按配置在生成点创建一个怪物
    /// </summary>
    protected Enemy InstateEnemy(EnemyClass enemyClass)
    {
        GameObject enemyobj = Instantiate(ResourceConfigScript.Instance().GetEnemyObj(enemyClass.enemyType), enemyClass.creatPoint.position, enemyClass.creatPoint.rotation);
        Enemy enemy = enemyobj.GetComponent<Enemy>();
        // 生成器按名字记录怪物，名字要唯一
        enemy.Name = enemyClass.enemyType.ToString() + GameSceneManager.Instance.GetNextEnemyID();
        // The spawn level comes from GameSceneManager for the enemy type, not from the EnemyClass
        // entry.
        enemy.SpawnInit(enemyClass.enemyType, GameSceneManager.Instance.GetEnemyCreatLevel(enemyClass.enemyType), enemyClass.findTargetState, enemyClass.enemyComeStateI);
        return enemy;
    }
}
