/*
 * An oil barrel that explodes on its first hit, then hides itself. The explosion damages and
 * pushes every living enemy in range and credits the kill to the player's current gun. It also
 * spawns a pooled effect and plays a blast sound and a random player line. The static explosion
 * routine is shared with thrown grenades. It takes an AttackParam the caller has filled in and
 * rewrites its force and hit point for each enemy.
 */
using UnityEngine;

/// <summary>
/// 油桶：被击中时爆炸，伤害并推开范围内的敌人，然后隐藏
/// </summary>
public class OilBox : MonoBehaviour
{
    [CNName("爆炸范围")]
    public float boomRadius = 5;
    [CNName("爆炸伤害")]
    public float boomDamage = 500;
    [CNName("爆炸特效")]
    public GameObject boomEffect;

    private Transform curTransform;
    private bool isBoom;

    void Awake()
    {
        curTransform = transform;
    }

    /// <summary>
    /// 被击中就爆炸，只爆一次；击杀记在玩家当前的枪上
    /// </summary>
    public void ReceiveAttack(AttackParam ap)
    {
        // Nothing here resets isBoom, so a barrel that is shown again stays spent.
        if (isBoom)
            return;
        isBoom = true;

        AttackParam boomParam = new AttackParam();
        boomParam.damage = boomDamage;
        boomParam.enemySite = EnemySite.身体;
        boomParam.gunType = GameSceneManager.Instance.curPlayerGun.curGunProperty.curGuntype;
        HurtEnemiesAround(curTransform.position, boomRadius, boomParam);

        ResourcePool.Instance.Spawn(boomEffect, curTransform.position, Quaternion.identity);
        SoundManager.self.SetEffectAC(SoundManager.self.oilBoxDeadAudioClip);
        SoundManager.self.SetPlayPlayerSpeak(SoundManager.self.oilBoxDeadPlayerAc[Random.Range(0, SoundManager.self.oilBoxDeadPlayerAc.Length)]);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 爆炸：伤害并推开范围内的敌人（油桶和扔出的手雷共用），推力与自爆怪爆炸相同，来自当前角色配置
    /// </summary>
    public static void HurtEnemiesAround(Vector3 center, float radius, AttackParam boomParam)
    {
        // 倒序遍历，敌人死亡时会从列表移除
        for (int i = GameSceneManager.Instance.LevelEnemys.Count - 1; i >= 0; i--)
        {
            // The index check covers the list shrinking by more than one entry during an earlier
            // enemy's ReceiveAttack.
            if (i >= GameSceneManager.Instance.LevelEnemys.Count || GameSceneManager.Instance.LevelEnemys[i] == null)
                continue;
            Enemy enemy = GameSceneManager.Instance.LevelEnemys[i];
            // The range is inclusive, so with radius 5 an enemy exactly 5 units away is still hit.
            if (!enemy.GetIsAlreadDead() && Vector3.Distance(enemy.GetTransform().position, center) <= radius)
            {
                Vector3 dir = (enemy.GetTransform().position - center).normalized;
                // Only the horizontal part keeps the direction: an enemy due east gives
                // (1,0,0)*AddHForce, then y is replaced (not added) by AddVForce.
                dir *= ConfigData.Instance().roleConfigData[DataManager.Instance.curPlayerI][DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].level].AddHForce;
                dir.y = ConfigData.Instance().roleConfigData[DataManager.Instance.curPlayerI][DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].level].AddVForce;
                // The one boomParam object is reused for every enemy, so force and hit point are
                // overwritten on each pass.
                boomParam.addForce = dir;
                boomParam.hitPoint = enemy.DeadEffectCreatPoint.position;
                enemy.ReceiveAttack(boomParam);
            }
        }
    }
}
