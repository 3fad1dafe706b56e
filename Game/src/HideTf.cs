/*
 * Deactivates every object in tfs each time this component is enabled.
 */
using UnityEngine;

public class HideTf : MonoBehaviour
{
    public Transform[] tfs;

    private void OnEnable()
    {
        for (int i = 0; i < tfs.Length; i++)
        {
            tfs[i].gameObject.SetActive(false);
        }
    }
}
