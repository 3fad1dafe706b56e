/*
 * Drives an off-screen pointer for one enemy. Init parents the tip under a UI panel and starts
 * tracking the enemy's head point. Every 0.03 seconds, Update tests whether that point is in front
 * of the player camera and inside the viewport's horizontal range. If it is, the tip is hidden;
 * otherwise the tip is turned toward the enemy and its alpha comes from distance bands. Init has
 * to run before the first Update, because a null enemy makes Update destroy the tip.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnemyViewTip : MonoBehaviour
{
    /// <summary>
    /// One distance band. The array is scanned in order, and the first entry whose distance is at
    /// or above the enemy's distance supplies the alpha, so entry order decides which band wins.
    /// </summary>
    [System.Serializable]
    public class TipColor
    {
        public float distance;
        public float colorPercent;
    }

    public TipColor[] tipColorConfigs;
    public RawImage curImage;

    protected Transform followPoint;
    private Transform curTransform;
    private bool isInit;
    private Enemy curEnemy;
    private float tm;

    private RaycastHit hitInfo;
    private Color enemyTipColor = new Color(1, 1, 1, 1);
    public void Init(Enemy enemy)
    {
        followPoint = enemy.headPoint;
        curEnemy = enemy;
        curTransform.SetParent(Singleton<UIManager>.mInstance.uiGamePanel.nonViewEnemyTipP);
        curTransform.localPosition = Vector3.zero;
        curTransform.localRotation = Quaternion.identity;
        curTransform.localScale = Vector3.one;
        isInit = true;
    }

    private void IsInView()
    {
        Vector3 dir = followPoint.position - GameSceneManager.Instance.curMoveController.playerCamera.transform.position;
        dir = dir.normalized;
        // The height is dropped after normalizing, so the dot products compare horizontal
        // directions only.
        dir.y = 0;
        Vector2 viewPos = GameSceneManager.Instance.curMoveController.playerCamera.WorldToViewportPoint(followPoint.position);
        float forwardDot = Vector3.Dot(GameSceneManager.Instance.curMoveController.playerCamera.transform.forward, dir);
        float rightDot = Vector3.Dot(GameSceneManager.Instance.curMoveController.playerCamera.transform.right, dir);
        // Only the viewport's x range is tested, so an enemy in front but above or below the
        // screen still counts as visible.
        if (forwardDot > 0 && viewPos.x >= 0 && viewPos.x <= 1)
        {
            enemyTipColor.a = 0;
            curImage.color = enemyTipColor;
        }
        else
        {
            // Vector3.Angle gives 0 to 180 degrees, measured from the controller's forward. The
            // sign of rightDot flips it: an enemy 90 degrees to the right gives a z rotation of
            // -90, and one to the left gives +90.
            float angle = Vector3.Angle(GameSceneManager.Instance.curMoveController.transform.forward, dir);
            angle *= -Mathf.Sign(rightDot);
            float distance = Vector3.Distance(followPoint.position, GameSceneManager.Instance.curMoveController.playerCamera.transform.position);
            curTransform.localRotation = Quaternion.Euler(new Vector3(0, 0, angle));
            // The alpha stays 0 when the distance is beyond every band.
            enemyTipColor.a = 0;
            for(int i = 0;i < tipColorConfigs.Length;i++)
            {
                if(distance <= tipColorConfigs[i].distance)
                {
                    enemyTipColor.a = tipColorConfigs[i].colorPercent;
                    break;
                }
            }

            curImage.color = enemyTipColor;
        }

    }

    void Awake()
    {
        curTransform = transform;
    }

    void Update()
    {
        if (followPoint != null)
        {
            // Throttles the view check to about once every 0.03 seconds instead of every frame.
            if (tm <= 0)
            {
                IsInView();
                tm = 0.03f;
            }
            else
                tm -= Time.deltaTime;
        }
        if (curEnemy == null || curEnemy.isWillDead)
        {
            Destroy(gameObject);
        }
    }
}
