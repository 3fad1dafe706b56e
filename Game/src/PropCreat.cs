using UnityEngine;
using System.Collections.Generic;

public class PropCreat : MonoBehaviour {

    public int maxCreatNum;
    public int minCreatNum;

    public GameObject propObj;

	public List<Transform> propCreatPos = new List<Transform>();

    // Use this for initialization
    void Start()
    {
        // The upper bound is +1 because integer Random.Range excludes its max.
        int creatNum = UnityEngine.Random.Range(minCreatNum, maxCreatNum + 1);
        for (int i = 0; i < creatNum; i++)
        {
            int j = UnityEngine.Random.Range(0, propCreatPos.Count);
            ResourcePool.Instance.Spawn(propObj, propCreatPos[j].position, Quaternion.identity);

            // Used points are removed so two props never share a spot; creatNum above the point
            // count throws.
            propCreatPos.RemoveAt(j);
        }
    }
	
}
