/*
 * Activates every object in effectObjs whenever this muzzle-fire object is enabled, so the listed
 * effects show with it.
 */
using UnityEngine;

/// <summary>
/// 射出点火体
/// </summary>
public class ShowGunFire : MonoBehaviour
{
    /// <summary>
    /// 射击特效
    /// </summary>
    public GameObject[] effectObjs;

    private void OnEnable()
    {
        for (int i = 0; i < this.effectObjs.Length; i++)
        {
            this.effectObjs[i].gameObject.SetActive(true);
        }
    }
}
