/*
 * Pre-instantiates inactive copies of configured prefabs, a few per frame after a delay, and hands
 * them out by prefab name instead of creating new objects. Awake builds a name-to-index map and a
 * child container for each Target. Update then fills each Target up to its preSpawnNum in array
 * order. SetSpawn takes a hidden instance through the Target's round-robin cursor and grows the
 * list when none is free, while unknown prefabs fall back to plain instantiation. Instances carry
 * a PoolSign, which SetRecycleOrDestroy uses to send them back to their container hidden.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//####################物体池####################
//挂物体池要记得把准备池化的物体拉进Pools里
//Awake开始把不同类型的物体分框架生成
//DontDestroyOnLoad
public class Pool : MonoBehaviour
{
    private Transform myTF;
    /// <summary>
    /// Set when the pool object has a RectTransform; containers then get RectTransforms too, and
    /// each SetParent passes worldPositionStays false so UI layout values are kept.
    /// </summary>
    private bool isRectTransform;

    public bool isDontDestroyOnLoad;
    public float preSpawnDelaytime;
    public int preSpawnNumWithFrame = 1;		//物体池里每帧生成的物体数量
    [SerializeField]
    private Target[] targets;	//池中的物体
    /// <summary>
    /// Counts the steps done in the current Update, capped by preSpawnNumWithFrame.
    /// </summary>
    private int curPreSpawnNumWithFrame;
    /// <summary>
    /// Index of the Target being pre-filled; it only moves forward, so pre-spawning runs once.
    /// </summary>
    private int curPreSpawnTargetsI;
    private bool isPreSpawn;

    /// <summary>
    /// Maps a prefab's name to its index in targets; SetSpawn looks up the name of the object
    /// passed in, so pool keys follow prefab names.
    /// </summary>
    private Dictionary<string, int> targetDic = new Dictionary<string, int>();

    private void Awake()
    {
        myTF = transform;
        if (GetComponent<RectTransform>() != null)
        {
            isRectTransform = true;
        }

        for (int i = 0; i < targets.Length; i++)
        {
            // Dictionary.Add throws on a repeated name, so two targets whose prefabs share a name
            // stop Awake here.
            targetDic.Add(targets[i].Obj.name, i);
            if (isRectTransform)
            {
                targets[i].spawnParentTF = new GameObject(targets[i].Obj.name).AddComponent<RectTransform>().transform;
            }
            else
            {
                targets[i].spawnParentTF = new GameObject(targets[i].Obj.name).transform;
            }
            targets[i].spawnParentTF.SetParent(myTF, !isRectTransform);
        }
    }

    private void Start()
    {
        if (isDontDestroyOnLoad)
        {
            DontDestroyOnLoad(gameObject);
        }
        // Pre-spawning starts only after preSpawnDelaytime seconds, measured in scaled time by
        // WaitForSeconds.
        StartCoroutine(StartPreSpawn(preSpawnDelaytime));
    }

    private IEnumerator StartPreSpawn(float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        // With an empty targets array the flag is never set, so Update never indexes into the
        // array.
        if (curPreSpawnTargetsI < targets.Length)
        {
            isPreSpawn = true;
        }
    }

    private void Update()
    {
        if (isPreSpawn)
        {
            // Each frame does at most preSpawnNumWithFrame steps, and moving on to the next Target
            // also uses a step. With a budget of 1 and one Target whose preSpawnNum is 3, frames
            // one to three each add an instance, and frame four advances the index and ends
            // pre-spawning.
            curPreSpawnNumWithFrame = 0;
            while (curPreSpawnNumWithFrame < preSpawnNumWithFrame)
            {
                if (targets[curPreSpawnTargetsI].spawnObjs.Count < targets[curPreSpawnTargetsI].preSpawnNum)
                {
                    targets[curPreSpawnTargetsI].SetAddObj(isRectTransform);
                }
                else
                {
                    curPreSpawnTargetsI++;

                    if (curPreSpawnTargetsI >= targets.Length)
                    {
                        isPreSpawn = false;
                        return;
                    }
                }
                curPreSpawnNumWithFrame++;
            }
        }
    }

    public GameObject SetSpawn(GameObject obj, Vector3 position, Quaternion rotation, Transform parentTF = null, bool isAutoShow = true)
    {
        int i;
        // Known prefabs are served from their Target. Any other object is instantiated directly
        // and gets no PoolSign, so SetRecycleOrDestroy destroys it instead of recycling it.
        if (targetDic.TryGetValue(obj.name, out i))
        {
            return targets[i].SetSpawn(position, rotation, parentTF, isRectTransform, isAutoShow);
        }
        else
        {
            GameObject go = Instantiate(obj, position, rotation);
            if (parentTF != null)
            {
                go.transform.SetParent(parentTF, !isRectTransform);
            }
            if (!isAutoShow)
            {
                go.SetActive(false);
            }
            return go;
        }
    }

    public void SetHideAll()
    {
        for (int i = 0; i < targets.Length; i++)
        {
            for (int j = 0; j < targets[i].spawnObjs.Count; j++)
            {
                if (targets[i].spawnObjs[j] != null)
                {
                    if (targets[i].spawnObjs[j].activeInHierarchy)
                    {
                        targets[i].spawnObjs[j].SetActive(false);
                    }
                }
			    else
			    {
					// A destroyed entry is removed, and j steps back so the element shifted into
					// that slot is still checked.
					targets[i].spawnObjs.RemoveAt(j);
					j--;
			    }
            }
        }
    }

    /// <summary>
    /// Objects carrying a PoolSign go back under their own container and are disabled, which also
    /// lets PoolSign restore their scale; any other object is destroyed.
    /// </summary>
    public static void SetRecycleOrDestroy(GameObject obj)
    {
        PoolSign ps = obj.GetComponent<PoolSign>();

        if (ps != null)
        {
            if (obj.transform.parent != ps.spawnParentTF)
            {
                // Assigning parent keeps the world position, unlike the SetParent calls elsewhere,
                // which pass false for UI pools.
                obj.transform.parent = ps.spawnParentTF;
            }
            obj.SetActive(false);
        }
        else
        {
            Destroy(obj);
        }
    }

    /// <summary>
    /// One pooled prefab as set in the inspector, together with its container and the list of
    /// instances made for it.
    /// </summary>
    [System.Serializable]
    private class Target
    {
        public GameObject Obj;
        public int preSpawnNum;
        internal Transform spawnParentTF;
        /// <summary>
        /// curI is a round-robin cursor into spawnObjs, so a search starts after the last instance
        /// handed out; startI marks where the current search began.
        /// </summary>
        private int curI;
        private int startI;
        internal List<GameObject> spawnObjs = new List<GameObject>();

        /// <summary>
        /// Appends a new hidden instance whose name gets its list index as a suffix; the fourth
        /// instance of a prefab named Bullet becomes Bullet(Clone)3.
        /// </summary>
        public void SetAddObj(bool isRTF)
        {
            GameObject tempGO = Object.Instantiate(Obj);
            tempGO.AddComponent<PoolSign>().spawnParentTF = spawnParentTF;
            tempGO.name += spawnObjs.Count.ToString();
            tempGO.transform.SetParent(spawnParentTF, !isRTF);
            tempGO.SetActive(false);
            spawnObjs.Add(tempGO);
        }

        /// <summary>
        /// Replaces a destroyed entry in place with a fresh hidden instance, which keeps list
        /// indexes and name suffixes aligned.
        /// </summary>
        private GameObject SetFixMissObj(int SpawnObjsI, bool isRTF)
        {
            GameObject tempGO = Object.Instantiate(Obj);
            tempGO.AddComponent<PoolSign>().spawnParentTF = spawnParentTF;
            tempGO.name += SpawnObjsI.ToString();
            tempGO.transform.SetParent(spawnParentTF, !isRTF);
            tempGO.SetActive(false);
            spawnObjs[SpawnObjsI] = tempGO;
            return spawnObjs[SpawnObjsI];
        }

        public GameObject SetSpawn(Vector3 position, Quaternion rotation, Transform parentTF, bool isRTF, bool isAutoShow)
        {
            // Position and rotation are set before any reparenting. With a null parentTF, the
            // instance is moved back to its container if an earlier use had reparented it.
            Transform tempTF = SetFindHideObj(isRTF).transform;
            tempTF.position = position;
            tempTF.rotation = rotation;
            if (parentTF == null)
            {
                if (tempTF.parent != spawnParentTF)
                {
                    tempTF.SetParent(spawnParentTF, !isRTF);
                }
            }
            else
            {
                tempTF.SetParent(parentTF, !isRTF);
            }
            if (isAutoShow)
            {
                tempTF.gameObject.SetActive(true);
            }
            return tempTF.gameObject;
        }

        /// <summary>
        /// Searches from the cursor to the end, then wraps from 0 up to where the search began, and
        /// takes the first inactive instance or destroyed slot. With three instances, curI at 2 and
        /// only instance 0 inactive, the first loop finds nothing, and the second returns instance
        /// 0 and leaves curI at 1. If all are active, a new instance is appended and the cursor
        /// resets to 0.
        /// </summary>
        private GameObject SetFindHideObj(bool isRTF)
        {
            startI = curI;

            while (curI < spawnObjs.Count)
            {
                if (spawnObjs[curI] != null)
                {
                    // activeInHierarchy counts an instance as free whenever it or any of its
                    // parents is inactive.
                    if (!spawnObjs[curI].activeInHierarchy)
                    {
                        curI++;
                        return spawnObjs[curI - 1];
                    }
                }
                else
                {
                    curI++;
                    return SetFixMissObj(curI - 1, isRTF);
                }
                curI++;
            }

            curI = 0;
            while (curI < startI)
            {
                // Stops the wrap-around when startI is past the end of the list, which can happen
                // after SetHideAll removes entries.
                if (curI >= spawnObjs.Count)
                {
                    break;
                }

                if (spawnObjs[curI] != null)
                {
                    if (!spawnObjs[curI].activeInHierarchy)
                    {
                        curI++;
                        return spawnObjs[curI - 1];
                    }
                }
                else
                {
                    curI++;
                    return SetFixMissObj(curI - 1, isRTF);
                }
                curI++;
            }

            SetAddObj(isRTF);
            curI = 0;
            return spawnObjs[spawnObjs.Count - 1];
        }
    }
}
