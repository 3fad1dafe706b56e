/*
 * Holds one plot camera step. cameraActType decides which fields apply, and each
 * VisibilityWithEnum attribute lists the types a field belongs to.
 */
using System;
using UnityEngine;

/// <summary>
/// 剧情摄像机动作：移动、旋转或震动，开始和结束时可以黑屏
/// </summary>
[Serializable]
public class CameraAction
{
    public CameraActionType cameraActType;
    public bool isStarNeedBlack;//开始时是否黑屏
    public bool isOverNeedBlack;//结束时是否黑屏

    //移动和旋转的起点
    [VisibilityWithEnum("cameraActType", true, (int)CameraActionType.移动, (int)CameraActionType.旋转)]
    public Transform startMovePos;
    [VisibilityWithEnum("cameraActType", true, (int)CameraActionType.移动)]
    public Transform endMovePos;
    /// <summary>
    /// startMovePos and actionTime serve both moves and rotations, while endMovePos is for moves
    /// only.
    /// </summary>
    [VisibilityWithEnum("cameraActType", true, (int)CameraActionType.移动, (int)CameraActionType.旋转)]
    public float actionTime;

    //绕 otherPoint 转，否则转到 roteValue
    [VisibilityWithEnum("cameraActType", true, (int)CameraActionType.旋转)]
    public bool isRotateOther;
    [VisibilityWithEnum("cameraActType", true, (int)CameraActionType.旋转)]
    public Transform otherPoint;
    [VisibilityWithEnum("cameraActType", true, (int)CameraActionType.旋转)]
    public float rotateSpeed;//每次更新转的角度
    [VisibilityWithEnum("cameraActType", true, (int)CameraActionType.旋转)]
    public Vector3 roteValue;

    /// <summary>
    /// shakeValue is the only field tied to the shake type.
    /// </summary>
    [VisibilityWithEnum("cameraActType", true, (int)CameraActionType.震动)]
    public float shakeValue;
}
