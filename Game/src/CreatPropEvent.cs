using System;
using UnityEngine;

/// <summary>
/// 剧情创建的道具；带 BoxContral 的宝箱用后面几项设置里面的奖励
/// </summary>
[Serializable]
public class CreatPropEvent
{
    public GameObject propPrefab;
    public Transform creatPos;

    /// <summary>
    /// itemtype, cardId and count make up the box's reward; boxId names the box for isReOpen.
    /// </summary>
    public ItemIdEnum itemtype;//宝箱奖励类型
    public int cardId;//卡片ID
    public int count;//奖励数量
    public bool isReOpen;//开过的宝箱再进关卡时是否还能获得奖励
    public int boxId;//宝箱ID
}
