/*
 * Runs an axe enemy whose Update, while the game is running, checks arrival at the target, counts
 * interrupt time, picks normal attacks and then moves. Hits go through ReceiveAttack and ReduceHp:
 * a lethal hit only sets the death state, while a hit that crosses hurt1Per of max HP makes the
 * enemy berserk, after which CheckIsArriveGoal sends every idle straight into the skill and
 * CheckAttack stops choosing attacks. Attack choice and reach are linked: GetAnimationPlayI stores
 * the attack index and its damage, which GetDamage returns and GetIsCanAttackPlayer uses to pick
 * angle and radius. SpawnInit must run before any hit, because it builds the hurt threshold list.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Axe enemy with two normal attacks that turns berserk below a configured health share and then
/// only uses its skill.
/// </summary>
public class HatchetEnemy : Enemy
{
    /// <summary>
    /// Health values in descending order, built in SpawnInit; a hit that takes curHp from above one
    /// of them to at or below it plays the normal hurt reaction.
    /// </summary>
    private List<float> HurtHpPercent;
    /// <summary>
    /// Berserk flag, set once when health crosses hurt1Per of max HP; nothing in this class clears
    /// it.
    /// </summary>
    private bool isKuangBao;
    public AudioClip HurtOrDeadAudioClip;
    /// <summary>
    /// Health before the current hit, so each threshold fires only on the hit that crosses it.
    /// </summary>
    private float beforeHp;
    /// <summary>
    /// Damage of the attack or skill in progress, set when it is chosen and returned by GetDamage.
    /// </summary>
    private float curDamage;

    public override void SpawnInit(EnemyType et, int enemyLevel, EnemyState findTargetState, int comeStateI, float comeStateStayTm = 0, bool isSceneEnemy = false, float wakeUpRadius = 0)
    {
        base.SpawnInit(et, enemyLevel, findTargetState, comeStateI, comeStateStayTm, isSceneEnemy, wakeUpRadius);
        // Must run before the loop below, which reads HP.
        InitEnemyAttribute();
        HurtHpPercent = new List<float>();
        float temHp = HP;
        // Size of each hurt step as a fraction of max HP; with 0.3 and HP 100 the thresholds are
        // 70, 40 and 10.
        float tempPer= ConfigData.Instance().hatchetEnemyConfig[0][level].hurt0Per;
        findTargetRadius = ConfigData.Instance().hatchetEnemyConfig[0][level].targetFindRadius;
        // A step of zero or less would never end this loop.
        while (temHp > HP * tempPer)
        {
            temHp -= HP * tempPer;
            HurtHpPercent.Add(temHp);
        }
    }


    private void InitEnemyAttribute()
    {
        HP = ConfigData.Instance().hatchetEnemyConfig[0][level].life;
        curHp = HP;
        // The cooldown is a fixed half second, not read from config like the other stats.
        attackCd = 0.5f;
    }

    void Update()
    {
        if (GameManager.instance.gamestate != GameState.游戏中)
        {
            return;
        }
        animaInfo = animator.GetCurrentAnimatorStateInfo(0);
        if (isBeWake)
        {
            // Arrival is updated before CheckAttack, so attacks are chosen from this frame's
            // isArriveGoal.
            CheckIsArriveGoal();
        }
        UpdateInterruptTM();
        CheckAttack();
        if (isBeWake)
        {
            DoMove();
        }
    }

    /// <summary>
    /// After base movement, an arrived enemy in idle or skill state eases its facing toward the
    /// target at a rate of 3 per second, keeping only yaw.
    /// </summary>
    public override void DoMove()
    {
        base.DoMove();
        if (isArriveGoal)
        {
            if (curState == EnemyState.待机 || curState == EnemyState.技能)
            {
                Vector3 tempDir = target.position - curTransform.position;
                curTransform.rotation = Quaternion.Lerp(curTransform.rotation, Quaternion.LookRotation(tempDir), Time.deltaTime * 3);
                curTransform.rotation = Quaternion.Euler(0, curTransform.eulerAngles.y, 0);
            }
        }
    }

    /// <summary>
    /// 检测怪物是否够寻找到怪物
    /// </summary>
    private void CheckIsArriveGoal()
    {
        if (target != null)
        {
            // While berserk, every return to idle goes straight into the skill with its own
            // damage.
            if (isKuangBao && curState == EnemyState.待机)
            {
                // Cleared so the range check below re-detects arrival; in range it is set true
                // again in this same call, and as the state is no longer idle, nothing changes it
                // back.
                isArriveGoal = false;
                ChangerEnemyState(EnemyState.技能, GetAnimationPlayI(EnemyState.技能));
                // Skill damage replaces whatever attack damage was chosen last.
                curDamage = ConfigData.Instance().hatchetEnemyConfig[0][level].attack2Damage;
            }
            if (Vector3.Distance(target.position, curTransform.position) <= findTargetRadius)
            {
                if (!isArriveGoal)
                {
                    isArriveGoal = true;
                    // A berserk enemy does not drop to idle on arrival.
                    if (!isKuangBao && curState == stopBeforeState)
                        ChangerEnemyState(EnemyState.待机, GetAnimationPlayI(EnemyState.待机));

                }
            }
            else
            {
                // Leaving range always clears arrival, but only a non-berserk idle enemy resumes
                // its pre-stop state.
                isArriveGoal = false;
                if (curState == EnemyState.待机 && isKuangBao == false)
                {

                    ChangerEnemyState(stopBeforeState, GetAnimationPlayI(stopBeforeState));
                }
            }
        }
    }

    private void CheckAttack()
    {
        // Normal attacks are only used when not berserk, not frozen and not on the gold pig
        // chapter type.
        if (isArriveGoal && !isKuangBao && !isBeForzen && GameManager.instance.curChapterType != ChapterType.金猪关卡)
        {
            if (curAttackCd <= 0)
            {
                if (curState == EnemyState.待机)
                {
                    // Turns toward the target until it is within 30 degrees, then attacks.
                    if (Vector3.Angle(curTransform.forward, target.position - curTransform.position) > 30)
                    {
                        Vector3 tempDir = target.position - curTransform.position;
                        curTransform.rotation = Quaternion.Lerp(curTransform.rotation, Quaternion.LookRotation(tempDir), Time.deltaTime * 3);
                        curTransform.rotation = Quaternion.Euler(0, curTransform.eulerAngles.y, 0);
                    }
                    else
                    {
                        ChangerEnemyState(EnemyState.攻击, GetAnimationPlayI(EnemyState.攻击));
                        curAttackCd = attackCd;
                        // The cooldown does not count down until something outside these files
                        // allows it again.
                        isCanReduceAttackCd = false;
                    }
                }
            }
            else
            {
                // The cooldown only runs down while the outer check holds, so a berserk, frozen or
                // far enemy keeps its remaining cooldown.
                if (isCanReduceAttackCd)
                    curAttackCd -= Time.deltaTime;
            }
        }
    }

    public override void ReceiveAttack(AttackParam ap)
    {
        // Hits are ignored once dying or dead, and while invincible unless the attack is a special
        // kill.
        if (isWillDead || isDead || (isInvincible && !ap.isSpecialDead))
        {
            return;
        }
        if (!isDead)
        {
            beforeHp = curHp;
            ReduceHp(ap);
            // On a lethal hit ReduceHp has already set the death state, so no hurt or berserk
            // reaction plays.
            if (!isWillDead)
            {
                // Crossing the berserk threshold takes priority over the ordinary hurt thresholds
                // for that hit.
                if (beforeHp > HP * ConfigData.Instance().hatchetEnemyConfig[0][level].hurt1Per && curHp <= HP * ConfigData.Instance().hatchetEnemyConfig[0][level].hurt1Per)
                {
                    // With hurt1Per 0.5 and HP 100, a hit from 55 to 45 sets berserk and plays
                    // hurt variant 1; later hits start at or below 50 and never cross it again.
                    isKuangBao = true;
                    ChangerEnemyState(EnemyState.受伤, 1);
                    ShowTalkPanelEvent ste = new ShowTalkPanelEvent((int)EnemyTalkType.怪物狂暴, string.Empty);
                    ste.id = 1;
                    GameEventDispatcher.dispatcherEvent(null, ste);
                }
                else
                {
                    for (int i = 0; i < HurtHpPercent.Count; i++)
                    {
                        if (beforeHp > HurtHpPercent[i] && curHp <= HurtHpPercent[i])
                        {
                            ChangerEnemyState(EnemyState.受伤, 0);
                            SoundManager.self.SetEffectAC(HurtOrDeadAudioClip);
                            SetEnemyHurtType(ap);
                            break;
                        }
                    }

                }
                // Any hit the enemy survives wakes it.
                if (!isBeWake)
                {
                    isBeWake = true;
                }
            }

            // The hit effect plays on lethal hits too, and the base handling runs after it in
            // every case that gets past the early return.
            SetHurtEffect(ap.enemySite, ap.hitPoint);
        }
        base.ReceiveAttack(ap);
    }

    /// <summary>
    /// Half the time the enemy starts moving at once; otherwise it plays the taunt state.
    /// </summary>
    public override void SetEnemyWaken(bool isNeedChangeWakeUp)
    {
        base.SetEnemyWaken(isNeedChangeWakeUp);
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

    /// <summary>
    /// Walking uses normalSpeed and the berserk skill uses violentSpeed; every other state, running
    /// included, sets speed to zero here.
    /// </summary>
    public override void SetEnemyMoveState(EnemyState state)
    {
        base.SetEnemyMoveState(state);
        float speed = 0;
        if (state == EnemyState.行走)
        {
            speed = ConfigData.Instance().hatchetEnemyConfig[0][level].normalSpeed;
            SetEnemyStop(false);
        }
        else if (state == EnemyState.技能)
        {
            speed = ConfigData.Instance().hatchetEnemyConfig[0][level].violentSpeed;
            SetEnemyStop(false);
        }
        SetMoveSpeed(speed);
    }

    /// <summary>
    /// Returns the animation variant for a state and stores related values as it goes: for an
    /// attack, the index and its damage; for walk or run, the move speed. States other than attack
    /// return 0.
    /// </summary>
    public override int GetAnimationPlayI(EnemyState state)
    {
        int animI = 0;
        if (state == EnemyState.攻击)
        {
            // About 30% of attacks use the second attack and its damage.
            animI = UnityEngine.Random.Range(0, 100) >= 70 ? 1 : 0;
            // Kept so GetIsCanAttackPlayer judges reach by the attack that was actually picked.
            curAttackI = animI;
            curDamage = (animI == 0 ? ConfigData.Instance().hatchetEnemyConfig[0][level].attack0Damage : ConfigData.Instance().hatchetEnemyConfig[0][level].attack1Damage);
        }
        else if (state == EnemyState.行走 || state == EnemyState.跑步)
        {
            if (isKuangBao)
            {
                curMoveSpeed = ConfigData.Instance().hatchetEnemyConfig[0][level].violentSpeed;
            }
            else
            {
                curMoveSpeed = ConfigData.Instance().hatchetEnemyConfig[0][level].normalSpeed;
            }
        }
        return animI;
    }

    /// <summary>
    /// Reaching zero clamps health, sets the death flag, picks the death type from the hit and
    /// plays the sound; ReceiveAttack reads the flag right after this returns.
    /// </summary>
    public override void ReduceHp(AttackParam ap)
    {
        base.ReduceHp(ap);
        if (curHp <= 0)
        {
            curHp = 0;
            isWillDead = true;
            SetDeadType(ap);
            SoundManager.self.SetEffectAC(HurtOrDeadAudioClip);
        }
    }

    public override float GetDamage()
    {
        return curDamage;
    }

    public override bool GetIsCanAttackPlayer()
    {
        // The angle and radius used depend on berserk state and the last attack picked;
        // attackRadius is overwritten on each call.
        float tempAng = Vector3.Angle(curTransform.forward, target.position - curTransform.position);
        // Both branches below overwrite this default.
        float attackAngle = 90;
        if (isKuangBao)
        {
            attackAngle = ConfigData.Instance().hatchetEnemyConfig[0][level].attack2Angle;
            attackRadius = ConfigData.Instance().hatchetEnemyConfig[0][level].attack2Raiuds;
        }
        else
        {
            attackAngle = (curAttackI == 0 ? ConfigData.Instance().hatchetEnemyConfig[0][level].attack0Angle : ConfigData.Instance().hatchetEnemyConfig[0][level].attack1Angle);
            attackRadius = (curAttackI == 0 ? ConfigData.Instance().hatchetEnemyConfig[0][level].attack0Raiuds : ConfigData.Instance().hatchetEnemyConfig[0][level].attack1Raiuds);
        }

        // With angle 60 and radius 3, a target 40 degrees off and 2.5 units away is hit, while one
        // 70 degrees off is missed; the angle includes height difference, as the direction is not
        // flattened.
        return tempAng <= attackAngle && Vector3.Distance(curTransform.position, target.position) <= attackRadius;
    }
    public override void GetMonsterDrop(string drop)
    {
        // The drop argument is ignored; the drop comes from this level's config row.
        base.GetMonsterDrop(ConfigData.Instance().hatchetEnemyConfig[0][level].drop);
    }
}
