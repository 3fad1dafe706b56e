/*
 * Sets the boss's pitch while enabled. With isRevive set, it clears pitch once on enable;
 * otherwise it eases the boss each frame toward 90 degrees of pitch, keeping yaw and roll.
 */
using UnityEngine;

public class UltimateBossSetRotate : MonoBehaviour
{
    private UltimateBoss curBoss;
    public bool isRevive;

    private float rotateAngle;

    private void Awake()
    {
        // The boss is looked up among the parents, so this component must sit under an
        // UltimateBoss.
        curBoss = GetComponentInParent<UltimateBoss>();    
    }

    private void OnEnable()
    {
        if (isRevive)
        {
            curBoss.GetTransform().rotation = Quaternion.Euler(new Vector3(0f, curBoss.GetTransform().eulerAngles.y, curBoss.GetTransform().eulerAngles.z));
        }
    }

    private void Update()
    {
        if (!isRevive)
        {
            Quaternion curDirection = Quaternion.Euler(new Vector3(90f, curBoss.GetTransform().eulerAngles.y, curBoss.GetTransform().eulerAngles.z));
            curBoss.GetTransform().rotation = Quaternion.Lerp(curBoss.GetTransform().rotation, curDirection, 5f * Time.deltaTime);
        }     
    }
}
