using UnityEngine;

/// <summary>
/// 剧情控制的门：Plot 按 openType 转动（推开式）或移动（拉开式、抬起式）doorTran 来开门和关门
/// </summary>
public class DoorManager : MonoBehaviour
{
    public OpenDoorType openType;
    public Transform doorTran;//门的模型

    [VisibilityWithEnum("openType", true, (int)OpenDoorType.推开式)]
    public Vector3 openAngle;//转到的本地角度
    /// <summary>
    /// false inverts the match: movePos shows for every open type except 推开式.
    /// </summary>
    [VisibilityWithEnum("openType", false, (int)OpenDoorType.推开式)]
    public Vector3 movePos;//移到的本地位置

    public bool isDirectDoor;//否则要点开门、关门按钮
}
