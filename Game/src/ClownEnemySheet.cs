using CodeStage.AntiCheat.ObscuredTypes;

// The clown enemy at one level; ConfigData keys it [0][level], level 1 being the first.
[System.Serializable]
public class ClownEnemySheet
{
  public ObscuredInt level;
  public ObscuredFloat swordFlyDistance;
  public ObscuredFloat swordDamage;
}
