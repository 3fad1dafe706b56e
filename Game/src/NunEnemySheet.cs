using CodeStage.AntiCheat.ObscuredTypes;

// The nun enemy at one level; ConfigData keys it [0][level], level 1 being the first.
[System.Serializable]
public class NunEnemySheet
{
  public ObscuredInt level;
  public ObscuredFloat life;
  public ObscuredFloat defendValue;
  public ObscuredFloat atk;
  public ObscuredFloat attackCd;
  public ObscuredFloat attackRaiuds;
  public ObscuredFloat targetFindradius;
  public ObscuredFloat normalSpeed;
  public ObscuredFloat DodgeCd;
  public ObscuredFloat Dodgeprobability;
  public ObscuredString drop;
}
