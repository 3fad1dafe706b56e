using UnityEngine;

/// <summary>
/// 生成器里的一个怪物
/// </summary>
[System.Serializable]
public class EnemyClass
{
    public EnemyType enemyType;//怪物类型

    public Transform creatPoint;//生成点

    public int enemyComeStateI;//出场动作

    public EnemyState findTargetState = EnemyState.行走;//出场后追击目标的状态

    public float NextTime;//距上一个怪物生成的时间

    public bool isKeyEnemy;//是否是关键怪物（死亡后立即生成下一个）
}
