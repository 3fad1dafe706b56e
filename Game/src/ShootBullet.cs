/*
 * Moves a fired bullet along its local forward axis until it is disabled. Init resets the hit
 * state, chooses speed and effects through SetBulletCamera, and schedules deactivation after
 * destroyTm seconds through MyTool.SetCoroutine. In sniper chapters, each frame first raycasts the
 * step the bullet is about to take, leaving marks and counting pierced enemies, and lets camera
 * input steer the bullet during bullet time. OnDisable clears isCanMove, so a deactivated bullet
 * stops moving.
 */
using UnityEngine;

/// <summary>
/// 攻击子弹器
/// </summary>
public class ShootBullet : MonoBehaviour
{
    Transform curTransform;

    /// <summary>
    /// 子弹速度
    /// </summary>
    public float moveSpeed;

    /// <summary>
    /// 拖尾特效
    /// </summary>
    public Transform lineTrip;

    /// <summary>
    /// 相机的跟随点
    /// </summary>
    public Transform CameraTargetTf;

    public GameObject bulletCamera;
    private BulletCamera curBulletCamera;
    public Transform SmokeP;

    private bool isCanMove = false;
    private float destroyTm;

    /// <summary>
    /// Compared against the gun's throughNum. With throughNum 2, the first enemy is pierced and the
    /// second one stops the bullet.
    /// </summary>
    private int shootThrowNum = 0;//子弹射过的敌人数量

    public bool isHitSomeThing = false;//是否碰到过其他

    public bool isShootEnemy = false;//表示子弹是否击杀过敌人


    /// <summary>
    /// Equals moveSpeed for bullet-time sniper shots and twice moveSpeed otherwise.
    /// </summary>
    float curMoveSpeed;//当前帧子弹移动速度

    RaycastHit hitInfo;//射线检测获取碰撞点

    private void Awake()
    {
        curTransform = transform;
    }

    public void Init(bool isShootAny)
    {
        isHitSomeThing = false;
        isShootEnemy = false;
        shootThrowNum = 0;
        curTransform = transform;
        SetBulletCamera();
        isCanMove = true;
        if (isShootAny)
        {
            destroyTm = 1.0f;
        }
        else
        {
            destroyTm = 1.0f;
        }
        gameObject.SetActive(true);
        // After destroyTm (1 s), the bullet is deactivated and flagged as having hit, whatever it
        // has collided with.
        MyTool.SetCoroutine(this,
             () =>
             {
                 gameObject.SetActive(false);
                 isHitSomeThing = true;
             },
             destroyTm);

    }
    /// <summary>
    /// 设置相机是否需要目标
    /// </summary>
    public void SetBulletCamera()
    {

        // Only a sniper chapter with bullet time spawns a BulletCamera that follows this bullet
        // and shows the trail; the other paths use double speed.
        if (GameManager.instance.curChapterType == ChapterType.狙击关卡)
        {
            if (GameManager.instance.isNeedBulletTime)
            {
                curMoveSpeed = moveSpeed;
                curBulletCamera = ResourcePool.Instance.Spawn(bulletCamera, curTransform.position, curTransform.rotation).GetComponent<BulletCamera>();
                curBulletCamera.SetTarget(this);
                lineTrip.gameObject.SetActive(true);
            }
            else
            {
                curMoveSpeed = moveSpeed * 2;
                // Smoke spawns 11 units ahead of the muzzle, turned to face SmokeP.
                Transform curSmoke = ResourcePool.Instance.Spawn(GameManager.instance.bulletSmokeObj, curTransform.position + curTransform.forward * 11, Quaternion.identity).transform;
                curSmoke.LookAt(SmokeP.position);
            }
        }
        else
        {
            curMoveSpeed = moveSpeed * 2;
            lineTrip.gameObject.SetActive(false);
        }


    }

    private void Update()
    {
        if (isCanMove)
        {
            // Collision checks and steering run only in sniper chapters. Elsewhere the bullet just
            // flies forward until its timer ends. The check covers the stretch this frame's move
            // is about to travel.
            if (GameManager.instance.curChapterType == ChapterType.狙击关卡)
            {
                CheckCollision();
                SetBulletTime();
            }
            // A bullet stopped by what it just hit (OnDisable clears isCanMove) stays there.
            if (isCanMove)
            {
                curTransform.Translate(curMoveSpeed * Vector3.forward * Time.deltaTime);
            }
        }

    }

    private void OnDisable()
    {
        isCanMove = false;
    }

    private void CheckCollision()
    {
        // Only rifle-type guns ray-test. The ray length is this frame's step, so a speed of 200
        // with a 0.02 s frame gives 4 units, and player and trigger layers are ignored.
        if (GameSceneManager.Instance.curPlayerGun.curGunProperty.curGuntype == GameGunType.步枪 && Physics.Raycast(curTransform.position, curTransform.forward, out hitInfo, curMoveSpeed * Time.deltaTime, ~(ConstData.PlayerLayerMask | ConstData.TriggerLayerMask)))
        {
            if (Vector3.Distance(curTransform.position, hitInfo.point) <= curMoveSpeed * Time.deltaTime)
            {
                // A mark is placed on whatever was hit before the enemy or scenery case is
                // decided.
                GameSceneManager.Instance.curPlayerGun.bulletMark.Instantiate(hitInfo.collider.gameObject, hitInfo);
                if (hitInfo.collider.gameObject.layer == ConstData.EnemyLayer)//子弹碰撞到敌兵
                {
                    shootThrowNum++;
                    // The bullet stops once the pierced-enemy count reaches throughNum.
                    if (shootThrowNum >= GameSceneManager.Instance.curPlayerGun.curGunProperty.gunData.throughNum)
                    {
                        gameObject.SetActive(false);
                    }
                    isShootEnemy = true;
                }
                else
                {
                    // Any non-enemy surface stops the bullet immediately.
                    gameObject.SetActive(false);
                }
                isHitSomeThing = true;//如果碰到某物体设置相机速度变化
            }
        }
    }

    /// <summary>
    /// 狙击关卡中子弹碰到地面层时失效
    /// </summary>
    /// <param name="collision"></param>
    private void OnCollisionEnter(Collision collision)
    {
        // Ground contact ends the bullet only in sniper chapters, and only if nothing was hit
        // earlier.
        if (GameManager.instance.curChapterType == ChapterType.狙击关卡)
        {
            if (!isHitSomeThing)
            {
                if (collision.gameObject.layer == ConstData.GroundLayer)
                {
                    isHitSomeThing = true;
                    gameObject.SetActive(false);


                }

            }
        }

    }
    #region 子弹时间设置
    /// <summary>
    /// During bullet time, the bullet is shifted sideways and up in its local axes by camera input
    /// times sensitivity times frame time. This stops once the bullet camera reports isStop.
    /// </summary>
    private void SetBulletTime()
    {
        //设置走向跟随子弹轨迹
        if (GameSceneManager.Instance.isInBulletTime && curBulletCamera.isStop == false)
        {
            curTransform.Translate(GameSceneManager.Instance.CameraRotateSensitivity * GameSceneManager.Instance.inputController.CameraRotation.x * Vector3.right * Time.deltaTime);
            curTransform.Translate(GameSceneManager.Instance.CameraRotateSensitivity * GameSceneManager.Instance.inputController.CameraRotation.y * Vector3.up * Time.deltaTime);
        }
    }
    #endregion
}
