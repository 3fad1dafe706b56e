using CodeStage.AntiCheat.ObscuredTypes;

// One bounty stage; ConfigData keys it [GunStar][Stage], both from 1.
[System.Serializable]
public class AwardEnemyInfoSheet
{
  public ObscuredInt GunStar;
  public ObscuredInt Stage;
  public ObscuredInt EnemyLevel;
  public ObscuredInt Gold;
  public ObscuredInt Diamond;
  public ObscuredInt Exp;
}
