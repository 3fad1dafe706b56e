/*
 * One segment of the endlessly scrolling track. Every frame it slides along its local forward axis
 * at moveSpeed, and it carries the lightmap and sliding-door data that must be reapplied when it
 * spawns. SerializeObjects captures each listed renderer's lightmap index and scale-offset into
 * childLightInfoConfigs. SetInit later writes those values back and copies meshes and materials
 * from the shared scene model onto each door.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class TrackInfo : MonoBehaviour
{
    /// <summary>
    /// 当前列车子节点的灯光信息
    /// </summary>
    [System.Serializable]
    public class ChildLightInfoConfig
    {
        public Renderer render;//当前节点的mesh
        /// <summary>
        /// Holds the captured lightmap index and scale-offset; it stays unset until
        /// SerializeObjects has run.
        /// </summary>
        public LightmapData lightmap;
    }

    public Transform middlePoint;
    private Transform curTransform;
    public float moveSpeed;
    public ChildLightInfoConfig[] childLightInfoConfigs;

    /// <summary>
    /// 场景中拥有的动态滑动门属性
    /// </summary>
    public List<DoorProperty> sceneDoorProperty = new List<DoorProperty>();

    private void Awake()
    {
        curTransform = transform;
    }

    void Update()
    {
        curTransform.Translate(Vector3.forward * moveSpeed * Time.deltaTime);
    }

    /// <summary>
    /// 保存灯光贴图的数量
    /// </summary>
    public void SerializeObjects()
    {
        for (int i = 0; i < childLightInfoConfigs.Length; i++)
        {
            childLightInfoConfigs[i].lightmap = new LightmapData();
            childLightInfoConfigs[i].lightmap.lightmapIndex = childLightInfoConfigs[i].render.lightmapIndex;
            childLightInfoConfigs[i].lightmap.lightmapTilingOffset = childLightInfoConfigs[i].render.lightmapScaleOffset;
        }
    }

    /// <summary>
    /// 获得拥有滑动属性
    /// </summary>
    /// <param name="tempProperty"></param>
    public void SetInit(List<DoorProperty> tempProperty, GameObject model, bool isInit)
    {
        // Null entries are skipped. Entries are appended, so every init call adds the whole list
        // again.
        if (isInit)//只是从prop中拿一次mesh
        {
            //获得拥有的动态属性
            for (int i = 0; i < tempProperty.Count; i++)
            {
                if (tempProperty[i] != null)
                {
                    sceneDoorProperty.Add(tempProperty[i]);
                }

            }
        }
        if (model != null)
        {
            for (int i = 0; i < sceneDoorProperty.Count; i++)
            {
                // sceneModelChild is a child index into the model. Reading MeshFilter.mesh and
                // MeshRenderer.materials gives the door instanced copies, not the shared assets.
                Transform modelChild = model.transform.GetChild(sceneDoorProperty[i].sceneModelChild);
                Mesh curMesh = modelChild.GetComponent<MeshFilter>().mesh;
                sceneDoorProperty[i].doorMesh.GetComponent<MeshFilter>().mesh = curMesh;
                sceneDoorProperty[i].doorMesh.GetComponent<MeshRenderer>().materials = modelChild.GetComponent<MeshRenderer>().materials;
            }
        }

        for (int i = 0; i < childLightInfoConfigs.Length; i++)
        {

            // Restores the captured baked lighting on every SetInit, so a freshly spawned segment
            // renders with its lightmap; this needs SerializeObjects to have filled lightmap.
            childLightInfoConfigs[i].render.lightmapIndex = childLightInfoConfigs[i].lightmap.lightmapIndex;
            childLightInfoConfigs[i].render.lightmapScaleOffset = childLightInfoConfigs[i].lightmap.lightmapTilingOffset;
        }
    }


}
