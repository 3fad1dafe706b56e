/*
 * Relays an enemy's animation-clip events to the Enemy on the same object, which Awake looks up
 * once. Start events restart the current attack or skill by turning its object off and on. End
 * events hide attacks or skills and return the enemy to idle through ChangerEnemyState with the
 * idle animation index. The hurt start cancels any running attack or skill, and the death end
 * hands the enemy to the destroy state.
 */
using UnityEngine;

/// <summary>
/// 敌人动画事件：挂在敌人（Animator所在的物体）上，由敌人的动画片段在出场、攻击、技能、受伤、死亡的时间点调用
/// （起身、挑衅动画播完直接调用敌人的SetEnemyDoProvactionEnd）
/// </summary>
public class EnemyAnimationEvent : MonoBehaviour
{
    private Enemy enemy;

    void Awake()
    {
        enemy = GetComponent<Enemy>();
    }

    /// <summary>
    /// 出场动画播完：关卡生成的怪物醒来追击目标；场景里预先摆放的怪物留在原地等待唤醒
    /// </summary>
    public void ComeOver()
    {
        if (enemy.curlevelEnemyType == levelEnemyType.关卡)
        {
            enemy.SetEnemyWaken(false);
        }
    }

    /// <summary>
    /// 攻击动画开始：重新激活这次的攻击（它的步骤按动画时间打向目标）
    /// </summary>
    public void AttackStart()
    {
        NormalSkill attack = enemy.GetCurAttack();
        // Turning the object off first means the children's OnEnable runs again even if it is
        // still active from the last swing, so each EnemyAttack step hits once more.
        attack.gameObject.SetActive(false);
        attack.gameObject.SetActive(true);
    }

    /// <summary>
    /// 攻击动画播完：收起攻击，攻击冷却重新开始计时，回到待机
    /// </summary>
    public void AttackOver()
    {
        enemy.HideAllAttack();
        enemy.isCanReduceAttackCd = true;
        enemy.ChangerEnemyState(EnemyState.待机, enemy.GetAnimationPlayI(EnemyState.待机));
    }

    /// <summary>
    /// 技能动画开始：重新激活当前技能
    /// </summary>
    public void SkillStart()
    {
        NormalSkill skill = enemy.GetCurSkill();
        skill.gameObject.SetActive(false);
        skill.gameObject.SetActive(true);
    }

    /// <summary>
    /// 终极BOSS抓到目标的动画开始：激活当前技能的成功步骤
    /// </summary>
    public void SkillSuccessStart()
    {
        // The cast throws InvalidCastException on any other enemy, so this event belongs only in
        // ultimate-boss clips.
        UltimateBoss boss = (UltimateBoss)enemy;
        boss.SkillSuccess[boss.GetCurSkillI()].gameObject.SetActive(true);
    }

    /// <summary>
    /// 技能的收尾动画（抓取成功或失败）播完：收起技能，解除抓取时的无敌，回到待机
    /// </summary>
    public void SkillOver()
    {
        enemy.HideAllSkill();
        enemy.isInvincible = false;
        enemy.ChangerEnemyState(EnemyState.待机, enemy.GetAnimationPlayI(EnemyState.待机));
    }

    /// <summary>
    /// 受伤动画开始：打断正在进行的攻击和技能，攻击冷却可以继续计时
    /// </summary>
    public void HurtStart()
    {
        enemy.HideAllAttack();
        enemy.HideAllSkill();
        enemy.isCanReduceAttackCd = true;
    }

    /// <summary>
    /// 受伤动画播完：回到待机（再由敌人自己决定追击或攻击）
    /// </summary>
    public void HurtOver()
    {
        enemy.HurtOverDoThing();
        enemy.ChangerEnemyState(EnemyState.待机, enemy.GetAnimationPlayI(EnemyState.待机));
    }

    /// <summary>
    /// 死亡动画播完：销毁（结算击杀、掉落、布娃娃）
    /// </summary>
    public void DeadOver()
    {
        enemy.ChangerEnemyState(EnemyState.销毁);
    }
}
