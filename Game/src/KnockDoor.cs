/*
 * Sets the Animator's StateI integer from curState on each enable, and on Start merges meshes
 * through BoneInfo when that component is present.
 */
using UnityEngine;

public class KnockDoor : MonoBehaviour
{
    public UIEnemyState curState;
    private Animator curAnimator;

    private void Awake()
    {
        curAnimator = GetComponent<Animator>();
    }
    // Start is called before the first frame update
    void Start()
    {
        if (transform.GetComponent<BoneInfo>() != null)
        {
            transform.GetComponent<BoneInfo>().CombineMesh(transform);
        }
    }

    private void OnEnable()
    {
        curAnimator.SetInteger("StateI", (int)curState);
    }
}
