using CodeStage.AntiCheat.ObscuredTypes;

// One ordinary enemy type at one level; ConfigData keys it [(int)enemyType][level], level 1 being the first.
[System.Serializable]
public class MonsterSheet
{
  public EnemyType enemyType;
  public ObscuredInt level;
  public ObscuredFloat life;
  public ObscuredInt atk;
  public ObscuredInt shieldValue;
  public ObscuredInt armHp;
  public ObscuredInt legHp;
  public ObscuredFloat attackCd;
  public ObscuredFloat targetFindradius;
  public ObscuredFloat attackRadius;
  public ObscuredFloat walkSpeed;
  public ObscuredFloat runSpeed;
  public ObscuredFloat crawlSpeed;
  public ObscuredString drop;
}
