// The double-head enemy's table; no field of it is read.
[System.Serializable]
public class DoubleHeadEnemySheet
{
}
