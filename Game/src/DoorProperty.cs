using System;
using UnityEngine;

/// <summary>
/// 场景模型中作为门的子节点，和要换上它的mesh的门物体
/// </summary>
[Serializable]
public class DoorProperty
{
    /// <summary>
    /// A child index, so reordering the model's children changes which node is meant.
    /// </summary>
    public int sceneModelChild;//模型的第几个子节点
    public GameObject doorMesh;//带MeshFilter和MeshRenderer的门
}
