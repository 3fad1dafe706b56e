using CodeStage.AntiCheat.ObscuredTypes;

// One online gun-card offer; ConfigData keys it by ID, 0 first. The last row is never drawn.
[System.Serializable]
public class OnlineGunClipAwardSheet
{
  public ObscuredInt ID;
  public ObscuredInt GunID;
  public ObscuredInt GunNum;
  public ObscuredInt Price;
  // An ItemIdEnum value (the currency); the callers cast it.
  public int PriceType;
  public ObscuredInt Weigth;
  public ObscuredInt LevelCondition;
}
