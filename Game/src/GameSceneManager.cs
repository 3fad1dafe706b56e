/*
 * Serializable config records plus the in-level singleton that spawns the player, NPCs and
 * pre-placed enemies, tracks live enemies and kills, and routes gun, scope and skill commands to
 * the player's PlayerGun and MoveController. OnEnable runs setup in order: InitPlayer (input,
 * player, fog, NPCs), switch GameManager to 游戏中, start the music, open the game panel, then spawn
 * the scene enemies. Update works only while that state holds, ticking the pig-head timer and the
 * crosshair spread. Live counts change through AddEnemyInList and RemoveEnemyInList, and wave
 * spawners register so Pause and Resume reach all of them together.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class EnemyCreatPointProperty 
{
    public Transform creatPoint;

    public bool isSpecialPoint;
}

/// <summary>
/// Per-level setting for one enemy type, read by GetEnemyCreatLevel and GetEnemyIsAttackNpc; when a
/// type appears more than once, only its first entry counts.
/// </summary>
[Serializable]
public  class EnemySceneLvCofig
{
    public EnemyType enemyType;
    public int enemylevel;
    public bool isAttackNpc = false;
}

/// <summary>
/// One pre-placed enemy spawned by CreatSceneEnemy; its fields go straight into Enemy.SpawnInit.
/// </summary>
[Serializable]
public  class SceneEnemyCreatConfig
{
    public EnemyType enemyType;
    public int enemyComeStateI;
    public Transform creatPos;
    public float wakeupRadius;
    public EnemyState findTargetState;
}

/// <summary>
/// One NPC instantiated by InitPlayer at creatPoint, with creatLevel copied onto the NPC.
/// </summary>
[Serializable]
public class NpcCreatConfig
{
    public NpcType curNpcType;
    public Transform creatPoint;
    public int creatLevel;
}

public class GameSceneManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so the most recently awakened instance is the one others reach.
    /// </summary>
    public static GameSceneManager Instance;
    
    //关卡敌人数量
    public int curLevelNormalEnemyCount;
    public int curLevelSceneEnemyCount;
    /// <summary>
    /// Boss and normal counts, the normal one declared above, hold enemies currently in LevelEnemys
    /// and not totals: AddEnemyInList raises them and RemoveEnemyInList lowers them, split by
    /// isBoss.
    /// </summary>
    public int curLevelBossEnemyCount;
    //关卡杀敌数量
    public int curlevelKillEnemyCount;

    //当前关卡活着的敌人
    public List<Enemy> LevelEnemys;

    public List<Enemy> keyEnemys;

    public int curCreatEnemyWaves;

    /// <summary>
    /// Kills per EnemyType in this level, filled by SetEnemyComboNum.
    /// </summary>
    public Dictionary<EnemyType, int > CurKillEnemyTypes = new Dictionary<EnemyType,int>();

    public  List<NpcCreatConfig> npcCreatConfigs = new List<NpcCreatConfig>();
    public int curHeadKillNum;
    public int curReviveNum;
    public float curLevelUsedTm;
    public int curPlayerMaxComboNum;

    //关卡怪物等级配置
    public List<EnemySceneLvCofig> enemyLevelConfigs = new List<EnemySceneLvCofig>();

    [NonSerialized]
    public bool IsRechiveGoal = false;

    public  bool isInPigHeadTm = false;

    /// <summary>
    /// Kept free of duplicates; Pause and Resume walk it with foreach, so registering or removing
    /// during those loops throws InvalidOperationException.
    /// </summary>
    protected List<BaseEnemySpawn> allSpawnedWaves = new List<BaseEnemySpawn>();

    [NonSerialized]
    public bool isWaveCreate = false;

    public  bool isGameOver = false;

    public  bool isCheckShootEnemy = false;

    public bool checkShootEnemyDistanceNotEnough = false;

    public Vector3 gunShootEnemyPoint;

    public Transform creatPoint;

    public List<SceneEnemyCreatConfig> SceneEnemyCreatConfigs = new List<SceneEnemyCreatConfig>();

    public bool isShowFog = false;


    public MoveController curMoveController;

    public PlayerGun curPlayerGun;

    public float enemyCreatPointWithPlayerMaxDistance;

    public float curSceneMaxNormalEnemyNum;
    public float curSceneMaxBossEnemyNum;

    /// <summary>
    /// 子弹时间
    /// </summary>
    public bool isInBulletTime = false;

    public InputController inputController;

    void Awake()
    {
        Instance = this;
    }

    void OnEnable()
    {
        // Runs on every enable, not just once. InitPlayer must come first so curMoveController and
        // curPlayerGun exist before gun calls, and the switch to 游戏中 is what lets Update run.
        InitPlayer();

        GameManager.instance.gamestate = GameState.游戏中;

        //开始播放背景音乐
        SoundManager.self.PlayBgAudioClip();

        Singleton<UIManager>.mInstance.OpenUI(EnumUIType.GamePanel);

        CreatSceneEnemy();
    }

    public void InitPlayer()
    {
        InitInputControl();

        // Player prefab chosen by DataManager.curPlayerI, placed at creatPoint; the controller and
        // gun components are found on the new instance.
        GameObject playerObj = Instantiate(ResourceConfigScript.Instance().GetPlayerObj(DataManager.Instance.curPlayerI), creatPoint.position, creatPoint.rotation);
        curMoveController = playerObj.GetComponent<MoveController>();
        curPlayerGun = playerObj.GetComponentInChildren<PlayerGun>();

        // Fog is a global render setting, so each scene's isShowFog overwrites whatever the last
        // scene set.
        RenderSettings.fog = isShowFog;

        for (int i = 0; i < npcCreatConfigs.Count; i++)
        {
            GameObject npcObj = Instantiate(ResourceConfigScript.Instance().GetNpcObj(npcCreatConfigs[i].curNpcType), npcCreatConfigs[i].creatPoint.position, npcCreatConfigs[i].creatPoint.rotation);
            NPC npc = npcObj.GetComponent<NPC>();

            // Level is assigned after Instantiate, so the NPC's Awake and OnEnable have already
            // run without it.
            npc.level = npcCreatConfigs[i].creatLevel;

            // Registered in GameManager.curNpc, which RemoveAllNpc later clears.
            GameManager.instance.AddNpc(npc);
        }
    }


    void Update()
    {
        if (GameManager.instance.gamestate != GameState.游戏中)
            return;

        UpdatePigHeadTM();

        CheckGunShootRadiusChange();
    }
    
    public void InitInputControl()
    {
        // A fresh FPSInputController is created on every call, replacing any earlier one.
        inputController = new FPSInputController();
        inputController.Init();
    }

    /// <summary>
    /// 设置连杀数目
    /// </summary>
    public void SetEnemyComboNum(EnemyType enemyType)
    {
        //杀敌连击
        if (!CurKillEnemyTypes.ContainsKey(enemyType))
        {
            // The first kill of a type creates its entry at 1; later kills increment it.
            CurKillEnemyTypes.Add(enemyType, 1);
        }
        else
        {
            CurKillEnemyTypes[enemyType]++;
        }

        // The level total rises on every call, so two calls for one death count it twice.
        curlevelKillEnemyCount++;
    }

    //添加敌人
    public void AddEnemyInList(Enemy enemy)
    {
        // Repeat adds are ignored so the counters can't double; Contains scans LevelEnemys
        // linearly.
        if (LevelEnemys.Contains(enemy))
            return;

        if(enemy.isBoss)
        {
            curLevelBossEnemyCount++;
        }
        else
        {
            curLevelNormalEnemyCount++;
        }

        LevelEnemys.Add(enemy);


    }

    /// <summary>
    /// 移除敌人
    /// </summary>
    /// <param name="enemy"></param>
    public void RemoveEnemyInList(Enemy enemy)
    {
        // Mirror of AddEnemyInList: enemies never added are ignored, so counters only drop for
        // tracked enemies.
        if (!LevelEnemys.Contains(enemy))
            return;

        if (enemy.isBoss)
        {
            curLevelBossEnemyCount--;
        }
        else
        {
            curLevelNormalEnemyCount--;
        }


        LevelEnemys.Remove(enemy);
    }

    /// <summary>
    /// Counter behind GetNextEnemyID; the first ID returned is 1, and numbering restarts with each
    /// GameSceneManager instance.
    /// </summary>
    protected int enemyID = 0;

    public int GetNextEnemyID()
    {
        enemyID++;
        return enemyID;
    }

    //冰冻敌人
    public void ForzenAllEnemy(float tm)
    {
        for (int i = 0; i < LevelEnemys.Count; i++)
        {
            // Dead enemies are skipped. The reduce percent comes from roleConfigData indexed by
            // player and that player's saved level; for example, player 0 at level 3 reads
            // roleConfigData[0][3].
            if(!LevelEnemys[i].GetIsAlreadDead())
                LevelEnemys[i].ForzenEnemy(true, tm, ConfigData.Instance().roleConfigData[DataManager.Instance.curPlayerI][DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].level].iceSkillReducePercent);
        }
    }

    //是否全部怪物死亡
    public bool isAllEnemyDead()
    {
        // An empty LevelEnemys counts as all dead and returns true.
        for (int i = 0; i < LevelEnemys.Count; i++)
        {
            if (!LevelEnemys[i].GetIsAlreadDead())
                return false;
        }

        return true;
    }

    /// <summary>
    /// 当前时间
    /// </summary>
    public float curPigHeadTm;

    //怪物都变成猪头形态
    public void SetEnemyBecomePig(float tm)
    {
        // A tm of 0 or less ends the effect and sends SetEnemyPigHead(0) to every living enemy; a
        // positive tm gives all living enemies the same duration.
        isInPigHeadTm = tm > 0;
        curPigHeadTm = tm;
        for (int i = 0; i < LevelEnemys.Count; i++)
        {
            if (!LevelEnemys[i].GetIsAlreadDead())
            {
                if(isInPigHeadTm)
                {
                    LevelEnemys[i].SetEnemyPigHead(curPigHeadTm);
                }
                else
                {
                    LevelEnemys[i].SetEnemyPigHead(0);
                }
            }
        }
    }

    public void UpdatePigHeadTM()
    {
        if(isInPigHeadTm)
        {
            // The effect ends on the frame after the timer passes zero: 0.02 s left with a 0.03 s
            // frame gives -0.01, and the next frame calls SetEnemyBecomePig(0), which also clears
            // isInPigHeadTm.
            if(curPigHeadTm <= 0)
            {
                SetEnemyBecomePig(0);
            }
            else
            {
                curPigHeadTm -= Time.deltaTime;
            }
        }
    }


    public void SetPlayerDead()
    {
    }

    public void SetPlayerRevive()
    {
        // Revival shows the gun object again and switches back to oldGunI.
        curPlayerGun.gameObject.SetActive(true);
        curPlayerGun.StartSwitch(curPlayerGun.oldGunI, false, true);
        curPlayerGun.SetBulletNum(true, 0);
    }


    //开枪子弹发射出去
    public void SetGunFire()
    {
        curPlayerGun.SetFireBullet();
    }

    /// <summary>
    /// 切换枪
    /// </summary>
    public bool SwitchGun(int curGunI, bool isForcibly = false, bool isrecet = true)
    {
        return curPlayerGun.StartSwitch(curGunI, isForcibly, true);
    }

    /// <summary>
    /// 设置换弹
    /// </summary>
    public void SetReload()
    {
        curPlayerGun.RefreshBullet();
    }

    /// <summary>
    /// 设置技能
    /// </summary>
    public void SetGunSkill()
    {
        // The skill depends on gun type: 散弹枪 and 榴弹枪 force a switch to index 101, 机关枪 plays the
        // ice-skill clip and forces 100, 普通手枪 forces 102 or 103 when the current index is 0 or 1,
        // and 电枪 adds a round and fires. Any other type does nothing.
        if (curPlayerGun.curGunProperty.curGuntype == GameGunType.散弹枪 || curPlayerGun.curGunProperty.curGuntype == GameGunType.榴弹枪)
        {
            curPlayerGun.StartSwitch(101, true, true);
        }
        else if (curPlayerGun.curGunProperty.curGuntype == GameGunType.机关枪)
        {
            SoundManager.self.SetEffectAC(SoundManager.self.iceSkillAudioClip);
            curPlayerGun.StartSwitch(100, true, true);
        } 
        else if(curPlayerGun.curGunProperty.curGuntype == GameGunType.普通手枪)
        {
            // Clicks stay blocked until the callback given to MyTool.SetCoroutine with 13f
            // switches back to oldGunI and sets isClick true again; for a pistol index other than
            // 0 or 1 that timer still runs.
            DataManager.Instance.isClick = false;
            if (curPlayerGun.curGunI == 0)
            {
                curPlayerGun.StartSwitch(102, true, true);
            }
            else if (curPlayerGun.curGunI == 1)
            {
                curPlayerGun.StartSwitch(103, true, true);
            }


            MyTool.SetCoroutine(this, () =>
            {
                curPlayerGun.StartSwitch(curPlayerGun.oldGunI, true, false);
                DataManager.Instance.isClick = true;
            }, 13f, false);

        }
        else if(curPlayerGun.curGunProperty.curGuntype == GameGunType.电枪)
        {
            // The round added first is the one SetGunFire then fires.
            curPlayerGun.curBulletNum++;
            SetGunFire();
        }
    }

    //手臂操作武器状态
    public void DoArmOperation(ArmState state)
    {
        curPlayerGun.DoArmOperation(state);
    }

    /// <summary>
    /// 打开或者关闭倍镜
    /// </summary>
    public void ChangeGunMagnification(int MagnificationPer)
    {
        // MagnificationPer is used as the target field of view; the gun view flag is true when the
        // camera's FOV read afterwards is still wider, for example 60 against a target of 20.
        curMoveController.playerCamera.GetComponent<CameraViewChange>().ChangeView(MagnificationPer);
        curPlayerGun.ChangeView(curMoveController.playerCamera.fieldOfView > MagnificationPer);
    }


    public void CloseGunMagnification()
    {
        // Returns to a 60-degree field of view and undoes what OpenGunMagnification hid: the
        // weapon camera, the sniper panel and the main UI object.
        curMoveController.playerCamera.GetComponent<CameraViewChange>().ChangeView(60);
        Instance.curMoveController.gameObject.GetComponentInChildren<WeaponCamera>().gameObject.GetComponent<Camera>().enabled = true;
        Singleton<UIManager>.mInstance.uiGamePanel.sniperPanel.SetActive(false);
        Singleton<UIManager>.mInstance.uiGamePanel.UIObj.SetActive(true);
        curPlayerGun.ChangeView(false);
    }


    /// <summary>
    /// 检测射击准星
    /// </summary>
    public void CheckGunShootRadiusChange()
    {
        // Nothing is updated until the gun has a property set.
        if (curPlayerGun.curGunProperty == null)
            return;

        GameManager.instance.SetCrossChangeColor(isCheckShootEnemy);

        // Spread grows while the combo count is above 1 or there is movement input, and shrinks
        // otherwise, at damageRadiusOffsetSpeed per second, clamped to damageMinRadius and
        // damageMaxRadius. Example: radius 2, speed 4, a 0.5 s frame and max 3 give 4, clamped to
        // 3.
        if (GameManager.instance.comboAttackCnt > 1 ||  curMoveController.GetInput() != Vector2.zero)
        {
            if (curPlayerGun.curGunProperty.curShootRadius < curPlayerGun.curGunProperty.gunData.damageMaxRadius)
            {
                curPlayerGun.curGunProperty.curShootRadius += curPlayerGun.curGunProperty.gunData.damageRadiusOffsetSpeed * Time.deltaTime;
                curPlayerGun.curGunProperty.curShootRadius = Mathf.Clamp(curPlayerGun.curGunProperty.curShootRadius, curPlayerGun.curGunProperty.gunData.damageMinRadius, curPlayerGun.curGunProperty.gunData.damageMaxRadius);
            }

            GameManager.instance.SetCrossChangeScale(true);
        }
        else
        {
            if (curPlayerGun.curGunProperty.curShootRadius > curPlayerGun.curGunProperty.gunData.damageMinRadius)
            {
                curPlayerGun.curGunProperty.curShootRadius -= curPlayerGun.curGunProperty.gunData.damageRadiusOffsetSpeed * Time.deltaTime;
                curPlayerGun.curGunProperty.curShootRadius = Mathf.Clamp(curPlayerGun.curGunProperty.curShootRadius, curPlayerGun.curGunProperty.gunData.damageMinRadius, curPlayerGun.curGunProperty.gunData.damageMaxRadius);
            }
            GameManager.instance.SetCrossChangeScale(false);
        }


        // The flag shown here is set outside this method.
        GameManager.instance.SetShowShootEnemyNotEnoughIma(checkShootEnemyDistanceNotEnough);
    }

    /// <summary>
    /// 获取怪物等级
    /// </summary>
    /// <param name="et"></param>
    /// <returns></returns>
    public int GetEnemyCreatLevel(EnemyType et)
    {
        // In ChapterType.寻宝关卡 chapters every type takes its level from DataManager's award enemy
        // info; otherwise the first matching config entry wins, and unconfigured types get level
        // 1.
        if ((ChapterType)((int)ConfigData.Instance().levelConfigData[DataManager.Instance.curSelectChapterI].LevelType) == ChapterType.寻宝关卡)
        {
            return DataManager.Instance.GetAwardEnemyInfo().EnemyLevel;
        }
        for (int i = 0; i < enemyLevelConfigs.Count; i++)
        {
            if(enemyLevelConfigs[i].enemyType == et)
            {
                return enemyLevelConfigs[i].enemylevel;
            }
        }

        return 1;
     }

    /// <summary>
    /// 是否支持攻击NCP
    /// </summary>
    /// <param name="et"></param>
    /// <returns></returns>
    public bool GetEnemyIsAttackNpc(EnemyType et)
    {
        // Same lookup with no chapter special case; unconfigured types return false.
        for (int i = 0; i < enemyLevelConfigs.Count; i++)
        {
            if (enemyLevelConfigs[i].enemyType == et)
            {
                return enemyLevelConfigs[i].isAttackNpc;
            }
        }

        return false;
    }

    /// <summary>
    /// 注册波次管理对象
    /// </summary>
    /// <param name="script"></param>
    public void RegisterWaveSpawnedScript(BaseEnemySpawn script)
    {
        if (!allSpawnedWaves.Contains(script))
        {
            allSpawnedWaves.Add(script);
        }
    }

    /// <summary>
    /// 移除波次对象
    /// </summary>
    /// <param name="script"></param>
    public void RemoveWaveSpawnedScript(BaseEnemySpawn script)
    {
        if (allSpawnedWaves.Contains(script))
        {
            allSpawnedWaves.Remove(script);
        }
    }

    /// <summary>
    /// 暂停所有波次怪物
    /// </summary>
    public void PauseAllSpawned()
    {
        foreach (var script in allSpawnedWaves)
        {
            script.DoPause();
        }
    }
    /// <summary>
    /// 恢复所有波次怪物
    /// </summary>
    public void ResumeAllSpawned()
    {
        foreach (var script in allSpawnedWaves)
        {
            script.DoResume();
        }
    }

    //生成场景所需要预生成的怪物
    public void CreatSceneEnemy()
    {
        // One enemy per config entry, with its level from GetEnemyCreatLevel; this runs from
        // OnEnable after the player exists.
        for (int i = 0; i < SceneEnemyCreatConfigs.Count; i++)
        {
            GameObject enemyobj = Instantiate(ResourceConfigScript.Instance().GetEnemyObj(SceneEnemyCreatConfigs[i].enemyType), SceneEnemyCreatConfigs[i].creatPos.position, SceneEnemyCreatConfigs[i].creatPos.rotation);
            Enemy enemy = enemyobj.GetComponent<Enemy>();
            enemy.SpawnInit(SceneEnemyCreatConfigs[i].enemyType, GameSceneManager.Instance.GetEnemyCreatLevel(SceneEnemyCreatConfigs[i].enemyType), SceneEnemyCreatConfigs[i].findTargetState, SceneEnemyCreatConfigs[i].enemyComeStateI, 0, true, SceneEnemyCreatConfigs[i].wakeupRadius);
        }
    }

    /// <summary>
    /// 设置镜头灵敏度
    /// </summary>
    private float cameraRotateSensitivity = 1.0f;

    /// <summary>
    /// The setter stores the value times GameManager.cameraRotateMaxValue, so the getter returns
    /// the scaled figure: setting 0.5 with the default max of 5 reads back 2.5. Until set, it reads
    /// 1.
    /// </summary>
    public float CameraRotateSensitivity
    {
        get { return cameraRotateSensitivity; }
        set
        {
            cameraRotateSensitivity = value * GameManager.instance.cameraRotateMaxValue;
        }
    }
}
