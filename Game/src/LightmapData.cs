/*
 * A serializable record of one renderer's lightmap index and its tiling and offset.
 */
using System;
using UnityEngine;

/// <summary>
/// 保存的一个Renderer的光照贴图信息
/// </summary>
[Serializable]
public class LightmapData
{
    public int lightmapIndex;
    public Vector4 lightmapTilingOffset;
}
