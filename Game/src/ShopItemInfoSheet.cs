using CodeStage.AntiCheat.ObscuredTypes;

// One shop item; ConfigData keys it by ID. ItemType and ItemNum are comma-separated lists.
[System.Serializable]
public class ShopItemInfoSheet
{
  public ObscuredInt ID;
  public ObscuredInt ChargeID;
  public ObscuredString ItemType;
  public ObscuredString ItemNum;
  public ObscuredInt MoneyType;
  public ObscuredFloat Price;
  public ObscuredInt BuyCount;
}
