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
        // 倒序遍历，敌人死亡时会从列表移除；推力与油桶、自爆怪的爆炸相同，来自当前角色配置
        for (int i = GameSceneManager.Instance.LevelEnemys.Count - 1; i >= 0; i--)
        {
            if (i >= GameSceneManager.Instance.LevelEnemys.Count || GameSceneManager.Instance.LevelEnemys[i] == null)
                continue;
            Enemy enemy = GameSceneManager.Instance.LevelEnemys[i];
            if (!enemy.GetIsAlreadDead() && Vector3.Distance(enemy.GetTransform().position, transform.position) <= boomRadius)
            {
                Vector3 dir = (enemy.GetTransform().position - transform.position).normalized;
                dir *= (float)ConfigData.Instance().roleConfigData[DataManager.Instance.curPlayerI][(int)DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].level].AddHForce;
                dir.y = (float)ConfigData.Instance().roleConfigData[DataManager.Instance.curPlayerI][(int)DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].level].AddVForce;
                boomParam.addForce = dir;
                boomParam.hitPoint = enemy.DeadEffectCreatPoint.position;
                enemy.ReceiveAttack(boomParam);
            }
        }

        ResourcePool.Instance.Spawn(boomEffect, transform.position, Quaternion.identity);
        SoundManager.self.SetEffectAC(SoundManager.self.enemyExplosionAudioClip);
        gameObject.SetActive(false);
    }
}
