using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 资源池：按预制体缓存生成的物体。A copy that has been hidden (SetActive(false)) is handed out again
/// by the next Spawn of the same prefab; destroyed copies simply leave the pool. Copies spawned
/// without a parent sit under a root kept across scene loads, so SetHideAll is called before a
/// level is left.
/// </summary>
public class ResourcePool
{
    public static readonly ResourcePool Instance = new ResourcePool();

    private Transform poolRoot;
    private Dictionary<GameObject, List<GameObject>> spawnObjs;

    public void init()
    {
        GameObject root = new GameObject("ResourcePool");
        Object.DontDestroyOnLoad(root);
        poolRoot = root.transform;
        spawnObjs = new Dictionary<GameObject, List<GameObject>>();
    }

    public Transform Spawn(GameObject prefab, Vector3 position, Quaternion rotation)
    {
        return Spawn(prefab, position, rotation, poolRoot);
    }

    /// <summary>
    /// The copy is placed at the world position and rotation under parent and shown.
    /// </summary>
    public Transform Spawn(GameObject prefab, Vector3 position, Quaternion rotation, Transform parent)
    {
        List<GameObject> list;
        if (!spawnObjs.TryGetValue(prefab, out list))
        {
            list = new List<GameObject>();
            spawnObjs.Add(prefab, list);
        }
        list.RemoveAll(obj => obj == null);

        GameObject copy = list.Find(obj => !obj.activeSelf);
        if (copy == null)
        {
            copy = Object.Instantiate(prefab, position, rotation, parent);
            list.Add(copy);
        }
        else
        {
            // Local scale is kept as a fresh copy would have it; position and rotation are world.
            copy.transform.SetParent(parent, false);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
        }
        copy.SetActive(true);
        return copy.transform;
    }

    public void SetHideAll()
    {
        foreach (List<GameObject> list in spawnObjs.Values)
        {
            list.RemoveAll(obj => obj == null);
            for (int i = 0; i < list.Count; i++)
            {
                list[i].SetActive(false);
            }
        }
    }
}
