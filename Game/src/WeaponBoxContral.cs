/*
 * Pickup box that, the first time a Player-tagged collider enters its trigger, dispatches a
 * GetWeaponBox event for WeaponID and hides the Weapon model.
 */
using UnityEngine;

public class WeaponBoxContral : MonoBehaviour
{
    public Transform Weapon;
    public Animator anim;
    public bool GetFlag;
    public int WeaponID = 8;
    void OnEnable()
    {
        this.gameObject.GetComponent<BoxCollider>().enabled = true;
    }
    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            // GetFlag makes later entries do nothing.
            if (!GetFlag)
            {
                GameEventDispatcher.dispatcherEvent(null, new GetWeaponBox(WeaponID));
                GetFlag = true;
                Weapon.gameObject.SetActive(false);
            }
        }
    }
    void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {

        }
    }
}
