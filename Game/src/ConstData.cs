/// <summary>
/// 物理层和层遮罩。层号：Default 0, Enemy 8, Player 9, Trigger 10, Npc 11, Ground 12
/// </summary>
public static class ConstData
{
    public const int DefaultLayer = 0;
    public const int EnemyLayer = 8;
    public const int GroundLayer = 12;

    /// <summary>
    /// Each mask sets only its layer's bit: Enemy 8 gives 1 &lt;&lt; 8 = 256 and Ground 12 gives
    /// 4096. OR masks together to test several layers at once.
    /// </summary>
    public const int EnemyLayerMask = 1 << EnemyLayer;
    public const int PlayerLayerMask = 1 << 9;
    public const int TriggerLayerMask = 1 << 10;
    public const int NpcLayerMask = 1 << 11;
    public const int GroundLayerMask = 1 << GroundLayer;
}
