/*
 * Runs one enemy's combat life on top of RoleBase: spawning, state changes, damage to each limb,
 * freezing, climbing, and death with drops and a ragdoll. Every state change goes through
 * ChangerEnemyState, which checks the request with CheckCanChange, lets SetEnemyMoveState switch
 * between the NavMeshAgent and the NavMeshObstacle, and then writes animator parameters. Damage
 * arrives through ReduceHp, which splits it between shield, total HP and the hit limb's own HP,
 * and through ReceiveAttack, which breaks a limb or the head once its HP is used up and raises
 * game events. SetDead unregisters the enemy from GameSceneManager, spawns gold and a ragdoll,
 * reports the kill and destroys the object. SpawnInit must run before any movement or state call,
 * because it fetches the navigation components those calls use.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using System.Linq;

/// <summary>
/// Where the enemy came from. SpawnInit only ever assigns 场景 (when isSceneEnemy is true) or 关卡;
/// 普通敌人 is never set in this class.
/// </summary>
public enum levelEnemyType
{
    场景,
    关卡,
    普通敌人,
}

/// <summary>
/// 基础怪物类
/// </summary>
public class Enemy : RoleBase
{
    /// <summary>
    /// 怪物身体部位，以及相关属性
    /// </summary>
    [System.Serializable]
    public class BodyPart
    {
        /// <summary>
        /// One hittable region of the enemy. SetBodyPartDestroy, SetEnemyHurtType and SetHurtEffect
        /// find a region by comparing part with AttackParam.enemySite.
        /// </summary>
        [CNName("身体部位种类")]
        public EnemySite part;//身体部位种类

        [CNName("身体部位")]
        public Transform partTf;//身体部位
        [CNName("身体部位碰撞体")]
        public Collider[] partCollider;//身体部位碰撞体

        [CNName("身体部位上面附加的物体")]
        public Transform[] partAccessories;//身体部位上面附加的物体

        /// <summary>
        /// Maps each gun type to the hurt reactions it can cause on this part. SetEnemyHurtType
        /// uses the first entry whose gunType matches.
        /// </summary>
        public List<GunTypeHurt> gunTypeHurts;

        [CNName("打中身体部位后的特效")]
        public GameObject bodyBrokenEffect;//打中身体部位后的特效
    }

    [System.Serializable]
    public class GunTypeHurt
    {
        /// <summary>
        /// The broken and non-broken arrays are indexed with Random.Range(0, Length), so each one
        /// used at runtime must hold at least one element.
        /// </summary>
        public GameGunType gunType;
        public HurtType[] brokenHurtType;//打中身体部位后的受伤类型（-1代表没有该爆头受伤动画;）
        public HurtType[] nonBrokenHurtType;//打中身体部位后的受伤类型（-1代表没有该受伤动画）
    }

    /// <summary>
    /// Looked up by linear search on part. The break logic stops at the first match, but
    /// SetHurtEffect spawns an effect for every entry with that site.
    /// </summary>
    public List<BodyPart> enemyBodyParts;//敌人身体部位

    #region 按不同状态分类存储动画类型 初始化怪物时使用

    /// <summary>
    /// 敌人当前状态
    /// </summary>
    public EnemyState curState;

    public EnemyType curEnemyType;

    /// <summary>
    /// Always 场景 or 关卡 after SpawnInit.
    /// </summary>
    public levelEnemyType curlevelEnemyType;

    /// <summary>
    /// Bosses skip the forced hurt reaction in SetEnemyPigHead.
    /// </summary>
    public bool isBoss = false;

    protected float attackRadius;//攻击范围

    protected float findTargetRadius;//发现目标开始追踪的范围

    [System.NonSerialized]
    public float wakeUpRadius;//声响类型的敌人 距离声响多远开始唤醒的半径

    /// <summary>
    /// Set only by SetEnemyDoProvactionEnd, so the switch to stopBeforeState there happens once per
    /// enemy.
    /// </summary>
    protected bool isBeWake;//是否被唤醒

    /// <summary>
    /// The state the enemy moves to after its provocation ends. SpawnInit sets it to
    /// findTargetState, and breaking either leg changes it to 行走.
    /// </summary>
    public EnemyState stopBeforeState = EnemyState.攻击;//中断状态

    #endregion

    #region 当前动作类型及状态

    /// <summary>
    /// Used as the animator AttackI value and as the index into Attacks, so it must stay within
    /// that array.
    /// </summary>
    protected int curAttackI;//当前攻击状态

    protected int curSkillI;//当前技能状态

    protected int curRollI;//当前翻越状态

    /// <summary>
    /// Written by SpawnInit. The 出场 and 起身 branches of ChangerEnemyState read this field rather
    /// than their curStateI argument.
    /// </summary>
    protected int curComeStateI;//当前出现状态

    /// <summary>
    /// Picked by SetEnemyHurtType or forced by SetEnemyPigHead. isNameWithCurStateStype expects the
    /// animator state "Hurt" followed by this value as an int.
    /// </summary>
    protected HurtType curHurtType;//当前受伤类型

    protected HurtType beforeHurtType;//上一次的受伤类型

    protected float ShieldNum;//最大护盾值

    /// <summary>
    /// Absorbs part of each hit in ReduceHp until it reaches zero, and is clamped back to exactly 0
    /// there.
    /// </summary>
    protected float curShieldNum;//（当前护盾值）

    protected float curMoveSpeed = 0.5f;//当前移动速度

    /// <summary>
    /// Limb HP is lowered by ReduceSiteHp and scaled by ForzenEnemy. A value at or below 0 makes
    /// GetIsBroken report the limb as broken, even before ChcekHurtEnemySite sets the matching
    /// flag.
    /// </summary>
    protected float leftArmHp;

    protected float rightArmHp;

    protected float leftLegHp;

    protected float rightLegHp;

    /// <summary>
    /// The player's ground point by default, or a random active NPC; chosen by SetEnemytarget and
    /// used by DoMove and GetIsCanAttackPlayer.
    /// </summary>
    protected Transform target;//攻击的目标点

    public Transform iceBodyCreat;//冻结身体的物体

    public bool isCanReduceAttackCd = true;//发生冰爆效果时 是否可以减少进攻CD的时间

    /// <summary>
    /// While true, ReduceHp leaves limb HP alone, DoMove does nothing, and a kill goes straight to
    /// 销毁 with the ice death effect.
    /// </summary>
    public bool isBeForzen;//是否被冻住

    [System.NonSerialized]
    public bool isLeftLegBroken;//左腿击碎

    [System.NonSerialized]
    public bool isRightLegBroken;//右腿击碎

    [System.NonSerialized]
    public bool isHeadBroken;//头部击碎

    [System.NonSerialized]
    public bool isLeftArmBroken;//左手击碎

    [System.NonSerialized]
    public bool isRightArmBroken;//右手击碎

    public Transform DeadEffectCreatPoint;//死亡效果创建点

    /// <summary>
    /// When true, GetMonsterDrop drops exactly 4 gold whatever the drop table gives.
    /// </summary>
    protected bool isBecomePig;//是否变成了猪

    protected float attackCd;//攻击CD

    public float curAttackCd;//当前攻击CD

    protected bool isInit;//是否已经初始化

    protected bool isStopToDoSomething;//停下做某事

    protected bool isColliderOnWall;//碰到墙壁

    public Transform colliderWallPoint;//碰到墙壁产生的点

    /// <summary>
    /// Called with the GameObject name in SetDead, after the enemy has been removed from the scene
    /// list.
    /// </summary>
    protected StringParamDelegate dieCallBack;

    protected NavMeshAgent agent;

    protected NavMeshObstacle obstacle;

    public NormalSkill[] rollSkills;//翻越组

    [System.NonSerialized]
    public float enemyComeStateStayTm;//出现动作的持续时间

    public GameObject BrokenArmObj;//断手掉落物品

    /// <summary>
    /// Rebuilt on each SetEnemytarget call from the NPCs that are still active.
    /// </summary>
    private List<NPC> tempNpc = new List<NPC>();//临时存储 敌人要攻击的NPC

    /// <summary>
    /// All of these are disabled by SetDeadType once the death state is chosen, so a dying enemy
    /// takes no more hits.
    /// </summary>
    public Collider[] AllBodyColliders;

    #endregion

    #region 击中敌人被击飞方法

    protected bool isForceMove;

    /// <summary>
    /// Backward speed in units per second. It decays by 10 per second in SetEnemyAddForce.
    /// </summary>
    protected float forceSpeed;

    #endregion

    #region 死亡时创建死亡效果

    private RaycastHit deadGroundhit;

    #endregion

    #region 创建布娃娃

    public GameObject enemyRagdoll;

    //以下是创建出来的布娃娃
    public GameObject curEnemyRagdoll;

    #endregion

    #region 慢镜头效果

    //是否是慢镜头设置敌人速度表现
    private bool isSetTimeScale;
    #endregion

    #region 敌人受到冰冻影响的时间

    /// <summary>
    /// True between SetInterrupt(…, true) and the matching end call. The animator is disabled for
    /// that time.
    /// </summary>
    public bool BeInterruptTime;

    private float InterruptTime;

    /// <summary>
    /// Time.time when the interrupt began. UpdateInterruptTM compares it with InterruptTime.
    /// </summary>
    private float curInterruptTm;

    #endregion

    #region 冻结身体

    /// <summary>
    /// Ice gas instance spawned and parented to the enemy by ForzenEnemy, and deactivated when the
    /// freeze ends.
    /// </summary>
    private Transform iceGas;

    #endregion

    #region 金币掉落

    public GameObject dropGoldObj;

    /// <summary>
    /// Written by GetMonsterDrop and never read in this class.
    /// </summary>
    private bool isGetMonsterGold;

    #endregion

    #region 翻越

    /// <summary>
    /// Result of GetObstacleType for the current off-mesh link.
    /// </summary>
    protected ClimbType toClimb;

    public RaycastHit rayhit;

    #endregion

    /// <summary>
    /// Caches the transform before SpawnInit, SetBodyPartDestroy or movement code reads
    /// curTransform.
    /// </summary>
    private void Awake()
    {
        curTransform = transform;
    }

    /// <summary>
    /// Maps straight to the GameObject name, which is also the string passed to dieCallBack.
    /// </summary>
    public string Name
    {
        set
        {
            gameObject.name = value;
        }
        get
        {
            return this.gameObject.name;
        }
    }

    /// <summary>
    /// 能否切换到新状态
    /// </summary>
    /// <param name="state"></param>
    /// <returns></returns>
    private bool CheckCanChange(EnemyState state)
    {
        // Transition rules. From 死亡 only 销毁 is allowed; 销毁 is final; from 受伤 only 待机, 死亡, 销毁,
        // another 受伤 or 自爆 are allowed. Every other current state accepts any request.
        switch (curState)
        {
            case EnemyState.死亡:
                if (state != EnemyState.销毁) return false;
                break;
            case EnemyState.销毁:
                return false;
            case EnemyState.受伤:
                if (state != EnemyState.待机 && state != EnemyState.死亡 && state != EnemyState.销毁 && state != EnemyState.受伤 && state != EnemyState.自爆) return false;
                break;
        }
        return true;
    }

    /// <summary>
    /// 改变敌人状态
    /// </summary>
    /// <param name="state"></param>
    /// <param name="curStateI"></param>
    public void ChangerEnemyState(EnemyState state, int curStateI = 0)
    {
        // A rejected request changes nothing, not even the navigation components.
        if (!CheckCanChange(state))
            return;

        // Set before SetEnemyMoveState so an override can already see the new state.
        curState = state;

        SetEnemyMoveState(state);
        switch (state)
        {
            case EnemyState.待机:
                animator.SetInteger("IdleI", curStateI);
                break;
            case EnemyState.出场:
                // Uses the curComeStateI field set in SpawnInit, not the argument; SpawnInit
                // passes the same value anyway.
                animator.SetInteger("ComeStateI", curComeStateI);
                break;
            case EnemyState.起身:
                animator.SetInteger("WakeUpI", curComeStateI);
                break;
            case EnemyState.攻击:
                // Uses the curAttackI field, so a subclass must choose the attack before asking
                // for this state.
                animator.SetInteger("AttackI", curAttackI);
                break;
            case EnemyState.受伤:
                // Restarts the hurt clip from time 0 even if it is already playing, so a new hit
                // replays it. Callers pass (int)curHurtType so the clip name matches
                // isNameWithCurStateStype.
                animator.Play("Hurt" + curStateI, -1, 0);
                break;
            case EnemyState.死亡:
                animator.SetInteger("DeadI", curStateI);
                //shadow不为null 则隐藏显示
                if (shadowTf != null)
                    shadowTf.gameObject.SetActive(false);
                break;
            case EnemyState.行走:
                animator.SetInteger("WalkI", curStateI);
                break;
            case EnemyState.跑步:
                animator.SetInteger("RunI", curStateI);
                break;
            case EnemyState.销毁:
                // Goes straight into SetDead through YeildDead, which destroys the GameObject, so
                // the StateI parameter below is skipped for this state.
                YeildDead(true);
                if (shadowTf != null)
                    shadowTf.gameObject.SetActive(false);
                break;
            case EnemyState.挑衅:
                animator.SetInteger("ProvactionI", curStateI);
                break;
            case EnemyState.技能:
                // Plays the clip picked by curSkillI; curStateI is ignored for skills.
                animator.Play("Skill" + curSkillI, -1, 0);
                break;
            case EnemyState.翻越:
                animator.SetInteger("RollI", curStateI);
                break;
            case EnemyState.接头:
                animator.Play("DropHead", -1, 0);
                break;
            default:
                break;
        }

        // Every state except 销毁 also writes its enum value to the shared StateI parameter, which
        // the animator controller can use to pick a layer of transitions.
        if (curState != EnemyState.销毁)
            animator.SetInteger(StateI, (int)state);
    }

    /// <summary>
    /// Name of the animator integer parameter that mirrors curState.
    /// </summary>
    protected static string StateI = "StateI";

    /// <summary>
    /// Only handles part breaking. HP is lowered in ReduceHp, which must run first for a limb to
    /// reach 0 here.
    /// </summary>
    public override void ReceiveAttack(AttackParam ap)
    {
        //检测击中敌人身体的某一个部位 部分部位被击碎或打断就修改状态
        ChcekHurtEnemySite(ap);
    }

    /// <summary>
    /// 检测击中敌人身体的某一个部位 部分部位被击碎或打断就修改状态
    /// </summary>
    /// <param name="ap"></param>
    private void ChcekHurtEnemySite(AttackParam ap)
    {
        // Limbs break when their own HP is at or below 0. The head breaks only when isWillDead is
        // already true, so a headshot counts only when it kills.
        switch (ap.enemySite)
        {
            case EnemySite.左手:
                if (!isLeftArmBroken)
                {
                    if (leftArmHp <= 0)
                    {
                        isLeftArmBroken = true;
                        // Hides and detaches the part before the achievement and level goal events
                        // are sent.
                        SetBodyPartDestroy(ap.enemySite, ap.hitPoint);

                        StatisticsAvhieveNumEvent ae = new StatisticsAvhieveNumEvent(Achievetype.打断手);
                        ae.achieveTP = Achievetype.打断手;
                        GameEventDispatcher.dispatcherEvent(null, ae);

                        JudgeAwardLevelGoalEvent jae = new JudgeAwardLevelGoalEvent(AwardLevelGoalType.断肢数);
                        jae.algt = AwardLevelGoalType.断肢数;
                        GameEventDispatcher.dispatcherEvent(null, jae);
                    }
                }
                break;
            case EnemySite.右手:
                if (!isRightArmBroken)
                {
                    if (rightArmHp <= 0)
                    {
                        isRightArmBroken = true;
                        SetBodyPartDestroy(ap.enemySite, ap.hitPoint);


                        StatisticsAvhieveNumEvent ae = new StatisticsAvhieveNumEvent(Achievetype.打断手);
                        ae.achieveTP = Achievetype.打断手;
                        GameEventDispatcher.dispatcherEvent(null, ae);

                        JudgeAwardLevelGoalEvent jae = new JudgeAwardLevelGoalEvent(AwardLevelGoalType.断肢数);
                        jae.algt = AwardLevelGoalType.断肢数;
                        GameEventDispatcher.dispatcherEvent(null, jae);
                    }
                }
                break;
            case EnemySite.左腿:
                if (!isLeftLegBroken)
                {
                    if (leftLegHp <= 0)
                    {
                        isLeftLegBroken = true;
                        SetBodyPartDestroy(ap.enemySite, ap.hitPoint);

                        StatisticsAvhieveNumEvent ae = new StatisticsAvhieveNumEvent(Achievetype.打断腿);
                        ae.achieveTP = Achievetype.打断腿;
                        GameEventDispatcher.dispatcherEvent(null, ae);

                        JudgeAwardLevelGoalEvent jae = new JudgeAwardLevelGoalEvent(AwardLevelGoalType.断肢数);
                        jae.algt = AwardLevelGoalType.断肢数;
                        GameEventDispatcher.dispatcherEvent(null, jae);
                        // With a leg gone, the enemy goes back to walking rather than the state
                        // set at spawn when a provocation ends.
                        stopBeforeState = EnemyState.行走;
                    }
                }
                break;
            case EnemySite.右腿:
                if (!isRightLegBroken)
                {
                    if (rightLegHp <= 0)
                    {
                        isRightLegBroken = true;
                        SetBodyPartDestroy(ap.enemySite, ap.hitPoint);


                        StatisticsAvhieveNumEvent ae = new StatisticsAvhieveNumEvent(Achievetype.打断腿);
                        ae.achieveTP = Achievetype.打断腿;
                        GameEventDispatcher.dispatcherEvent(null, ae);

                        JudgeAwardLevelGoalEvent jae = new JudgeAwardLevelGoalEvent(AwardLevelGoalType.断肢数);
                        jae.algt = AwardLevelGoalType.断肢数;
                        GameEventDispatcher.dispatcherEvent(null, jae);
                        stopBeforeState = EnemyState.行走;
                    }
                }
                break;
            case EnemySite.左脑:
                if (isWillDead)
                {
                    isHeadBroken = true;
                    GameSceneManager.Instance.curHeadKillNum++;

                    // Random.Range(0, 100) returns 0 to 99, so values 0 to 49 give a 50% chance of
                    // a player voice line.
                    if (UnityEngine.Random.Range(0, 100) < 50)
                    {
                        SoundManager.self.SetPlayPlayerSpeak(SoundManager.self
                            .headShootPlayerAc[UnityEngine.Random.Range(0, SoundManager.self.headShootPlayerAc.Length)]);
                    }

                    SetBodyPartDestroy(ap.enemySite, ap.hitPoint);
                    SoundManager.self.SetEffectAC(SoundManager.self
                        .headShootAudioClip[UnityEngine.Random.Range(0, SoundManager.self.headShootAudioClip.Length)]);

                    ResourcePool.Instance.Spawn(GameManager.instance.headBrokenEffect, headPoint.position,
                        Quaternion.identity);
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 部位损毁后 执行时间内容 暂时有：隐藏此部位，生成特效，附加物掉落
    /// </summary>
    /// <param name="es"></param>
    /// <param name="pos"></param>
    private void SetBodyPartDestroy(EnemySite es, Vector3 pos)
    {
        // Only the first matching entry is handled, because of the break at the end.
        for (int i = 0; i < enemyBodyParts.Count; i++)
        {
            if (es == enemyBodyParts[i].part)
            {
                // The HurtEnemySite event is sent for limbs only, not for the head.
                if (es == EnemySite.右腿 || es == EnemySite.右手 || es == EnemySite.左手 || es == EnemySite.左腿)
                    GameEventDispatcher.dispatcherEvent(null, new HurtEnemySite(pos));

                for (int j = 0; j < enemyBodyParts[i].partCollider.Length; j++)
                {
                    enemyBodyParts[i].partCollider[j].gameObject.SetActive(false);
                }

                for (int j = 0; j < enemyBodyParts[i].partAccessories.Length; j++)
                {
                    enemyBodyParts[i].partAccessories[j].gameObject.SetActive(false);
                }

                if (es == EnemySite.左手 || es == EnemySite.右手)
                {
                    // Throws the arm outward on its own side and upward. For a right arm whose
                    // right vector is (1,0,0), the impulse is (2,2,0).
                    Vector3 dir = es == EnemySite.右手 ? curTransform.right : -curTransform.right;
                    dir = dir * 2;
                    dir.y = 2;
                    // The drop spawns at the skinned mesh root bone, so partTf must carry a
                    // SkinnedMeshRenderer when an arm can break.
                    Transform t = ResourcePool.Instance.Spawn(BrokenArmObj, enemyBodyParts[i].partTf.GetComponent<SkinnedMeshRenderer>().rootBone.position, curTransform.rotation);
                    t.GetComponent<Rigidbody>().AddForce(dir, ForceMode.Impulse);
                }

                // When the mesh is merged through BoneInfo, hiding the part would not remove it
                // from the merged mesh. It is destroyed at once so it is gone before CombineMesh
                // rebuilds the mesh.
                if (curTransform.GetComponent<BoneInfo>() != null)
                {
                    if (enemyBodyParts[i].partTf != null)
                        DestroyImmediate(enemyBodyParts[i].partTf.gameObject);
                    curTransform.GetComponent<BoneInfo>().CombineMesh(curTransform);
                }
                else
                {
                    enemyBodyParts[i].partTf.gameObject.SetActive(false);
                }


                break;
            }
        }
    }

    /// <summary>
    /// 设置敌人当前受伤状态
    /// </summary>
    /// <param name="ap"></param>
    public virtual void SetEnemyHurtType(AttackParam ap)
    {
        // Leaves curHurtType unchanged when no part or gun type matches.
        for (int i = 0; i < enemyBodyParts.Count; i++)
        {
            if (ap.enemySite == enemyBodyParts[i].part)
            {
                for (int j = 0; j < enemyBodyParts[i].gunTypeHurts.Count; j++)
                {
                    if (ap.gunType == enemyBodyParts[i].gunTypeHurts[j].gunType)
                    {
                        // Picks from brokenHurtType once the site counts as broken (HP at or below
                        // 0, or a head with isWillDead), otherwise from nonBrokenHurtType.
                        if (GetIsBroken(ap.enemySite))
                            curHurtType = enemyBodyParts[i].gunTypeHurts[j].brokenHurtType[Random.Range(0, enemyBodyParts[i].gunTypeHurts[j].brokenHurtType.Length)];
                        else
                            curHurtType = enemyBodyParts[i].gunTypeHurts[j].nonBrokenHurtType[Random.Range(0, enemyBodyParts[i].gunTypeHurts[j].nonBrokenHurtType.Length)];
                        break;
                    }
                }

                break;
            }
        }
    }

    /// <summary>
    /// 检测相应的身体部位是否已经损坏
    /// </summary>
    /// <param name="es"></param>
    /// <returns></returns>
    private bool GetIsBroken(EnemySite es)
    {
        // Checks HP, not the is…Broken flags, so it is true from the hit that brings the limb HP
        // to 0, before ChcekHurtEnemySite runs.
        switch (es)
        {
            case EnemySite.左脑:
                return isWillDead;
            case EnemySite.左手:
                return leftArmHp <= 0;
            case EnemySite.右手:
                return rightArmHp <= 0; ;
            case EnemySite.左腿:
                return leftLegHp <= 0;
            case EnemySite.右腿:
                return rightLegHp <= 0;
            case EnemySite.身体:
                return false;
            default:
                return false;
        }
    }

    /// <summary>
    /// 根据受伤的身体部位产生特效
    /// 如：受伤部位是骨骼：会在受伤部位那里产生碎骨掉血的效果
    /// </summary>
    /// <param name="es"></param>
    /// <param name="pos"></param>
    protected void SetHurtEffect(EnemySite es, Vector3 pos)
    {
        // Has no break, so every entry with this site spawns its effect.
        for (int i = 0; i < enemyBodyParts.Count; i++)
        {
            if (es == enemyBodyParts[i].part)
            {
                ResourcePool.Instance.Spawn(enemyBodyParts[i].bodyBrokenEffect, pos, Quaternion.identity);
            }
        }
    }

    /// <summary>
    /// 设置敌人被击力度
    /// </summary>
    protected void SetEnemyAddForce()
    {
        // Each call moves the enemy backward along its local forward axis by one frame's worth and
        // slows it by 10 per second. From forceSpeed 5 it stops after 0.5 s, about 1.25 units
        // back. Touching a wall stops it at once.
        if (isForceMove)
        {
            if (isColliderOnWall)
            {
                isForceMove = false;
                forceSpeed = 0;
                return;
            }
            curTransform.Translate(Vector3.forward * -forceSpeed * Time.deltaTime);
            forceSpeed -= 10 * Time.deltaTime;
            if (forceSpeed <= 0)
            {
                isForceMove = false;
                forceSpeed = 0;
            }
        }
    }

    /// <summary>
    /// 设置死亡方式
    /// </summary>
    protected void SetDeadType(AttackParam ap)
    {
        // A frozen enemy, or one missing a leg, skips the death animation and is removed at once
        // through 销毁; otherwise it plays 死亡.
        if (isBeForzen || isLeftLegBroken || isRightLegBroken)
        {
            if (isBeForzen)
            {
                ResourcePool.Instance.Spawn(GameManager.instance.iceEnemyDeadEffect, ap.hitPoint, Quaternion.identity);
            }
            ChangerEnemyState(EnemyState.销毁, 0);
        }
        else
            ChangerEnemyState(EnemyState.死亡, 0);


        // Still runs after 销毁, because Destroy in SetDead only takes effect at the end of the
        // frame.
        for (int i = 0; i < AllBodyColliders.Length; i++)
        {
            AllBodyColliders[i].enabled = false;
        }
    }

    /// <summary>
    /// 生命值减少
    /// </summary>
    /// <param name="ap"></param>
    public virtual void ReduceHp(AttackParam ap)
    {
        // While the shield holds, shieldDamage is the share that reaches HP. Example: shield 10,
        // damage 20, shieldDamage 0.3: shield becomes 10 − 14 = −4 and HP loses 6; the overflow
        // then takes 4 more from HP and the limb, and the shield is set to 0, so the hit costs 10
        // HP.
        if (curShieldNum > 0)
        {
            curShieldNum -= (1 - ap.shieldDamage) * ap.damage;
            curHp -= ap.damage * ap.shieldDamage;

            if (!isBeForzen)
                ReduceSiteHp(ap.enemySite, ap.damage * ap.shieldDamage);
            if (curShieldNum <= 0)
            {
                curHp += curShieldNum;
                if (!isBeForzen)
                    ReduceSiteHp(ap.enemySite, -curShieldNum);

                curShieldNum = 0;
            }
        }
        else
        {
            // Without a shield the full damage reaches both HP and the limb. Only this branch
            // sends the floating damage number, and never for 拳头 or 手雷.
            curHp -= ap.damage;
            if (!isBeForzen)
                ReduceSiteHp(ap.enemySite, ap.damage);

            if (ap.gunType != GameGunType.拳头 && ap.gunType != GameGunType.手雷)
                GameEventDispatcher.dispatcherEvent(null, new HurtEnemyNumEvent(ap.hitPoint, (int)ap.damage, ap.isdanger));
        }

        //减少血量显示数值UI
        GameEventDispatcher.dispatcherEvent(null, new CreatEnemyBloodEvent(this, new Vector3(0, 1.3f, -0f)));

    }

    /// <summary>
    /// 减少相应的部位血量
    /// </summary>
    /// <param name="site"></param>
    /// <param name="reduce"></param>
    private void ReduceSiteHp(EnemySite site, float reduce)
    {
        // Only limbs keep their own HP. Head and body hits lower curHp alone.
        switch (site)
        {
            case EnemySite.左手:
                leftArmHp -= reduce;
                break;
            case EnemySite.右手:
                rightArmHp -= reduce;
                break;
            case EnemySite.左腿:
                leftLegHp -= reduce;
                break;
            case EnemySite.右腿:
                rightLegHp -= reduce;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 设置死亡效果生成与地面上
    /// </summary>
    /// <param name="tf"></param>
    /// <returns></returns>
    private Vector3 GetDeadEffectCreatPoint(Transform tf)
    {
        // Casts up to 100 units straight down on the ground layer. When nothing is hit, the
        // transform's own position is used.
        if (Physics.Raycast(tf.position, -Vector3.up, out deadGroundhit, 100, ConstData.GroundLayerMask))
        {
            return deadGroundhit.point;
        }

        return tf.position;
    }

    /// <summary>
    /// isSystemKill skips the death sound, the kill count and every kill event, but still
    /// unregisters the enemy, drops gold, builds the ragdoll and destroys the object.
    /// </summary>
    public virtual void SetDead(AttackParam ap, bool isSystemKill = false)
    {
        //播放怪物死亡音效
        if(!isSystemKill)
        SoundManager.self.PlayEnemyDeadAudioClip(curEnemyType);

        // Puts the global time scale back to 1 if this enemy had slowed it, so the slow motion
        // does not outlive the enemy.
        if (isSetTimeScale)
        {
            Time.timeScale = 1;
        }

        isDead = true;

        //减去剩余敌人数目；
        GameSceneManager.Instance.RemoveEnemyInList(this);
        // Called after RemoveEnemyInList, so the callback sees the enemy already taken out of the
        // scene list.
        if (dieCallBack != null)
        {
            this.dieCallBack(Name);
        }

        //生成怪物掉落物品
        GetMonsterDrop(string.Empty);

        // 创建布娃娃效果
        if (enemyRagdoll != null)
        {
            // Picks the ragdoll bone that takes the impulse from the hit site. A site not listed
            // keeps MiddleSpine.
            Bone _bone = Bone.MiddleSpine;
            switch (ap.enemySite)
            {
                case EnemySite.左脑:
                    _bone = Bone.Head;
                    break;
                case EnemySite.身体:
                    _bone = Bone.MiddleSpine;
                    break;
                case EnemySite.右手:
                    _bone = Bone.RightArm;
                    break;
                case EnemySite.右腿:
                    _bone = Bone.RightKnee;
                    break;
                case EnemySite.左手:
                    _bone = Bone.LeftArm;
                    break;
                case EnemySite.左腿:
                    _bone = Bone.LeftKnee;
                    break;
                default:
                    break;
            }

            CreateRagdoll(ap.addForce, _bone);
        }
        else
        {
            curEnemyRagdoll = this.gameObject;
        }

        if (!isSystemKill)
        {
            DataManager.Instance.killEnemyNum++;
            GameEventDispatcher.dispatcherEvent(null, new SetKillEnemyNumEvent(DataManager.Instance.killEnemyNum, curEnemyType));

            // Gun types not listed add only to the total kill count.
            switch (ap.gunType)
            {
                case GameGunType.步枪:
                    GameEventDispatcher.dispatcherEvent(null,
                        new JudgeAwardLevelGoalEvent(AwardLevelGoalType.步枪击杀));
                    break;
                case GameGunType.普通手枪:
                    GameEventDispatcher.dispatcherEvent(null,
                        new JudgeAwardLevelGoalEvent(AwardLevelGoalType.手枪击杀));
                    break;
                case GameGunType.手雷:
                    GameEventDispatcher.dispatcherEvent(null,
                        new JudgeAwardLevelGoalEvent(AwardLevelGoalType.手雷击杀));

                    GameEventDispatcher.dispatcherEvent(null, new StatisticsAvhieveNumEvent(Achievetype.手雷击杀));
                    break;
                case GameGunType.机关枪:
                    GameEventDispatcher.dispatcherEvent(null,
                        new JudgeAwardLevelGoalEvent(AwardLevelGoalType.机枪击杀));
                    break;
            }

            //创建后期处理的外发光
            GameEventDispatcher.dispatcherEvent(null, new EnemyBeShootPointEvent(ap.enemySite, curEnemyRagdoll.transform));
        }

        // 销毁自身
        Destroy(gameObject);
    }

    /// <summary>
    /// ;创建布娃娃
    /// </summary>
    /// <param name="force"></param>
    /// <param name="_bone"></param>
    public virtual void CreateRagdoll(Vector3 force, Bone _bone)
    {
        // The ragdoll spawns at this enemy's position and rotation, then copies its bone pose so
        // the switch matches the current frame.
        Transform _target = ResourcePool.Instance.Spawn(enemyRagdoll, curTransform.position, curTransform.rotation);
        BoneInfo _attr = _target.GetComponent<BoneInfo>();

        curEnemyRagdoll = _target.gameObject;

        //设置布娃娃骨骼与自己骨骼相同
        CopyTransformsRecurse(_attr);

        // 给指定骨骼添加向前的力
        _attr.bones[(int)_bone].gameObject.GetComponent<Rigidbody>().AddForce(force, ForceMode.Impulse);

        _target.GetComponent<RagdollAttr>().SetInit(this);
    }

    /// <summary>
    /// 设置布娃娃骨骼与自己骨骼相同
    /// </summary>
    /// <param name="_attr"></param>
    private void CopyTransformsRecurse(BoneInfo _attr)
    {
        // Loops over this enemy's bone count and writes into the ragdoll's array at the same
        // index, so both BoneInfo arrays need the same order and at least as many entries on the
        // ragdoll.
        BoneInfo _originalAttr = base.GetComponent<BoneInfo>();
        // Lấy mảng bone của nhân vật
        for (int i = 0, length = _originalAttr.bones.Length; i < length; i++)
        {
            _attr.bones[i].transform.localPosition = _originalAttr.bones[i].transform.localPosition;
            _attr.bones[i].transform.localRotation = _originalAttr.bones[i].transform.localRotation;
        }
    }

    /// <summary>
    /// 生成怪物时初始化
    /// </summary>
    public virtual void SpawnInit(EnemyType et, int enemyLevel, EnemyState findTargetState, int comeStateI, float comeStateStayTm = 0, bool isSceneEnemy = false, float wakeUpRadius = 0)
    {
        curEnemyType = et;
        // A level of 0 or below becomes 1, so GetDamage never reads config row 0 for a spawned
        // enemy.
        level = enemyLevel <= 0 ? 1 : enemyLevel;
        curlevelEnemyType =isSceneEnemy? levelEnemyType.场景: levelEnemyType.关卡;
        this.wakeUpRadius = wakeUpRadius;
        curState = EnemyState.出场;
        gameObject.SetActive(true);
        GameSceneManager.Instance.AddEnemyInList(this);
        SoundManager.self.SetEffectAC(SoundManager.self.enemyBornAudioClip[UnityEngine.Random.Range(0, SoundManager.self.enemyBornAudioClip.Length)]);

        // Fetched before ChangerEnemyState below, because SetEnemyMoveState calls SetEnemyStop,
        // which uses both components.
        agent = GetComponent<NavMeshAgent>();
        obstacle = GetComponent<NavMeshObstacle>();
        SetEnemytarget();
        curComeStateI = comeStateI;
        // The state to enter once a provocation ends; see SetEnemyDoProvactionEnd.
        stopBeforeState = findTargetState;
        ChangerEnemyState(EnemyState.出场, curComeStateI);
        enemyComeStateStayTm = comeStateStayTm;

        //在怪物身上生成对应的提示        
        GameObject enemyViewTip = GameObject.Instantiate(GameManager.instance.enemyViewTipObj, Vector3.zero, Quaternion.identity);
        enemyViewTip.GetComponent<EnemyViewTip>().Init(this);

        // Merges the skinned parts into one mesh; SetBodyPartDestroy merges again after removing a
        // part.
        if (curTransform.GetComponent<BoneInfo>() != null)
        {
            //合并模型 优化
            curTransform.GetComponent<BoneInfo>().CombineMesh(curTransform);
        }

    }

    /// <summary>
    /// 设置死亡时的回调方法
    /// </summary>
    /// <param name="_dieCallBack"></param>
    public void SetDieCallBack(StringParamDelegate _dieCallBack)
    {
        this.dieCallBack = _dieCallBack;
    }

    /// <summary>
    /// 设置敌人攻击目标为玩家基地或者主角
    /// </summary>
    public virtual void SetEnemytarget()
    {
        tempNpc.Clear();
        // The player's ground point is the fallback whenever no NPC is chosen.
        target = GameSceneManager.Instance.curMoveController.groundPoint;
        if (GameManager.instance.curNpc.Count > 0 && GameSceneManager.Instance.GetEnemyIsAttackNpc(curEnemyType))
        {
            // In a 狙击关卡 an NPC is always tried; elsewhere Random.Range(0, 100) <= 50 accepts 51 of
            // 100 values, about 51%.
            if (GameManager.instance.curChapterType == ChapterType.狙击关卡 || UnityEngine.Random.Range(0, 100) <= 50)
            {
                for (int i = 0; i < GameManager.instance.curNpc.Count; i++)
                {
                    if (GameManager.instance.curNpc[i] != null && GameManager.instance.curNpc[i].gameObject.activeSelf)
                    {
                        tempNpc.Add(GameManager.instance.curNpc[i]);
                    }
                }

                // If every NPC is missing or inactive, the target stays the player's ground point.
                if (tempNpc.Count > 0)
                {
                    target = tempNpc[UnityEngine.Random.Range(0, tempNpc.Count)].GetTransform();
                }
            }
        }
    }

    /// <summary>
    /// 不同敌人的攻击方式
    /// </summary>
    public virtual void SetEnemyAttack()
    {

    }

    /// <summary>
    /// 设置怪物唤醒  并做出动作 NeedChangeWakeUp是否需要转变为唤醒
    ///     做无步骤动作：唤醒独有，挑衅，受伤，出场动作
    ///    做必要的步骤：跑步，追击，攻击，跳舞动作
    /// </summary>
    public virtual void SetEnemyWaken(bool isNeedChangeWakeUp)
    {

    }

    /// <summary>
    /// 挑衅后的内容
    /// </summary>
    public virtual void SetEnemyDoProvactionEnd()
    {
        // Runs only on the first call. Later provocations end without changing state.
        if (!isBeWake)
        {
            isBeWake = true;
            ChangerEnemyState(stopBeforeState, 0);
        }
    }


    /// <summary>
    /// 检测当前动画类型文件夹下与当前动作类型是否一致
    /// </summary>
    /// <returns></returns>
    public override bool isNameWithCurStateStype()
    {
        // Each state is checked against the clip named after its index field. Example: state 攻击
        // with curAttackI 2 matches only the animator state "Attack2".
        if (curState == EnemyState.攻击 && animaInfo.IsName("Attack" + curAttackI))
            return true;

        if (curState == EnemyState.技能 && animaInfo.IsName("Skill" + curSkillI))
            return true;

        if (curState == EnemyState.受伤 && animaInfo.IsName("Hurt" + (int)curHurtType))
            return true;

        if (curState == EnemyState.翻越 && animaInfo.IsName("Roll" + curRollI))
            return true;

        return false;
    }

    /// <summary>
    /// 隐藏所有世界空间的碰撞体
    /// </summary>
    public void HideAllAttack()
    {
        // Deactivates every GameObject in Attacks, whether or not it is currently active.
        for (int i = 0; i < Attacks.Length; i++)
        {
            Attacks[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 隐藏所有世界空间的碰撞体
    /// </summary>
    public virtual void HideAllSkill()
    {
        // Same as HideAllAttack but for the Skills array; virtual so a subclass can hide more.
        for (int i = 0; i < Skills.Length; i++)
        {
            Skills[i].gameObject.SetActive(false);
        }
    }

    #region 死亡状态

    /// <summary>
    /// 怪物死亡(受到过大伤害或类似火燃烧等就会使怪物直接死亡)
    /// 不会产生金币，部分怪物不会产生身体部位血液
    /// </summary>
    public void YeildDead(bool isDestroy)
    {
        // Builds a body hit with the player's current gun type and no force or hit point, so the
        // ragdoll takes a zero impulse on MiddleSpine. It is not a system kill, so it still counts
        // toward the kill events.
        AttackParam ap = new AttackParam();
        ap.enemySite = EnemySite.身体;
        ap.gunType = GameSceneManager.Instance.curPlayerGun.curGunProperty.curGuntype;
        SetDead(ap);
    }


    #endregion
    /// <summary>
    /// 设置敌人变慢（开启慢镜头时）
    /// </summary>
    public virtual void SetEnemySlowly(bool isSlow)
    {
        // Slowing multiplies the current values by 0.2; restoring sets absolute values
        // (curMoveSpeed and 1) rather than dividing back. Agent speed is left alone once the goal
        // is reached.
        if (isSlow)
        {
            if (!isArriveGoal)
                agent.speed *= 0.2f;

            animator.speed *= 0.2f;
        }
        else
        {
            if (!isArriveGoal)
                agent.speed = curMoveSpeed;

            animator.speed = 1;
        }
    }

    /// <summary>
    /// 设置是否受冰冻影响
    /// </summary>
    /// <param name="interruptTm"></param>
    /// <param name="isStart"></param>
    public void SetInterrupt(float interruptTm, bool isStart)
    {
        // Disabling the animator freezes the pose for the interrupt. The start time and length are
        // stored for UpdateInterruptTM.
        if (isStart)
        {
            curInterruptTm = Time.time;
            InterruptTime = interruptTm;
            animator.enabled = false;
            BeInterruptTime = true;

        }
        else
        {
            animator.enabled = true;
            BeInterruptTime = false;
        }
    }


    /// <summary>
    /// /检测是否中断时间还在持续
    /// </summary>
    public void UpdateInterruptTM()
    {
        // Ends the interrupt once the time has passed. Example: started at 10.0 with length 3, it
        // ends on the first call after Time.time passes 13.0; a frozen enemy is unfrozen at the
        // same moment.
        if (Time.time > curInterruptTm + InterruptTime)
        {
            SetInterrupt(0, false);
            if (isBeForzen)
                ForzenEnemy(false, 0);
        }
    }

    /// <summary>
    /// 设置冰封效果
    /// </summary>
    /// <param name="isForzen"></param>
    /// <param name="forzeTm"></param>
    public virtual void ForzenEnemy(bool isForzen, float forzeTm, float hpReducePer = 0)
    {
        // The ice body is shown or hidden first, then the interrupt and HP changes run.
        iceBodyCreat.gameObject.SetActive(isForzen);
        if (isForzen)
        {
            SetInterrupt(forzeTm, true);
            //减少血量和护盾
            curHp *= (1 - hpReducePer);
            leftArmHp *= (1 - hpReducePer);
            rightArmHp *= (1 - hpReducePer);
            leftLegHp *= (1 - hpReducePer);
            rightLegHp *= (1 - hpReducePer);
            iceGas = ResourcePool.Instance.Spawn(GameManager.instance.enemyIceGasObj, curTransform.position, Quaternion.identity);
            // Parented so the gas follows the enemy while frozen.
            iceGas.SetParent(curTransform);
        }
        else
        {
            if (iceGas != null)
            {
                iceGas.gameObject.SetActive(false);
                iceGas = null;
            }
        }
        // Set last, so while it runs ForzenEnemy still sees the previous frozen state.
        isBeForzen = isForzen;
    }

    /// <summary>
    /// 设置敌人行动状态
    /// </summary>
    /// <param name="state"></param>
    public virtual void SetEnemyMoveState(EnemyState state)
    {
        // The base version stops the enemy for every state. Moving subclasses override it to call
        // SetEnemyStop(false).
        SetEnemyStop(true);
    }

    /// <summary>
    /// 各种行为的动画
    /// </summary>
    /// <param name="state"></param>
    public virtual int GetAnimationPlayI(EnemyState state)
    {
        // The base version always returns 0; subclasses return the clip index for each state.
        return 0;
    }



    /// <summary>
    /// 设置怪物停止
    /// </summary>
    /// <param name="isStop"></param>
    public virtual void SetEnemyStop(bool isStop)
    {
        // The agent and the obstacle are never enabled together. The one being switched off is
        // disabled before the other is enabled, so a stopped enemy blocks paths instead of
        // pathing.
        if (!isStop)
        {
            obstacle.enabled = false;
            agent.enabled = true;
        }
        else
        {
            agent.enabled = false;
            obstacle.enabled = true;
        }
    }

    /// <summary>
    /// 受伤后应该做的 主要是瞄准中心点的设置
    /// </summary>
    public virtual void HurtOverDoThing()
    {
        // Resets the remembered hurt type to 头部受伤 once a hurt reaction ends.
        beforeHurtType = HurtType.头部受伤;
    }

    /// <summary>
    /// 设置被吸入黑洞里
    /// </summary>
    /// <param name="blackHole"></param>
    /// <param name="groundPoint"></param>
    public virtual void SetEnemyBeAttract(Transform blackHole, Vector3 groundPoint)
    {

    }

    /// <summary>
    /// 设置速度
    /// </summary>
    /// <param name="speed"></param>
    public virtual void SetMoveSpeed(float speed)
    {
        // Stored so SetEnemySlowly can restore it. Acceleration is set equal to the speed.
        curMoveSpeed = speed;
        agent.speed = curMoveSpeed;
        agent.acceleration = curMoveSpeed;

    }

    /// <summary>
    /// 变成猪
    /// </summary>
    /// <param name="tm"></param>
    public virtual void SetEnemyPigHead(float tm)
    {
        // Any tm above 0 turns the pig head on, with a 1.5× head; the length itself is not used
        // here. Non-bosses are also forced into the 重度受伤1 hurt state, passing its int value so the
        // clip name matches.
        if (tm > 0)
        {
            headPoint.localScale = Vector3.one * 1.5f;
            isBecomePig = true;
            if (!isBoss)
            {
                curHurtType = HurtType.重度受伤1;
                ChangerEnemyState(EnemyState.受伤, (int)curHurtType);
            }
        }
        else
        {
            headPoint.localScale = Vector3.one;
            isBecomePig = false;
        }
    }

    /// <summary>
    ///检测掉落物品
    /// </summary>
    /// <param name="drop"></param>
    /// <returns></returns>
    public virtual void GetMonsterDrop(string drop)
    {
        int monsterdropNum = 0;
        isGetMonsterGold = true;
        // Entries are separated by ';' and each reads "id,min,max,chance", for example
        // "…,2,5,0.5". A roll at or below 0.5 gives a random count from 2 to 5, since the int
        // Random.Range excludes its upper bound and maxNum + 1 is used. A later entry that passes
        // overwrites an earlier count, and badly formed numbers throw on parse.
        string[] dropcontent = drop.Split(new char[] { ';' }, System.StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < dropcontent.Length; i++)
        {
            string[] str = dropcontent[i].Split(',');

            ItemIdEnum itemId = (ItemIdEnum)int.Parse(str[0]);
            int minNum = int.Parse(str[1]);
            int maxNum = int.Parse(str[2]);
            float chance = float.Parse(str[3]);

            float percent = UnityEngine.Random.Range(0f, 1f);
            if (percent > chance)
            {
                continue;
            }
            monsterdropNum = UnityEngine.Random.Range(minNum, maxNum + 1);
        }

        // A pig always drops 4 gold, overriding the table.
        if (isBecomePig)
        {
            monsterdropNum = 4;
        }

        // Spawns one gold object at the head, carrying the count and the body position.
        if (monsterdropNum > 0)
        {
            Transform tf = ResourcePool.Instance.Spawn(dropGoldObj, headPoint.position, Quaternion.identity);
            tf.GetComponent<GoldDrop>().SetInit(monsterdropNum, curTransform.position);
        }
    }

    /// <summary>
    /// 怪物移动
    /// </summary>
    public virtual void DoMove()
    {
        // Re-targets every call while the enemy can move. A frozen enemy, one that has arrived,
        // one busy with something else, one with no target, or one whose agent is disabled does
        // nothing.
        if (!isArriveGoal && !isBeForzen && agent.enabled && target != null && !isStopToDoSomething)
        {
            agent.SetDestination(target.position);
            // corners[0] is the agent's own position, so corners[1] is the next waypoint; its
            // offset goes to CheckGetObstacle.
            if (agent.path.corners.Length >= 2)
            {
                Vector3 delta = (agent.path.corners[1]) - curTransform.position;
                if (CheckGetObstacle(delta))
                {
                    return;
                }
            }
        }
    }

    /// <summary>
    /// 检测是否要翻越障碍
    /// </summary>
    /// <param name="delta"></param>
    public virtual bool CheckGetObstacle(Vector3 delta)
    {
        // Only acts while the agent is on an off-mesh link: it classifies the obstacle, turns
        // along the link and starts the 翻越 state unless the enemy is about to die. The base
        // version returns false in every case, and the delta argument is replaced by the link's
        // own direction.
        if (agent.isOnOffMeshLink)
        {
            toClimb = GetObstacleType(agent.currentOffMeshLinkData.startPos, agent.currentOffMeshLinkData.endPos);
            delta = agent.currentOffMeshLinkData.endPos - agent.currentOffMeshLinkData.startPos;
            curTransform.rotation = Quaternion.LookRotation(delta);

            if (!isWillDead)
                ChangerEnemyState(EnemyState.翻越, GetAnimationPlayI(EnemyState.翻越));
        }
        return false;
    }

    /// <summary>
    /// 检测前方物体类型
    /// </summary>
    /// <param name="start"></param>
    /// <param name="end"></param>
    /// <returns></returns>
    public ClimbType GetObstacleType(Vector3 start, Vector3 end)
    {
        // Casts 1 unit from 0.1 above the link start toward its end, on ground and trigger layers.
        // The Interactive component on the hit object picks the climb type; 翻越 is the default for
        // no hit or no Interactive.
        Ray ray = new Ray(start + Vector3.up * 0.1f, end - start);
        if (Physics.Raycast(ray, out rayhit, 1f, ConstData.GroundLayerMask | ConstData.TriggerLayerMask))
        {

            if (rayhit.collider == null || rayhit.collider.gameObject.GetComponent<Interactive>() == null)
            {
                return ClimbType.翻越;
            }
            else
            {
                return rayhit.collider.gameObject.GetComponent<Interactive>().cType;
            }
        }

        return ClimbType.翻越;
    }

    /// <summary>
    /// 抓到东西后执行显示哪个动画
    /// </summary>
    public virtual void DoClimb(float climbPer)
    {
        // Goes back to idle only when the climb is complete (climbPer at least 1) and the enemy is
        // not about to die.
        if (climbPer >= 1 && !isWillDead)
        {
            ChangerEnemyState(EnemyState.待机, GetAnimationPlayI(EnemyState.待机));
        }
    }

    /// <summary>
    /// 得到对玩家的攻击力
    /// </summary>
    /// <returns></returns>
    public override float GetDamage()
    {
        // Attack comes from the config by enemy type and level.
        return ConfigData.Instance().enemyConfigdata[(int)curEnemyType][level].atk;
    }

    /// <summary>
    /// 如果距离小于攻击范围就一直攻击
    /// </summary>
    public virtual bool GetIsCanAttackPlayer()
    {
        // Needs a target. Both tests must pass: within attackRadius, and the target within 60
        // degrees of forward, a 120-degree cone.
        return Vector3.Distance(curTransform.position, target.position) <= attackRadius && Vector3.Angle(curTransform.forward, target.position - curTransform.position) <= 60;
    }

    /// <summary>
    /// 获取当前攻击类型
    /// </summary>
    /// <returns></returns>
    public NormalSkill GetCurAttack()
    {
        // Index comes from curAttackI, so it must be within Attacks; the same holds for curSkillI
        // with Skills and curRollI with rollSkills.
        return Attacks[curAttackI];
    }

    /// <summary>
    /// 获取当前技能类型
    /// </summary>
    /// <returns></returns>
    public NormalSkill GetCurSkill()
    {
        return Skills[curSkillI];
    }

    /// <summary>
    /// 获取当前翻越攻击类型
    /// </summary>
    /// <returns></returns>
    public NormalSkill GetCurRollSkill()
    {
        return rollSkills[curRollI];
    }


    /// <summary>
    /// 获取当前受伤类型
    /// </summary>
    /// <returns></returns>
    public HurtType GetCurHurtType()
    {
        return curHurtType;
    }

    public Transform GetTarget()
    {
        return target;
    }

    public int GetCurSkillI() { return curSkillI; }
}
