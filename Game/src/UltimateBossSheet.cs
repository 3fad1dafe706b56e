/*
 * One row of the final boss's tuning. It holds life, speed, two attacks and two catching skills, a
 * defence move and a drop string. Every field is an obscured value read through ConfigData.
 */
using CodeStage.AntiCheat.ObscuredTypes;

// The final boss at one level; ConfigData keys it [0][level], level 1 being the first.
[System.Serializable]
public class UltimateBossSheet
{
  public ObscuredInt level;
  public ObscuredFloat life;
  /// <summary>
  /// The attack0/attack1 groups and the skill0/skill1 groups repeat the same fields, so each move
  /// is tuned on its own.
  /// </summary>
  public ObscuredFloat hurt0Per;
  public ObscuredFloat normalSpeed;
  public ObscuredFloat attack0FindRadius;
  public ObscuredFloat attack0Probability;
  public ObscuredFloat attack0Damage;
  public ObscuredFloat attack0Angle;
  public ObscuredFloat attack0Raiuds;
  public ObscuredFloat attack1FindRadius;
  public ObscuredFloat attack1Probability;
  public ObscuredFloat attack1Damage;
  public ObscuredFloat attack1Angle;
  public ObscuredFloat attack1Raiuds;
  public ObscuredFloat skill0CatchMinDistance;
  public ObscuredFloat skill0CatchMaxDistance;
  public ObscuredFloat skill0CatchSpeed;
  public ObscuredFloat skill0Probability;
  public ObscuredFloat skill0Damage;
  public ObscuredFloat skill0Cd;
  public ObscuredFloat skill1CatchMinDistance;
  public ObscuredFloat skill1CatchMaxDistance;
  public ObscuredFloat skill1CatchSpeed;
  public ObscuredFloat skill1Probability;
  public ObscuredFloat skill1Damage;
  public ObscuredFloat skill1Cd;
  public ObscuredFloat defendProbability;
  public ObscuredFloat defendValue;
  public ObscuredFloat defendCd;
  public ObscuredFloat defendSpeed;
  public ObscuredString drop;
}
