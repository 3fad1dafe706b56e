/*
 * Marks a pooled instance with its container and restores its starting scale each time it is
 * disabled.
 */
using UnityEngine;

//挂在池里的每个物体上
public class PoolSign : MonoBehaviour
{
    public Transform spawnParentTF;
    private Vector3 localScale;

    private void Awake()
    {
        localScale = transform.localScale;
    }

    private void OnDisable()
    {
        transform.localScale = localScale;
    }
}
