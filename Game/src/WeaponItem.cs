/*
 * Runs an arm action in two phases driven by Update. First it waits until the gun's ShowOver
 * animation has played once, then hides the gun. Then it waits for the arm animator's layer-0
 * state to finish, reselects the previous gun and deactivates itself.
 */
using UnityEngine;

/// <summary>
/// 手臂操作（扔手雷、敲键盘、锤墙）：收枪后播放手的动作，播完再拿回枪；显示期间即操作中
/// </summary>
public class WeaponItem : MonoBehaviour
{
    private PlayerGun playerGun;

    private bool isHideWeapon;//是否已收起枪开始手的动作
    private ArmState armState;

    public void Init(ArmState armState)
    {
        playerGun = GameSceneManager.Instance.curPlayerGun;
        isHideWeapon = false;
        this.armState = armState;
        gameObject.SetActive(true);
        playerGun.DoArmAnimation(armState);
    }

    void Update()
    {
        if (!isHideWeapon)
        {
            // 收枪动画播完，换成手的动作
            if (playerGun.animaInfo.IsName("ShowOver") && playerGun.animaInfo.normalizedTime >= 1)
            {
                playerGun.HideCurrentWeapon();
                // 扔手雷：手里手雷的动画（ThrowBoomBullet）跟着手的动作，到时扔出手雷
                if (armState == ArmState.扔手雷)
                    playerGun.GrenadeAnimatorObj.SetActive(true);
                isHideWeapon = true;
            }
        }
        else if (playerGun.armAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1)
        {
            // 手的动作播完，拿回之前的枪
            playerGun.SelectCurrentWeapon();
            // Deactivating stops Update; the next action needs Init again, which also resets the
            // phase flag.
            gameObject.SetActive(false);
        }
    }
}
