using CodeStage.AntiCheat.ObscuredTypes;

// One level; ConfigData keys it by id, 0 being the first level.
[System.Serializable]
public class LevelSheet
{
  public ObscuredInt id;
  public ObscuredString levelName;
  public ChapterType LevelType;
  public ObscuredInt LevelCondition;
  public ObscuredInt waitTime;
  public ObscuredInt awardGold;
  public ObscuredInt awradDiamond;
  public ObscuredInt awardExp;
  // An ItemIdEnum value; the callers cast it.
  public int BoxDropId;
  public ObscuredInt DropNum;
  public ObscuredInt CardId;
  public ItemIdEnum BoxType;
  public ObscuredInt BoxNum;
}
