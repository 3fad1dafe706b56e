using UnityEngine;

/// <summary>
/// 选关界面的双倍经验卡标识；PanelSelectLevel 在持有双倍经验卡时显示它
/// </summary>
public class DoubleExp : MonoBehaviour
{
}
