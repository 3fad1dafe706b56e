/*
 * Follows a sniper bullet in bullet time. SetTarget snaps the camera to the bullet's
 * CameraTargetTf and sets isInBulletTime. LateUpdate eases toward that transform until
 * isHitSomeThing, then counts down stopStayTm before clearing the flag and deactivating itself.
 * SetTarget is needed on each use, because isStop and the countdown are reset only there.
 */
using UnityEngine;

/// <summary>
/// 子弹时间相机：跟随狙击子弹，子弹击中或消失后停住，停留片刻后结束子弹时间
/// </summary>
public class BulletCamera : MonoBehaviour
{
    public float followSpeed = 10;//跟随速度

    public float stopStayTm = 1;//停住后停留的时间

    [System.NonSerialized]
    public bool isStop;

    private Transform curTransform;
    private ShootBullet target;
    private float curStayTm;

    void Awake()
    {
        curTransform = transform;
    }

    /// <summary>
    /// 设置跟随的子弹并进入子弹时间
    /// </summary>
    public void SetTarget(ShootBullet bullet)
    {
        target = bullet;
        isStop = false;
        curStayTm = stopStayTm;
        curTransform.position = target.CameraTargetTf.position;
        curTransform.rotation = target.CameraTargetTf.rotation;
        GameSceneManager.Instance.isInBulletTime = true;
    }

    void LateUpdate()
    {
        if (!isStop)
        {
            // Lerping by deltaTime * followSpeed closes a share of the gap each frame: at 60 fps
            // and speed 10 that is about a sixth, so the camera trails the bullet.
            curTransform.position = Vector3.Lerp(curTransform.position, target.CameraTargetTf.position, Time.deltaTime * followSpeed);
            curTransform.rotation = Quaternion.Lerp(curTransform.rotation, target.CameraTargetTf.rotation, Time.deltaTime * followSpeed);
            // 子弹击中物体或到时消失后相机停住
            if (target.isHitSomeThing)
            {
                isStop = true;
            }
        }
        else
        {
            curStayTm -= Time.deltaTime;
            if (curStayTm <= 0)
            {
                GameSceneManager.Instance.isInBulletTime = false;
                gameObject.SetActive(false);
            }
        }
    }
}
