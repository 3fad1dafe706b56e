/*
 * Runs a self-destructing enemy, plus a chapter selector at the end. WheelChairEnemy loads life,
 * shield, find radius and attack radius from enemyConfigdata by type and level. Each frame it
 * switches to EnemyState.自爆 once the target is inside findTargetRadius. When the Explosion
 * animation finishes, it damages nearby enemies and the player, then changes to EnemyState.销毁.
 * GameCreat activates the path root of the selected chapter and deactivates the others.
 */
using UnityEngine;
using System.Collections.Generic;

public class WheelChairEnemy : Enemy
{
    public Transform FlashRedBody;
    public GameObject DeadEffect;

    public override void SpawnInit(EnemyType et, int enemyLevel, EnemyState findTargetState, int comeStateI, float comeStateStayTm = 0, bool isSceneEnemy = false, float wakeUpRadius = 0)
    {
        base.SpawnInit(et, enemyLevel, findTargetState, comeStateI, comeStateStayTm,isSceneEnemy, wakeUpRadius);
        InitEnemyAttribute();      
    }

    private void InitEnemyAttribute()
    {
        HP = ConfigData.Instance().enemyConfigdata[(int)curEnemyType][level].life;
        curHp = HP;
        ShieldNum = ConfigData.Instance().enemyConfigdata[(int)curEnemyType][level].shieldValue;
        findTargetRadius = ConfigData.Instance().enemyConfigdata[(int)curEnemyType][level].targetFindradius;
        attackRadius = ConfigData.Instance().enemyConfigdata[(int)curEnemyType][level].attackRadius;
        curShieldNum = ShieldNum;
    }

    private void Update()
    {
        if (GameManager.instance.gamestate != GameState.游戏中)
        {
            return;}
        // Unlike the boss, this enemy reads the animator state only while the game is in 游戏中.
        animaInfo = animator.GetCurrentAnimatorStateInfo(0);
        // CheckIsArriveGoal runs before CheckExplosion, so the switch to 自爆 happens before the
        // animation is inspected. DoMove runs last.
        CheckIsArriveGoal();
        UpdateInterruptTM();
        CheckExplosion();
        if (isBeWake)
        {
            this.DoMove();
        }           
    }

    private void CheckIsArriveGoal()
    {       
        if (target != null)
        {
            if (Vector3.Distance(target.position, curTransform.position) <= findTargetRadius)
            {             
                // The 自爆 guard makes the talk event and pre-explosion sound fire only once. Being
                // frozen, dying or in ChapterType.金猪关卡 blocks the self-destruct, but isArriveGoal
                // is still set.
                if (curState != EnemyState.自爆 && !isWillDead && !isBeForzen && GameManager.instance.curChapterType != ChapterType.金猪关卡)
                {
                    ShowTalkPanelEvent evt = new ShowTalkPanelEvent(0, string.Empty);
                    evt.id = 0;
                    GameEventDispatcher.dispatcherEvent(null, evt);

                    ChangerEnemyState(EnemyState.自爆, 0);
                    SoundManager.self.SetEffectAC(SoundManager.self.enemyBeforeExploseionAudioClip1);
                }
                
                isArriveGoal = true;
            }
            else if(curState == EnemyState.待机)
            {
                // Outside the radius, an idle enemy returns to stopBeforeState and chases again.
                isArriveGoal = false;
                ChangerEnemyState(stopBeforeState, 0);
            }
        }
    }

    public void CheckExplosion()
    {
        if (animaInfo.IsName("Explosion"))
        {
            // normalizedTime reaches 1 at the end of the first play of the Explosion clip. Until
            // then, the red flash body is shown.
            if (animaInfo.normalizedTime >= 1)
            {
                DestroySelfDamageToOther();
                ChangerEnemyState(EnemyState.销毁, 0);
                ResourcePool.Instance.Spawn(DeadEffect, curTransform.position, Quaternion.identity);
                SoundManager.self.SetEffectAC(SoundManager.self.enemyExplosionAudioClip);
            }
            else
            {
                if (!FlashRedBody.gameObject.activeSelf)
                {
                    FlashRedBody.gameObject.SetActive(true);
                }
            }
        }
    }

    //自爆对其他生物的伤害
    public void DestroySelfDamageToOther()
    {
        // A single AttackParam carrying the configured atk damage is shared by every target. Its
        // addForce and hitPoint are overwritten for each enemy.
        AttackParam ap = new AttackParam();
        ap.damage = ConfigData.Instance().enemyConfigdata[(int)curEnemyType][level].atk;
        // Walks the list backwards and rechecks the index against Count. This way, entries removed
        // from LevelEnemys during the loop are skipped instead of being read out of range.
        for (int i = GameSceneManager.Instance.LevelEnemys.Count - 1; i >= 0; i--)
        {
            if (i >= GameSceneManager.Instance.LevelEnemys.Count || GameSceneManager.Instance.LevelEnemys[i] == null) continue;
            if (!GameSceneManager.Instance.LevelEnemys[i].GetIsAlreadDead())
            {
                if ((Vector3.Distance(GameSceneManager.Instance.LevelEnemys[i].GetTransform().position, curTransform.position) <= attackRadius))
                {

                    // The knockback direction is normalized and scaled by the current player
                    // role's AddHForce, then y is replaced by AddVForce. For example, (3,0,4)
                    // becomes (0.6,0,0.8), which is (6,0,8) with AddHForce 10, before y is set.
                    Vector3 moveDir = GameSceneManager.Instance.LevelEnemys[i].GetTransform().position - curTransform.position;
                    moveDir = moveDir.normalized;
                    moveDir *= ConfigData.Instance().roleConfigData[DataManager.Instance.curPlayerI][DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].level].AddHForce;
                    moveDir.y = ConfigData.Instance().roleConfigData[DataManager.Instance.curPlayerI][DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].level].AddVForce;
                    ap.addForce = moveDir;
                    ap.hitPoint = GameSceneManager.Instance.LevelEnemys[i].GetTransform().position;

                    GameSceneManager.Instance.LevelEnemys[i].ReceiveAttack(ap);
                }
            }
        }

        // The player is hit when the move controller's groundPoint lies within attackRadius.
        if ((Vector3.Distance(GameSceneManager.Instance.curMoveController.groundPoint.position, curTransform.position) <= attackRadius))
        {
            GameSceneManager.Instance.curMoveController.healthController.ReceiveAttack(ap);
        }
    }

    public override void ReceiveAttack(AttackParam ap)
    {
        // Unlike the boss, a pending death does not block this call. Only HP loss and waking are
        // skipped, and base.ReceiveAttack still runs.
        if (isDead || (isInvincible && ap.isSpecialDead == false))
        {
            return;
        }
        if (!isWillDead)
        {
            ReduceHp(ap);
            if (!isWillDead && !isBeWake)
            {

                isBeWake = true;
            }
            SetHurtEffect(ap.enemySite, ap.hitPoint);
        }
        base.ReceiveAttack(ap);
    }

    public override void ReduceHp(AttackParam ap)
    {
        base.ReduceHp(ap);
        if (curHp <= 0)
        {
            curHp = 0f;
            isWillDead = true;
            SetDeadType(ap);
        }
    }

    //在执行动画之前执行
    public override int GetAnimationPlayI(EnemyState state)
    {  
        int i = 0;
        // The integer Range excludes its upper bound. A ClimbType.翻越 climb therefore picks
        // animation 2 or 3, and any other climb picks 0 or 1. The pick is kept in curRollI.
        if(state == EnemyState.翻越)
        {
            if(toClimb == ClimbType.翻越)
            {
                i = UnityEngine.Random.Range(2, 4);
            }
            else
            {
                i = UnityEngine.Random.Range(0, 2);
            }
            curRollI = i;
        }       
        return i;
    }

    public override void SetEnemyMoveState(EnemyState state)
    {
        base.SetEnemyMoveState(state);
        float moveSpeed = 0f;
        // Only walking has a speed, taken from walkSpeed in the config; every other state sets 0.
        if (state == EnemyState.行走)
        {
            moveSpeed = ConfigData.Instance().enemyConfigdata[(int)curEnemyType][level].walkSpeed;
            SetEnemyStop(false);
        }
        SetMoveSpeed(moveSpeed);
    }

    public override void SetEnemyWaken(bool isNeedChangeWakeUp)
    {
        base.SetEnemyWaken(isNeedChangeWakeUp);
        // Always wakes, then starts chasing unless death is pending.
        isBeWake = true;
        if (!isWillDead)
        {
            ChangerEnemyState(stopBeforeState, GetAnimationPlayI(stopBeforeState));
        }
    }

    public override void GetMonsterDrop(string drop)
    {
        // The passed drop is ignored in favor of the config drop.
        base.GetMonsterDrop(ConfigData.Instance().enemyConfigdata[(int)curEnemyType][level].drop);
    }
}

/// <summary>
/// Pairs a chapter id with the root transform of that chapter's paths, both set in the inspector.
/// </summary>
[System.Serializable]
public class PlayerCreat
{
    [CNName("关卡")]
    public Transform pathBase;
    [CNName("关卡id")]
    public int chapterI;
}

[CNName("玩家怪物生成")]
public class GameCreat : MonoBehaviour
{
    public List<PlayerCreat> playerCreats = new List<PlayerCreat>();

    /// <summary>
    /// Every entry whose chapterI equals curSelectChapterI is activated and all others are
    /// deactivated, so duplicate ids activate several roots.
    /// </summary>
    void Awake()
    {
        for (int i = 0; i < playerCreats.Count; i++)
        {
            if (playerCreats[i].chapterI == DataManager.Instance.curSelectChapterI)
            {
                playerCreats[i].pathBase.gameObject.SetActive(true);
            }
            else
            {
                playerCreats[i].pathBase.gameObject.SetActive(false);
            }
        }
    }
}
