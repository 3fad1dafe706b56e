/*
 * Holds the axe enemy's stats for one level, stored as anti-cheat obscured types so the values
 * stay encoded in memory.
 */
using CodeStage.AntiCheat.ObscuredTypes;

// The axe enemy at one level; ConfigData keys it [0][level], level 1 being the first.
[System.Serializable]
public class HatchetEnemySheet
{
  public ObscuredInt level;
  public ObscuredFloat life;
  public ObscuredFloat hurt0Per;
  public ObscuredFloat hurt1Per;
  public ObscuredFloat targetFindRadius;
  public ObscuredFloat normalSpeed;
  public ObscuredFloat violentSpeed;
  /// <summary>
  /// Attacks 0 to 2 each have three fields in the same order: damage, angle and Raiuds.
  /// </summary>
  public ObscuredFloat attack0Damage;
  public ObscuredFloat attack0Angle;
  public ObscuredFloat attack0Raiuds;
  public ObscuredFloat attack1Damage;
  public ObscuredFloat attack1Angle;
  public ObscuredFloat attack1Raiuds;
  public ObscuredFloat attack2Damage;
  public ObscuredFloat attack2Angle;
  public ObscuredFloat attack2Raiuds;
  public ObscuredString drop;
}
