using System;

/// <summary>
/// 击杀任务：击杀 killNum 个 enemyType 敌人
/// </summary>
[Serializable]
public class ChapterKillEnemy
{
    public EnemyType enemyType;//击杀的敌人类型
    public int killNum;//击杀数量
    public bool isLimitTime;//是否有时间限制
    [VisibilityWithBool("isLimitTime", true)]
    public float limitTime;
}
