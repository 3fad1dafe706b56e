using CodeStage.AntiCheat.ObscuredTypes;

// One hero's talent values at one talent level; ConfigData keys it [id][level], level 0 being an
// unlearned talent. -1 in GrenadeAdd, MedicineAdd, MedicineHpAdd or ItemGetDistance means "use the
// hero's level value".
[System.Serializable]
public class HeroSkillSheet
{
  public ObscuredInt id;
  public ObscuredInt level;
  public ObscuredFloat ItemGetDistance;
  public ObscuredInt HpAdd;
  public ObscuredInt GrenadeAdd;
  public ObscuredInt MedicineAdd;
  public ObscuredFloat MedicineHpAdd;
  public ObscuredFloat SpeedAddCd;
  public ObscuredFloat MoveSpeedAdd;
  public ObscuredFloat ShotGun;
  public ObscuredFloat MachineGunShootDistaneAdd;
  public ObscuredFloat AllGunDamageAddTime;
}
