/*
 * Serializable record for one gun shop entry, its fields held as obscured values.
 */
using CodeStage.AntiCheat.ObscuredTypes;

[System.Serializable]
public class GunShopItemInfoSheet
{
  public ObscuredInt ID;
  public ObscuredString GunName;
  public ObscuredFloat Price;
  public ObscuredInt ChargeID;
}
