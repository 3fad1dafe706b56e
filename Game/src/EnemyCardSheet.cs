using CodeStage.AntiCheat.ObscuredTypes;

// One card of an enemy-card set; ConfigData keys it [id][j]: id is the set (0 first, the
// EnemyCardImg order), j the card's place in that set in table order.
[System.Serializable]
public class EnemyCardSheet
{
  public ObscuredInt id;
  public ObscuredString name;
  public ObscuredInt cardId;
  public ObscuredString cardMess;
  // The set's reward: an ItemIdEnum value and a count.
  public ObscuredInt type;
  public ObscuredInt num;
}
