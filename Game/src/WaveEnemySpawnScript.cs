/*
 * Spawns enemies wave by wave from EnemyCreatConfigs: within a wave each enemy waits its own
 * NextTime, and each later wave first waits its creatDelayTm. CreateEnemy toggles the waveStart
 * objects and lets Update run after the first wave's delay plus its first enemy's NextTime. Update
 * spawns while the scene is under its normal-enemy cap and drops the remaining wait when no normal
 * enemies are left or a key enemy is about to die. When the last tracked enemy dies after all
 * waves have spawned, the waveEnd objects are toggled and this spawner is removed from
 * GameSceneManager.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
public class WaveEnemySpawnScript : BaseEnemySpawn
{
    //自动生成无尽模式的波数
    protected int endlessModeWaveCount = 0;
    //下个使用的下标

    private int spawnWaveIndex = 0;
    private int spawnWaveEnemyIndex = 0;
    private float waitCreatTm = 0;
    private bool startCreatEnemy = false;

    private float startCreatEnemyTm = 0;

    //普通怪物生成器
    public List<EnemyCreatConfig> EnemyCreatConfigs = new List<EnemyCreatConfig>(); 
    protected Dictionary<string, Enemy> enemys = new Dictionary<string, Enemy>();

    private void Awake()
    {
        _colliderScript.SetEnemySpawnScript(this);
    }

    /// <summary>
    /// 创建敌人
    /// </summary>
    public override void CreateEnemy(int _endlessWaveCount = 0)
    {
        //调用基类的开始
        base.CreateEnemy(_endlessWaveCount);
        this.endlessModeWaveCount = _endlessWaveCount;
        //使用下标开启所有的trigger
        for (int i = 0; i < waveStart.Count; i++)
        {
            ChangeObject(waveStart[i]);
        }
        // Requires at least one wave holding at least one enemy.
        MyTool.SetCoroutine(this, () => { startCreatEnemy = true; }, EnemyCreatConfigs[0].creatDelayTm + EnemyCreatConfigs[0].Enemys[0].NextTime);

        startCreatEnemyTm = Time.deltaTime;
    }

    private void Update()
    {
        if (!startCreatEnemy || allSpawned || isPause)
            return;

        waitCreatTm -= Time.deltaTime;

        // CheckKeyEnemyDead clears the key enemy list when it returns true, so one dying key enemy
        // skips only one wait.
        if (GameSceneManager.Instance.curLevelNormalEnemyCount == 0 || CheckKeyEnemyDead())
        {
            waitCreatTm = 0;
        }

        if (waitCreatTm <= 0 && GameSceneManager.Instance.curLevelNormalEnemyCount < GameSceneManager.Instance.curSceneMaxNormalEnemyNum)
        {
            DoCreateEnemy();
        }
    }

    private void DoCreateEnemy()
    {
        
        EnemyClass enemyCreatConfig = EnemyCreatConfigs[spawnWaveIndex].Enemys[spawnWaveEnemyIndex];

        Enemy e = InstateEnemy(enemyCreatConfig);

        e.SetDieCallBack(EnemyDieOverCallBack);

        enemys.Add(e.Name, e);

        if (enemyCreatConfig.isKeyEnemy)
            GameSceneManager.Instance.keyEnemys.Add(e);

        // Example with waves [delay 3, NextTimes 1, 2] and [delay 4, ...]: after the first enemy
        // the wait is 2; after the second the wave ends and the wait is 4, after which the second
        // wave's first enemy spawns without its own NextTime.
        spawnWaveEnemyIndex++;

        if (spawnWaveEnemyIndex >= EnemyCreatConfigs[spawnWaveIndex].Enemys.Count)
        {
            spawnWaveIndex++;
            spawnWaveEnemyIndex = 0;
            GameSceneManager.Instance.curCreatEnemyWaves++;

            // Setting allSpawned stops Update from spawning for good.
            if (spawnWaveIndex == EnemyCreatConfigs.Count)
                allSpawned = true;
            else
                waitCreatTm = EnemyCreatConfigs[spawnWaveIndex].creatDelayTm;
        }
        else
        {
            waitCreatTm = EnemyCreatConfigs[spawnWaveIndex].Enemys[spawnWaveEnemyIndex].NextTime;
        }
    }

    public void EnemyDieOverCallBack(string name)
    {
        // Removing a name that is not tracked leaves the dictionary as it is.
        enemys.Remove(name);
        if (enemys.Count == 0)
        {
            if (allSpawned)
            {
                for (int i = 0; i < waveEnd.Count; i++)
                {
                    ChangeObject(waveEnd[i]);
                }
                GameSceneManager.Instance.RemoveWaveSpawnedScript(this);
            }
        }
    }

    private bool CheckKeyEnemyDead()
    {
        // True as soon as any non-null key enemy has isWillDead set.
        bool isBossDeath = false;
        for (int i = 0; i < GameSceneManager.Instance.keyEnemys.Count; i++)
        {
            if (GameSceneManager.Instance.keyEnemys[i] != null && GameSceneManager.Instance.keyEnemys[i].isWillDead)
            {
                isBossDeath = true;
                break;
            }
        }
        if (isBossDeath)
            GameSceneManager.Instance.keyEnemys.Clear();

        return isBossDeath;
    }
}
