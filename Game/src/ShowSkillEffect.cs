/*
 * Shows a skill's visual pieces whenever its object is enabled. Each Spawn entry fires at once or
 * after delayTime, counted down in Update. A firing either switches on an effect transform already
 * placed under the role or spawns a prefab from ResourcePool at a computed point. That point
 * starts at the owning RoleBase or the target, can be dropped to the ground below the role, and is
 * offset in the role's local space.
 */
using UnityEngine;

public class ShowSkillEffect : MonoBehaviour
{
    [System.Serializable]
    public class EffectNeedShow
    {
        /// <summary>
        /// True switches on effectTF and registers it with the role; false spawns Obj from the
        /// pool.
        /// </summary>
        public bool isAlreadCreatWithRoleBase;
        [VisibilityWithBool("isAlreadCreatWithRoleBase", false)]
        public GameObject Obj;
        [VisibilityWithBool("isAlreadCreatWithRoleBase", true)]
        public Transform effectTF;
    }

    [System.Serializable]
    public class Spawn
    {
        public EffectNeedShow[] EffectNeedShows;
        public float delayTime;
        [System.NonSerialized]
        public float curDelayTime;

        public bool isOnGround;
        public Vector3 addPointLocalV3;

        public bool isChangeRotate;

        public CreatPoint startPoint;
    }

    public enum CreatPoint
    {
        Self,
        Target,
    }

    public Spawn[] spawns;

    protected RoleBase roleBase;
    private Transform thisTF;
    private float curFireTime;
    private RoleBase target;

    void Awake()
    {
        thisTF = transform;
        // GetComponentInParent also searches this object itself, so the effect can sit on the role
        // or below it.
        roleBase = GetComponentInParent<RoleBase>();
    }

    void OnEnable()
    {
        for (int i = 0; i < spawns.Length; i++)
        {
            // Entries with delayTime above 0 only arm their countdown; each countdown fires once
            // per enable.
            if (spawns[i].delayTime > 0)
            {
                spawns[i].curDelayTime = spawns[i].delayTime;
            }
            else
            {
                SetSpawn(spawns, i);
            }
        }

        roleBase.SetObjInRole(gameObject);
    }

    void SetCheckDelaySpawn()
    {
        for (int i = 0; i < spawns.Length; i++)
        {
            if (spawns[i].curDelayTime > 0)
            {
                spawns[i].curDelayTime -= Time.deltaTime;
                if (spawns[i].curDelayTime <= 0)
                {
                    SetSpawn(spawns, i);
                }
            }
        }
    }

    void SetCheckSkilled()
    {
        curFireTime -= Time.deltaTime;
        if (curFireTime <= 0)
        {
            gameObject.SetActive(false);
        }
    }

    void SetSpawn(Spawn[] spawns, int index)
    {
        var pos = Vector3.zero;

        if(spawns[index].startPoint == CreatPoint.Self)
        {
            pos = roleBase.transform.position;
        }
        else
        {
            pos = getTargetPosition();
        }

        RaycastHit hit;
        // The ground ray starts at the role, not at pos, and reaches 100 units down; on a miss pos
        // is kept.
        if(spawns[index].isOnGround && Physics.Raycast(roleBase.transform.position, -Vector3.up, out hit, 100, ConstData.GroundLayerMask))
        {
            pos = hit.point;
        }

        // The offset is scaled by this object's X scale and rotated into the role's facing: offset
        // (0,0,1) at scale 2 on a role facing world +X adds (2,0,0).
        pos += roleBase.transform.TransformDirection(spawns[index].addPointLocalV3 * thisTF.lossyScale.x);

        for (int j = 0; j < spawns[index].EffectNeedShows.Length; j++)
        {
            if (spawns[index].EffectNeedShows[j].isAlreadCreatWithRoleBase)
            {
                spawns[index].EffectNeedShows[j].effectTF.gameObject.SetActive(true);
                roleBase.SetObjInRole(spawns[index].EffectNeedShows[j].effectTF.gameObject);
            }
            else
            {
                var result = ResourcePool.Instance.Spawn(spawns[index].EffectNeedShows[j].Obj, pos, spawns[index].isChangeRotate ? Quaternion.Euler(roleBase.transform.eulerAngles) : Quaternion.identity).gameObject;
            }
        }

    }

    private Vector3 getTargetPosition()
    {
        // A role with a MoveController gets the world origin as its target point.
        if(roleBase.GetComponent<MoveController>() != null)
        {
            return Vector3.zero;
        }

        return target.GetTransform().position;
    }

    void Update()
    {
        SetCheckDelaySpawn();
    }
}
