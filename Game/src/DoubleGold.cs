using UnityEngine;

/// <summary>
/// 选关界面的双倍金币卡标识；PanelSelectLevel 在持有双倍金币卡时显示它
/// </summary>
public class DoubleGold : MonoBehaviour
{
}
