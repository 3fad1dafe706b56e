/*
 * Applies recoil and explosion shake as offsets from the local pose saved in Awake. PlayRecoil and
 * ExplosionShakeCamera only set state. Each LateUpdate eases recoil toward zero, refreshes the
 * shake offset at fixed intervals, and rebuilds the local pose, overwriting any other change to
 * it.
 */
using UnityEngine;

/// <summary>
/// 相机的开枪后坐力和爆炸震动，作用在自身的局部位置和旋转上（放在相机与转向节点之间的单独节点）
/// </summary>
public class CameraAnimations : MonoBehaviour
{
    private Transform curTransform;
    private Vector3 oriLocalPosition;
    private Quaternion oriLocalRotation;

    //后坐力：当前抬起的角度和回落速度
    private float recoilAngle;
    private float recoilBackSpeed;

    //爆炸震动
    private float shakeIntensity;
    private float shakeDuration;
    private float curShakeTm;
    private float shakeInterval;
    private float nextShakeTm;
    private Vector3 shakeOffset;

    void Awake()
    {
        curTransform = transform;
        oriLocalPosition = curTransform.localPosition;
        oriLocalRotation = curTransform.localRotation;
    }

    /// <summary>
    /// 开枪时相机向上跳，在recoilTm秒内落回；瞄准时用瞄准的力道
    /// </summary>
    public void PlayRecoil(bool isAiming, float intensity, float aimingIntensity, float recoilTm)
    {
        recoilAngle += isAiming ? aimingIntensity : intensity;
        // The speed is taken from the summed angle, so stacked shots still settle within recoilTm.
        // For example, 2 + 2 degrees over 0.5 s falls at 8 degrees per second.
        recoilBackSpeed = recoilAngle / recoilTm;
    }

    /// <summary>
    /// 爆炸震动：duration秒内随机偏移shakeNum次，幅度逐渐减弱
    /// </summary>
    public void ExplosionShakeCamera(float intensity, float duration, int shakeNum)
    {
        shakeIntensity = intensity;
        shakeDuration = duration;
        curShakeTm = duration;
        // A duration of 0.6 with 3 shakes picks a new offset every 0.2 s, and nextShakeTm 0 makes
        // the first one happen next frame.
        shakeInterval = duration / shakeNum;
        nextShakeTm = 0;
    }

    void LateUpdate()
    {
        recoilAngle = Mathf.MoveTowards(recoilAngle, 0, recoilBackSpeed * Time.deltaTime);

        if (curShakeTm > 0)
        {
            curShakeTm -= Time.deltaTime;
            nextShakeTm -= Time.deltaTime;
            if (nextShakeTm <= 0)
            {
                nextShakeTm = shakeInterval;
                // The offset scales with the remaining share of time, so halfway through it is at
                // most half the intensity.
                shakeOffset = Random.insideUnitSphere * shakeIntensity * Mathf.Clamp01(curShakeTm / shakeDuration);
            }
        }
        else
        {
            shakeOffset = Vector3.zero;
        }

        curTransform.localPosition = oriLocalPosition + shakeOffset;
        curTransform.localRotation = oriLocalRotation * Quaternion.Euler(-recoilAngle, 0, 0);
    }
}
