using CodeStage.AntiCheat.ObscuredTypes;

// One hero at one level; ConfigData keys it [id][level], level 1 being the first.
[System.Serializable]
public class HeroSheet
{
  public ObscuredInt id;
  public ObscuredString name;
  public ObscuredInt level;
  public ObscuredInt life;
  public ObscuredInt ep;
  public ObscuredInt isLockLevel;
  public ObscuredInt GrenadeCnt;
  public ObscuredInt MedicineCnt;
  public ObscuredFloat MedicineHpAdd;
  public ObscuredFloat ItemGetDistance;
  public ObscuredFloat iceSkillReducePercent;
  public ObscuredFloat AddHForce;
  public ObscuredFloat AddVForce;
}
