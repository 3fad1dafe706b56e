/*
 * Drives the player's held weapon. It spawns and swaps gun prefabs, tracks ammo and fire cooldown,
 * and runs a small state machine that maps GunState values to clips on both the gun animator and
 * the arm animator. Gun changes go through StartSwitch, which plays the holster clip when a gun is
 * already held and otherwise builds the new gun at once through SwitchGun. Outside sniper
 * chapters, each frame a capsule cast decides whether an enemy is in view and in range, and can
 * trigger automatic fire. Arm actions such as grenade, keyboard or wall block every state change
 * through isInArmState until SelectCurrentWeapon clears it.
 */
using UnityEngine;

using System;
using DG.Tweening;
using GameEventData;

public class PlayerGun : MonoBehaviour
{
    public Transform moveAnimations;
    /// <summary>
    /// 持枪animator
    /// </summary>
    public Animator armAnimator;

    [NonSerialized]
    public Transform curTransform;
    [NonSerialized]
    public GunProperty curGunProperty = null;
    /// <summary>
    /// Refreshed every Update from layer 0 of the current gun's animator, but only while a gun is
    /// held.
    /// </summary>
    public AnimatorStateInfo animaInfo;
    /// <summary>
    /// Current gun state; CheckCanChageState reads it to decide which transitions SetAnimation may
    /// make.
    /// </summary>
    public GunState curGunStateType = GunState.待机;
    /// <summary>
    /// Index of the gun in the resource lookups and in gunConfigData. It is also appended to arm
    /// clip names, so gun 2 firing plays "Shoot2" on the arm animator.
    /// </summary>
    [NonSerialized]
    public int curGunI = 0;
    /// <summary>
    /// Fire cooldown. SetFireBullet refuses to fire while it is above zero. CheckFireIntervalTm
    /// counts it down and snaps a negative value to 0 on the next frame; for example, 0.05 with a
    /// 0.1 s frame becomes -0.05, then 0.
    /// </summary>
    [NonSerialized]
    public float curFireIntervalTm = 0;
    /// <summary>
    /// After SetBulletNum this mirrors curBulletNum, clamped at 0, and it is the value sent in
    /// GunSetFireEvent.
    /// </summary>
    [NonSerialized]
    public int curBulletReloadNum = 0;
    [NonSerialized]
    public int curBulletNum = 0;

    private Vector2 crossPos;//获取弹头准星

    [NonSerialized]
    public float lastShootTm = 0;

    public CameraAnimations cameraAnimations;

    /// <summary>
    /// Set to the requested index on every successful StartSwitch; ThrowBoomBullet.SetOver switches
    /// back to it after a grenade throw.
    /// </summary>
    public int oldGunI = -1;

    public BulletMarkManager bulletMark;

    public WeaponItem curWeaponItem;
    public GameObject GrenadeAnimatorObj;   //扔手雷、敲键盘、锤墙手的动画预制体
    [CNName("扔手雷、敲键盘、锤墙手的位置")]
    public Vector3 ArmDoOperatepos;            //扔手雷、敲键盘、锤墙手的位置
    [CNName("酒瓶预制体")]
    public GameObject WineBottleAnimatorObj;    //酒瓶预制体

    private void Awake()
    {
        curTransform = transform;
        // -1 marks that no gun has been requested yet.
        oldGunI = -1;

    }
    void OnEnable()
    {
        // Resets to idle on enable, so the transition checks in CheckCanChageState start from a
        // known state.
        curGunStateType = GunState.待机;
    }
    void Update()
    {
        if (curGunProperty != null)
        {
            animaInfo = curGunProperty.gunAnimator.GetCurrentAnimatorStateInfo(0);
            // Sniper chapters skip the auto-aim capsule check.
            if (GameManager.instance.curChapterType != ChapterType.狙击关卡)
            {
                CheckShootEnemy();
            }
            // Resets the combo once the time since the last shot exceeds the gun's fire interval
            // plus 0.1 s.
            if ((Time.time - lastShootTm) > curGunProperty.fireInterValTm + 0.1f)
            {
                GameManager.instance.comboAttackCnt = 0;
            }
        }
        CheckFireIntervalTm();

        // Eases the gun toward its aim pose. A factor of deltaTime*10 at 60 fps is about 0.17, so
        // each frame covers roughly a sixth of the remaining gap.
        if (GameSceneManager.Instance.curMoveController.isAiming)
        {
            curGunProperty.transform.localPosition = Vector3.Lerp(curGunProperty.transform.localPosition, curGunProperty.aimPosition, Time.deltaTime * 10);
            curGunProperty.transform.localRotation = Quaternion.Lerp(curGunProperty.transform.localRotation, Quaternion.Euler(curGunProperty.aimRotation), Time.deltaTime * 10);
        }

    }

    #region 设置枪的状态改变
    public void SetFireBullet()
    {
        // Firing needs ammo, no cooldown, and the game in the playing state.
        if (curBulletNum <= 0 || curFireIntervalTm > 0 || GameManager.instance.gamestate != GameState.游戏中)
        {
            return;
        }
        if (curBulletNum <= 0)
        {
            RefreshBullet();
        }
        else
        {
            SetAnimation(GunState.射击);
        }
    }
    /// <summary>
    /// Switching is allowed only from idle, unless isForcibly bypasses the check.
    /// </summary>
    public bool JugeSwitchGun(bool isForcibly = false)
    {
        if (curGunStateType != GunState.待机 && !isForcibly)
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// Returns false only when a gun is held and the switch check fails. When a gun is held, this
    /// plays the holster clip and stores the new index, but SwitchGun is not called in this branch.
    /// Without a gun, SwitchGun builds the new gun immediately.
    /// </summary>
    public bool StartSwitch(int gunI, bool isForcibly = false, bool isrecet = true)
    {
        if (curGunProperty != null)
        {
            if (!JugeSwitchGun(isForcibly))
            {
                return false;
            }
            SetAnimation(GunState.收枪, isForcibly);
            curGunI = gunI;
        }
        else
        {
            curGunI = gunI;
            SwitchGun(isrecet);
        }
        oldGunI = gunI;
        // Clears any leftover cooldown, so the next gun is not held back by the previous gun's
        // interval.
        curFireIntervalTm = 0;
        return true;

    }
    public void SwitchGun(bool isreset = true)
    {
        if (curGunProperty != null)
        {
            Destroy(curGunProperty.gameObject);
        }
        // Instantiates both the gun and its animator object for curGunI, then parents the gun
        // under this transform with zero local position and rotation and unit scale.
        GameObject gun = Instantiate(ResourceConfigScript.Instance().GetGunObj(curGunI), curTransform.position, Quaternion.identity);
        GameObject gunAnimatorCon = Instantiate(ResourceConfigScript.Instance().GetGunAnimatorObj(curGunI));
        gun.GetComponent<GunProperty>().SetInit(gunAnimatorCon);
        gun.transform.SetParent(curTransform);
        gun.transform.localPosition = Vector3.zero;
        gun.transform.localRotation = Quaternion.Euler(Vector3.zero);
        gun.transform.localScale = Vector3.one;
        curGunProperty = gun.GetComponent<GunProperty>();

        // The config row is chosen by gun index and then by the player's level for that gun.
        // SetGunData copies it, so the range bonuses below change the copy and not the shared
        // table row.
        curGunProperty.gunData = SetGunData(ConfigData.Instance().gunConfigData[curGunI][DataManager.Instance.Guns[curGunI].gunLevel]);

        if (curGunProperty.curGuntype == GameGunType.散弹枪)
        {
            // Shotgun range bonus from the hero skill. It is added only while the copy's range
            // still equals the table value; for example, table 10 plus skill 3 gives 13.
            float addDistance = ConfigData.Instance().HeroSkillConfig[DataManager.Instance.curPlayerI][DataManager.Instance.ReturnHeroSkillLevel(HeroSkill.散弹枪射程额外增加)].ShotGun;
            if (addDistance > 0 && curGunProperty.gunData.shootDistance == ConfigData.Instance().gunConfigData[curGunI][DataManager.Instance.Guns[curGunI].gunLevel].shootDistance)
            {
                curGunProperty.gunData.shootDistance = curGunProperty.gunData.shootDistance + addDistance;
            }
        }
        if (curGunProperty.curGuntype == GameGunType.机关枪)
        {
            // Same bonus rule for machine guns, using the machine-gun skill field.
            float addDistance = ConfigData.Instance().HeroSkillConfig[DataManager.Instance.curPlayerI][DataManager.Instance.ReturnHeroSkillLevel(HeroSkill.机枪射程额外增加)].MachineGunShootDistaneAdd;
            if (addDistance > 0 && curGunProperty.gunData.shootDistance == ConfigData.Instance().gunConfigData[curGunI][DataManager.Instance.Guns[curGunI].gunLevel].shootDistance)
            {
                curGunProperty.gunData.shootDistance = curGunProperty.gunData.shootDistance + addDistance;
            }
        }


        curGunProperty.curShootRadius = curGunProperty.gunData.damageMinRadius;
        // Guns that can shoot while reloading get the full magazine as their reload count; all
        // other guns get 1.
        curGunProperty.bulletReloadNum = curGunProperty.isCanShootWhenRefreshBullet ? curGunProperty.gunData.bulletMaxNum : 1;
        armAnimator.transform.localPosition = curGunProperty.animatorFather.localPosition;
        armAnimator.transform.localRotation = curGunProperty.animatorFather.localRotation;
        // The arm animator is hidden for the fist type and shown for every other gun type.
        armAnimator.gameObject.SetActive(curGunProperty.curGuntype != GameGunType.拳头 ? true : false);
        SetAnimation(GunState.拔枪);
        // A reset fills the magazine to bulletMaxNum. Otherwise a change of 0 keeps the current
        // count, clamped to the new gun's maximum.
        if (isreset)
        {
            SetBulletNum(true, 0);
        }
        else
        {
            SetBulletNum(false, 0);
        }

    }

    public void RefreshBullet()
    {
        // Does nothing when no gun is held, the magazine is full, or a reload is already running.
        if (curGunProperty == null || curBulletNum >= curGunProperty.gunData.bulletMaxNum || curGunStateType == GunState.装弹)
        {
            return;
        }
        // Closes scope magnification before the reload clip plays.
        GameSceneManager.Instance.CloseGunMagnification();
        SetAnimation(GunState.装弹);
    }

    public void SetAnimation(GunState type, bool isForcibly = false)
    {
        // Precedence makes this (!allowed && !forced) || isInArmState. Forcing therefore bypasses
        // the transition rules but never the arm state.
        if (!CheckCanChageState(type) && !isForcibly || isInArmState)
            return;
        curGunStateType = type;
        string actionName = string.Empty;
        switch (curGunStateType)
        {
            case GunState.待机:
                actionName = "Idle";
                break;
            case GunState.射击:
                if (curGunProperty.curGuntype == GameGunType.拳头)
                {
                    // The integer Random.Range(0, 3) returns 0, 1 or 2, so a fist plays Shoot0,
                    // Shoot1 or Shoot2.
                    actionName = "Shoot" + UnityEngine.Random.Range(0, 3);
                }
                else
                {
                    actionName = "Shoot";
                }
                break;
            case GunState.拔枪:
                actionName = "ShowPre";
                break;
            case GunState.收枪:
                actionName = "ShowOver";
                break;
            case GunState.装弹:
                actionName = "RefreshBullet";
                break;
            case GunState.上膛:
                actionName = "ShootReady";
                break;
            case GunState.拳头蓄力:
                actionName = "Accumulation";
                break;
            // Any other state is recorded, but no clip plays because actionName stays empty.
            default:
                break;
        }
        if (!string.IsNullOrEmpty(actionName))
        {
            // Layer -1 with normalized time 0 restarts the clip from its first frame, even when it
            // is already playing.
            curGunProperty.gunAnimator.Play(actionName, -1, 0);
            if (armAnimator != null && armAnimator.gameObject.activeSelf)
            {
                // Arm clip names carry the gun index, for example "RefreshBullet3" for gun 3.
                armAnimator.Play(actionName + curGunI, -1, 0);
            }
        }
    }
    /// <summary>
    /// Shooting is blocked while chambering, holstering, drawing or charging a fist, and while
    /// reloading unless the gun can shoot during a reload. Reload and holster are allowed only from
    /// idle. Every other target state is always allowed.
    /// </summary>
    private bool CheckCanChageState(GunState type)
    {
        switch (type)
        {
            case GunState.射击:
                if (curGunStateType == GunState.上膛 || curGunStateType == GunState.收枪 || curGunStateType == GunState.拔枪 || (curGunStateType == GunState.装弹 && !curGunProperty.isCanShootWhenRefreshBullet || curGunStateType == GunState.拳头蓄力))
                {
                    return false;
                }
                break;
            case GunState.装弹:
                if (curGunStateType != GunState.待机)
                {
                    return false;
                }
                break;
            case GunState.收枪:
                if (curGunStateType != GunState.待机)
                {
                    return false;
                }
                break;
        }
        return true;
    }

    private void CheckFireIntervalTm()
    {
        if (curFireIntervalTm >= 0)
        {
            curFireIntervalTm -= Time.deltaTime;
        }
        else
        {
            curFireIntervalTm = 0;
        }
    }



    public void SetBulletNum(bool isReset, int num)
    {
        // Example with a maximum of 30 and a current count of 28: +5 gives 33, which is clamped to
        // 30, and -40 is clamped to 0.
        if (isReset)
        {
            curBulletNum = curGunProperty.gunData.bulletMaxNum;
            curBulletReloadNum = curGunProperty.bulletReloadNum;
        }
        else
        {
            curBulletNum += num;
            if (curBulletNum < 0)
            {
                curBulletNum = 0;
            }
            if (curBulletNum >= curGunProperty.gunData.bulletMaxNum)
            {
                curBulletNum = curGunProperty.gunData.bulletMaxNum;
            }
        }
        // The event always reports the clamped current bullet count.
        curBulletReloadNum = curBulletNum;
        if (curBulletReloadNum <= 0)
        {
            curBulletReloadNum = 0;
        }
        GameEventDispatcher.dispatcherEvent(null, new GunSetFireEvent(curBulletReloadNum));
    }

    /// <summary>
    /// Starts a reload automatically once the magazine is empty.
    /// </summary>
    public void CheckIsRefreshBullet()
    {
        if (curBulletNum <= 0)
        {
            RefreshBullet();
        }
    }

    #endregion

    #region 所谓瞄准改变视角

    public void ChangeView(bool isViewNear)
    {
        if (isViewNear)
        {
            GameSceneManager.Instance.curMoveController.isAiming = true;
        }
        else
        {
            GameSceneManager.Instance.curMoveController.isAiming = false;
        }
    }

    #endregion

    #region 判断是否有敌人被射击 锁头自动开枪

    RaycastHit[] hits;
    bool isMaskByDefault, isDistancenotEnough;

    /// <summary>
    /// 用射线检测 如果所有点都被Default层级遮挡 默认自动瞄准失败 真正的判定规则：+有些枪射出的有效距离不足以攻击到boss +有些枪的射线会被ground layer 遮挡
    /// </summary>
    public void CheckShootEnemy()
    {
        // A capsule from the camera to 0.5 units ahead, with radius checkAttackRadius, is swept
        // 1000 units forward against the enemy layer only.
        Vector3 cameraPos = GameSceneManager.Instance.curMoveController.playerCamera.transform.position;
        Vector3 forwardpos = cameraPos + GameSceneManager.Instance.curMoveController.playerCamera.transform.forward * 0.5f;
        hits = Physics.CapsuleCastAll(cameraPos, forwardpos, curGunProperty.gunData.checkAttackRadius, GameSceneManager.Instance.curMoveController.playerCamera.transform.forward, 1000, ConstData.EnemyLayerMask);
        // Both shared flags are cleared each frame before the hits are evaluated.
        GameSceneManager.Instance.isCheckShootEnemy = false;
        GameSceneManager.Instance.checkShootEnemyDistanceNotEnough = false;
        if (hits.Length > 0)
        {
            for (int i = 0; i < hits.Length; i++)
            {
                isMaskByDefault = true;
                isDistancenotEnough = true;
                if (hits[i].collider != null)
                {
                    // Line of sight: a linecast against every layer except enemy, player and
                    // trigger. A hit means scenery blocks the target.
                    if (!Physics.Linecast(cameraPos, hits[i].point, ~(ConstData.EnemyLayerMask | ConstData.PlayerLayerMask | ConstData.TriggerLayerMask)))
                    {
                        isMaskByDefault = false;
                    }
                    // Range is measured from the gun's own position, not from the camera.
                    if ((hits[i].point - curTransform.position).magnitude <= curGunProperty.gunData.shootDistance)
                    {
                        isDistancenotEnough = false;
                    }
                }

                // The first hit that is both visible and in range becomes the target point, and
                // the loop stops.
                if (!isMaskByDefault && !isDistancenotEnough)
                {
                    GameSceneManager.Instance.isCheckShootEnemy = true;
                    GameSceneManager.Instance.gunShootEnemyPoint = hits[i].point;
                    break;
                }
            }
            // The flags come from the last hit examined. A break on success leaves both flags
            // false, so this fires only when the last hit was visible but too far.
            if (isDistancenotEnough && !isMaskByDefault)
            {
                GameSceneManager.Instance.checkShootEnemyDistanceNotEnough = true;
            }
        }

        if (GameSceneManager.Instance.isCheckShootEnemy)
        {
            // Fires automatically only when that option is on and the player is not caught.
            if (GameManager.instance.isAutomaticShoot && !GameSceneManager.Instance.curMoveController.GetIsBecatch())
            {
                GameManager.instance.SetGunFire();
            }
        }
        else
        {
            //用射线检测是否距离不足
            if (Physics.Raycast(cameraPos, GameSceneManager.Instance.curMoveController.playerCamera.transform.forward, 100, ConstData.NpcLayerMask))
            {
                GameSceneManager.Instance.checkShootEnemyDistanceNotEnough = true;
            }
        }

    }
    #endregion

    #region 隐藏持枪进入操作状态
    /// <summary>
    /// 隐藏当前枪并进入操作状态
    /// </summary>
    public void HideCurrentWeapon()
    {
        // Plays the clip chosen earlier by DoArmAnimation, so that method must run first.
        curGunProperty.gunTf.gameObject.SetActive(false);
        armAnimator.transform.localPosition = ArmDoOperatepos;
        SetArmState();
    }
    /// <summary>
    /// 切回之前持枪状态
    /// </summary>
    public void SelectCurrentWeapon()
    {
        // Must be cleared before SetAnimation, because the draw clip is refused while in arm
        // state.
        isInArmState = false;
        armAnimator.transform.localPosition = curGunProperty.animatorFather.localPosition;
        SetAnimation(GunState.拔枪);
        DisableRenders(false);
    }
    /// <summary>
    /// 禁用/启用 渲染
    /// </summary>
    public void DisableRenders(bool state)
    {
        // Renderers are toggled in the opposite sense to state, and their shadows are switched off
        // in both cases.
        foreach (Renderer item in GetComponentsInChildren<Renderer>())
        {
            item.enabled = !state;
            item.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
        }
    }
    #endregion

    /// <summary>
    /// 屏幕枪支抖动
    /// </summary>
    public void PlayRecoil()
    {
        // Runs only for guns with recoil enabled; the timer is divided by 10, so 2 becomes 0.2.
        if (curGunProperty.recoil == true)
            cameraAnimations.PlayRecoil(GameSceneManager.Instance.curMoveController.isAiming, curGunProperty.recoilIntensity, curGunProperty.recoilAmountAiming, curGunProperty.recoilTimer / 10);

    }

    #region 扔手雷、敲键盘、锤墙手的动作队列
    /// <summary>
    /// Clip name set by DoArmAnimation and played by SetArmState.
    /// </summary>
    string armAnimationName;

    bool isInArmState;

    public void DoArmAnimation(ArmState armState)
    {
        // The forced holster must run before isInArmState is set, because SetAnimation refuses
        // every change once that flag is true.
        SetAnimation(GunState.收枪, true);
        isInArmState = true;

        switch (armState)
        {
            case ArmState.操作:
                armAnimationName = "Keyboard";
                break;
            case ArmState.和枪匹配:
                armAnimationName = string.Empty;
                break;
            case ArmState.扔手雷:
                armAnimationName = "ThrowGrenade";
                break;
            case ArmState.砸墙:
                armAnimationName = "HitWall";
                break;
            // An unlisted value leaves the previous clip name in place.
            default:
                break;
        }


    }

    /// <summary>
    /// 设置操作状态动画和豆包 枪可以匹配的动画
    /// </summary>
    private void SetArmState()
    {
        armAnimator.Play(armAnimationName, -1, 0);
    }

    /// <summary>
    /// 返回是否是操作状态
    /// </summary>
    /// <returns></returns>
    public bool GetIsInArmState()
    {
        return isInArmState;
    }

    public void DoArmOperation(ArmState armState)
    {
        // Starts an operation only when the weapon item is inactive and the gun is idle or
        // shooting.
        if (!curWeaponItem.gameObject.activeSelf)
        {
            if (curGunStateType == GunState.待机 || curGunStateType == GunState.射击)
            {

                curWeaponItem.Init(armState);
            }
        }
    }
    #endregion

    #region 散弹枪开枪，前面枪口闪烁一下
    public void SetAccumulationEffect(bool isShow)
    {
        // Toggles every charge effect object on the current gun.
        for (int i = 0; i < curGunProperty.AccumulationEffect.Length; i++)
        {
            curGunProperty.AccumulationEffect[i].SetActive(isShow);
        }
    }
    #endregion

    /// <summary>
    /// 数值复制类，为了不影响原表数据
    /// </summary>
    /// <param name="gs"></param>
    /// <returns></returns>
    GunSheet SetGunData(GunSheet gs)
    {
        // Builds a new GunSheet field by field; any field not listed keeps its default value.
        return new GunSheet()
        {
            id = gs.id,
            name = gs.name,
            level = gs.level,
            GunMain = gs.GunMain,
            damage = gs.damage,
            bulletMaxNum = gs.bulletMaxNum,
            shrapnelNum = gs.shrapnelNum,
            damageMinRadius = gs.damageMinRadius,
            damageMaxRadius = gs.damageMaxRadius,
            damageRadiusOffsetSpeed = gs.damageRadiusOffsetSpeed,
            shootDistance = gs.shootDistance,
            atkAdd = gs.atkAdd,
            shieldDamage = gs.shieldDamage,
            levelLimit = gs.levelLimit,
            throughNum = gs.throughNum,
            headDamage = gs.headDamage,
            gunType = gs.gunType,
            gunMiddleBulletNums = gs.gunMiddleBulletNums,
            checkAttackRadius = gs.checkAttackRadius,
            startNum = gs.startNum,
            clipNum = gs.clipNum,
            buyType = gs.buyType,
            price = gs.price,
            upgradeType = gs.upgradeType,
            upgradePrice = gs.upgradePrice,
            isDiscount = gs.isDiscount,
            UpTime = gs.UpTime,
            weight = gs.weight,
            bulletForce = gs.bulletForce,
            shootspeed = gs.shootspeed,
            isdouble = gs.isdouble,
            madeTime = gs.madeTime,
            quickPrice = gs.quickPrice,
            quickPayType = gs.quickPayType
        };
    }
}
