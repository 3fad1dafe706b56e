/*
 * Central singleton that holds game-wide state, forwards gameplay commands to GameSceneManager and
 * the UI, and polls several timers every frame. Awake publishes the instance, starts the
 * online-gun period, resets UIManager's panel stack and caches the ad-refresh deadline; Start then
 * decides whether asset bundles are loaded right away. Update runs the award, bundle-progress,
 * online-gun, ad-refresh and next-day checks in that order, and the last three raise a flag or
 * invoke Action callbacks that other code subscribes to. A level load runs as nested coroutines
 * that resolve the level config, open the loading panel and hand the scene name to PanelLoading.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using AssetBundles;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake with no duplicate check, so the most recently awakened GameManager is the
    /// one static callers such as GameSceneManager reach.
    /// </summary>
    public static GameManager instance;

    public float mouseMoveSpeed;

    //游戏状态管理
    public GameState curGameState;

    [CNNameAttribute("镜头旋转最大值")]
    public float cameraRotateMaxValue = 5;

    public Camera UICamera;

    public Pool UIPool;

    public GameObject enemyLockedIma;

    public GameObject iceEnemyDeadEffect;

    public GameObject hostageObj;

    public GameObject pigHeadShowObj;

    public GameObject enemyIceGasObj;

    public GameObject enemyWenHaoObj;

    public GameObject bulletSmokeObj;

    public GameObject enemyViewTipObj;

    public GameObject uiSence;

    [CNNameAttribute("僵尸脑袋炸掉特效")]
    public GameObject headBrokenEffect;

    [CNNameAttribute("小怪钻地出场特效")]
    public GameObject ComeStateEffectObj;

    [CNNameAttribute("主角回血特效")]
    public GameObject hpAddEffect;

    public ChapterType curChapterType;

    public int curUseGunIndex;

    /// <summary>
    /// Backing field for comboAttackCnt; GameSceneManager widens the crosshair spread whenever this
    /// exceeds 1.
    /// </summary>
    private int curComboAttackCnt;

    //当前场景npc的集合
    public List<NPC> curNpc;

    public QualityLevel DeviceLevel;

    [CNNameAttribute("是否自动射击")]
    public bool isAutomaticShoot = false;

    [CNNameAttribute("是否开启子弹时间")]
    public bool isNeedBulletTime = false;


    public Action RefreshGunClipEvent;
    /// <summary>
    /// Set true by CheckOnlineGunCd each time an online-gun period ends; nothing in this class sets
    /// it back to false.
    /// </summary>
    public bool RefreshGunClipFlag = false;

    public Action RefreshADEvent;

    public Action RefreshPanelDown;

    /// <summary>
    /// Deadline in DateTimeOffset ticks, read from PlayerPrefsExtend; CheckRefreshADTime fires once
    /// Now reaches it and then reloads it.
    /// </summary>
    private long refreshADTime;

    /// <summary>
    /// Start tick of the current online-gun period, passed as a string to
    /// DataManager.TimeCalculagraph and reset to Now when a period ends.
    /// </summary>
    public long OnlineGunTime = 0;

    public Action NextDayEvent;

    /// <summary>
    /// True from LoadGameAssetBundle until progress reaches 1 or an error arrives; it stops
    /// StartLoadGameAssetBundle from starting a second load and gates the polling in
    /// CheckAssetBundleDownloadProcess.
    /// </summary>
    [NonSerialized]
    public bool isLoadingAssetBundle = false;

    /// <summary>
    /// Progress reported by AssetBundleManager, treated as a 0 to 1 fraction and pinned to exactly
    /// 1 on completion.
    /// </summary>
    [NonSerialized]
    public float loadingAssetProcess = 0.0f;

    public long OnlineGunCdTime;

    void Awake()
    {
        instance = this;

        // The first online-gun period is measured from this Awake.
        OnlineGunTime = DateTimeOffset.Now.Ticks;

        // The stack is shared through UIManager: an existing one is cleared so no entries from
        // before this Awake remain, otherwise a new one is created.
        if(Singleton<UIManager>.mInstance.UIPanelStack != null)
        {
            Singleton<UIManager>.mInstance.UIPanelStack.Clear();
        }
        else
        {
            Singleton<UIManager>.mInstance.UIPanelStack = new Stack<EnumUIType>();
        }


        // Cached so Update compares against a value in memory each frame instead of reading the
        // stored deadline.
        refreshADTime = PlayerPrefsExtend.Instance().GetRefreshADLookNumTime();

        PlayerPrefsExtend.Instance().LoadNextDayTime();

    }

    void Start()
    {
        CheckIsNeedLoadAsset();
    }

    /// <summary>
    /// Maps High, Middle and Low onto Unity quality indices 3, 2 and 1, which refer to positions in
    /// the project's Quality settings list; any other value is stored but leaves QualitySettings
    /// unchanged.
    /// </summary>
    public void SetDeviceLevel(QualityLevel level)
    {
        DeviceLevel = level;

        switch (DeviceLevel)
        {
            case QualityLevel.High:
                QualitySettings.SetQualityLevel(3);
                break;
            case QualityLevel.Middle:
                QualitySettings.SetQualityLevel(2);
                break;
            case QualityLevel.Low:
                QualitySettings.SetQualityLevel(1);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Plain wrapper over curGameState, so writes through either one have the same effect.
    /// </summary>
    public GameState gamestate
    {
        get { return curGameState; }
        set { curGameState = value; }
    }

    /// <summary>
    /// curNpc is never created in this class, and the same NPC can be added more than once.
    /// </summary>
    public void AddNpc(NPC npc)
    {
        curNpc.Add(npc);
    }

    /// <summary>
    /// Only drops references; the NPC objects themselves are not destroyed here.
    /// </summary>
    public void RemoveAllNpc()
    {
        if (curNpc != null)
        {
            curNpc.Clear();
        }
    }

    /// <summary>
    /// levelid indexes ConfigData.levelConfigData; the coroutine runs on this object, so Unity
    /// stops it if this component is destroyed or its GameObject deactivated.
    /// </summary>
    public void loadGameLevel(int levelid) 
    {
        StartCoroutine(goIntoLevel(levelid));
    }

    IEnumerator goIntoLevel(int levelid)
    {
        string chapterName = ConfigData.Instance().levelConfigData[levelid].levelName;
        // LevelType is cast through int into ChapterType, so both enums must keep matching numeric
        // values.
        instance.curChapterType = (ChapterType)((int)ConfigData.Instance().levelConfigData[levelid].LevelType);
        yield return StartCoroutine(loadChapterScene(chapterName));
    }

    IEnumerator loadChapterScene(string levelstr)
    {
        // LoadData runs before ClearData, and the loading panel is opened before GetUIObject
        // fetches it and calls GetComponent on the result.
        LevelManager.instance.LoadData();
        LevelManager.instance.ClearData();
        Singleton<UIManager>.mInstance.OpenUI(EnumUIType.PanelLoading);
        // A full collection before the new scene starts loading reclaims garbage left by the
        // previous scene.
        GC.Collect();

        yield return StartCoroutine(Singleton<UIManager>.mInstance.GetUIObject(EnumUIType.PanelLoading).GetComponent<PanelLoading>().StartLoadScene(levelstr));
    }


    /// <summary>
    /// 设置游戏胜利
    /// </summary>
    public void SetGameWin()
    {
    }

    /// <summary>
    /// 设置开枪子弹发射出去
    /// </summary>
    public void SetGunFire()
    {
        GameSceneManager.Instance.SetGunFire();
    }

    /// <summary>
    /// 设置换弹
    /// </summary>
    public void SetReload()
    {
        GameSceneManager.Instance.SetReload();
    }

    /// <summary>
    /// 设置技能
    /// </summary>
    public void SetGunSkill()
    {
        GameSceneManager.Instance.SetGunSkill();
    }

    /// <summary>
    /// 判断是否能够切换枪
    /// </summary>
    public bool JudgeSwitchGun()
    {
        return GameSceneManager.Instance.curPlayerGun.JugeSwitchGun(false);
    }

    /// <summary>
    /// 切换枪
    /// </summary>
    public bool SwitchGun(int gunI)
    {
        // Upper bound of the configured gun list; for example, with 4 entries gunI 4 returns false
        // without asking the current gun.
        if (gunI >= ResourceConfigScript.Instance().GunObjects.Length)
            return false;

        // The current gun must also allow switching; otherwise the result comes from
        // GameSceneManager.SwitchGun.
        if (!JudgeSwitchGun())
        {
            return false;
        }

        return GameSceneManager.Instance.SwitchGun(gunI);
    }

    //手臂操作武器状态
    public void DoArmOperation(ArmState state)
    {
        GameSceneManager.Instance.DoArmOperation(state);
    }

    public void SetPlayerRun(float runCd)
    {
        GameSceneManager.Instance.curMoveController.SetPlayerRunCd(true, runCd);
    }

    public void SetPlayerDrinkWine(float tm)
    {
        GameSceneManager.Instance.curMoveController.SetPlayerDrinkWine(tm);
    }

    //倍镜
    public void OpenGunMagnification(int MagnificationPer)
    {
        // Acts as a toggle on isAiming: while aiming it closes the scope and shows the gun-switch
        // button again, otherwise it hides that button, the main UI object and the weapon camera,
        // shows the sniper panel and zooms to MagnificationPer. In 狙击关卡 chapters the switch button
        // is left as it is in both directions.
        if (GameSceneManager.Instance.curMoveController.isAiming)
        {
            if (LevelManager.instance.curLevelInfo.curType != ChapterType.狙击关卡)
                Singleton<UIManager>.mInstance.uiGamePanel.changeGunBtn.gameObject.SetActive(true);
            GameSceneManager.Instance.CloseGunMagnification();
        }
        else
        {
            if (LevelManager.instance.curLevelInfo.curType != ChapterType.狙击关卡)
                Singleton<UIManager>.mInstance.uiGamePanel.changeGunBtn.gameObject.SetActive(false);

            if (GameSceneManager.Instance.curPlayerGun.curGunProperty.curGuntype == GameGunType.步枪)
            {
                Singleton<UIManager>.mInstance.uiGamePanel.sniperPanel.SetActive(true);
            }

            Singleton<UIManager>.mInstance.uiGamePanel.UIObj.SetActive(false);
            // The weapon camera stays off while scoped; CloseGunMagnification enables it again.
            GameSceneManager.Instance.curMoveController.gameObject.GetComponentInChildren<WeaponCamera>().gameObject.GetComponent<Camera>().enabled = false;

            Singleton<UIManager>.mInstance.uiGamePanel.sniperPanel.SetActive(true);
            GameSceneManager.Instance.ChangeGunMagnification(MagnificationPer);
        }
    }

    public void SetCrossChangeScale(bool isChangeBig)
    {
        // Scale changes apply only in the 游戏中 state, whereas SetCrossChangeColor has no state
        // check.
        if (instance.curGameState == GameState.游戏中)
        {
            Singleton<UIManager>.mInstance.uiGamePanel.SetCrossChangeScale(isChangeBig);
        }
    }

    public void SetCrossChangeColor(bool isRed)
    {
        Singleton<UIManager>.mInstance.uiGamePanel.SetCrossChangeColor(isRed);
    }

    //設置子彈不夠射到敵人
    public void SetShowShootEnemyNotEnoughIma(bool isShow)
    {
        Singleton<UIManager>.mInstance.uiGamePanel.SetShowShootEnemyNotEnoughIma(isShow);
    }

    /// <summary>
    /// 连击数
    /// </summary>
    public int comboAttackCnt
    {
        get { return curComboAttackCnt; }
        set { curComboAttackCnt = value;}
    }

    /// <summary>
    /// Each check is independent, and the timed ones compare stored tick deadlines against
    /// DateTimeOffset.Now.
    /// </summary>
    private void Update()
    {
        DataManager.Instance.CheckAwardLevelCd();

        CheckAssetBundleDownloadProcess();


        CheckOnlineGunCd();

        CheckRefreshADTime();


        CheckNextTimeRefresh();
    }

    private void CheckNextTimeRefresh()
    {
        // NextDayTime is kept as a string of ticks, and long.Parse throws if it isn't numeric. The
        // deadline advances before NextDayEvent runs, so the event fires once per deadline.
        if (long.Parse(PlayerPrefsExtend.Instance().NextDayTime) < DateTimeOffset.Now.Ticks)
        {
            PlayerPrefsExtend.Instance().SetNextDayTime();
            PlayerPrefsExtend.Instance().ClearRestrictedPurchaseNum();

            if(NextDayEvent != null)
            {
                NextDayEvent();
            }
        }
    }

    private void CheckRefreshADTime()
    {
        // Reaching the deadline exactly also fires; the refreshed deadline is read back at once,
        // so later frames wait for it.
        if (DateTimeOffset.Now.Ticks >= refreshADTime)
        {
            PlayerPrefsExtend.Instance().RefreshADLookNumTime();
            refreshADTime = PlayerPrefsExtend.Instance().GetRefreshADLookNumTime();

            if(RefreshADEvent != null)
            {
                RefreshADEvent();
            }
        }
    }

    public void CheckOnlineGunCd()
    {

        // Ten periods of one minute; when the remaining time
        // reaches zero the clip data refills and the timer restarts.
        OnlineGunCdTime = DataManager.Instance.TimeCalculagraph(OnlineGunTime.ToString(),TimeSpan.TicksPerMinute, 10);
        // Using <= 0 also covers a frame that overshoots the end. The new period starts at Now,
        // DataManager refills the clip data, PlayerPrefsExtend then persists it, and the flag is
        // raised for readers.
        if (OnlineGunCdTime <= 0)
        {
            OnlineGunTime = DateTimeOffset.Now.Ticks;

            DataManager.Instance.RefreshOnlineGunClipData();

            PlayerPrefsExtend.Instance().SetOnlineGunClipData();

            RefreshGunClipFlag = true;
        }
    }


    /// <summary>
    /// 开始更新资源
    /// </summary>
    public void StartLoadGameAssetBundle()
    {
        // Without any network it reports Network-Error and returns; CatchDownloadError also clears
        // AssetBundleManager's data.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            CatchDownloadError("Network-Error");
            return;
        }


        // A load already in progress is not restarted, but the download message panel opens either
        // way.
        if (!instance.isLoadingAssetBundle)
        {
            LoadGameAssetBundle();
        }

        DataManager.Instance.SendMessageType = DataManager.MessageState.Download;
        Singleton<UIManager>.mInstance.OpenUI(EnumUIType.PanelSendMessage);
    }

    /// <summary>
    /// 进行游戏资源更新
    /// </summary>
    private void LoadGameAssetBundle()
    {
        // The flag is set first so the next Update polls progress. Every bundle listed in the
        // config is requested, so InitAssetbundleInfo must already have run, which
        // CheckIsNeedLoadAsset does from Start.
        isLoadingAssetBundle = true;
        for (int i = 0; i < AssetBundleManager.AssetbundleConfigs.infos.Count; ++i)
        {
            AssetBundleManager.LoadAssetBundle(AssetBundleManager.AssetbundleConfigs.infos[i].BundleName);
        }
    }

    /// <summary>
    /// 判断是否需要下载游戏资源
    /// 首次进入需要下载安装包内的资源
    /// </summary>
    private void CheckIsNeedLoadAsset()
    {
        // 需要下载 + 更新 
        string path = string.Empty;
        path = "jar:file://" + Application.dataPath + "!/assets/";


        // PlayerPrefs.GetInt returns 0 for a missing key, so the first run only reads the config,
        // and later runs also start loading every bundle at once. The Version key is written when
        // progress reaches 1.
        if (PlayerPrefs.GetInt("Version") < 1)
        {
            AssetBundleManager.InitAssetbundleInfo(VersionManager.DownLoadXML<AssetbundleConfig>(path + "AssetbundleConfig.xml"));
        }
        else
        {
            AssetBundleManager.InitAssetbundleInfo(VersionManager.DownLoadXML<AssetbundleConfig>(path + "AssetbundleConfig.xml"));
            LoadGameAssetBundle();
        }
    }

    /// <summary>
    /// 检测资源更新进度
    /// </summary>
    public void CheckAssetBundleDownloadProcess()
    {
        if (isLoadingAssetBundle)
        {
            // Any error text from the manager ends polling through CatchDownloadError, which also
            // clears isLoadingAssetBundle.
            if (!string.IsNullOrEmpty(AssetBundleManager.downLoadError()))
            {
                CatchDownloadError("Network-Discount");
                return;
            }

            loadingAssetProcess = AssetBundleManager.GetAssertDownloadProcess();
            // Progress is clamped to exactly 1 on completion. Saving the config version makes
            // later launches take the branch in CheckIsNeedLoadAsset that loads immediately.
            if (loadingAssetProcess >= 1.0f)
            {
                isLoadingAssetBundle = false;
                loadingAssetProcess = 1.0f;
                PlayerPrefs.SetInt("Version", AssetBundleManager.AssetbundleConfigs.version);
            }
        }
    }

    //捕获下载游戏资源过程中出现的有误
    public void CatchDownloadError(string error)
    {
        // Shows the error through the message panel, then stops polling and clears
        // AssetBundleManager so a later StartLoadGameAssetBundle begins afresh.
        DataManager.Instance.SetSendMessage(error, DataManager.MessageState.None, "", "");
        Singleton<UIManager>.mInstance.GetUIObject(EnumUIType.PanelSendMessage).GetComponent<PanelSendMessage>().ShowMess();
        isLoadingAssetBundle = false;
        AssetBundleManager.ClearData();
    }
}
