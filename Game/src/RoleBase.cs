using UnityEngine;
using DG.Tweening;

/// <summary>
/// Shared character base. Its virtual hooks do nothing or return neutral values: 0 damage, not
/// critical.
/// </summary>
public class RoleBase : MonoBehaviour
{
    #region 基础属性
    //transform
    protected Transform curTransform;

    //角色类型
    public RoleType curRoleType;

    /// <summary>
    /// 人物头部位置
    /// </summary>
    public Transform headPoint;

    /// <summary>
    /// -1 until a level is assigned. Enemies use it as a config row index.
    /// </summary>
    [System.NonSerialized]
    public int level = -1;

    /// <summary>
    /// 攻击技能
    /// </summary>
    public NormalSkill[] Attacks;

    /// <summary>
    /// 普通技能
    /// </summary>
    public NormalSkill[] Skills;

    /// <summary>
    /// 总血量
    /// </summary>
    public float HP;

    /// <summary>
    /// 当前血量
    /// </summary>
    public float curHp;
    #endregion


    #region 受伤、死亡
    /// <summary>
    /// 主角距离敌人的距离
    /// </summary>
    protected float enemyDistance;

    /// <summary>
    /// 是否已经死亡
    /// </summary>
    protected bool isDead;

    /// <summary>
    /// 是否将要死亡
    /// </summary>
    public bool isWillDead;
    #endregion




    [System.NonSerialized]
    public Vector3 characterControllerCenter;
    [System.NonSerialized]
    public float characterControllerRadius;
    [System.NonSerialized]
    public float characterControllerHeight;

    public Animator animator;

    [System.NonSerialized]
    public AnimatorStateInfo animaInfo;

    [System.NonSerialized]
    public float AnimSpeed;

    public bool isArriveGoal;//是否到达终点


    [System.NonSerialized]
    public bool isInHurt;//是否处于受击状态

    /// <summary>
    /// 无敌状态（特殊死亡可以打破无敌状态被处决）
    /// </summary>
    public bool isInvincible;

    public Transform shadowTf;

    public ShowRoleBlood blood;

    public virtual float GetDamage() { return 0.0f; }

    public virtual bool GetDamageIsCritical() { return false; }

    public virtual bool isNameWithCurStateStype() { return true; }

    public virtual void SetObjInRole(GameObject objInRoles) { }

    public virtual void ReceiveAttack(AttackParam ap) { }

    public virtual void ChangeSpeed(float addSpeed, float tm) { }

    public Transform GetTransform() { return curTransform; }

    public bool GetIsAlreadDead() { return isDead; }

    /// <summary>
    /// 加血
    /// </summary>
    public virtual void AddHp(int amount)
    {
        // amount is added flat and capped at HP. HP 100, curHp 95 and amount 10 gives 100.
        curHp += amount;
        if (curHp > HP)
        {
            curHp = HP;
        }
        // The game panel bar gets this role's values on every call, for any RoleBase subclass.
        Singleton<UIManager>.mInstance.uiGamePanel.ShowRoleBlood(HP, curHp);
    }



}
