using UnityEngine;

/// <summary>
/// Drives forward movement each frame on the first active RoleBase found among this object and its
/// parents.
/// </summary>
public class EnemyRollMove : MonoBehaviour
{
    public float moveSpeed;
    private RoleBase[] rolebases;
    private RoleBase roleBase;
    // Start is called before the first frame update
    void Awake()
    {
        // Only roles active at Awake are considered; one enabled later is never picked up.
        rolebases = GetComponentsInParent<RoleBase>();
        for (int i = 0; i < rolebases.Length; i++)
        {
            if (rolebases[i].isActiveAndEnabled)
            {
                roleBase = rolebases[i];
                break;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        // With no active role found, the component does nothing.
        if (roleBase != null)
            roleBase.GetTransform().Translate(Vector3.forward * moveSpeed * Time.deltaTime);
    }
}
