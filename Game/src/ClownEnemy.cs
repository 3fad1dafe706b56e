/// <summary>
/// 小丑怪：像普通敌人一样走近目标、受伤、死亡，攻击是扔飞刀（攻击步骤上的ThrowSword），飞刀的数值来自ClownEnemyConfig
/// </summary>
public class ClownEnemy : NormalEnemy
{
    /// <summary>
    /// 当前等级的小丑怪配置
    /// </summary>
    public ClownEnemySheet GetCurEnemyfig()
    {
        return ConfigData.Instance().ClownEnemyConfig[0][level];
    }
}
