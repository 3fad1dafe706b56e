/*
 * Turns gun animation events into calls on the current PlayerGun. Each handler looks the gun up
 * again from GameSceneManager instead of caching it, so it follows a gun switch. Fire records
 * timing, raises the combo count and restarts the gun's skill. The end-of-clip handlers choose the
 * next gun state: idle, or ready after a draw or reload when the gun's flag asks for it. SwitchGun
 * swaps the weapon only when the arm is not busy.
 */
using UnityEngine;

/// <summary>
/// 枪动画事件：挂在枪的动画物体（GUNS/GunBody/xx_GunBody）上，由枪的动画片段在开枪、拔枪、收枪、换弹、上膛、蓄力的时间点调用
/// </summary>
public class GunAnimationEvent : MonoBehaviour
{
    /// <summary>
    /// 开枪（射击动画开始）：记下开枪间隔和开枪时间，连击数加一，屏幕跳动，重新激活枪的技能（它的步骤按动画时间打开这一发的子弹物体）
    /// </summary>
    public void Fire()
    {
        PlayerGun playerGun = GameSceneManager.Instance.curPlayerGun;
        playerGun.curFireIntervalTm = playerGun.curGunProperty.fireInterValTm;
        playerGun.lastShootTm = Time.time;
        // Counts every fired shot, because it runs at the start of the shoot clip and not on
        // impact.
        GameManager.instance.comboAttackCnt++;
        playerGun.PlayRecoil();
        // 先关再开，射击动画重播时技能从第一步重新开始
        playerGun.curGunProperty.normalSkill.gameObject.SetActive(false);
        playerGun.curGunProperty.normalSkill.gameObject.SetActive(true);
    }

    /// <summary>
    /// 射击、上膛动画播完：回到待机，子弹打光了就换弹
    /// </summary>
    public void BackToIdle()
    {
        PlayerGun playerGun = GameSceneManager.Instance.curPlayerGun;
        playerGun.SetAnimation(GunState.待机);
        // Idle is set before the bullet check, so any reload state the check sets is the last one
        // applied.
        playerGun.CheckIsRefreshBullet();
    }

    /// <summary>
    /// 拔枪动画播完：换完枪要上膛的枪上膛，否则待机
    /// </summary>
    public void DrawOver()
    {
        PlayerGun playerGun = GameSceneManager.Instance.curPlayerGun;
        playerGun.SetAnimation(playerGun.curGunProperty.isHaveShowReady ? GunState.上膛 : GunState.待机);
    }

    /// <summary>
    /// 换弹动画播完：装满子弹，换完子弹要上膛的枪上膛，否则待机
    /// </summary>
    public void RefillBullets()
    {
        PlayerGun playerGun = GameSceneManager.Instance.curPlayerGun;
        playerGun.SetBulletNum(true, 0);
        playerGun.SetAnimation(playerGun.curGunProperty.isHaveShootReady ? GunState.上膛 : GunState.待机);
    }

    /// <summary>
    /// 收枪动画播完：换上要切换的枪（扔手雷等手臂操作收枪时不换，由WeaponItem接着播手的动作）
    /// </summary>
    public void SwitchGun()
    {
        PlayerGun playerGun = GameSceneManager.Instance.curPlayerGun;
        // During an arm action the holster clip only clears the hands, and the weapon stays as it
        // is.
        if (!playerGun.GetIsInArmState())
        {
            playerGun.SwitchGun();
        }
    }

    /// <summary>
    /// 拳头蓄力动画播完：显示蓄力特效，回到待机
    /// </summary>
    public void AccumulationOver()
    {
        PlayerGun playerGun = GameSceneManager.Instance.curPlayerGun;
        playerGun.SetAccumulationEffect(true);
        playerGun.SetAnimation(GunState.待机);
    }
}
