/*
 * Places bullet marks from the shared ResourcePool. Instantiate ignores plain enemy body hits and
 * maps the object to a SurfaceType through its Surface or EnemyDefendItem component. It picks the
 * matching prefab from bulletMarks and queues the spawned mark, deactivating the oldest once the
 * queue exceeds maxMarkNum.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 弹痕：按被击中物体的表面类型在击中点生成弹痕，超过上限时回收最早的
/// </summary>
public class BulletMarkManager : MonoBehaviour
{
    [System.Serializable]
    public class BulletMark
    {
        public SurfaceType surfaceType;
        public GameObject markObj;//弹痕预制体
    }

    //第一项是没有对应表面类型时用的弹痕
    public List<BulletMark> bulletMarks = new List<BulletMark>();

    public int maxMarkNum = 30;//场景里最多保留的弹痕数

    private Queue<Transform> marks = new Queue<Transform>();

    /// <summary>
    /// 在击中点生成弹痕，朝向击中面的法线
    /// </summary>
    public void Instantiate(GameObject hitObj, RaycastHit hit)
    {
        // 敌人身体由自身的受伤特效表现，不留弹痕
        if (hitObj.layer == ConstData.EnemyLayer && hitObj.GetComponent<EnemyDefendItem>() == null)
        {
            return;
        }
        GameObject markObj = GetMarkObj(GetSurfaceType(hitObj));
        // The 0.01 lift along the normal keeps the mark from sharing the surface's depth and
        // flickering.
        Transform mark = ResourcePool.Instance.Spawn(markObj, hit.point + hit.normal * 0.01f, Quaternion.LookRotation(hit.normal));
        marks.Enqueue(mark);
        // With maxMarkNum 30, the 31st mark makes the first one inactive, leaving 30 queued.
        if (marks.Count > maxMarkNum)
        {
            marks.Dequeue().gameObject.SetActive(false);
        }
    }

    private SurfaceType GetSurfaceType(GameObject hitObj)
    {
        if (hitObj.GetComponent<Surface>() != null)
        {
            return hitObj.GetComponent<Surface>().curSurfaceType;
        }
        if (hitObj.GetComponent<EnemyDefendItem>() != null)
        {
            return hitObj.GetComponent<EnemyDefendItem>().enemyDefendItem;
        }
        return SurfaceType.Default;
    }

    private GameObject GetMarkObj(SurfaceType type)
    {
        for (int i = 0; i < bulletMarks.Count; i++)
        {
            if (bulletMarks[i].surfaceType == type)
            {
                return bulletMarks[i].markObj;
            }
        }
        // Any type not listed gets entry 0, so the list needs at least one entry.
        return bulletMarks[0].markObj;
    }
}
