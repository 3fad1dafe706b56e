using CodeStage.AntiCheat.ObscuredTypes;

// One achievement; ConfigData keys it by ID (the Achievetype ordinal). Number, AwardType and
// AwardNum hold one comma-separated value per stage.
[System.Serializable]
public class AchieveSheet
{
  public ObscuredInt ID;
  public ObscuredString Condition;
  public ObscuredString Number;
  public ObscuredString AwardType;
  public ObscuredString AwardNum;
}
