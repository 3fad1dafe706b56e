/*
 * A self-destructing enemy. Once awake and within findTargetRadius of its target, it enters the
 * self-destruct state. When the Explosion clip passes 60%, it damages live enemies and the player
 * inside attackRadius, spawns an effect and switches to the destroyed state. A hit that would kill
 * it also leads to self-destruct instead of an ordinary death. Hurt reactions play only when
 * health crosses one of the thresholds built in SpawnInit.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ExplosionEnemy : Enemy
{
    public Transform FlashRedBody;
    public Transform EnemyBody;
    /// <summary>
    /// Descending health thresholds, spaced 40% of max health apart. Crossing one triggers a hurt
    /// reaction.
    /// </summary>
    private List<float> HurtHpPercent;//受伤害百分比list
    private float beforeHp;
    public GameObject DeadEffect;
    public override void SpawnInit(EnemyType et, int enemyLevel, EnemyState findTargetState, int comeStateI, float comeStateStayTm = 0, bool isSceneEnemy = false, float wakeUpRadius = 0)
    {
        base.SpawnInit(et, enemyLevel, findTargetState, comeStateI, comeStateStayTm, isSceneEnemy, wakeUpRadius);
        InitEnemyAttribute();
        HurtHpPercent = new List<float>();
        // Example: HP 100 adds 60 (100 > 40), then 20 (60 > 40), then stops because 20 is not
        // above 40, giving [60, 20]. An HP of 0 or less leaves the list empty.
        float temHp = HP;
        while (temHp > HP * 0.4f)
        {
            temHp -= HP * 0.4f;
            HurtHpPercent.Add(temHp);
        }
    }

    private void InitEnemyAttribute()
    {
        HP = ConfigData.Instance().enemyConfigdata[(int)curEnemyType][level].life;
        curHp = HP;
        ShieldNum = ConfigData.Instance().enemyConfigdata[(int)curEnemyType][level].shieldValue;
        attackCd = ConfigData.Instance().enemyConfigdata[(int)curEnemyType][level].attackCd;
        findTargetRadius = ConfigData.Instance().enemyConfigdata[(int)curEnemyType][level].targetFindradius;
        attackRadius = ConfigData.Instance().enemyConfigdata[(int)curEnemyType][level].attackRadius;
        // About half the spawns set curAttackCd to the full attackCd; the rest keep its existing
        // value.
        if (UnityEngine.Random.Range(0, 100) < 50)
        {
            curAttackCd = attackCd;
        }
        curShieldNum = ShieldNum;
    }

    void Update()
    {
        // Nothing updates unless the game is in the GameState.游戏中 state.
        if (GameManager.instance.gamestate != GameState.游戏中)
        {
            return;
        }
        // The animator state is refreshed before CheckExplosion, which reads it.
        animaInfo = animator.GetCurrentAnimatorStateInfo(0);
        if (isBeWake)
        {
            CheckIsArriveGoal();
        }
        UpdateInterruptTM();
        CheckExplosion();
        if (isBeWake)
        {
            DoMove();
        }
    }

    /// <summary>
    /// 检测怪物是否够寻找到怪物
    /// </summary>
    private void CheckIsArriveGoal()
    {
        if (target != null)
        {
            if (Vector3.Distance(target.position, curTransform.position) <= findTargetRadius)
            {
                // Runs once on entering the radius. It turns the enemy to face the target by yaw
                // only and raises the EnemyTalkType.怪物爆炸 talk event.
                if (!isArriveGoal)
                {
                    isArriveGoal = true;
                    if (curState == stopBeforeState)
                        ChangerEnemyState(EnemyState.待机);
                    curTransform.rotation = Quaternion.LookRotation(target.position - curTransform.position);
                    curTransform.eulerAngles = new Vector3(0, curTransform.eulerAngles.y, 0);
                    GameEventDispatcher.dispatcherEvent(null, new ShowTalkPanelEvent((int)EnemyTalkType.怪物爆炸, string.Empty));
                }
            }
            else
            {
                // Leaving the radius while idle goes back to the state held before stopping.
                if (curState == EnemyState.待机)
                {
                    isArriveGoal = false;
                    ChangerEnemyState(stopBeforeState);
                }

            }
        }
        // Setting isWillDead first makes this fire only once. It is blocked while the state is
        // EnemyState.出场 or EnemyState.受伤, while frozen, and in the ChapterType.金猪关卡 chapter.
        if (isWillDead == false && isArriveGoal && curState != EnemyState.出场 && curState != EnemyState.受伤 && isBeForzen == false && GameManager.instance.curChapterType != ChapterType.金猪关卡)
        {
            isWillDead = true;
            ChangerEnemyState(EnemyState.自爆);
            SoundManager.self.SetEffectAC(SoundManager.self.enemyBeforeExploseionAudioClip);
        }
    }

    public override void ReceiveAttack(AttackParam ap)
    {
        // Hits are ignored once the enemy is doomed, and while invincible unless the hit is a
        // special kill.
        if (isWillDead || (isInvincible && !ap.isSpecialDead))
        {
            return;
        }
        if (!isWillDead)
        {
            // The health before the hit is kept so threshold crossings can be found. With [60,
            // 20], going from 70 to 50 crosses 60 and plays a hurt reaction, but 50 to 30 does
            // not. A hit that crosses several thresholds plays only one reaction because of the
            // break.
            beforeHp = curHp;
            ReduceHp(ap);
            if (!isWillDead)
            {
                //检测血量百分比，受伤
                for (int i = 0; i < HurtHpPercent.Count; i++)
                {
                    if (beforeHp > HurtHpPercent[i] && curHp <= HurtHpPercent[i])
                    {
                        SetEnemyHurtType(ap);
                        break;
                    }
                }
                // Any hit the enemy survives wakes it.
                if (!isBeWake)
                {
                    isBeWake = true;
                }
            }
            SetHurtEffect(ap.enemySite, ap.hitPoint);
        }
        base.ReceiveAttack(ap);
        // Reached on the killing hit, since earlier hits on a doomed enemy return at the top.
        if (isWillDead)
        {
            ChangerEnemyState(EnemyState.自爆);
            SoundManager.self.SetEffectAC(SoundManager.self.enemyBeforeExploseionAudioClip);
        }
    }

    public override void SetEnemyHurtType(AttackParam ap)
    {
        base.SetEnemyHurtType(ap);
        // When the current state blocks a hurt reaction, curHurtType is set back to the last type
        // actually played.
        if (CheckStateCanChangeHurt(ap.enemySite))
        {
            beforeHurtType = curHurtType;
            ChangerEnemyState(EnemyState.受伤, (int)curHurtType);
        }
        else
        {
            curHurtType = beforeHurtType;
        }
    }

    private bool CheckStateCanChangeHurt(EnemySite es)
    {
        switch (curState)
        {
            case EnemyState.死亡:
            case EnemyState.出场:
            case EnemyState.翻越:
            case EnemyState.技能:
            case EnemyState.起身:
                return false;
        }
        return true;
    }

    public override void SetEnemyWaken(bool isNeedChangeWakeUp)
    {
        base.SetEnemyWaken(isNeedChangeWakeUp);
        // A 50/50 roll chooses between waking up and moving, or entering the EnemyState.挑衅 state,
        // where isBeWake is left unchanged.
        int tempI = UnityEngine.Random.Range(0, 100);
        if (tempI >= 50)
        {
            isBeWake = true;
            ChangerEnemyState(stopBeforeState);
        }
        else
        {
            ChangerEnemyState(EnemyState.挑衅);
        }
    }

    #region 自爆


    public void DestroySelfDamageToOther()
    {
        // One AttackParam is shared by every target. Its addForce is overwritten for each enemy,
        // so the player receives whatever force was set last.
        AttackParam ap = new AttackParam();
        ap.damage = ConfigData.Instance().enemyConfigdata[(int)curEnemyType][level].atk;
        for (int i = GameSceneManager.Instance.LevelEnemys.Count - 1; i >= 0; i--)
        {
            // The index is rechecked against Count on each step, so the backward loop tolerates
            // the list shrinking while hits are applied.
            if (i >= GameSceneManager.Instance.LevelEnemys.Count || GameSceneManager.Instance.LevelEnemys[i] == null)
                continue;
            if (!GameSceneManager.Instance.LevelEnemys[i].GetIsAlreadDead())
            {
                if (Vector3.Distance(GameSceneManager.Instance.LevelEnemys[i].GetTransform().position, curTransform.position) <= attackRadius)
                {
                    Vector3 tempDir = GameSceneManager.Instance.LevelEnemys[i].GetTransform().position - curTransform.position;
                    tempDir = tempDir.normalized;
                    // Knockback points away from the blast horizontally, scaled by the current
                    // player's AddHForce. Its vertical part is replaced by AddVForce.
                    tempDir *= ConfigData.Instance().roleConfigData[DataManager.Instance.curPlayerI][DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].level].AddHForce;
                    tempDir.y = ConfigData.Instance().roleConfigData[DataManager.Instance.curPlayerI][DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].level].AddVForce;
                    ap.addForce = tempDir;
                    GameSceneManager.Instance.LevelEnemys[i].ReceiveAttack(ap);
                }
            }
        }
        // The player is hit when the controller's ground point is inside attackRadius.
        if (Vector3.Distance(GameSceneManager.Instance.curMoveController.groundPoint.position, curTransform.position) <= attackRadius)
        {
            GameSceneManager.Instance.curMoveController.healthController.ReceiveAttack(ap);
        }
    }

    public void CheckExplosion()
    {
        if (animaInfo.IsName("Explosion"))
        {
            // Past 60% of the Explosion clip, the blast is applied in any frame where EnemyBody is
            // still active.
            if (animaInfo.normalizedTime >= 0.6f)
            {
                if (EnemyBody.gameObject.activeSelf)
                {
                    DestroySelfDamageToOther();
                    ChangerEnemyState(EnemyState.销毁);
                    ResourcePool.Instance.Spawn(DeadEffect, curTransform.position, Quaternion.identity);
                    SoundManager.self.SetEffectAC(SoundManager.self.enemyExplosionAudioClip);
                }
            }
            else
            {
                // Before the 60% mark, the red flash body is switched on.
                if (!FlashRedBody.gameObject.activeSelf)
                {
                    FlashRedBody.gameObject.SetActive(true);
                }
            }
        }
    }
    #endregion


    public override void ReduceHp(AttackParam ap)
    {
        base.ReduceHp(ap);
        if (curHp <= 0)
        {
            // Health is clamped at 0 and the enemy is marked as dying, which ReceiveAttack then
            // turns into self-destruct.
            curHp = 0;
            isWillDead = true;
        }
    }

    public override void SetEnemyMoveState(EnemyState state)
    {
        base.SetEnemyMoveState(state);
        // Any state other than walking or running sets the move speed to 0. Walking and running
        // also clear the stop flag.
        float sp = 0;
        if (state == EnemyState.行走)
        {
            sp = ConfigData.Instance().enemyConfigdata[(int)curEnemyType][level].walkSpeed;
            SetEnemyStop(false);
        }
        else if (state == EnemyState.跑步)
        {
            sp = ConfigData.Instance().enemyConfigdata[(int)curEnemyType][level].runSpeed;
            SetEnemyStop(false);
        }
        SetMoveSpeed(sp);
    }

    public override void GetMonsterDrop(string drop)
    {
        // The drop argument is ignored; the drop string always comes from the enemy config for
        // this type and level.
        base.GetMonsterDrop(ConfigData.Instance().enemyConfigdata[(int)curEnemyType][level].drop);
    }
}
