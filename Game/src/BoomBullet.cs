/*
 * Explodes a thrown grenade at most once per activation. isBoom blocks later contacts and is
 * cleared in OnEnable when the pool hands the object out again. The hit is passed to
 * OilBox.HurtEnemiesAround with boomRadius before the effect and sound play.
 */
using UnityEngine;

/// <summary>
/// 扔出去的手雷（ThrowBoomBullet 在扔的动作里放出）：碰到主角以外的东西就爆炸，伤害并推开范围内的敌人，
/// 击杀记为手雷击杀，然后隐藏（对象池再取出时重新可爆）
/// </summary>
public class BoomBullet : MonoBehaviour
{
    [CNName("爆炸范围")]
    public float boomRadius = 5;
    [CNName("爆炸伤害")]
    public float boomDamage = 500;
    [CNName("爆炸特效")]
    public GameObject boomEffect;

    private bool isBoom;

    void OnEnable()
    {
        isBoom = false;
    }

    /// <summary>
    /// The layer test shifts 1 by the hit layer, so layer 8 gives 256, and ignores the contact when
    /// that bit is set in PlayerLayerMask.
    /// </summary>
    void OnCollisionEnter(Collision collision)
    {
        // 刚扔出时还在主角身上，不算
        if (isBoom || (1 << collision.gameObject.layer & ConstData.PlayerLayerMask) != 0)
            return;
        isBoom = true;

        AttackParam boomParam = new AttackParam();
        boomParam.damage = boomDamage;
        boomParam.enemySite = EnemySite.身体;
        boomParam.gunType = GameGunType.手雷;
        OilBox.HurtEnemiesAround(transform.position, boomRadius, boomParam);

        ResourcePool.Instance.Spawn(boomEffect, transform.position, Quaternion.identity);
        SoundManager.self.SetEffectAC(SoundManager.self.enemyExplosionAudioClip);
        gameObject.SetActive(false);
    }
}
