/*
 * Drives a boss enemy built on Enemy. Spawn setup reads a per-level UltimateBossSheet, and each
 * frame Update runs CheckAttack, then UpdateInterruptTM, then DoMove while the boss is awake.
 * CheckAttack picks between two melee attacks and two catch skills using a distance band, the
 * facing angle, a random roll and the skill cooldowns, and stores the chosen damage in curDamage
 * for GetDamage. ReceiveAttack records HP before ReduceHp so SetEnemyHurtType can start a hurt
 * reaction when HP crosses a threshold built at spawn, or when a random defend shield is used up.
 * The catch-skill and camera scripts read distance, speed and config through the public getters.
 */
using UnityEngine;
using System.Collections.Generic;

public class UltimateBoss : Enemy
{
    /// <summary>
    /// HideAllSkill indexes this array by the positions of Skills, so it is expected to hold an
    /// entry for each of them.
    /// </summary>
    public NormalSkill[] SkillSuccess;

    private UltimateBossSheet curBossConfig;

    /// <summary>
    /// HP values at which a hit triggers the hurt state. They are built once in SpawnInit, in
    /// descending order.
    /// </summary>
    private List<float> HurtHpPercent;

    /// <summary>
    /// Seconds left before skill 0 may be chosen again. CheckAttack counts it down, except while
    /// skill 0 itself is playing.
    /// </summary>
    private float skill0Cd;
    private float skill1Cd;
    /// <summary>
    /// Seconds before another defend may start. It does not count down while a defend is active.
    /// </summary>
    private float defendCd;
    private bool isDefend;

    public AudioClip enemyComeAudioClip;
    public AudioClip enemyDeadAudioClip;

    /// <summary>
    /// curHp just before the current hit's ReduceHp. It is compared with curHp afterwards to detect
    /// a threshold crossing.
    /// </summary>
    private float beforeHp;
    /// <summary>
    /// Damage of the attack or skill last chosen in CheckAttack. GetDamage returns it, so it is 0
    /// until the first choice is made.
    /// </summary>
    private float curDamage;

    public override void SpawnInit(EnemyType et, int enemyLevel, EnemyState findTargetState, int comeStateI, float comeStateStayTm = 0f, bool isSceneEnemy = false, float wakeUpRadius = 0f)
    {
        // isBoss is set before base.SpawnInit runs, so it is already true for anything the base
        // setup reads.
        isBoss = true;
        base.SpawnInit(et, enemyLevel, findTargetState, comeStateI, comeStateStayTm, isSceneEnemy, wakeUpRadius);
        // This must run before the threshold loop below, which needs curBossConfig and HP.
        InitEnemyAttribute();

        // Builds thresholds by repeatedly subtracting hurt0Per of max HP while more than one step
        // remains. For example, HP 1000 and hurt0Per 0.25 give 750, 500 and 250. The loop then
        // stops because 250 is not greater than 250, so no threshold at 0 is added.
        HurtHpPercent = new List<float>();
        float tempHp = HP;
        float hpPer = curBossConfig.hurt0Per;
        while (tempHp > HP * hpPer)
        {
            tempHp = tempHp - HP * hpPer;
            HurtHpPercent.Add(tempHp);
        }

        SoundManager.self.SetEffectAC(enemyComeAudioClip);
    }

    private void InitEnemyAttribute()
    {
        // Reads row 0 of UltimateBossConfig indexed by level, so level must be a valid index into
        // that row.
        curBossConfig = ConfigData.Instance().UltimateBossConfig[0][level];

        HP = curBossConfig.life;
        curHp = HP;
    }

    private void Update()
    {
        // The animator state is refreshed before the game-state check, so isNameWithCurStateStype
        // sees current data even when gamestate is not 游戏中.
        animaInfo = animator.GetCurrentAnimatorStateInfo(0);
        if(GameManager.instance.gamestate != GameState.游戏中)
        {
            return;
        }

        // CheckAttack runs before DoMove, so movement uses this frame's isArriveGoal and state
        // choice.
        if (isBeWake)
        {
            CheckAttack();
        }

        UpdateInterruptTM();

        if (isBeWake)
        {
            this.DoMove();
        }
    }

    public override void DoMove()
    {
        base.DoMove();

        // Once the boss is in range and idle, it turns toward the target at 3 times deltaTime per
        // frame. The second line keeps only yaw, so the boss never tilts toward a target above or
        // below it.
        if (isArriveGoal && curState == EnemyState.待机)
        {
            Vector3 turnDir = target.position - curTransform.position;
            curTransform.rotation = Quaternion.Lerp(curTransform.rotation, Quaternion.LookRotation(turnDir), Time.deltaTime * 3f);
            curTransform.rotation = Quaternion.Euler(0f, curTransform.eulerAngles.y, 0f);
        }
    }

    public override void SetEnemyWaken(bool isNeedChangeWakeUp)
    {
        base.SetEnemyWaken(isNeedChangeWakeUp);
        // The integer Random.Range excludes 100, so values 50 to 99 give an even split. Half the
        // time the boss wakes straight into stopBeforeState; otherwise it plays EnemyState.挑衅
        // first without setting isBeWake here.
        if (UnityEngine.Random.Range(0, 100) >= 50)
        {
            isBeWake = true;
            ChangerEnemyState(stopBeforeState, 0);
        }
        else
        {
            ChangerEnemyState(EnemyState.挑衅, 0);
        }                  
    }

    private void CheckAttack()
    {
        // Decisions are skipped while frozen or in ChapterType.金猪关卡, but the cooldown countdowns
        // further down still run.
        if(isBeForzen == false && GameManager.instance.curChapterType != ChapterType.金猪关卡)
        {
            // This is reset every frame, and only the nearest band sets it true again. When it
            // stays false, the end of this method sends an idle boss back to stopBeforeState.
            isArriveGoal = false;
            //检测是否攻击
            if (Vector3.Distance(curTransform.position, target.position) <= curBossConfig.attack0FindRadius)
            {
                // For example, attack0Probability 0.3 lets values 0 to 30 pass, which is 31 of the
                // 100 possible. Attack 0 also needs the target within 30 degrees of forward.
                if (curState == EnemyState.待机 &&
                Random.Range(0, 100) <= (curBossConfig.attack0Probability * 100f)
                && Vector3.Angle(curTransform.forward,target.position - curTransform.position) <= 30f)
                {
                    curAttackI = 0;
                    curDamage = curBossConfig.attack0Damage;
                    ChangerEnemyState(EnemyState.攻击, curAttackI);
                }
                else
                {
                    // When in range but not attacking, the boss stops chasing by entering
                    // EnemyState.待机 and turns toward the target if it is more than 30 degrees off.
                    if (curState == stopBeforeState)
                    {
                        ChangerEnemyState(EnemyState.待机, 0);
                    }
                    isArriveGoal = true;

                    if(curState == EnemyState.待机 && Vector3.Angle(curTransform.forward, target.position - curTransform.position) > 30f)
                    {
                        Vector3 turnDir = target.position - curTransform.position;
                        curTransform.rotation = Quaternion.Lerp(curTransform.rotation, Quaternion.LookRotation(turnDir), Time.deltaTime * 3f);
                        curTransform.rotation = Quaternion.Euler(0f, curTransform.eulerAngles.y, 0f);
                    }
                }
            }
            else if (Vector3.Distance(curTransform.position, target.position) <= curBossConfig.attack1FindRadius && Vector3.Angle(curTransform.forward, target.position - curTransform.position) <= 20f)
            {
                // Branches are checked nearest first, so attack 1 is only considered beyond
                // attack0FindRadius. It needs a tighter 20-degree facing and, unlike attack 0, can
                // start while the boss is still in stopBeforeState.
                if ((curState == EnemyState.待机 || curState == stopBeforeState))
                {
                    if (UnityEngine.Random.Range(0, 100) <= (curBossConfig.attack1Probability) * 100f)
                    {
                        curAttackI = 1;
                        curDamage = curBossConfig.attack1Damage;
                        ChangerEnemyState(EnemyState.攻击, curAttackI);
                    }                  
                }
            }
            else if (Vector3.Distance(curTransform.position, target.position) >= curBossConfig.skill0CatchMinDistance &&
                    Vector3.Distance(curTransform.position, target.position) <= curBossConfig.skill0CatchMaxDistance)
            {
                if ((curState == EnemyState.待机 || curState == stopBeforeState))
                {                   
                    // Skill 0 needs its cooldown at 0 or below, a successful probability roll and
                    // 20-degree facing. The cooldown restarts as the skill begins.
                    if (skill0Cd <= 0 &&
                    Random.Range(0, 100) <= (curBossConfig.skill0Probability * 100f)
                    && Vector3.Angle(curTransform.forward, target.position - curTransform.position) <= 20f)
                    {
                        curSkillI = 0;
                        curDamage = curBossConfig.skill0Damage;
                        skill0Cd = curBossConfig.skill0Cd;
                        ChangerEnemyState(EnemyState.技能, curSkillI);
                    }                  
                }
            }
            else if (Vector3.Distance(curTransform.position, target.position) >= curBossConfig.skill1CatchMinDistance &&
                    Vector3.Distance(curTransform.position, target.position) <= curBossConfig.skill1CatchMaxDistance)
            {
                if ((curState == EnemyState.待机 || curState == stopBeforeState))
                {                   
                    // Same rule as skill 0, used only when the target is outside every nearer
                    // band.
                    if (skill1Cd <= 0 &&
                    Random.Range(0, 100) <= (curBossConfig.skill1Probability * 100f)
                    && Vector3.Angle(curTransform.forward, target.position - curTransform.position) <= 20f)
                    {
                        curSkillI = 1;
                        curDamage = curBossConfig.skill1Damage;
                        skill1Cd = curBossConfig.skill1Cd;
                        ChangerEnemyState(EnemyState.技能, curSkillI);
                    }                  
                }
            }

            // An idle boss outside the attack-0 band returns to stopBeforeState, using the
            // animation index that GetAnimationPlayI picks for it.
            if (curState == EnemyState.待机 && !isArriveGoal)
            {
                ChangerEnemyState(stopBeforeState, GetAnimationPlayI(stopBeforeState));
            }
        }

        // A skill's cooldown is frozen while that skill plays, so the wait counts from the end of
        // the skill. The other skill's cooldown keeps running.
        if (curState != EnemyState.技能 || curSkillI != 0)
        {
            if(skill0Cd > 0)
            {
                skill0Cd -= Time.deltaTime;
            }
        }

        if (curState != EnemyState.技能 || curSkillI != 1)
        {
            if (skill1Cd > 0)
            {
                skill1Cd -= Time.deltaTime;
            }
        }

        // defendCd only runs down once the shield from the last defend is broken.
        if(isDefend == false && defendCd > 0)
        {
            defendCd -= Time.deltaTime;
        }
    }

    public override void ReceiveAttack(AttackParam ap)
    {
        // Hits are ignored once death is pending or done. They are also ignored while invincible,
        // unless ap.isSpecialDead is set.
        if (isWillDead || isDead || (isInvincible && ap.isSpecialDead == false))
        {
            return;
        }

        if (!isDead)
        {
            // Must be stored before ReduceHp for the threshold check in SetEnemyHurtType.
            beforeHp = curHp;
            ReduceHp(ap);
            // Hurt reactions and waking are skipped when this hit leaves the boss about to die.
            if (!isWillDead)
            {
                SetEnemyHurtType(ap);
                if (!isBeWake)
                {
                    isBeWake = true;
                }
            }
            SetHurtEffect(ap.enemySite, ap.hitPoint);
        }
        base.ReceiveAttack(ap);
    }

    public override void SetEnemyHurtType(AttackParam ap)
    {
        // With no defend cooldown running, each hit has a defendProbability chance of starting a
        // defend with a fresh shield of defendValue. For example, 0.2 lets values 0 to 19 pass,
        // which is 20 of 100.
        if(defendCd <= 0 && Random.Range(0, 100) < curBossConfig.defendProbability * 100f)
        {
            isDefend = true;
            curShieldNum = curBossConfig.defendValue;
            defendCd = curBossConfig.defendCd;
        }

        // A defend whose shield has reached 0 ends and forces a hurt reaction if the state allows
        // it. Otherwise the HP thresholds are checked instead.
        if(isDefend == true && curShieldNum <= 0)
        {
            isDefend = false;
            if (CheckStateCanChangeHurt())
            {
                ChangerEnemyState(EnemyState.受伤, 0);
            }
        }
        else
        {
            // Each hit causes at most one hurt reaction. A hit from 800 to 480 with thresholds
            // 750, 500 and 250 crosses both 750 and 500, but triggers once at 750 and then breaks.
            for (int i = 0; i < HurtHpPercent.Count; i++)
            {
                if (beforeHp > HurtHpPercent[i] && curHp <= HurtHpPercent[i])
                {
                    if (CheckStateCanChangeHurt())
                    {
                        ChangerEnemyState(EnemyState.受伤, 0);
                    }
                    break;
                }
            }
        }                       
    }

    /// <summary>
    /// Lists the states a hurt reaction must not interrupt; every other state allows it.
    /// </summary>
    private bool CheckStateCanChangeHurt()
    {
        switch (curState)
        {
            case EnemyState.攻击:
            case EnemyState.受伤:
            case EnemyState.死亡:
            case EnemyState.出场:
            case EnemyState.翻越:
            case EnemyState.起身:
                return false;
            default:
                return true;
        }
    }

    public override void ReduceHp(AttackParam ap)
    {
        base.ReduceHp(ap);
        // curHp is clamped to 0 and isWillDead is set here. ReceiveAttack then uses isWillDead to
        // skip the hurt logic for the killing blow.
        if (curHp <= 0)
        {
            curHp = 0f;
            isWillDead = true;
            SetDeadType(ap);
            SoundManager.self.SetEffectAC(enemyDeadAudioClip);
        }
    }

    public override float GetDamage()
    {
        return curDamage;
    }

    public override void SetEnemyMoveState(EnemyState state)
    {
        base.SetEnemyMoveState(state);
        float moveSpeed = 0f;
        // Only EnemyState.行走 moves the boss; every other state gets speed 0. While defending, it
        // walks at defendSpeed, matching walk animation index 1 from GetAnimationPlayI.
        if (state == EnemyState.行走)
        {
            if (isDefend == true)
            {
                moveSpeed = curBossConfig.defendSpeed;
            }
            else
            {
                moveSpeed = curBossConfig.normalSpeed;
            }                  
            SetEnemyStop(false);
        }
        SetMoveSpeed(moveSpeed);
    }

    //在执行动画之前执行
    public override int GetAnimationPlayI(EnemyState state)
    {
        // Index 1 selects the defending walk animation; every other case uses 0.
        int i = 0;
        if (state == EnemyState.行走 && isDefend == true)
        {
            i = 1;
        }
        return i;
    }

    public float GetCurSkillMaxCatchDistance()
    {
        // Any curSkillI other than 0 reads skill 1's values.
        return curSkillI == 0 ? curBossConfig.skill0CatchMaxDistance : curBossConfig.skill1CatchMaxDistance;
    }

    public float GetCurSkillMoveSpeed()
    {
        return curSkillI == 0 ? curBossConfig.skill0CatchSpeed : curBossConfig.skill1CatchSpeed;
    }

    public override bool GetIsCanAttackPlayer()
    {
        float angleToTarget = Vector3.Angle(curTransform.forward, target.position - curTransform.position);
        float distanceToTarget = Vector3.Distance(curTransform.position, target.position);
        // During an attack, the hit only lands if the target is inside the configured angle and
        // radius of the current attack. Any other state reports true.
        if (curState == EnemyState.攻击)
        {
            if (curAttackI == 0)
            {
                return angleToTarget <= curBossConfig.attack0Angle && distanceToTarget <= curBossConfig.attack0Raiuds;
            }
            else
            {
                return angleToTarget <= curBossConfig.attack1Angle && distanceToTarget <= curBossConfig.attack1Raiuds;
            }
        }

        return true;
    }

    public override bool isNameWithCurStateStype()
    {
        // Matches the current state to the animator state read in Update by building names such as
        // Attack0 or Hurt1. EnemyState.技能 is accepted without a name check.
        if (curState == EnemyState.攻击 && animaInfo.IsName("Attack" + curAttackI))
        {
            return true;
        }

        if(curState == EnemyState.技能)
        {
            return true;
        }

        if (curState == EnemyState.受伤 && animaInfo.IsName("Hurt" + (int)curHurtType))
        {
            return true;
        }
        if (curState == EnemyState.翻越 && animaInfo.IsName("Roll" + curRollI))
        {
            return true;
        }
        return false;
    }

    public UltimateBossSheet GetCurBossConfig()
    {
        return curBossConfig;
    }

    public override void GetMonsterDrop(string drop)
    {
        // The passed drop is ignored; the drop id always comes from this boss's config.
        base.GetMonsterDrop(curBossConfig.drop);
        //掉落id放在这里
    }

    public override void HideAllSkill()
    {
        base.HideAllSkill();

        for(int i=0;i<Skills.Length;i++)
        {
            SkillSuccess[i].gameObject.SetActive(false);
        }
    }
}
