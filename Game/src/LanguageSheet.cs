using CodeStage.AntiCheat.ObscuredTypes;

// One text by key; ConfigData keeps the rows as a list in table order.
[System.Serializable]
public class LanguageSheet
{
  public ObscuredString Key;
  public ObscuredString Chinese;
  public ObscuredString English;
}
