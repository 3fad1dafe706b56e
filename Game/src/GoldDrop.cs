/*
 * Releases a burst of gold pickups over time. SetInit stores the count and the enemy position and
 * starts the run. Update spawns one pooled coin every dropIntervalTm, sends it toward a random
 * point around the enemy, and deactivates this object after the last one.
 */
using UnityEngine;

public class GoldDrop : MonoBehaviour {

    private bool startDrop;
    private int dropCnt;
    public GameObject goldObj;

    public float dropIntervalTm;
    public float minDropDistance;
    public float maxDropDistance;

    private float curDropTm;
    private int curDropCnt;
    private Vector3 enemyPosition;

    public void SetInit(int add, Vector3 pos)
    {
        // A count of 0 or less deactivates the object on the first Update.
        dropCnt = add;
        startDrop = true;
        curDropCnt = 0;
        curDropTm = 0;
        enemyPosition = pos;
    }

    private void Update()
    {
        if (startDrop)
        {
            if (curDropCnt < dropCnt)
            {
                if (curDropTm <= 0)
                {
                    Transform goldt = ResourcePool.Instance.Spawn(goldObj, transform.position, Quaternion.identity);
                    // The offsets on x and z are drawn separately, so landing points fill a square
                    // of half-width tempRadius rather than a ring. With radius 2, x lies between
                    // enemy x − 2 and + 2, so minDropDistance sets no minimum distance from the
                    // center.
                    float tempRadius = Random.Range(minDropDistance, maxDropDistance);
                    Vector3 temPos = new Vector3(Random.Range(enemyPosition.x - tempRadius, enemyPosition.x + tempRadius), enemyPosition.y, Random.Range(enemyPosition.z - tempRadius, enemyPosition.z + tempRadius));
                    goldt.GetComponent<MonsterGold>().SetInit(temPos);
                    // The first coin comes out on the first Update because curDropTm starts at 0.
                    curDropTm = dropIntervalTm;
                    curDropCnt++;
                }
                else
                {
                    curDropTm -= Time.deltaTime;
                }
            }
            else
            {
                startDrop = false;
                gameObject.SetActive(false);
            }
        }
    }
}
