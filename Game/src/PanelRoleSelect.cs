/*
 * Runs the main role-select menu panel. When enabled, it pushes itself onto the UI panel stack,
 * subscribes to the game manager's ad-refresh and next-day events, and sets which buttons and
 * reminder badges show; when disabled, it removes those two subscriptions. Start routes every
 * button through OnButtonClick, which usually closes the top panel on the stack and opens a target
 * panel, logging the switch if the top changed. Update re-checks reminder cooldowns every frame
 * and, while guidance is needed, runs the tutorial checks in a fixed order until the first one
 * opens a guide step.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PanelRoleSelect : MonoBehaviour
{
    public Button StoryModel;
    public Button RewardModel;
    public Button choiceRole1;
    public Button choiceRole2;
    public Button supplyBtn;
    public Button videoBtn;
    public Button signIn7Btn;
    public Button signIn30Btn;
    public Button ShopBtn;
    [Header("提醒标识")]
    public GameObject SupplyRemind;
    public GameObject SignIn7dayRemind;
    public GameObject SignIn30dayRemind;
    public SlideEventTrigger slideEventTriggerRole1;
    public SlideEventTrigger slideEventTriggerRole2;
    public Transform role1;
    public Transform role2;
    public GameObject MainMenuGiftObj;
    /// <summary>
    /// Starts false and is never reset to false here, so the guide block in Update runs for at most
    /// one frame in this component's lifetime: every path through that block leaves it true.
    /// </summary>
    bool isTeaching = false;
    public TeachStep GoLevelStep;//前往关卡的指引步骤信息
    /// <summary>
    /// Used only when the saved chapter is exactly 12 and the award-level guide has not been shown
    /// yet; it then replaces the usual GoLevelStep continuation for that run.
    /// </summary>
    public TeachStep GoAwardLevelStep;//前往关卡的指引步骤信息
    [CNName("主页视频广告Id")]
    [SerializeField]
    private int BtnAd = -1;
    void OnEnable()
    {
        GameManager.instance.uiSence.SetActive(true);

        // This subscription is paired with the unsubscribe in OnDisable, so each enable adds
        // exactly one handler and repeated open/close does not stack calls to SetADActive.
        GameManager.instance.RefreshADEvent += SetADActive;


        // Re-allows clicks; OnButtonClick returns at once while this flag is false.
        DataManager.Instance.isClickBtn = true;
        UIManager.mInstance.PushUIPanelStack(EnumUIType.PanelRoleSelect);

        RemindShows();

        videoBtn.gameObject.SetActive(PlayerPrefsExtend.Instance().LoadADLookNum(ADLookNum.MainDiamond));

        // The reward-level entry only shows once the saved chapter reaches 12, the same chapter at
        // which Update opens the award-level guide.
        RewardModel.gameObject.SetActive(DataManager.Instance.savePassChapterI >= 12);

        //每日礼包
        MainMenuGiftShows();
        // Re-evaluates the gift on a day change while the panel stays open; removed again in
        // OnDisable.
        GameManager.instance.NextDayEvent += MainMenuGiftShows;

        DataManager.Instance.CheckFB();
    }
    void MainMenuGiftShows()
    {
        // Shows the daily gift once chapter 2 is passed and the current local tick count is past
        // the stored time; the stored string is parsed with long.Parse, which throws if it is null
        // or not a whole number.
        MainMenuGiftObj.gameObject.SetActive(DataManager.Instance.savePassChapterI >= 2 && System.DateTime.Now.Ticks > long.Parse(PlayerPrefsExtend.Instance().dailyBoxItemTime));
    }
    /// <summary>
    /// Resets badges on enable. The 7-day and 30-day badges start hidden and the supply badge
    /// starts shown unless the supply state is 运输中; SignInRemindShow can only turn badges on
    /// afterwards.
    /// </summary>
    private void RemindShows()
    {
        SupplyRemind.SetActive(PlayerPrefsExtend.Instance().curSupplyState != SupplyState.运输中);
        SignIn7dayRemind.SetActive(false);
        SignIn30dayRemind.SetActive(false);
    }
    private void SignInRemindShow()
    {
        // The 7-day badge needs an unfinished sign-in series (Sign7DayID below 8), a VIP purchase,
        // and a badge not already showing, so the cooldown call is skipped once the badge is up.
        if (PlayerPrefsExtend.Instance().Sign7DayID < 8 && DataManager.Instance.isBuyVip && !SignIn7dayRemind.activeInHierarchy)
        {
            // One hour is passed with 24, so the wait measured from the last sign-in claim is 24
            // hours. A result of zero or less means the cooldown has ended.
            long cooldownTime = DataManager.Instance.TimeCalculagraph(PlayerPrefsExtend.Instance().lastGetSign7DayTime, TimeSpan.TicksPerHour, 24);
            if (cooldownTime <= 0)
            {
                SignIn7dayRemind.SetActive(true);
            }
        }

        // Same check for the 30-day series, with no VIP requirement and an id limit of 31.
        if (PlayerPrefsExtend.Instance().Sign30DayID < 31 && !SignIn30dayRemind.activeInHierarchy)
        {
            long cooldownTime = DataManager.Instance.TimeCalculagraph(PlayerPrefsExtend.Instance().lastGetSign30DayTime, TimeSpan.TicksPerHour, 24);
            if (cooldownTime <= 0)
            {
                SignIn30dayRemind.SetActive(true);
            }
        }

        // Covers the one case RemindShows leaves hidden: while supply is 運输中 the badge appears
        // only after the cooldown from lastGetSupplyTime has run out.
        if (PlayerPrefsExtend.Instance().curSupplyState == SupplyState.运输中 && !SupplyRemind.activeInHierarchy)
        {
            long cooldownTime = DataManager.Instance.TimeCalculagraph(PlayerPrefsExtend.Instance().lastGetSupplyTime, TimeSpan.TicksPerHour, 24);
            if (cooldownTime <= 0)
            {
                SupplyRemind.SetActive(true);
            }
        }
    }
    void OnDisable()
    {
        GameManager.instance.RefreshADEvent -= SetADActive;
        GameManager.instance.NextDayEvent -= MainMenuGiftShows;
    }
    void Start()
    {
        // Each trigger reports horizontal and vertical drag amounts to the matching role's rotate
        // handlers.
        slideEventTriggerRole1.setMoveAction(OnClickMoveXRole1, OnClickMoveYRole1);
        slideEventTriggerRole2.setMoveAction(OnClickMoveXRole2, OnClickMoveYRole2);

        // Every button shares OnButtonClick, which tells them apart by comparing the clicked
        // GameObject.
        EventTriggerListener.Get(StoryModel.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(RewardModel.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);

        EventTriggerListener.Get(choiceRole1.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(choiceRole2.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(supplyBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(signIn30Btn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(signIn7Btn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(videoBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(ShopBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        DataManager.Instance.OpenScreenAdvertisement(11);
    }
    /// <summary>
    /// 按钮点击后做的事情
    /// </summary>
    private void OnButtonClick(GameObject go, object _args, params object[] _params)
    {
        if (!DataManager.Instance.isClickBtn) return;

        // Top of the panel stack before the click, compared at the end to decide whether a
        // page-switch log is sent.
        EnumUIType fromPanel = UIManager.mInstance.GetPopUIPanelStack();
        if (go == StoryModel.gameObject)
        {
            SoundManager.self.SetPlayAudio(UIAudioType.普通按钮点击);
            // The StoryModel button opens the normal levels and the RewardModel button opens the
            // reward levels.
            SetCommomModel();
        }
        else if (go == RewardModel.gameObject)
        {
            SoundManager.self.SetPlayAudio(UIAudioType.普通按钮点击);
            SetRewardModel();
        }
        else if (go == choiceRole1.gameObject && DataManager.Instance.isClickBtn)
        {
        }
        else if (go == choiceRole2.gameObject && DataManager.Instance.isClickBtn)
        {
        }
        else if (go == supplyBtn.gameObject)
        {            
            SoundManager.self.SetPlayAudio(UIAudioType.普通按钮点击);
            OpenSupplyPanel();
        }
        else if (go == signIn30Btn.gameObject)
        {
            SoundManager.self.SetPlayAudio(UIAudioType.普通按钮点击);
            DataManager.Instance.signType = SignPanelType.签到30天;
            // Closes whatever panel is on top of the stack before opening the sign-in panel, so
            // the two are swapped rather than stacked.
            UIManager.mInstance.CloseUI(UIManager.mInstance.GetPopUIPanelStack());
            UIManager.mInstance.OpenUI(EnumUIType.PanelSignIn);
        }
        else if (go == signIn7Btn.gameObject)
        {
            SoundManager.self.SetPlayAudio(UIAudioType.普通按钮点击);
            // signType is set before the VIP check, so it is already 签到7天 even when the player is
            // sent to the shop instead.
            DataManager.Instance.signType = SignPanelType.签到7天;
            if (DataManager.Instance.isBuyVip)
            {
                OpenSignInPanel();
            }
            else//购买VIP
            {
                UIManager.mInstance.CloseUI(UIManager.mInstance.GetPopUIPanelStack());
                // Without VIP the 7-day button opens the shop in its VIP purchase state instead of
                // the sign-in panel.
                DataManager.Instance.storePanelState = StorePanelState.VIP购买;
                UIManager.mInstance.OpenUI(EnumUIType.PanelShop);
            }
        }
        else if (go == videoBtn.gameObject)
        {
            SoundManager.self.SetPlayAudio(UIAudioType.普通按钮点击);
            WatchVideo();
        }
        else if (go == ShopBtn.gameObject)
        {
            SoundManager.self.SetPlayAudio(UIAudioType.进入商店);
            DataManager.Instance.storePanelState = StorePanelState.货币界面;
            UIManager.mInstance.CloseUI(UIManager.mInstance.GetPopUIPanelStack());
            UIManager.mInstance.OpenUI(EnumUIType.PanelShop);
        }

        // Only a click that changed the top of the stack is logged, with the old and new panels;
        // clicks such as the video button, which do not swap panels, log nothing here.
        if (UIManager.mInstance.GetPopUIPanelStack() != fromPanel)
        {
            SDKManager.instance.SetGamePageLog(fromPanel, UIManager.mInstance.GetPopUIPanelStack(), "界面切换");
        }

    }
    void WatchVideo()
    {
        // The result arrives through the two callbacks below; ADLookNum.MainDiamond is the same
        // key used to decide whether the video button shows.
        DataManager.Instance.OnVideoGiftPackgeClick(BtnAd,SuccedWatchVideoCallback, LostWatchVideoCallback , ADLookNum.MainDiamond);
    }
    public void SuccedWatchVideoCallback()
    {
        // A successful view grants 100 of ItemIdEnum.钻石 and opens the reward popup.
        DataManager.Instance.GetRewardThings(ItemIdEnum.钻石, 100);
        UIManager.mInstance.OpenUI(EnumUIType.PanelGetSomething);
        // Re-reads the watch allowance after the reward so the button hides once LoadADLookNum
        // reports false.
        videoBtn.gameObject.SetActive(PlayerPrefsExtend.Instance().LoadADLookNum(ADLookNum.MainDiamond));
    }
    public void LostWatchVideoCallback(string str)
    {
        // Forwards the failure text under the "4-1-video" tag with no extra message.
        DataManager.Instance.SetSendMessage("4-1-video", DataManager.MessageState.None, string.Empty , str);
    }
    /// <summary>
    /// Handler for GameManager.RefreshADEvent while the panel is enabled; it reapplies the same
    /// visibility rule as OnEnable.
    /// </summary>
    public void SetADActive()
    {
        videoBtn.gameObject.SetActive(PlayerPrefsExtend.Instance().LoadADLookNum(ADLookNum.MainDiamond));
    }
    private void OpenSignInPanel()
    {
        UIManager.mInstance.CloseUI(UIManager.mInstance.GetPopUIPanelStack());
        UIManager.mInstance.OpenUI(EnumUIType.PanelSignIn);
    }
    private void OpenSupplyPanel()
    {
        UIManager.mInstance.CloseUI(UIManager.mInstance.GetPopUIPanelStack());
        UIManager.mInstance.OpenUI(EnumUIType.PanelSupply);
    }

    void SetCommomModel()
    {
        // The level mode is stored before the level-select panel opens, so it is already set when
        // that panel appears.
        DataManager.Instance.curPanelLevelState = PanelLevelState.打开普通模式关卡;
        DataManager.Instance.CloseGuide();
        UIManager.mInstance.CloseUI(UIManager.mInstance.GetPopUIPanelStack());
        UIManager.mInstance.OpenUI(EnumUIType.PanelSelectLevel);
    }
    void SetRewardModel()
    {
        // Same swap as SetCommomModel but with the reward mode; here the guide is closed after the
        // new panel opens instead of before.
        DataManager.Instance.curPanelLevelState = PanelLevelState.打开奖励模式关卡;
        UIManager.mInstance.CloseUI(UIManager.mInstance.GetPopUIPanelStack());
        UIManager.mInstance.OpenUI(EnumUIType.PanelSelectLevel);
        DataManager.Instance.CloseGuide();
    }

    void ChoiceRole(int roleId)
    {
        // Stores the chosen role id, then swaps the top panel for the role detail panel.
        DataManager.Instance.curPlayerI = roleId;
        UIManager.mInstance.CloseUI(UIManager.mInstance.GetPopUIPanelStack());
        UIManager.mInstance.OpenUI(EnumUIType.PanelRoleMess);
    }

    public void OnClickMoveXRole1(float coefficient)
    {
        Vector2 _TouchDelta = Vector2.zero;
        _TouchDelta.x = coefficient;
        // Turns the model about world Y by minus half the drag value, in degrees; a drag of 10
        // gives a -5 degree turn, so dragging right turns it the opposite way.
        role1.transform.Rotate(new Vector3(0, -_TouchDelta.x, 0) * 0.5f, Space.World);
    }
    public void OnClickMoveYRole1(float coefficient)
    {
        Vector2 _TouchDelta = Vector2.zero;
        _TouchDelta.y = coefficient;
        // The rotation vector is zero, so vertical drags leave the model unchanged.
        role1.transform.Rotate(new Vector3(0, 0, 0) * 0.5f, Space.World);
    }
    public void OnClickMoveXRole2(float coefficient)
    {
        Vector2 _TouchDelta = Vector2.zero;
        _TouchDelta.x = coefficient;
        // Same horizontal rotation as role 1, applied to role2; a drag of -4 gives +2 degrees.
        role2.transform.Rotate(new Vector3(0, -_TouchDelta.x, 0) * 0.5f, Space.World);
    }
    public void OnClickMoveYRole2(float coefficient)
    {
        Vector2 _TouchDelta = Vector2.zero;
        _TouchDelta.y = coefficient;
        // Zero rotation, so vertical drags on role 2 have no effect either.
        role2.transform.Rotate(new Vector3(0, 0, 0) * 0.5f, Space.World);
    }
    void Update()
    {
        // Runs every frame so a badge appears as soon as its cooldown ends while the panel is
        // open.
        SignInRemindShow();
        #region 指引相关
        if (!isTeaching && DataManager.Instance.isNeedGuide)
        {
            // Checks run in chapter order (0, then 1, 4 and 6), and the first one that opens a
            // guide ends this frame. A check that finds no PanelDown returns false and falls
            // through to the later checks and then to the final branch.
            if (TeachGoTolevel())
            {
                return;
            }
            if (TeachFirstOpenBox())
            {
                return;
            }
            if (TeachComposeFirstGun())
            {
                return;
            }
            if (TeachSecondOpenBox())
            {
                return;
            }
            if (TeachUpGunlevel())
            {
                return;
            }
            if (TeachThirdOpenBox())
            {
                return;
            }
            if (TeachComposeSecondGun())
            {
                return;
            }
            // The award-level guide is shown once at chapter 12 and its flag is saved right away,
            // so later runs use ContiuneGuide with GoLevelStep instead.
            if (DataManager.Instance.savePassChapterI == 12 && !PlayerPrefsExtend.Instance().isTeachAwardLevel)
            {
                DataManager.Instance.OpenGuide(GoAwardLevelStep);
                PlayerPrefsExtend.Instance().isTeachAwardLevel = true;
                PlayerPrefsExtend.Instance().SaveGuideInfo();
            }
            else
            {
                DataManager.Instance.ContiuneGuide(GoLevelStep);
            }

            // Set even when no check opened a guide, so this block does not run again for this
            // component.
            isTeaching = true;

        }
        #endregion
    }
    /// <summary>
    /// 指引前往关卡
    /// </summary>
    /// <returns></returns>
    bool TeachGoTolevel()
    {
        // A saved chapter of zero or less means no level has been passed yet, so the player is
        // sent to the first level.
        if (DataManager.Instance.savePassChapterI <= 0)
        {
            DataManager.Instance.OpenGuide(GoLevelStep);
            isTeaching = true;
            return isTeaching;
        }
        return false;
    }
    /// <summary>
    /// 第一次打开宝箱
    /// </summary>
    bool TeachFirstOpenBox()
    {
        if (DataManager.Instance.savePassChapterI == 1 && !PlayerPrefsExtend.Instance().isTeachFirstOpenBox)
        {
            return GoToBoxPanel();
        }
        return false;
    }
    /// <summary>
    /// 第一次合成装备枪支
    /// </summary>
    /// <returns></returns>
    bool TeachComposeFirstGun()
    {
        if (DataManager.Instance.savePassChapterI == 1)
        {
            // Guides again while either the compose flag or the equip flag is unset; both must be
            // saved as true to skip this step.
            if (!PlayerPrefsExtend.Instance().isTeachComposeGun || !PlayerPrefsExtend.Instance().isTeachEquipGun)
            {
                return TeachGun();
            }
        }
        return false;
    }

    /// <summary>
    /// 第二次打开宝箱
    /// </summary>
    bool TeachSecondOpenBox()
    {
        if (DataManager.Instance.savePassChapterI == 4 && !PlayerPrefsExtend.Instance().isTeachSecondOpenBox)
        {
            return GoToBoxPanel();
        }
        return false;

    }
    /// <summary>
    /// 第一次枪支升级
    /// </summary>
    bool TeachUpGunlevel()
    {
        if (DataManager.Instance.savePassChapterI == 4 && !PlayerPrefsExtend.Instance().isTeachUpGunlevel)
        {
            // If the first gun is already at level 2 or higher, the upgrade lesson is marked done
            // and saved, and false lets the chapter-6 and later checks run this frame.
            if (DataManager.Instance.Guns[0].gunLevel >= 2)
            {
                PlayerPrefsExtend.Instance().isTeachUpGunlevel = true;
                PlayerPrefsExtend.Instance().SaveGuideInfo();
                return false;
            }
            return TeachGun();
        }
        return false;
    }
    /// <summary>
    /// 第三次打开宝箱（随机齿轮）
    /// </summary>
    bool TeachThirdOpenBox()
    {
        if (DataManager.Instance.savePassChapterI == 6 && !PlayerPrefsExtend.Instance().isTeachThirdOpenBox)
        {
            return GoToBoxPanel();
        }
        return false;
    }
    /// <summary>
    /// 第二次合成装备枪支
    /// </summary>
    /// <returns></returns>
    bool TeachComposeSecondGun()
    {
        if (DataManager.Instance.savePassChapterI == 6)
        {
            // Same two-flag rule as the first gun, using the flags for the second gun at chapter
            // 6.
            if (!PlayerPrefsExtend.Instance().isTeachComposeSecondGun || !PlayerPrefsExtend.Instance().isTeachEquipSecondGun)
            {
                return TeachGun();
            }
        }
        return false;
    }
    /// <summary>
    /// 枪支系统教学
    /// </summary>
    bool TeachGun()
    {
        // PanelDown must be open, since the step points at its weapon button; without it nothing
        // is guided and false is returned.
        if (UIManager.mInstance.GetUIObject(EnumUIType.PanelDown) != null)
        {
            TeachStep GoGunStep = new TeachStep();
            GoGunStep.TeachTF = UIManager.mInstance.GetUIObject(EnumUIType.PanelDown).GetComponent<PanelDown>().weaponBtn.GetComponent<RectTransform>();
            GoGunStep.OriginalTopTF = UIManager.mInstance.GetUIObject(EnumUIType.PanelDown).GetComponent<PanelDown>().roleBtn.GetComponent<RectTransform>();
            GoGunStep.OriginalParentTF = UIManager.mInstance.GetUIObject(EnumUIType.PanelDown).GetComponent<PanelDown>().content;
            GoGunStep.isSetPos = true;
            GoGunStep.pos = new Vector3(165.5f, 31.4f, 0);
            // Anchors at (0.5, 0) place pos relative to the bottom centre of the parent rect.
            GoGunStep.anchorMax = new Vector2(0.5f, 0);
            GoGunStep.anchorMin = new Vector2(0.5f, 0);
            DataManager.Instance.OpenGuide(GoGunStep);
            isTeaching = true;
            return isTeaching;
        }
        return false;
    }
    /// <summary>
    /// 宝箱处理
    /// </summary>
    bool GoToBoxPanel()
    {
        // Same pattern as TeachGun but highlighting the box button, with the weapon button as
        // OriginalTopTF; it returns true only when PanelDown exists and the guide was opened.
        if (UIManager.mInstance.GetUIObject(EnumUIType.PanelDown) != null)
        {
            TeachStep GoBoxStep = new TeachStep();
            GoBoxStep.TeachTF = UIManager.mInstance.GetUIObject(EnumUIType.PanelDown).GetComponent<PanelDown>().boxBtn.GetComponent<RectTransform>();
            GoBoxStep.OriginalTopTF = UIManager.mInstance.GetUIObject(EnumUIType.PanelDown).GetComponent<PanelDown>().weaponBtn.GetComponent<RectTransform>();
            GoBoxStep.OriginalParentTF = UIManager.mInstance.GetUIObject(EnumUIType.PanelDown).GetComponent<PanelDown>().content;
            GoBoxStep.isSetPos = true;
            GoBoxStep.pos = new Vector3(370f, 31.4f, 0);
            GoBoxStep.anchorMax = new Vector2(0.5f, 0);
            GoBoxStep.anchorMin = new Vector2(0.5f, 0);
            DataManager.Instance.OpenGuide(GoBoxStep);
            isTeaching = true;
            return isTeaching;
        }
        return false;
    }

}
