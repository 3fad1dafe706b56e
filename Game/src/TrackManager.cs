/*
 * Keeps the track endless using at most two live segments. Start instantiates the scene model,
 * spawns the first TrackInfo at the origin and hands it the door list. When the train's z falls to
 * or below the current segment's middle point, the previous segment is destroyed and the current
 * one becomes the next to destroy. A new segment then spawns at creatPostionZ and reuses its own
 * door list.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using GameEventData;

public class TrackManager : MonoBehaviour
{
    public float creatPostionZ;
    public GameObject trackPrefab;
    public Transform curMoveTrain;

    private int curCreatI = 0;//重复出现动态物体的次数
    private TrackInfo firstTrack;
    private TrackInfo destroyTrack;

    public string SceneModelConfigPath;
    private GameObject model;
    public List<DoorProperty> sceneDoorProperty = new List<DoorProperty>();

    private void Start()
    {


        //模型子对象一致 动态物体属性一致
        GameObject SceneModel = ResourceConfigScript.Instance().GetSceneMode(SceneModelConfigPath);
        model = Instantiate(SceneModel, Vector3.zero, Quaternion.identity);

        firstTrack = ResourcePool.Instance.Spawn(trackPrefab.gameObject, new Vector3(0, 0, 0), Quaternion.identity).GetComponent<TrackInfo>();
        firstTrack.SetInit(sceneDoorProperty, model, true);

    }


    private void Update()
    {
        if (curMoveTrain.position.z <= firstTrack.middlePoint.position.z)
        {

            if (destroyTrack != null)
            {
                Destroy(destroyTrack.gameObject);
            }
            destroyTrack = firstTrack;
            firstTrack = ResourcePool.Instance.Spawn(trackPrefab.gameObject, new Vector3(0, 0, creatPostionZ), Quaternion.identity).GetComponent<TrackInfo>();

            // Null with false skips the list copy, so only meshes and lightmaps are reapplied.
            firstTrack.SetInit(null, model, false);

        }
    }



}
