/*
 * Drives a configurable melee enemy each frame. SpawnInit loads its stats from
 * ConfigData.enemyConfigdata for its type and level. While the game state is GameState.游戏中, Update
 * runs these steps in a fixed order: arrival check, interrupt timer, force push, attack cooldown,
 * wake-up check, then movement. Coming within findTargetRadius flips isArriveGoal and moves the
 * enemy between stopBeforeState and EnemyState.待机, and CheckAttack only fires from 待机 once
 * curAttackCd has run out. Hits go through ReceiveAttack, which reduces HP, decides whether a hurt
 * animation may interrupt the current state, and hands a dying enemy to SetDead.
 */
using UnityEngine;

public class NormalEnemy : Enemy
{
    //刚体
    private Rigidbody curRigidbody;

    /// <summary>
    /// 便于机器人程序调用设置
    /// </summary>
    public override void SpawnInit(EnemyType et, int enemyLevel, EnemyState findTargetState, int comeStateI, float comeStateStayTm = 0.0f, bool isSceneEnemy = false, float wakeUpRadius = 0.0f)
    {
        // InitEnemyAttribute reads curEnemyType and level, so it runs after the base setup that
        // receives et and enemyLevel.
        base.SpawnInit(et, enemyLevel, findTargetState, comeStateI, comeStateStayTm, isSceneEnemy, wakeUpRadius);

        InitEnemyAttribute();

        curRigidbody = GetComponent<Rigidbody>();

        // A drop-in entrance (ComeState.掉落出现) also spawns the shared entrance effect from the pool
        // at the enemy's position.
        if (curComeStateI == (int)ComeState.掉落出现)
        {
            ResourcePool.Instance.Spawn(GameManager.instance.ComeStateEffectObj, curTransform.position, Quaternion.identity);
        }
    }

    /// <summary>
    /// 初始化怪物相关数据
    /// </summary>
    private void InitEnemyAttribute()
    {
        // Every stat is read from the same config row, indexed by enemy type and then level; HP
        // keeps the maximum and curHp starts full.
        HP = ConfigData.Instance().enemyConfigdata[(int)curEnemyType][level].life;
        curHp = HP;

        // Both arms share armHp and both legs share legHp.
        leftArmHp = rightArmHp = ConfigData.Instance().enemyConfigdata[(int)curEnemyType][level].armHp;
        leftLegHp = rightLegHp = ConfigData.Instance().enemyConfigdata[(int)curEnemyType][level].legHp;

        ShieldNum = ConfigData.Instance().enemyConfigdata[(int)curEnemyType][level].shieldValue;

        attackCd = ConfigData.Instance().enemyConfigdata[(int)curEnemyType][level].attackCd;
        findTargetRadius = ConfigData.Instance().enemyConfigdata[(int)curEnemyType][level].targetFindradius;
        attackRadius = ConfigData.Instance().enemyConfigdata[(int)curEnemyType][level].attackRadius;

        // Integer Random.Range(0, 100) yields 0 to 99, so half of the spawns start with a full
        // attack cooldown; the rest keep curAttackCd as it is (0 on a fresh instance) and can
        // attack as soon as they arrive.
        if (Random.Range(0, 100) < 50)
        {
            curAttackCd = attackCd;
        }

        curShieldNum = ShieldNum;
    }

    void Update()
    {
        // No AI step runs outside GameState.游戏中.
        if (GameManager.instance.gamestate != GameState.游戏中) return;
        // animaInfo is refreshed first, so later steps in this frame see the current layer 0
        // animator state.
        animaInfo = animator.GetCurrentAnimatorStateInfo(0);

        // The arrival check runs before CheckAttack because CheckAttack only acts once
        // isArriveGoal is true.
        if (isBeWake)
        {
            CheckIsArriveGoal();
        }

        UpdateInterruptTM();
        SetEnemyAddForce();

        CheckAttack();

        // Only enemies of type 普通敌人 poll the wake-up distance here.
        if (curlevelEnemyType == levelEnemyType.普通敌人)
        {
            SceneEnemyCheckPlayerInAttackRadius();
        }

        // Movement runs last, after any state changes made earlier in the frame.
        if (isBeWake) DoMove();
    }

    /// <summary>
    /// 怪物移动方法
    /// </summary>
    public override void DoMove()
    {
        base.DoMove();

        // At the goal the enemy turns gradually: Lerp with t = Time.deltaTime * 3 covers about 5%
        // of the remaining rotation per frame at 60 fps. The next step keeps only yaw, so the
        // enemy never tilts toward a higher or lower target.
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
            // Arrival uses findTargetRadius, not attackRadius. Entering it sets isArriveGoal once
            // and switches to 待机 only if the enemy is still in stopBeforeState. It also snaps the
            // facing to the target on the horizontal plane.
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
                // Leaving the radius clears isArriveGoal only while idle. An attacking or hurt
                // enemy keeps the flag until it is back in 待机, and is then sent back to
                // stopBeforeState.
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
    /// <summary>
    /// Attacks only while at the goal, not frozen and not in a ChapterType.金猪关卡 chapter. A finished
    /// cooldown waits for 待机, then starts the attack and reloads curAttackCd from attackCd. It also
    /// sets isCanReduceAttackCd false, which pauses the countdown until that flag is set true
    /// again.
    /// </summary>
    private void CheckAttack()
    {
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
    }

    /// <summary>
    /// 被技能攻击
    /// </summary>
    public override void ReceiveAttack(AttackParam ap)
    {
        // Dying enemies ignore hits; invincible ones ignore every hit except those with
        // isSpecialDead set.
        if(isWillDead || (isInvincible && ap.isSpecialDead == false))
            return;         

        if (isWillDead == false)
        {
            // ReduceHp may set isWillDead, so a hurt state is chosen only if the enemy survived
            // the hit, while the hurt effect plays either way.
            ReduceHp(ap);

            if (isWillDead == false)
            {
                SetEnemyHurtType(ap);
            }

            SetHurtEffect(ap.enemySite, ap.hitPoint);
        }

        base.ReceiveAttack(ap);

        // After the base handling, an enemy marked dying by this hit is passed to SetDead.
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

        // A new hurt state needs both the previous hurt type and the current state to allow it.
        bool isCanChangeHurtState = CheckHurtStateCanChangeHurt() && CheckStateCanChangeHurt(ap.enemySite);
        if (isCanChangeHurtState)
        {
            if (curHurtType == HurtType.重度受伤1 || curHurtType == HurtType.重度受伤2)
            {
                // Heavy hits push the enemy back at forceSpeed 3, unless a push is already running
                // or the enemy is against a wall.
                if (isForceMove == false && isColliderOnWall == false)
                {
                    isForceMove = true;

                    forceSpeed = 3.0f;
                }
            }

            // beforeHurtType records the accepted hurt so the next hit is judged against it; the
            // hurt type's integer value is also the animation index.
            beforeHurtType = curHurtType;

            ChangerEnemyState(EnemyState.受伤, (int)curHurtType);
        }
        else
        {
            // A rejected hurt restores curHurtType so it keeps matching the hurt still playing.
            curHurtType = beforeHurtType;
        }
    }

    //检查受击状态是否可以转换成受击状态
    private bool CheckHurtStateCanChangeHurt()
    {
        // Gates by previous hurt: after a head, leg or belly hurt any hurt may follow; after an
        // arm hurt only 断腿倒地; after a heavy hurt only arm hurts or 断腿倒地. Example: previous 左手受伤
        // and new 头部受伤 returns false. Any other previous type returns false.
        switch (beforeHurtType)
        {
            case HurtType.头部受伤:
            case HurtType.腿部受伤:
            case HurtType.腹部受伤:
                return true;
            case HurtType.左手受伤:
            case HurtType.右手受伤:
                if (curHurtType == HurtType.断腿倒地)
                    return true;
                else
                    return false;
            case HurtType.重度受伤1:
            case HurtType.重度受伤2:
                if (curHurtType == HurtType.左手受伤 || curHurtType == HurtType.右手受伤 || curHurtType == HurtType.断腿倒地)
                    return true;
                else
                    return false;
        }

        return false;
    }

    //检查怪物当前状态是否可以转换成受击状态
    private bool CheckStateCanChangeHurt(EnemySite es)
    {
        switch (curState)
        {
            // Death, entrance, climbing, skill and getting up are never interrupted by a hurt.
            case EnemyState.死亡:
            case EnemyState.出场:
            case EnemyState.翻越:
            case EnemyState.技能:
            case EnemyState.起身:
                return false;
            case EnemyState.攻击:
                // An attack is only interrupted by a hit on a limb whose HP is already 0 or less.
                // For example, a left-arm hit returns true with leftArmHp 0 and false with
                // leftArmHp 20.
                if ((es == EnemySite.左手 && leftArmHp <= 0) || (es == EnemySite.右手 && rightArmHp <= 0) || (es == EnemySite.左腿 && leftLegHp <= 0) || (es == EnemySite.右腿 && rightLegHp <= 0))
                    return true;
                else
                    return false;
            default:
                return true;
        }
    }

    //怪物唤醒转换状态
    public override void SetEnemyWaken(bool isNeedChangeWakeUp)
    {
        base.SetEnemyWaken(isNeedChangeWakeUp);

        // Only the two lying-down entrance states play 起身, using the entrance index as the
        // animation index; that branch leaves isBeWake unchanged. Every other wake sets isBeWake
        // at once and resumes stopBeforeState.
        if (isNeedChangeWakeUp && (curComeStateI == (int)ComeState.起立地上0 || curComeStateI == (int)ComeState.起立地上2))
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

        // A sleeping enemy wakes, with the get-up check, once the target is within wakeUpRadius;
        // after isBeWake is true this check returns at once.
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

        // Any state other than 行走 or 跑步 leaves the speed at 0. With either leg broken, walking
        // uses crawlSpeed instead of walkSpeed. Both moving states call SetEnemyStop(false) before
        // the speed is applied.
        float speed = 0;

        //设置速度
        if (state == EnemyState.行走)
        {
            if (isLeftLegBroken || isRightLegBroken)
            {
                speed = ConfigData.Instance().enemyConfigdata[(int)curEnemyType][level].crawlSpeed;
            }
            else
            {
                speed = ConfigData.Instance().enemyConfigdata[(int)curEnemyType][level].walkSpeed;
            }

            SetEnemyStop(false);
        }
        else if (state == EnemyState.跑步)
        {
            speed = ConfigData.Instance().enemyConfigdata[(int)curEnemyType][level].runSpeed;

            SetEnemyStop(false);
        }

        SetMoveSpeed(speed);
    }

    //通过状态获取随机I动画
    public override int GetAnimationPlayI(EnemyState state)
    {
        int animI = 0;

        // Maps state and limb damage to an animator index; states not listed return 0.
        switch (state)
        {
            case EnemyState.待机:
                animI = (isLeftLegBroken || isRightLegBroken) ? 1 : 0;
                break;
            case EnemyState.攻击:
                // Attack index: any broken leg gives 4, both arms broken 3, left arm only 1 or 2,
                // right arm only 0, otherwise 0 to 3 (integer Random.Range excludes the upper
                // bound). The choice is kept in curAttackI.
                if (isLeftLegBroken || isRightLegBroken)
                {
                    animI = 4;
                }
                else
                {
                    if (isLeftArmBroken && isRightArmBroken)
                    {
                        animI = 3;
                    }
                    else if (isLeftArmBroken)
                    {
                        animI = Random.Range(1, 3);
                    }
                    else if (isRightArmBroken)
                    {
                        animI = 0;
                    }
                    else
                    {
                        animI = Random.Range(0, 4);
                    }
                }

                curAttackI = animI;
                break;
            case EnemyState.行走:
                // Walking picks 0 to 4, or 5 when crawling on a broken leg.
                animI = (isLeftLegBroken || isRightLegBroken) ? 5 : Random.Range(0, 5);
                break;
            case EnemyState.翻越:
                // Climbing with ClimbType.翻越 picks 2 or 3, any other climb type 0 or 1; the result
                // is stored in curRollI.
                if (toClimb == ClimbType.翻越)
                {
                    animI = Random.Range(2, 4);
                }
                else
                {
                    animI = Random.Range(0, 2);
                }
                curRollI = animI;
                break;
        }

        return animI;
    }
    
    //扣除当前血量
    public override void ReduceHp(AttackParam ap)
    {
        base.ReduceHp(ap);
        
        // Any broken leg is lethal here: even with HP left, curHp is forced to 0 and isWillDead
        // set.
        if (curHp <= 0 || isLeftLegBroken || isRightLegBroken)
        {
            curHp = 0;
            isWillDead = true;
        }
    }



    /// <summary>
    /// 获取敌人掉落表掉落物
    /// </summary>
    public override void GetMonsterDrop(string drop)
    {
        // The passed drop string is ignored; the drop always comes from this enemy's config row.
        base.GetMonsterDrop(ConfigData.Instance().enemyConfigdata[(int)curEnemyType][level].drop);
    }
}
