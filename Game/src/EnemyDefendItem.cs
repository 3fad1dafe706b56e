/*
 * A breakable protective piece under an enemy: each enable restores 100 health, and ReceiveAttack
 * deactivates the object once damage brings health to zero or below.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnemyDefendItem : MonoBehaviour
{
    public SurfaceType enemyDefendItem;
    private Enemy curEnemy;
    private float curHp;

    // Start is called before the first frame update
    void Start()
    {
        curEnemy = GetComponentInParent<Enemy>();
    }

    private void OnEnable()
    {
        curHp = 100;
    }

    public void ReceiveAttack(float damage)
    {
        curHp -= damage;
        if (curHp <= 0)
        {
            gameObject.SetActive(false);
        }
    }
}
