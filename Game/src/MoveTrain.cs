/*
 * Shakes the player's screen at a fixed interval while the train moves: a countdown refilled from
 * shakeTmConfig calls the player's ExplosionDamage with the configured strength and duration each
 * time it expires.
 */
using UnityEngine;
/// <summary>
/// 此脚本用于控制列车运动带来的屏幕震动
/// </summary>
public class MoveTrain : MonoBehaviour
{
    private Transform curTransform;

    public float shakeTmConfig;//震动时间间隔
    private float shakeTm;

    [CNName("震屏幅度")]
    public float shakeStrength;
    [CNName("震屏时间")]
    public float shakeDuration;

    void Start()
    {
        shakeTm = shakeTmConfig;
    }

    void Update()
    {
        if (shakeTm <= 0)
        {
            shakeTm = shakeTmConfig;
            GameSceneManager.Instance.curMoveController.healthController.ExplosionDamage(shakeStrength, shakeDuration);
        }
        else
        {
            shakeTm -= Time.deltaTime;
        }
    }
}
