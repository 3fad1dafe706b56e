using UnityEngine;

/// <summary>
/// 一次攻击的参数
/// </summary>
public class AttackParam
{
    /// <summary>
    /// BoomBullet fills only damage, site and gun type; other fields keep their defaults.
    /// </summary>
    public GameGunType gunType;//攻击所用的枪支类型

    public EnemySite enemySite;//击中的身体部位

    public float damage;//伤害值

    public bool isdanger;//是否暴击显示

    public Vector3 addForce;//击中的力度

    public Vector3 hitPoint;//击中点

    public float shieldDamage;//护盾存在时穿透到血量的伤害比例

    public bool isSpecialDead;//特殊死亡（可以打破无敌状态）
}
