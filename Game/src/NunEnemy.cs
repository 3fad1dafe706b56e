/*
 * Drives a dodging enemy whose stats come from row 0 of ConfigData.NunEnemyConfig at its level,
 * whatever its type. Update follows the same frame order as NormalEnemy, plus a dodge cooldown
 * tick in CheckAttack and a transparency timer before movement. A hit that finds the dodge
 * cooldown ready restarts the cooldown and rolls against Dodgeprobability. On a successful roll
 * DodgePlayerAttack makes the body transparent for 0.5 s and steps 2 units sideways if nothing
 * blocks, and the hit does no damage.
 */
using UnityEngine;

public class NunEnemy : Enemy
{
    //闪避时间
    private float DodgeCd;
    //闪避概率
    private float Dodgeprobability;
    //当前闪避时间
    private float curDodgeCd;

    public GameObject DodgeLineObj;

    public SkinnedMeshRenderer[] BodyTfs;

    public Material TransparentMaterial;

    private Material oldMaterial;
    private float transparentTm;

    /// <summary>
    /// 便于机器人程序调用设置
    /// </summary>
    public override void SpawnInit(EnemyType et, int enemyLevel, EnemyState findTargetState, int comeStateI, float comeStateStayTm = 0.0f, bool isSceneEnemy = false, float wakeUpRadius = 0.0f)
    {
        base.SpawnInit(et, enemyLevel, findTargetState, comeStateI, comeStateStayTm, isSceneEnemy, wakeUpRadius);

        InitEnemyAttribute();
        // The dodge line starts hidden on each spawn and is shown after an unblocked sideways
        // dodge.
        DodgeLineObj.gameObject.SetActive(false);

        // The first renderer's material is kept, and it is put back on every body renderer when
        // transparency ends.
        oldMaterial = BodyTfs[0].material;
    }

    /// <summary>
    /// 初始化怪物相关数据
    /// </summary>
    private void InitEnemyAttribute()
    {

        // Row 0 is read regardless of curEnemyType; only level selects the entry.
        HP = ConfigData.Instance().NunEnemyConfig[0][level].life;
        curHp = HP;


        ShieldNum = ConfigData.Instance().NunEnemyConfig[0][level].defendValue;

        findTargetRadius = ConfigData.Instance().NunEnemyConfig[0][level].targetFindradius;
        attackRadius = ConfigData.Instance().NunEnemyConfig[0][level].attackRaiuds;

        DodgeCd = ConfigData.Instance().NunEnemyConfig[0][level].DodgeCd;
        attackCd = ConfigData.Instance().NunEnemyConfig[0][level].attackCd;
        Dodgeprobability = ConfigData.Instance().NunEnemyConfig[0][level].Dodgeprobability;
        // Half of the spawns start with a full attack cooldown, since Random.Range(0, 100) yields
        // 0 to 99.
        if (Random.Range(0, 100) < 50)
        {
            curAttackCd = attackCd;
        }

        curShieldNum = ShieldNum;
    }

    void Update()
    {
        if (GameManager.instance.gamestate != GameState.游戏中) return;
        animaInfo = animator.GetCurrentAnimatorStateInfo(0);

        if (isBeWake)
        {
            CheckIsArriveGoal();
        }

        UpdateInterruptTM();
        SetEnemyAddForce();
        CheckAttack();

        if (curlevelEnemyType == levelEnemyType.普通敌人)
        {
            SceneEnemyCheckPlayerInAttackRadius();
        }

        // The transparency timer is ticked before movement each frame.
        CheckBodyTransparent();

        if (isBeWake) DoMove();
    }

    /// <summary>
    /// 怪物移动方法
    /// </summary>
    public override void DoMove()
    {
        base.DoMove();

        // Turns toward the target by Time.deltaTime * 3 of the remaining rotation per frame and
        // keeps only the yaw.
        if (isArriveGoal)
        {
            Vector3 relativePos = target.position - curTransform.position;

            curTransform.rotation = Quaternion.Lerp(curTransform.rotation, Quaternion.LookRotation(relativePos), Time.deltaTime * 3);

            curTransform.rotation = Quaternion.Euler(0, curTransform.eulerAngles.y, 0); ;
        }
    }

    //检查是否节点移动到达终点
    private void CheckIsArriveGoal()
    {
        if (target != null)
        {
            // Entering findTargetRadius sets isArriveGoal once and faces the target; leaving it
            // clears the flag only while in 待机, so attacks and hurts finish first.
            if (Vector3.Distance(target.position, curTransform.position) <= findTargetRadius)
            {
                if (isArriveGoal == false)
                {
                    isArriveGoal = true;

                    if (curState == stopBeforeState)
                    {
                        ChangerEnemyState(EnemyState.待机, GetAnimationPlayI(EnemyState.待机));
                    }

                    curTransform.rotation = Quaternion.LookRotation(target.position - curTransform.position);
                    curTransform.eulerAngles = new Vector3(0, curTransform.eulerAngles.y, 0);
                }
            }
            else
            {
                if (curState == EnemyState.待机)
                {

                    isArriveGoal = false;

                    ChangerEnemyState(stopBeforeState, GetAnimationPlayI(stopBeforeState));
                }
            }
        }
    }

    //检查攻击冷却时间，到时间了就执行攻击
    private float curAttackCd;
    private void CheckAttack()
    {
        // Attacks only at the goal, unfrozen and outside ChapterType.金猪关卡 chapters, starting from
        // 待机. After that the countdown pauses until isCanReduceAttackCd is set again.
        if (isArriveGoal && isBeForzen == false && GameManager.instance.curChapterType != ChapterType.金猪关卡)
        {
            if (curAttackCd <= 0)
            {
                if (curState == EnemyState.待机)
                {
                    ChangerEnemyState(EnemyState.攻击, GetAnimationPlayI(EnemyState.攻击));
                    curAttackCd = attackCd;

                    isCanReduceAttackCd = false;
                }
            }
            else
            {
                if (isCanReduceAttackCd)
                    curAttackCd -= Time.deltaTime;
            }
        }

        // The dodge cooldown ticks every running frame, whether or not the enemy has arrived or is
        // frozen.
        if (curDodgeCd > 0)
        {
            curDodgeCd -= Time.deltaTime;
        }
    }

    /// <summary>
    /// 被技能攻击
    /// </summary>
    public override void ReceiveAttack(AttackParam ap)
    {
        // Hits are ignored once isDead is set, and while invincible unless isSpecialDead is set.
        if (isDead || (isInvincible && ap.isSpecialDead == false))
            return;

        //闪避攻击
        if (curDodgeCd <= 0)
        {
            curDodgeCd = DodgeCd;
            if (Random.Range(0, 100) < Dodgeprobability * 100)
            {
                DodgePlayerAttack();
                return;
            }
        }

        if (isDead == false)
        {
            // A hurt state is tried whenever isDead is still false, and the hurt effect plays
            // either way.
            ReduceHp(ap);

            if (isDead == false)
            {
                SetEnemyHurtType(ap);
            }

            SetHurtEffect(ap.enemySite, ap.hitPoint);
        }

        base.ReceiveAttack(ap);

        if (isWillDead)
        {
            SetDead(ap, false);
        }
    }

    /// <summary>
    /// 设置怪物受伤类型
    /// </summary>
    public override void SetEnemyHurtType(AttackParam ap)
    {
        base.SetEnemyHurtType(ap);

        // Only the current state decides, with no previous-hurt rule. Heavy hits start a push at
        // forceSpeed 3 unless one is running or the enemy is against a wall, and the hurt type's
        // integer is the animation index.
        bool isCanChangeHurtState = CheckStateCanChangeHurt(ap.enemySite);
        if (isCanChangeHurtState)
        {
            if (curHurtType == HurtType.重度受伤1 || curHurtType == HurtType.重度受伤2)
            {
                if (isForceMove == false && isColliderOnWall == false)
                {
                    isForceMove = true;

                    forceSpeed = 3.0f;
                }
            }

            beforeHurtType = curHurtType;

            ChangerEnemyState(EnemyState.受伤, (int)curHurtType);
        }
    }
    
    //检查怪物当前状态是否可以转换成受击状态
    private bool CheckStateCanChangeHurt(EnemySite es)
    {
        // Only entrance, getting up and climbing block a hurt; every other state can be
        // interrupted.
        switch (curState)
        {
            case EnemyState.出场:
            case EnemyState.起身:
            case EnemyState.翻越:
                return false;
        }

        return true;
    }

    //怪物唤醒转换状态
    public override void SetEnemyWaken(bool isNeedChangeWakeUp)
    {
        base.SetEnemyWaken(isNeedChangeWakeUp);

        // Every wake that asks for a get-up plays 起身 with the entrance index, whatever the
        // entrance state. Otherwise isBeWake is set and the enemy resumes stopBeforeState.
        if (isNeedChangeWakeUp)
        {
            ChangerEnemyState(EnemyState.起身, curComeStateI);
        }
        else
        {
            isBeWake = true;

            ChangerEnemyState(stopBeforeState, GetAnimationPlayI(stopBeforeState));
        }
    }

    //场景怪物物心体是否靠近主角触发唤醒
    private void SceneEnemyCheckPlayerInAttackRadius()
    {
        if (isBeWake == true)
        {
            return;
        }

        // A sleeping enemy wakes with a get-up once the target is within wakeUpRadius.
        if (Vector3.Distance(curTransform.position, target.position) <= wakeUpRadius)
        {
            SetEnemyWaken(true);
        }

    }

    /// <summary>
    /// 设置当前怪物移动状态
    /// </summary>
    public override void SetEnemyMoveState(EnemyState state)
    {
        base.SetEnemyMoveState(state);

        // Only 行走 gets a speed, normalSpeed from config; every other state, 跑步 included, sets 0.
        float speed = 0;

        //设置速度
        if (state == EnemyState.行走)
        {
            speed = ConfigData.Instance().NunEnemyConfig[0][level].normalSpeed;

            SetEnemyStop(false);
        }

        SetMoveSpeed(speed);
    }

    //通过状态获取随机I动画
    public override int GetAnimationPlayI(EnemyState state)
    {
        int animI = 0;

        // Only climbing varies: ClimbType.翻越 gives 0, other climb types 1, and any other state 0.
        // curRollI is overwritten on every call, so a non-climb call resets it to 0.
        if (state == EnemyState.翻越)
        {
            if (toClimb == ClimbType.翻越)
            {
                animI = 0;
            }
            else
            {
                animI = 1;
            }
        }

        curRollI = animI;

        return animI;
    }

    //扣除当前血量
    public override void ReduceHp(AttackParam ap)
    {
        base.ReduceHp(ap);

        // Either broken leg forces curHp to 0 and marks the enemy dying, whatever HP remained.
        if (curHp <= 0 || isLeftLegBroken || isRightLegBroken)
        {
            curHp = 0;
            isWillDead = true;
        }
    }

    public override float GetDamage()
    {
        // Damage is the flat atk of the config row, independent of the hit.
        return ConfigData.Instance().NunEnemyConfig[0][level].atk;
    }

    /// <summary>
    /// 获取敌人掉落表掉落物
    /// </summary>
    public override void GetMonsterDrop(string drop)
    {
        // Ignores the argument and passes the config row's drop.
        base.GetMonsterDrop(ConfigData.Instance().NunEnemyConfig[0][level].drop);
    }

    private void DodgePlayerAttack()
    {
        // Transparency lasts 0.5 s and is applied even when the sideways step turns out to be
        // blocked.
        transparentTm = 0.5f;

        for (int i = 0; i < BodyTfs.Length; i++)
        {
            BodyTfs[i].material = this.TransparentMaterial;
        }

        // The bound is inclusive: 51 of the values 0 to 99 choose +1 (right), and 49 choose -1
        // (left).
        int dodgeSide = Random.Range(0, 100) <= 50 ? 1 : -1;
        // A 2 unit ray from 0.2 above the position, against ground and default layers, decides
        // whether that side is free; if it is blocked the enemy stays put but the hit is still
        // dodged.
        bool isBlock = Physics.Raycast(curTransform.position + Vector3.up * 0.2f, curTransform.right * dodgeSide, 2, ConstData.GroundLayerMask | ConstData.DefaultLayer);
        if (!isBlock)
        {
            // The step equals the ray length; for a left dodge the line effect is turned 180
            // degrees about Y so it points the way the enemy moved.
            curTransform.position = curTransform.position + curTransform.right * 2 * dodgeSide;
            if (dodgeSide == -1)
            {
                DodgeLineObj.transform.localEulerAngles = new Vector3(0, 180, 0);
            }
            else
            {
                DodgeLineObj.transform.localEulerAngles = Vector3.zero;
            }
            DodgeLineObj.gameObject.SetActive(true);
        }

    }

    private void CheckBodyTransparent()
    {
        // When the timer crosses 0, every renderer gets oldMaterial back, once per dodge.
        if (transparentTm > 0)
        {
            transparentTm -= Time.deltaTime;
            if (transparentTm <= 0)
            {
                for (int i = 0; i < BodyTfs.Length; i++)
                {
                    BodyTfs[i].material = this.oldMaterial;
                }
            }
        }
    }

}
