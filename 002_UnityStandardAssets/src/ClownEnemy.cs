/// <summary>
/// 小丑怪，扔飞刀（ThrowSword）的数值来自ClownEnemyConfig
/// </summary>
public class ClownEnemy : Enemy
{
    /// <summary>
    /// 当前等级的小丑怪配置
    /// </summary>
    public ClownEnemySheet GetCurEnemyfig()
    {
        return ConfigData.Instance().ClownEnemyConfig[0][level];
    }
}
