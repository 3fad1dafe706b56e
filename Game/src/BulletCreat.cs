/*
 * Fires one shot each time the object is enabled. OnEnable picks a screen aim point and casts one
 * spread ray per shrapnel through Shoot. It then spawns the tracer, telling it whether any ray met
 * something, and takes one bullet from PlayerGun. Shoot walks hits nearest first, damaging up to
 * throughNum distinct enemies and stopping at armour or scene geometry. GetAttackParam and
 * GetEnemySite turn an enemy hit into damage by body part.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 开枪：每次激活射出一发（散弹枪按弹片数），射线打到的敌人、护甲或场景物体受到攻击，消耗一颗子弹
/// </summary>
public class BulletCreat : MonoBehaviour
{
    public Transform creatPoint;//枪口，子弹轨迹从这里飞出

    /// <summary>
    /// Reused across rays and cleared at the start of each Shoot, so the pierce count restarts per
    /// ray.
    /// </summary>
    private List<Enemy> hitEnemys = new List<Enemy>();

    private void OnEnable()
    {
        PlayerGun playerGun = GameSceneManager.Instance.curPlayerGun;
        Camera playerCamera = GameSceneManager.Instance.curMoveController.playerCamera;
        GunSheet gunData = playerGun.curGunProperty.gunData;

        // 自动瞄准锁定了敌人时打向锁定点，否则打向准星（屏幕中心）
        Vector3 aimScreenPos = GameSceneManager.Instance.isCheckShootEnemy ? playerCamera.WorldToScreenPoint(GameSceneManager.Instance.gunShootEnemyPoint) : new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
        aimScreenPos.z = 0;

        bool isShootAny = false;
        // A gun with shrapnelNum 1 casts one ray, and one with 8 casts eight, yet only one bullet
        // is taken afterwards.
        for (int i = 0; i < gunData.shrapnelNum; i++)
        {
            // 弹片散布在准星的当前半径内（屏幕像素）
            Vector2 spread = Random.insideUnitCircle * playerGun.curGunProperty.curShootRadius;
            // With curShootRadius 20, each pellet lands somewhere within 20 pixels of the aim
            // point.
            if (Shoot(playerCamera.ScreenPointToRay(aimScreenPos + new Vector3(spread.x, spread.y, 0)), gunData))
            {
                isShootAny = true;
            }
        }

        // 子弹轨迹
        if (playerGun.curGunProperty.BulletObj != null)
        {
            Transform bullet = ResourcePool.Instance.Spawn(playerGun.curGunProperty.BulletObj, creatPoint.position, Quaternion.LookRotation(playerCamera.ScreenPointToRay(aimScreenPos).direction));
            bullet.GetComponent<ShootBullet>().Init(isShootAny);
        }

        playerGun.SetBulletNum(false, -1);
    }

    /// <summary>
    /// 一条射线：由近到远穿过至多throughNum个敌人，打到护甲或其他物体就停下；返回是否打到东西
    /// </summary>
    private bool Shoot(Ray ray, GunSheet gunData)
    {
        // Player and trigger colliders are masked out so the ray cannot stop on the shooter or on
        // trigger volumes.
        RaycastHit[] hits = Physics.RaycastAll(ray, gunData.shootDistance, ~(ConstData.PlayerLayerMask | ConstData.TriggerLayerMask));
        // RaycastAll returns hits in no set order, so sorting by distance gives the nearest-first
        // walk that piercing and stopping rely on.
        System.Array.Sort(hits, (a, b) => a.distance.CompareTo(b.distance));
        hitEnemys.Clear();
        for (int i = 0; i < hits.Length; i++)
        {
            GameObject hitObj = hits[i].collider.gameObject;
            if (hitObj.GetComponent<EnemyDefendItem>() != null)
            {
                // 敌人的护甲挡住子弹
                hitObj.GetComponent<EnemyDefendItem>().ReceiveAttack(gunData.damage);
                GameSceneManager.Instance.curPlayerGun.bulletMark.Instantiate(hitObj, hits[i]);
                break;
            }
            if (hitObj.layer == ConstData.EnemyLayer)
            {
                // Limb colliders sit under the Enemy, so the parent lookup maps every part to one
                // Enemy.
                Enemy enemy = hitObj.GetComponentInParent<Enemy>();
                // 同一个敌人的多个部位只算一次
                if (hitEnemys.Contains(enemy))
                    continue;
                hitEnemys.Add(enemy);
                enemy.ReceiveAttack(GetAttackParam(enemy, hits[i], ray.direction, gunData));
                // With throughNum 2, the ray damages two enemies and a third behind them is never
                // reached.
                if (hitEnemys.Count >= gunData.throughNum)
                    break;
            }
            else
            {
                if (hitObj.GetComponent<Surface>() != null)
                {
                    hitObj.GetComponent<Surface>().SetDead();
                }
                else if (hitObj.GetComponent<SceneItem>() != null)
                {
                    hitObj.GetComponent<SceneItem>().SetDead();
                }
                GameSceneManager.Instance.curPlayerGun.bulletMark.Instantiate(hitObj, hits[i]);
                break;
            }
        }
        // True when the ray met any collider at all, armour and walls included.
        return hits.Length > 0;
    }

    /// <summary>
    /// 打中头部用爆头伤害
    /// </summary>
    private AttackParam GetAttackParam(Enemy enemy, RaycastHit hit, Vector3 direction, GunSheet gunData)
    {
        AttackParam result = new AttackParam();
        result.gunType = GameSceneManager.Instance.curPlayerGun.curGunProperty.curGuntype;
        result.enemySite = GetEnemySite(enemy, hit.collider);
        // Only the two brain sites count as head, where headDamage replaces damage and isdanger is
        // set.
        bool isHead = result.enemySite == EnemySite.左脑 || result.enemySite == EnemySite.右脑;
        result.damage = isHead ? (float)gunData.headDamage : (float)gunData.damage;
        result.isdanger = isHead;
        result.shieldDamage = gunData.shieldDamage;
        result.addForce = direction.normalized * gunData.bulletForce;
        result.hitPoint = hit.point;
        return result;
    }

    /// <summary>
    /// 碰撞体所属的身体部位，不属于任何部位算身体
    /// </summary>
    private EnemySite GetEnemySite(Enemy enemy, Collider collider)
    {
        // The first part listing the collider wins, so a collider in two parts reports the earlier
        // one.
        for (int i = 0; i < enemy.enemyBodyParts.Count; i++)
        {
            for (int j = 0; j < enemy.enemyBodyParts[i].partCollider.Length; j++)
            {
                if (enemy.enemyBodyParts[i].partCollider[j] == collider)
                {
                    return enemy.enemyBodyParts[i].part;
                }
            }
        }
        return EnemySite.身体;
    }
}
