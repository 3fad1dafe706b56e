/*
 * Spawns enemies on a timer with no waves: normal enemies cycle endlessly through
 * NormalEnemyCreatConfig, each entry's NextTime being the wait before it, and elites from
 * EliteEnemyCreatConfig appear one at a time, also cycling. CreateEnemy toggles the waveStart
 * objects and lets Update run after the first normal entry's delay. Update does nothing while
 * paused, after allSpawned, or while the scene is at its normal-enemy cap, which holds back elites
 * too. EnemyDieOverCallBack drops dead elites and restarts the elite timer once none remain.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class TimeEnemySpawnScript : BaseEnemySpawn
{
    //自动生成无尽模式的波数
    protected int endlessModeWaveCount = 0;
    //下个使用的下标

    private int spawnNormalEnemyIndex = 0;
    private int spawnEliteEnemyIndex = 0;
    private float waitCreatTm = 0;
    private bool startCreatEnemy = false;

    private float startCreatEliteEnemyTm = 0;

    //定时怪物生成器，没有波的概念，按配置循环创建
    public List<EnemyClass> NormalEnemyCreatConfig = new List<EnemyClass>(); 
    public List<EnemyClass> EliteEnemyCreatConfig = new List<EnemyClass>();
    //精英定时怪物生成器，每次消灭完精英怪物后重新计时，倒计时结束按顺序创建下一个精英怪物
    Dictionary<string, Enemy> EliteEnemys = new Dictionary<string, Enemy>();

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

        float nextSpawnTime = 0f;
        if (NormalEnemyCreatConfig.Count > 0)
        {
            nextSpawnTime = NormalEnemyCreatConfig[0].NextTime;
        }

        // With an empty normal list the delay is 0; waitCreatTm starts at 0, so the first normal
        // enemy spawns on Update's first pass.
        MyTool.SetCoroutine(this, () => { startCreatEnemy = true; }, nextSpawnTime);

        // An elite whose NextTime is 30 appears 30 seconds after this point, or after the last
        // elite dies.
        startCreatEliteEnemyTm = Time.time;
    }

    private void Update()
    {
        if (!startCreatEnemy || allSpawned || isPause ||
            GameSceneManager.Instance.curLevelNormalEnemyCount >= GameSceneManager.Instance.curSceneMaxNormalEnemyNum)
            return;

        waitCreatTm -= Time.deltaTime;

        if (waitCreatTm <= 0)
        {
            DoCreateEnemy();
        }


        CreatBossEnemy();
    }

    private void DoCreateEnemy()
    {
        if (NormalEnemyCreatConfig.Count <= spawnNormalEnemyIndex)
            return;

        EnemyClass enemyCreatConfig = NormalEnemyCreatConfig[spawnNormalEnemyIndex];

        Enemy e = InstateEnemy(enemyCreatConfig);

        e.SetDieCallBack(EnemyDieOverCallBack);

        spawnNormalEnemyIndex++;

        if (spawnNormalEnemyIndex >= NormalEnemyCreatConfig.Count)
            spawnNormalEnemyIndex = 0;

        // After spawning entry i, the wait is entry i+1's NextTime: with NextTimes [2, 5], spawn
        // 0, wait 5, spawn 1, wait 2, spawn 0, and so on.
        waitCreatTm = NormalEnemyCreatConfig[spawnNormalEnemyIndex].NextTime;
    }

    private void CreatBossEnemy()
    {
        // A new elite needs none alive and its NextTime elapsed since the timer was last reset.
        if (EliteEnemys.Count == 0 && EliteEnemyCreatConfig.Count > spawnEliteEnemyIndex &&
            Time.time - startCreatEliteEnemyTm >= EliteEnemyCreatConfig[spawnEliteEnemyIndex].NextTime)
        {
            Enemy e = InstateEnemy(EliteEnemyCreatConfig[spawnEliteEnemyIndex]);
            EliteEnemys.Add(e.name, e);
            e.SetDieCallBack(EnemyDieOverCallBack);

            spawnEliteEnemyIndex++;
            if (spawnEliteEnemyIndex >= EliteEnemyCreatConfig.Count)
                spawnEliteEnemyIndex = 0;
        }
    }

    public void EnemyDieOverCallBack(string name)
    {
        // Normal enemies share this callback but are never stored here, so their deaths change
        // nothing.
        if (EliteEnemys.ContainsKey(name))
        {
            EliteEnemys.Remove(name);
            if (EliteEnemys.Count == 0)
                startCreatEliteEnemyTm = Time.time;
        }
    }
}
