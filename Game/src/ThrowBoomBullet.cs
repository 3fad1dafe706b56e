/*
 * Plays the hand animation for a grenade throw or the ice-cream skill and fires its events by
 * polling the animator's normalized time. Enabling the object makes the player invincible, resets
 * the one-shot flags and starts the matching clip. Update then plays the button sound at 50%,
 * releases the grenade at 81% (or calls SetFrozenEnemy at 70%) and finishes at 100%. SetOver lifts
 * invincibility, hides this object and switches back to the gun stored in PlayerGun.oldGunI.
 */
using UnityEngine;

/// <summary>
/// 手雷动画事件和相应的位置逻辑
/// </summary>
public class ThrowBoomBullet : MonoBehaviour
{
    [VisibilityWithBool("isIceCreat", false)]
    public Transform boomBulletTf;

    private Animator curAnimator;
    private AnimatorStateInfo curAnimatorStateInfo;

    /// <summary>
    /// One-shot guards. Normalized time stays above each threshold for many frames, so without
    /// these flags each event would repeat every frame.
    /// </summary>
    private bool isCreatbullet;
    private bool isPlayBtnAudioClip;

    public bool isIceCreat;//是否释放技能点雪糕

    public GameObject boomBullet;//扔出去的手雷
    public float throwForce = 10;

    private void Awake()
    {
        curAnimator = GetComponent<Animator>();
    }
    private void OnEnable()
    {
        GameSceneManager.Instance.curMoveController.healthController.isInvincible = true;
        isCreatbullet = false;
        isPlayBtnAudioClip = false;
        // The grenade shown in the hand is visible from the start and hidden at the moment of
        // release.
        boomBulletTf.gameObject.SetActive(true);
        if (isIceCreat)
        {

            curAnimator.Play("IceCreat", -1, 0);
        }
        else
        {
            curAnimator.Play("ThrowBullet", -1, 0);
        }
    }


    public void SetCreatBoomBullet()
    {
        // Thrown from the hand along the view, as the grenade launcher launches its round (LiuDanCreatBullet).
        Transform grenade = ResourcePool.Instance.Spawn(boomBullet, boomBulletTf.position, GameSceneManager.Instance.curMoveController.playerCamera.transform.rotation);
        // The grenade takes the camera's rotation, so it flies along the view at throwForce units
        // per second (10 by default); the prefab needs a Rigidbody.
        grenade.GetComponent<Rigidbody>().velocity = grenade.forward * throwForce;
    }

    public void SetFrozenEnemy()
    {
    }
    private void Update()
    {
        curAnimatorStateInfo = curAnimator.GetCurrentAnimatorStateInfo(0);
        // Events fire only while the named clip is the current state, so frames spent in a
        // transition trigger nothing.
        if (isIceCreat)
        {
            if (curAnimatorStateInfo.IsName("IceCreat"))
            {
                if (curAnimatorStateInfo.normalizedTime >= 0.7f && !isCreatbullet)
                {
                    SetFrozenEnemy();
                    isCreatbullet = true;
                }
                // play finish

                if (curAnimatorStateInfo.normalizedTime >= 1.0f)
                {
                    SetOver();
                }
            }
        }
        else
        {
            if (curAnimatorStateInfo.IsName("ThrowBullet"))
            {
                if (curAnimatorStateInfo.normalizedTime >= 0.5f && !isPlayBtnAudioClip)
                {
                    isPlayBtnAudioClip = true;
                    SoundManager.self.SetEffectAC(SoundManager.self.boomSkillButtonAudiClip);
                }
                // boom attack
                if (curAnimatorStateInfo.normalizedTime >= 0.81f && !isCreatbullet)
                {
                    boomBulletTf.gameObject.SetActive(false);
                    SetCreatBoomBullet();
                    isCreatbullet = true;
                }
                // play finish

                if (curAnimatorStateInfo.normalizedTime >= 1.0f)
                {
                    SetOver();
                    boomBulletTf.gameObject.SetActive(true);//好像所有手雷动画结束都激活手雷放箭头的父物体 假死防止报错
                }
            }
        }


    }

    private void SetOver()
    {
        GameSceneManager.Instance.curMoveController.healthController.isInvincible = false;
        gameObject.SetActive(false);

        GameSceneManager.Instance.SwitchGun(GameSceneManager.Instance.curPlayerGun.oldGunI);
    }
}
