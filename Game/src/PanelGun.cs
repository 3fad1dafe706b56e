/*
 * Runs the gun screen. It builds GunBtnsChild buttons from the saved gun array, switches between a
 * main and a secondary tab, and shows the selected gun's stats, fragment progress, prices and
 * action buttons. Compose and upgrade actions charge currency through JudgeIsCanBuyAndUpAndQuick,
 * deduct fragments, and stamp the current ticks to start a timed job. Update checks only the
 * selected gun's job and calls ExchangeSuccess or UpdateSuccess once its remaining time reaches
 * zero. SetGunInit and SelectGun set curClickGun, selectgun and curGunLan, which every display and
 * action method reads. MoneyLack parks the tab and gun in DataManager so that Start and SelectGun
 * can restore them after the shop closes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;
using TDSDK;
//枪械界面脚本
public class PanelGun : MonoBehaviour
{//第一排按钮
    public Button gun1Btn;
    public Button gun2Btn;
    public Button equipBtn;
    //第二排按钮
    public Button exchangeBtn;
    public Button updateBtn;

    public Button buyBtn;
    public Text exchangetext;
    public Button quickMadeBtn;
    public Button RemindBtn;//购买奖励按钮
    public Transform pos1;
    public Transform pos2;
    public Transform pos3;
    public RectTransform GunsRectTran;
    //枪械文字显示
    public Text GunName;
    public Text GunLV;
    /// <summary>
    /// Indexed by pay type minus one in ShowGunMess, so pay type 1 uses element 0 and pay type 2
    /// uses element 1.
    /// </summary>
    public Sprite[] priceImgType;
    //价格图片替换
    public Image exchangeTypeImg;
    public Image upTypeImg;
    public Image quickTypeImg;
    //价格文字
    public Text exchangePrice;
    public Text upPrice;
    public Text quickPrice;
    public Text buyPriceText;
    //倒计时
    long madeTime;
    public Text madeTimeText;

    //属性伤害值
    public Image property1Value;
    public Image property2Value;
    public Image property3Value;
    public Image property4Value;

    //属性文字显示
    public Text property1ValueText;
    public Text property2ValueText;
    public Text property3ValueText;
    public Text property4ValueText;

    //枪械优化后属性文字显示
    public Text Next1ValueText;
    public Text Next2ValueText;
    public Text Next3ValueText;
    public Text Next4ValueText;
    public Text NextLvText;
    [SerializeField, CNName("枪械将满显示的碎片百分比")]
    private float ShowGunFullPercent = 0.7f;
    private Transform curGun;

    /// <summary>
    /// Filled by InitBtns in the same order as mainGunBtnsList, so index i in both lists belongs to
    /// Guns[i]. Start hands that index to OnButtonClick as its extra parameter.
    /// </summary>
    public List<Button> GunBtns = new List<Button>();//枪械按钮列表
    private List<GunBtnsChild> mainGunBtnsList = new List<GunBtnsChild>();

    /// <summary>
    /// Read from the gun's level 1 config entry (levelLimit) in ShowGunMess. At or above this
    /// level, the fragment bar and the upgrade button are hidden.
    /// </summary>
    private int maxLV;//枪械最大等级

    /// <summary>
    /// Index into DataManager.Instance.Guns and gunConfigData for the gun on display. Only
    /// SetGunInit sets it; the timer, the pay code code and every action method read it.
    /// </summary>
    public int curClickGun = 0;
    /// <summary>
    /// 0 for the main tab and 1 for the secondary tab. It is also the slot in the player's gunId
    /// array that EquipGun writes and SelectGun reads.
    /// </summary>
    public int curGunLan = 0;
    public GameObject equiped;
    public Image gunClipIcon;//枪身图标
    public Image gunClipVolueImg;
    public Text gunIconName;//枪械名称
    public Text gunClipValueText;
    public GameObject gunMaskImg;//遮罩图片
    public GameObject[] stars;//枪械星级
    public GunShowEffect ShowGun;//合成炫耀界面
    /// <summary>
    /// Taken from Guns[curClickGun] in SetGunInit. UpdateGun and QuickMadeGun read the gun through
    /// it instead of indexing Guns again.
    /// </summary>
    private SaveGunProperty selectgun;

    /// <summary>
    /// Slot i holds the button for gun i. DifferentiateMainGun shows or hides the slots, and
    /// SortGunBtns reorders them as siblings.
    /// </summary>
    public Transform[] GunBtnsParent;//不同模式下所启用的枪械按钮父物体
    /// <summary>
    /// Set by ActiveGunImg. UpdateSuccess scales it for its effect, and ExchangeSuccess hands it to
    /// the ShowGun panel.
    /// </summary>
    private Image SelectGunShowImg;//选中枪械的显示图片
    public ShowGunImg[] ColoredGunShows;//有颜色的枪图片
    [SerializeField, CNName("插屏广告ID")]
    private int OpenScreenAd = 12;
    public UpdateGunShow GunShowPanel;//升级枪械恭喜显示面板

    public TeachStep ChoseGunStep;
    public TeachStep ComposeGunStep;
    public TeachStep EquipGunStep;

    public TeachStep SelectSecondGunStep;
    public TeachStep ChoseSecondGunStep;

    public TeachStep UpGunlevelStep;
    private List<Image> showpool = new List<Image>();
    void Awake()
    {
    }
    void OnEnable()
    {
        // Reopens the click gate checked at the top of OnButtonClick. It also registers the panel
        // on the UI stack and hides the compose showcase each time the panel is enabled.
        DataManager.Instance.isClickBtn = true;
        UIManager.mInstance.PushUIPanelStack(EnumUIType.PanelGun);
        ShowGun.gameObject.SetActive(false);
    }
    void OnDisable()
    {
        // Persists clip counts, states and ownership changed while the panel was open.
        DataManager.Instance.SaveGunsData();
    }
    void Start()
    {
        // Must run before SelectGun and the guide code below, because both index mainGunBtnsList
        // and GunBtns.
        InitBtns();
        DataManager.Instance.OpenScreenAdvertisement(OpenScreenAd);
        EventTriggerListener.Get(gun1Btn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(gun2Btn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(equipBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(exchangeBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(quickMadeBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(updateBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        //活动中的奖励按钮
        EventTriggerListener.Get(RemindBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(buyBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);

        // A false InitGunflag is left by MoneyLack after a trip to the shop, so the tab saved in
        // curSelectGunType is restored. Otherwise the screen opens on the main tab.
        if (DataManager.Instance.InitGunflag == false)
        {
            curGunLan = DataManager.Instance.curSelectGunType;
        }
        else
        {
            curGunLan = 0;
        }
        SelectGun(curGunLan);

        for (int i = 0; i < GunBtns.Count; ++i)
        {
            // Each gun button passes its index i as the extra parameter, which OnButtonClick reads
            // from _params.
            EventTriggerListener.Get(GunBtns[i].gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick, i);
        }

        if (DataManager.Instance.isNeedGuide == true)
        {
            // Chapter 1 guide: if gun 0 is not owned, its clips are raised to the level 1
            // requirement so the compose step can be completed. oldGunId is reset so that
            // SelectGun(0) rebuilds the display even when gun 0 is already shown.
            if (DataManager.Instance.savePassChapterI == 1)
            {
                if (PlayerPrefsExtend.Instance().isTeachComposeGun == false || PlayerPrefsExtend.Instance().isTeachEquipGun == false)
                {
                    if (DataManager.Instance.Guns[0].isHave == false)
                    {
                        if (DataManager.Instance.Guns[0].gunClipNum < ConfigData.Instance().gunConfigData[0][1].clipNum)
                        {
                            DataManager.Instance.Guns[0].gunClipNum = ConfigData.Instance().gunConfigData[0][1].clipNum;
                            DataManager.Instance.SaveGunsData();
                            mainGunBtnsList[0].Init();
                        }
                        ChoseGunStep.TeachTF = mainGunBtnsList[0].GunBtn.GetComponent<RectTransform>();
                        oldGunId = -1;
                        SelectGun(0);
                        DataManager.Instance.ContiuneGuide(ChoseGunStep);
                    }
                }
            }
            // Chapter 4 upgrade guide: the same top-up uses the level 2 clipNum. That is the
            // amount UpdateGun checks at gunLevel + 1 for a level 1 gun.
            if (DataManager.Instance.savePassChapterI == 4 && PlayerPrefsExtend.Instance().isTeachUpGunlevel == false && DataManager.Instance.Guns[0].gunLevel == 1)
            {
                if (DataManager.Instance.Guns[0].gunClipNum < ConfigData.Instance().gunConfigData[0][2].clipNum)
                {
                    DataManager.Instance.Guns[0].gunClipNum = ConfigData.Instance().gunConfigData[0][2].clipNum;
                    DataManager.Instance.SaveGunsData();
                    mainGunBtnsList[0].Init();
                }
                ChoseGunStep.TeachTF = mainGunBtnsList[0].GunBtn.GetComponent<RectTransform>();
                oldGunId = -1;
                SelectGun(0);
                DataManager.Instance.ContiuneGuide(ChoseGunStep);
            }
            if (DataManager.Instance.savePassChapterI == 6)
            {
                if (PlayerPrefsExtend.Instance().isTeachComposeSecondGun == false || PlayerPrefsExtend.Instance().isTeachEquipSecondGun == false)
                {
                    // The follow-up for this step is the chapter 6 block in SelectGun, which tops
                    // up gun 6 and points ChoseSecondGunStep at its button.
                    DataManager.Instance.ContiuneGuide(SelectSecondGunStep);
                }
            }
        }
        // Sorting runs after the guide code, which may have changed clip counts and therefore the
        // progress values the sorts compare.
        SortGunBtns();
    }
    void SortGunBtns()
    {
        // While the tutorial panel is open, the buttons are neither reordered nor re-initialised
        // here.
        if (UIManager.mInstance.GetUIObject(EnumUIType.PanelTutorial) != null)
        {
            return;
        }
        List<GunBtnsChild> haveList = new List<GunBtnsChild>();
        List<GunBtnsChild> noHaveList = new List<GunBtnsChild>();
        for (int i = 0; i < mainGunBtnsList.Count; ++i)
        {
            if (mainGunBtnsList[i].GunData.isHave == true)
            {
                haveList.Add(mainGunBtnsList[i]);
            }
            else
            {
                noHaveList.Add(mainGunBtnsList[i]);
            }
            // Init runs on each button before the sort passes below read its GunData and
            // GunPrecent.
            mainGunBtnsList[i].Init();
        }
        // Owned guns: stars high to low, then level high to low among equal stars, then percent
        // high to low among equal stars and level. Unowned guns: percent high to low, then guns in
        // 正在升级 or 正在制造 are moved ahead of 未制造 ones.
        GunStarsSort(haveList, false);
        GunLevelSort(haveList, false, true, false);
        GunPercentSort(haveList, true, true, false);
        GunPercentSort(noHaveList, false, false, false);
        GunMadeStateSort(noHaveList, false, false, false);
        //整体排序
        for (int i = 0; i < haveList.Count; ++i)
        {
            haveList[i].transform.parent.transform.SetAsLastSibling();
        }
        for (int i = 0; i < noHaveList.Count; ++i)
        {
            noHaveList[i].transform.parent.transform.SetAsLastSibling();
        }
    }
    List<GunBtnsChild> GunStarsSort(List<GunBtnsChild> list, bool islow)
    {
        // In-place exchange sort: every pair (i, j>i) is compared and swapped. islow gives fewest
        // stars first; false gives most stars first. The same list instance is returned.
        for (int i = 0; i < list.Count - 1; i++)
        {
            for (int j = i + 1; j < list.Count; j++)
            {
                if (islow == true)
                {
                    if (list[i].GunData.gunStarNum > list[j].GunData.gunStarNum)
                    {
                        GunBtnsChild temp = list[i];
                        list[i] = list[j];
                        list[j] = temp;
                    }
                }
                else
                {
                    if (list[i].GunData.gunStarNum < list[j].GunData.gunStarNum)
                    {
                        GunBtnsChild temp = list[i];
                        list[i] = list[j];
                        list[j] = temp;
                    }
                }

            }
        }
        return list;
    }
    List<GunBtnsChild> GunLevelSort(List<GunBtnsChild> list, bool levelislow, bool isneedStarSort = false, bool isneedPercentSort = false)
    {
        for (int i = 0; i < list.Count - 1; i++)
        {
            for (int j = i + 1; j < list.Count; j++)
            {
                // A pair is compared only when the star counts match, or star grouping is off, and
                // when the percents match, or percent grouping is off. levelislow true puts low
                // levels first.
                if (list[i].GunData.gunStarNum == list[j].GunData.gunStarNum || isneedStarSort == false)
                {
                    if ((list[i].GunPrecent == list[j].GunPrecent || isneedPercentSort == false))
                    {
                        if (levelislow == true)
                        {
                            if (list[i].GunData.gunLevel > list[j].GunData.gunLevel)
                            {
                                GunBtnsChild temp = list[i];
                                list[i] = list[j];
                                list[j] = temp;
                            }
                        }
                        else
                        {
                            if (list[i].GunData.gunLevel < list[j].GunData.gunLevel)
                            {
                                GunBtnsChild temp = list[i];
                                list[i] = list[j];
                                list[j] = temp;
                            }
                        }
                    }
                }
            }
        }
        return list;
    }
    List<GunBtnsChild> GunMadeStateSort(List<GunBtnsChild> list, bool isneedStarSort = false, bool isneedLevelSort = false, bool isneedPercentSort = false)
    {
        for (int i = 0; i < list.Count - 1; i++)
        {
            for (int j = i + 1; j < list.Count; j++)
            {
                if (list[i].GunData.gunStarNum == list[j].GunData.gunStarNum || isneedStarSort == false)
                {
                    if (list[i].GunData.gunLevel == list[j].GunData.gunLevel || isneedLevelSort == false)
                    {
                        if (list[i].GunData.gunLevel == list[j].GunData.gunLevel || isneedPercentSort == false)
                        {
                            // A swap happens only when j is in 正在升级 or 正在制造 and i is 未制造. This
                            // moves in-progress guns toward the front and leaves other pairs in
                            // place.
                            if (list[j].GunData.madeState == GunMadeState.正在升级 || list[j].GunData.madeState == GunMadeState.正在制造)
                            {
                                if (list[i].GunData.madeState == GunMadeState.未制造)
                                {
                                    GunBtnsChild temp = list[i];
                                    list[i] = list[j];
                                    list[j] = temp;
                                }
                            }
                        }
                    }
                }
            }
        }
        return list;
    }
    List<GunBtnsChild> GunPercentSort(List<GunBtnsChild> list, bool isneedStarSort = false, bool isneedLevelSort = false, bool isneedMadeState = false)
    {
        for (int i = 0; i < list.Count - 1; i++)
        {
            for (int j = i + 1; j < list.Count; j++)
            {
                if (list[j].GunData.madeState == list[j].GunData.madeState || isneedMadeState == false)
                {
                    if (list[i].GunData.gunStarNum == list[j].GunData.gunStarNum || isneedStarSort == false)
                    {
                        if (list[i].GunData.gunLevel == list[j].GunData.gunLevel || isneedLevelSort == false)
                        {
                            // Higher GunPrecent moves forward. The star and level flags restrict
                            // swaps to pairs that are equal on those fields.
                            if (list[i].GunPrecent < list[j].GunPrecent)
                            {
                                GunBtnsChild temp = list[i];
                                list[i] = list[j];
                                list[j] = temp;
                            }
                        }
                    }
                }
            }
        }
        return list;
    }

    /// <summary>
    /// 初始化所有枪械按钮
    /// </summary>
    void InitBtns()
    {
        SaveGunProperty[] savegunPros = DataManager.Instance.Guns;
        // The loop stops before the last Guns entry, so that entry gets no button. Button i is
        // placed in GunBtnsParent[i].
        for (int i = 0; i < savegunPros.Length - 1; ++i)
        {
            GameObject go = GameObject.Instantiate(Resources.Load("Prefab/UI/GunBtnsChild")) as GameObject;
            // The prefab is parented to slot i, then its scale and local position are reset so it
            // sits at the slot's origin at normal size.
            go.transform.SetParent(GunBtnsParent[i]);
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;
            GunBtnsChild gbc = go.GetComponent<GunBtnsChild>();
            gbc.GunData = savegunPros[i];
            gbc.ShowGunFullPercent = this.ShowGunFullPercent;
            gbc.Init();
            GunBtns.Add(gbc.GunBtn);
            mainGunBtnsList.Add(gbc);
        }
        for (int i = 0; i < ColoredGunShows.Length; ++i)
        {
            // Each colored gun show receives the local positions of the three marker transforms.
            ColoredGunShows[i].pos1 = pos1.localPosition;
            ColoredGunShows[i].pos2 = pos2.localPosition;
            ColoredGunShows[i].pos3 = pos3.localPosition;
        }
    }

    void Update()
    {
        // Polls the selected gun's build or upgrade timer once per frame.
        ShowUseClipMadeGun();
    }
    //引用时制造倒计时
    /// <summary>
    /// 引用时制造倒计时
    /// </summary>
    public void ShowUseClipMadeGun()
    {
        // Only Guns[curClickGun] is examined. A job on another gun finishes here only when that
        // gun is selected again.
        if (DataManager.Instance.Guns[curClickGun].madeState == GunMadeState.正在制造)
        {
            gunMaskImg.SetActive(true);
            exchangeBtn.gameObject.SetActive(false);
            // The period is one minute, which matches the minute unit given to
            // ShowTime. The config madeTime is read at the current level, since building does not
            // change the level.
            madeTime = DataManager.Instance.TimeCalculagraph(DataManager.Instance.Guns[curClickGun].madeTimeStr, TimeSpan.TicksPerMinute, ConfigData.Instance().gunConfigData[curClickGun][DataManager.Instance.Guns[curClickGun].gunLevel].madeTime);
            DataManager.Instance.ShowTime(madeTime, madeTimeText, TiemUnit.分);
            // ExchangeSuccess sets the state to 未制造, so the next frame falls through to the else
            // branch.
            if (madeTime <= 0)
            {
                ExchangeSuccess();
            }
        }
        else if (DataManager.Instance.Guns[curClickGun].madeState == GunMadeState.正在升级)
        {
            gunMaskImg.SetActive(true);
            exchangeBtn.gameObject.SetActive(false);
            updateBtn.gameObject.SetActive(false);
            // Upgrade time comes from the gunLevel + 1 config entry, because the level is only
            // incremented later, in UpdateSuccess.
            madeTime = DataManager.Instance.TimeCalculagraph(DataManager.Instance.Guns[curClickGun].madeTimeStr, TimeSpan.TicksPerMinute, ConfigData.Instance().gunConfigData[curClickGun][DataManager.Instance.Guns[curClickGun].gunLevel + 1].madeTime);
            DataManager.Instance.ShowTime(madeTime, madeTimeText, TiemUnit.分);
            if (madeTime <= 0)
            {
                UpdateSuccess();
            }
        }
        else
        {
            // The mask is switched off only if it is still active.
            if (gunMaskImg.activeSelf)
            {
                gunMaskImg.SetActive(false);
            }
        }
    }
    /// <summary>
    /// 升级成功
    /// </summary>
    void UpdateSuccess()
    {
        // Raises the level first, so the button refresh, the congratulation panel and ShowGunMess
        // all show the new level.
        DataManager.Instance.Guns[curClickGun].gunLevel++;
        ShowGunIsHave(curClickGun);
        DataManager.Instance.Guns[curClickGun].madeState = GunMadeState.未制造;
        updateBtn.gameObject.SetActive(false);
        // The image scales to 2 over 0.5s and back to 1 over another 0.5s (Yoyo with 2 loops). It
        // is then snapped back to scale 1, and the panel opens with the new level's config.
        SelectGunShowImg.transform.DOScale(Vector3.one * 2, 0.5f).SetLoops(2, LoopType.Yoyo).OnComplete(() =>
        {
            SelectGunShowImg.transform.DOScale(Vector3.one, 0.1f);
            GunShowPanel.GunData = ConfigData.Instance().gunConfigData[curClickGun][DataManager.Instance.Guns[curClickGun].gunLevel];
            GunShowPanel.gameObject.SetActive(true);
            ShowGunMess(curClickGun);
        });
        if (DataManager.Instance.isNeedGuide == true)
        {
            if (DataManager.Instance.savePassChapterI == 4 && PlayerPrefsExtend.Instance().isTeachUpGunlevel == false)
            {
                PlayerPrefsExtend.Instance().isTeachUpGunlevel = true;
                PlayerPrefsExtend.Instance().SaveGuideInfo();
            }
            // The guide is closed on any upgrade completion while guidance is on. The chapter 4
            // flag is additionally recorded.
            DataManager.Instance.CloseGuide();
        }
        SortGunBtns();
    }
    /// <summary>
    /// 合成成功
    /// </summary>
    void ExchangeSuccess()
    {
        // Reached from the build timer, from a successful purchase in BuyThisGun and from
        // QuickMadeGun. It marks the gun owned, refreshes the display and order, and saves.
        ShowGun.GunImg = SelectGunShowImg;
        ShowGun.gameObject.SetActive(true);
        DataManager.Instance.Guns[curClickGun].isHave = true;
        ShowGunIsHave(curClickGun);
        DataManager.Instance.Guns[curClickGun].madeState = GunMadeState.未制造;
        ShowGunMess(curClickGun);
        SortGunBtns();
        DataManager.Instance.SaveGunsData();
    }
    void OnButtonClick(GameObject go, object _args, params object[] _params)
    {
        // A false isClickBtn drops the click entirely, including the save at the end.
        if (DataManager.Instance.isClickBtn == false)
        {
            return;
        }
        // Only gun buttons carry a parameter. Other buttons get index 0, so GunBtns must be
        // non-empty, and their go does not match GunBtns[0].
        int index = _params.Length == 0 ? 0 : (int)_params[0];

        if (go == this.GunBtns[index].gameObject)
        {
            SoundManager.self.SetPlayAudio(UIAudioType.普通按钮点击);
            this.SetGunInit(index);
        }
        if (go == gun1Btn.gameObject)
        {
            SoundManager.self.SetPlayAudio(UIAudioType.普通按钮点击);
            this.SelectGun(0);
        }
        if (go == gun2Btn.gameObject)
        {
            SoundManager.self.SetPlayAudio(UIAudioType.普通按钮点击);
            // The secondary tab stays locked until the saved chapter reaches 6; before that a
            // message is shown instead.
            if (DataManager.Instance.savePassChapterI >= 6)
            {
                this.SelectGun(1);
            }
            else
            {
                DataManager.Instance.SetSendMessage("14-1-wait");
            }
        }
        if (go == equipBtn.gameObject)
        {
            SoundManager.self.SetPlayAudio(UIAudioType.普通按钮点击);
            this.EquipGun();
        }
        if (go == updateBtn.gameObject)
        {
            // Unlike the other buttons, the upgrade button plays no click sound here.
            this.UpdateGun();
        }
        if (go == exchangeBtn.gameObject)
        {
            SoundManager.self.SetPlayAudio(UIAudioType.普通按钮点击);
            this.ExchangeGun();
        }
        if (go == quickMadeBtn.gameObject)
        {
            SoundManager.self.SetPlayAudio(UIAudioType.普通按钮点击);
            this.QuickMadeGun();
        }
        if (go == buyBtn.gameObject)
        {
            SoundManager.self.SetPlayAudio(UIAudioType.普通按钮点击);
            this.BuyThisGun();
        }
        if (go == RemindBtn.gameObject)
        {
            SoundManager.self.SetPlayAudio(UIAudioType.普通按钮点击);
            // Closes whatever panel is on top of the UI stack before opening PanelBox.
            UIManager.mInstance.CloseUI(UIManager.mInstance.GetPopUIPanelStack());
            UIManager.mInstance.OpenUI(EnumUIType.PanelBox);
        }
        // Saves gun data after each click that passed the gate.
        DataManager.Instance.SaveGunsData();
    }
    private void BuyThisGun()
    {
        // A gun with no shop entry cannot be bought, so its buy button is hidden instead.
        if (ConfigData.Instance().GunShopItemInfoConfig.ContainsKey(curClickGun))
        {
            SDKManager.instance.StartBuyItem(ConfigData.Instance().GunShopItemInfoConfig[curClickGun],
                ConfigData.Instance().GunShopItemInfoConfig[curClickGun].ChargeID, 7, (result) =>
            {
                // isPaying is cleared on both success and failure. Only success grants the gun
                // through ExchangeSuccess.
                DataManager.Instance.isPaying = false;
                UnityEngine.Debug.Log("购买状态：" + result);
                if (result == true)
                {
                    ExchangeSuccess();
                }
                else
                {
                    UnityEngine.Debug.Log("购买失败");
                    DataManager.Instance.SetSendMessage("Buy-Failed");
                }
            });
        }
        else
        {
            buyBtn.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// 枪械快速升级
    /// </summary>
    public void QuickMadeGun()
    {
        // Charges the quick price and, on success, finishes immediately without a timer. An owned
        // gun goes to UpdateSuccess (level + 1); an unowned gun goes to ExchangeSuccess.
        if (JudgeIsCanBuyAndUpAndQuick(selectgun.quickPayType,
            selectgun.quickPayPrice,
            ItemIdFor.枪械快速升级合成) == true)
        {
            if (selectgun.isHave == true)
            {
                UpdateSuccess();
            }
            else
            {
                ExchangeSuccess();
            }
        }

    }
    /// <summary>
    /// 枪械升级
    /// </summary>
    void UpdateGun()
    {
        // The requirement is the next level's clipNum. For example, a level 2 gun whose level 3
        // entry needs 40 clips, holding 45, is charged, keeps 5 clips and enters 正在升级.
        if (selectgun.gunClipNum >= ConfigData.Instance().gunConfigData[curClickGun][selectgun.gunLevel + 1].clipNum)
        {
            if (JudgeIsCanBuyAndUpAndQuick(selectgun.upgradePayType, selectgun.upgradePayPrice, ItemIdFor.枪械升级) == true)
            {
                selectgun.gunClipNum -= ConfigData.Instance().gunConfigData[curClickGun][selectgun.gunLevel + 1].clipNum;
                selectgun.madeState = GunMadeState.正在升级;
                // The start time is stored as the text of DateTimeOffset.Now.Ticks.
                // ShowUseClipMadeGun passes it to TimeCalculagraph to get the remaining time.
                selectgun.madeTimeStr = System.DateTimeOffset.Now.Ticks.ToString();
                SortGunBtns();
            }
        }
        else
        {
            DataManager.Instance.SetSendMessage("24-1-up", DataManager.MessageState.GotoAward);
        }
    }
    /// <summary>
    /// 枪械合成
    /// </summary>
    public void ExchangeGun()
    {
        // Guns whose level 1 config needs a download start the asset bundle load and stop here
        // while the stored "Version" is below 1.
        if (ConfigData.Instance().gunConfigData[curClickGun][1].isNeedDownload == 1 && PlayerPrefs.GetInt("Version", 0) < 1)
        {
            GameManager.instance.StartLoadGameAssetBundle();
            return;
        }
        // Composing needs the gun unowned and clips at least equal to the clipNum of its config
        // entry at the current level. Those clips are deducted only after payment succeeds.
        if (DataManager.Instance.Guns[curClickGun].isHave == false && DataManager.Instance.Guns[curClickGun].gunClipNum >= ConfigData.Instance().gunConfigData[curClickGun][DataManager.Instance.Guns[curClickGun].gunLevel].clipNum)
        {
            if (JudgeIsCanBuyAndUpAndQuick(DataManager.Instance.Guns[curClickGun].buyType, DataManager.Instance.Guns[curClickGun].price, ItemIdFor.枪械合成) == true)
            {
                DataManager.Instance.Guns[curClickGun].gunClipNum -= ConfigData.Instance().gunConfigData[curClickGun][DataManager.Instance.Guns[curClickGun].gunLevel].clipNum;
                DataManager.Instance.Guns[curClickGun].madeState = GunMadeState.正在制造;
                DataManager.Instance.Guns[curClickGun].madeTimeStr = System.DateTimeOffset.Now.Ticks.ToString();
                SortGunBtns();
            }
        }
        // The guide flags are set and saved even when the compose above did not start.
        if (DataManager.Instance.isNeedGuide == true)
        {
            if (DataManager.Instance.savePassChapterI == 1 && PlayerPrefsExtend.Instance().isTeachEquipGun == false)
            {
                PlayerPrefsExtend.Instance().isTeachComposeGun = true;
                DataManager.Instance.ContiuneGuide(EquipGunStep);
            }
            if (DataManager.Instance.savePassChapterI == 6 && PlayerPrefsExtend.Instance().isTeachEquipSecondGun == false)
            {
                PlayerPrefsExtend.Instance().isTeachComposeSecondGun = true;
                DataManager.Instance.ContiuneGuide(EquipGunStep);
            }
            PlayerPrefsExtend.Instance().SaveGuideInfo();
        }
    }


    #region 各种购买，升级，快速制造判断
    /// <summary>
    /// 升级快速合成判断
    /// </summary>
    /// <param name="payType"></param>
    /// <param name="price"></param>
    /// <returns></returns>
    public bool JudgeIsCanBuyAndUpAndQuick(int payType, float price, ItemIdFor itemfor)
    {
        // Pay type 1 charges gold and type 2 charges diamonds; any other type returns false
        // without charging. MoneyLack is the callback handed to UseItem.
        bool isCanBuy = false;
        switch (payType)
        {
            case 1:
                // The code passed to UseItem is 10000000 + itemfor + gun*100 + chapter*10000 +
                // player*1000000. For example, gun 5, chapter 2 and player 1 give 11020500 plus
                // the itemfor value. The parts stay in separate digits only while itemfor and gun
                // are below 100, chapter is below 100 and player is below 10.
                isCanBuy = Payment.Instance.UseItem(ItemIdEnum.金币, (int)price, 10000000 + (int)itemfor + curClickGun * 100 + DataManager.Instance.savePassChapterI * 10000 + DataManager.Instance.curPlayerI * 1000000, EnumUIType.PanelGun, MoneyLack);
                break;
            case 2: isCanBuy = Payment.Instance.UseItem(ItemIdEnum.钻石, (int)price, 10000000 + (int)itemfor + curClickGun * 100 + DataManager.Instance.savePassChapterI * 10000 + DataManager.Instance.curPlayerI * 1000000, EnumUIType.PanelGun, MoneyLack);
                break;
        }
        return isCanBuy;
    }
    /// <summary>
    /// 装备枪械
    /// </summary>
    public void EquipGun()
    {
        for (int i = 0; i < DataManager.Instance.Guns.Length; ++i)
        {
            if (curClickGun == i)
            {
                // The same download gate as ExchangeGun: it starts the bundle load and returns
                // before the equip is recorded.
                if (ConfigData.Instance().gunConfigData[curClickGun][1].isNeedDownload == 1 && PlayerPrefs.GetInt("Version", 0) < 1)
                {
                    GameManager.instance.StartLoadGameAssetBundle();
                    return;
                }
                DataManager.Instance.Guns[i].isUse = true;
                // Records the equipped gun in the player's slot for the current tab; SelectGun
                // later reads it back from that slot.
                DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].gunId[curGunLan] = curClickGun;
                ShowGunIsHave(i);
            }
            else
            {
                // Unequips other guns in the same category: isGunMain true on tab 0, false on tab
                // 1. Guns of the other category keep their isUse flag.
                if (DataManager.Instance.Guns[i].isGunMain == (curGunLan == 0 ? true : false))
                {
                    DataManager.Instance.Guns[i].isUse = false;
                }
            }
        }
        if (DataManager.Instance.isNeedGuide == true)
        {
            if (DataManager.Instance.savePassChapterI == 1 && PlayerPrefsExtend.Instance().isTeachEquipGun == false)
            {
                PlayerPrefsExtend.Instance().isTeachEquipGun = true;
                PlayerPrefsExtend.Instance().SaveGuideInfo();
                TeachStep ts = new TeachStep();
                // After the chapter 1 equip, a new step points the guide at PanelTop's exit
                // button. This requires PanelTop to be open.
                ts.TeachTF = UIManager.mInstance.GetUIObject(EnumUIType.PanelTop).GetComponent<PanelTop>().ExitBtn.GetComponent<RectTransform>();
                ts.OriginalTopTF = UIManager.mInstance.GetUIObject(EnumUIType.PanelTop).GetComponent<PanelTop>().bg;
                ts.OriginalParentTF = UIManager.mInstance.GetUIObject(EnumUIType.PanelTop).GetComponent<PanelTop>().bg;
                ts.fingerRotate = Vector3.zero;
                DataManager.Instance.ContiuneGuide(ts);
            }
            if (DataManager.Instance.savePassChapterI == 6 && PlayerPrefsExtend.Instance().isTeachEquipSecondGun == false)
            {
                PlayerPrefsExtend.Instance().isTeachEquipSecondGun = true;
                PlayerPrefsExtend.Instance().SaveGuideInfo();
                DataManager.Instance.CloseGuide();
            }
        }
        // Saves the player data because the gunId slot changed.
        PlayerPrefsExtend.Instance().SaveRoleData(DataManager.Instance._savePlayers);
    }
    #endregion


    /// <summary>
    /// 选择枪械主副
    /// </summary>
    /// <param name="index"></param>
    public void SelectGun(int index)
    {
        // curGunLan is set before anything else, because SetGunInit's guide logic and later equips
        // depend on it.
        curGunLan = index;
        if (index == 0)
        {
            gun1Btn.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
            gun2Btn.transform.localScale = new Vector3(1, 1f, 1);
            // DOFade with duration 0 applies the alpha at once. The active tab is scaled up to 1.2
            // and nearly opaque; the other is shown at alpha 0.1.
            gun2Btn.transform.GetComponent<Image>().DOFade(0.1f, 0);
            gun1Btn.transform.GetComponent<Image>().DOFade(0.9f, 0);
        }
        else if (index == 1)
        {
            gun2Btn.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
            gun1Btn.transform.localScale = new Vector3(1, 1f, 1);
            gun1Btn.transform.GetComponent<Image>().DOFade(0.1f, 0);
            gun2Btn.transform.GetComponent<Image>().DOFade(0.9f, 0);
        }
        // Normally curSelectGun is loaded from the gun equipped in this tab's slot. When MoneyLack
        // cleared the flag, the gun it stored is kept for this one call, and the flag is set
        // again.
        if (DataManager.Instance.InitGunflag == true)//当上一次选择枪械不记录并且当是不是第一次选择枪械（第一次进入时不需要存记录）
        {
            DataManager.Instance.curSelectGun = DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].gunId[index];
        }
        else
        {
            DataManager.Instance.InitGunflag = true;
        }
        DifferentiateMainGun(index);
        SetGunInit(DataManager.Instance.curSelectGun);

        if (DataManager.Instance.isNeedGuide == true && DataManager.Instance.savePassChapterI == 6)
        {
            if (!PlayerPrefsExtend.Instance().isTeachComposeSecondGun || !PlayerPrefsExtend.Instance().isTeachEquipSecondGun)
            {
                // Chapter 6 guide: gun 6 is topped up to its level 1 clip requirement if unowned,
                // and its button becomes the target of ChoseSecondGunStep.
                if (DataManager.Instance.Guns[6].isHave == false && DataManager.Instance.Guns[6].gunClipNum < ConfigData.Instance().gunConfigData[6][1].clipNum)
                {
                    DataManager.Instance.Guns[6].gunClipNum = ConfigData.Instance().gunConfigData[6][1].clipNum;
                    DataManager.Instance.SaveGunsData();
                }
                ChoseSecondGunStep.TeachTF = mainGunBtnsList[6].GunBtn.GetComponent<RectTransform>();
                DataManager.Instance.ContiuneGuide(ChoseSecondGunStep);
            }
        }
    }
    /// <summary>
    /// 放置主副枪械
    /// </summary>
    /// <param name="index"></param>
    public void DifferentiateMainGun(int index)
    {
        // Slot i is shown when gun i's level 1 config has GunMain 1 on the main tab or 2 on the
        // secondary tab. Any other index leaves the slots unchanged.
        for (int i = 0; i < GunBtnsParent.Length; ++i)
        {
            if (index == 0)
            {
                GunBtnsParent[i].gameObject.SetActive(ConfigData.Instance().gunConfigData[i][1].GunMain == 1);
            }
            else if (index == 1)
            {
                GunBtnsParent[i].gameObject.SetActive(ConfigData.Instance().gunConfigData[i][1].GunMain == 2);
            }
        }
    }
    /// <summary>
    /// 一切枪械初始化
    /// </summary>
    /// <param name="id"></param>
    void SetGunInit(int id)
    {
        // The selected index and selectgun are set here, before any display method runs, because
        // those methods read curClickGun.
        curClickGun = id;
        selectgun = DataManager.Instance.Guns[curClickGun];
        //选中是否更变
        for (int i = 0; i < GunBtns.Count; ++i)
        {
            if (i == id)
            {
                mainGunBtnsList[i].ChoiceThisGun(true);
            }
            else
            {
                mainGunBtnsList[i].ChoiceThisGun(false);
            }
        }
        // ShowGunMode returns early when id is unchanged, so reselecting the same gun keeps the
        // current image and text.
        ShowGunMode(id);
        //枪械图标
        gunClipIcon.sprite = ImageManager.instance.ReturnImageSprite(id).curGunIcon;
        gunIconName.text = DataManager.Instance.Guns[id].gunName + string.Empty;
        for (int i = 0; i < stars.Length; ++i)
        {
            // Stars below the star count are shown. For example, 3 stars activate indices 0, 1 and
            // 2.
            stars[i].SetActive(i < DataManager.Instance.Guns[id].gunStarNum);
        }

        // The guide step resumes with whichever of compose or equip is not yet flagged done, in
        // chapter 1 or chapter 6. In chapter 4 it resumes with the upgrade step.
        if (DataManager.Instance.isNeedGuide == true)
        {
            if (DataManager.Instance.savePassChapterI == 1)
            {
                if (PlayerPrefsExtend.Instance().isTeachComposeGun == false || PlayerPrefsExtend.Instance().isTeachEquipGun == false)
                {
                    if (PlayerPrefsExtend.Instance().isTeachComposeGun == false)
                    {
                        DataManager.Instance.ContiuneGuide(ComposeGunStep);
                    }
                    else
                    {
                        DataManager.Instance.ContiuneGuide(EquipGunStep);
                    }
                }
            }
            if (DataManager.Instance.savePassChapterI == 4 && PlayerPrefsExtend.Instance().isTeachUpGunlevel == false)
            {
                DataManager.Instance.ContiuneGuide(UpGunlevelStep);
            }
            if (DataManager.Instance.savePassChapterI == 6)
            {
                if (PlayerPrefsExtend.Instance().isTeachComposeSecondGun == false || PlayerPrefsExtend.Instance().isTeachEquipSecondGun == false)
                {
                    if (PlayerPrefsExtend.Instance().isTeachComposeSecondGun == false)
                    {
                        DataManager.Instance.ContiuneGuide(ComposeGunStep);
                    }
                    else
                    {
                        DataManager.Instance.ContiuneGuide(EquipGunStep);
                    }
                }
            }
        }
    }
    /// <summary>
    /// -1 matches no gun id, so the next ShowGunMode call always rebuilds the display.
    /// </summary>
    int oldGunId = -1;//上一次点开这个枪械时的id
    /// <summary>
    /// 每次点击不同枪械时重置立绘
    /// </summary>
    private void ShowGunMode(int id)
    {
        // Skips repeated selection of the same gun. Start resets oldGunId to force a rebuild.
        if (oldGunId == id)
        {
            return;
        }
        oldGunId = id;
        ShowGunIsHave(id);
        HideGunImg();
        ActiveGunImg(id);
        ShowGunMess(id);
    }
    private void ActiveGunImg(int id)
    {
        // The first show that is inactive in the hierarchy is used. Shows still active after
        // HideGun are skipped.
        int freeShowIndex = -1;
        for (int i = 0; i < ColoredGunShows.Length; ++i)
        {
            if (ColoredGunShows[i].gameObject.activeInHierarchy == false)
            {
                freeShowIndex = i;
                break;
            }
        }
        // When every show is still active, slot 0 is reused and told to ShowGun(true) with the new
        // id.
        if (freeShowIndex == -1)
        {
            freeShowIndex = 0;
            ColoredGunShows[0].GunID = id;
            ColoredGunShows[0].ShowGun(true);
        }
        ColoredGunShows[freeShowIndex].GunID = id;
        ColoredGunShows[freeShowIndex].gameObject.SetActive(true);
        SelectGunShowImg = ColoredGunShows[freeShowIndex].GunImg;
    }
    private void HideGunImg()
    {
        for (int i = 0; i < ColoredGunShows.Length; ++i)
        {
            // HideGun is called only on shows active in the hierarchy.
            if (ColoredGunShows[i].gameObject.activeInHierarchy == true)
            {
                ColoredGunShows[i].HideGun();
            }
        }
    }

    /// <summary>
    /// 枪械显示信息改变
    /// </summary>
    /// <param name="i"></param>
    public void ShowGunMess(int i)
    {
        SaveGunProperty temp = DataManager.Instance.Guns[i];
        Dictionary<int, GunSheet> dic = ConfigData.Instance().gunConfigData[temp.gunId];
        // The gun data is refreshed before its prices, pay types and states are read below.
        PlayerPrefsExtend.Instance().RefreshGunData(temp, temp.gunId);
        GunName.text = DataManager.Instance.Guns[i].gunName + string.Empty;
        GunLV.text = DataManager.Instance.Guns[i].gunLevel + string.Empty;
        maxLV = ConfigData.Instance().gunConfigData[i][1].levelLimit;
        exchangePrice.text = temp.price.ToString();
        upPrice.text = temp.upgradePayPrice.ToString();
        quickPrice.text = temp.quickPayPrice.ToString();
        // Pay types must be 1 or greater, or the priceImgType index would be negative.
        exchangeTypeImg.sprite = priceImgType[temp.buyType - 1];
        upTypeImg.sprite = priceImgType[temp.upgradePayType - 1];
        quickTypeImg.sprite = priceImgType[temp.quickPayType - 1];
        if (temp.isHave == true)
        {
            exchangeBtn.gameObject.SetActive(false);
            if (temp.gunLevel >= maxLV)//已到达枪械最高等级
            {
                gunClipValueText.transform.parent.gameObject.SetActive(false);
                updateBtn.gameObject.SetActive(false);
            }
            else
            {
                gunClipValueText.transform.parent.gameObject.SetActive(true);
                // The upgrade button is shown only when the clips cover the next level's clipNum;
                // the bar measures against that same amount.
                updateBtn.gameObject.SetActive(temp.gunClipNum >= ConfigData.Instance().gunConfigData[i][temp.gunLevel + 1].clipNum);
                gunClipValueText.text = temp.gunClipNum + string.Empty + "/" + ConfigData.Instance().gunConfigData[i][temp.gunLevel + 1].clipNum;
                // The bar width is clips*250/needed with integer division, clamped to 250 and 8
                // high. For example, 30 of 40 clips gives 187, and 50 of 40 gives 312, drawn at
                // 250.
                int Per = temp.gunClipNum * 250 / ConfigData.Instance().gunConfigData[i][temp.gunLevel + 1].clipNum;//碎片人气滑动条
                gunClipVolueImg.GetComponent<RectTransform>().sizeDelta = new Vector2(Per > 250 ? 250 : Per, 8);
            }
        }
        else
        {
            updateBtn.gameObject.SetActive(false);
            // Unowned guns get compose in place of upgrade, and the bar measures against the
            // config entry at the current level.
            exchangeBtn.gameObject.SetActive(temp.gunClipNum >= ConfigData.Instance().gunConfigData[i][1].clipNum);
            gunClipValueText.transform.parent.gameObject.SetActive(true);
            gunClipValueText.text = DataManager.Instance.Guns[i].gunClipNum + string.Empty + "/" + ConfigData.Instance().gunConfigData[i][DataManager.Instance.Guns[i].gunLevel].clipNum;
            int Per = DataManager.Instance.Guns[i].gunClipNum * 250 / ConfigData.Instance().gunConfigData[i][DataManager.Instance.Guns[i].gunLevel].clipNum;//碎片人气滑动条
            gunClipVolueImg.GetComponent<RectTransform>().sizeDelta = new Vector2(Per > 250 ? 250 : Per, 8);

        }
        // Current stats come from the config entry keyed by the gun's level.
        property1ValueText.text = dic[temp.gunLevel].damage.ToString();
        property2ValueText.text = dic[temp.gunLevel].shootDistance.ToString();
        property3ValueText.text = dic[temp.gunLevel].bulletMaxNum.ToString();
        property4ValueText.text = dic[temp.gunLevel].headDamage.ToString();

        // Next-level values appear only for owned guns with gunLevel below the entry count; this
        // check guards the gunLevel + 1 lookups.
        if (temp.isHave == true && temp.gunLevel < dic.Count)
        {
            // Each next-level text is shown only when that stat increases at the next level.
            Next1ValueText.gameObject.SetActive(dic[temp.gunLevel + 1].damage > dic[temp.gunLevel].damage);
            Next2ValueText.gameObject.SetActive(dic[temp.gunLevel + 1].shootDistance > dic[temp.gunLevel].shootDistance);
            Next3ValueText.gameObject.SetActive(dic[temp.gunLevel + 1].bulletMaxNum > dic[temp.gunLevel].bulletMaxNum);
            Next4ValueText.gameObject.SetActive(dic[temp.gunLevel + 1].headDamage > dic[temp.gunLevel].headDamage);
            NextLvText.gameObject.SetActive(true);
            NextLvText.text = (temp.gunLevel + 1).ToString();
            Next1ValueText.text = dic[temp.gunLevel + 1].damage.ToString();
            Next2ValueText.text = dic[temp.gunLevel + 1].shootDistance.ToString();
            Next3ValueText.text = dic[temp.gunLevel + 1].bulletMaxNum.ToString();
            Next4ValueText.text = dic[temp.gunLevel + 1].headDamage.ToString();
        }
        else
        {
            Next1ValueText.gameObject.SetActive(false);
            Next2ValueText.gameObject.SetActive(false);
            Next3ValueText.gameObject.SetActive(false);
            Next4ValueText.gameObject.SetActive(false);
            NextLvText.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// 改变是否租用
    /// </summary>
    /// <param name="i"></param>
    public void ShowGunIsHave(int i)
    {
        // Refreshes the gun's list button and then decides between the equip button, the equipped
        // marker and the buy button. The buy button starts hidden.
        mainGunBtnsList[i].Init();
        buyBtn.gameObject.SetActive(false);
        if (DataManager.Instance.Guns[i].isHave == true)
        {
            equipBtn.gameObject.SetActive(!DataManager.Instance.Guns[i].isUse);
            equiped.SetActive(DataManager.Instance.Guns[i].isUse);
        }
        else
        {
            equiped.SetActive(false);
            equipBtn.gameObject.SetActive(false);
            // An unowned gun shows the buy button with its shop price only when
            // GunShopItemInfoConfig has an entry for its index.
            if (ConfigData.Instance().GunShopItemInfoConfig.ContainsKey(i))
            {
                buyBtn.gameObject.SetActive(true);
                buyPriceText.text = ConfigData.Instance().GunShopItemInfoConfig[i].Price.ToString();
            }
        }
    }

    /// <summary>
    /// 金币不足处理枪械界面的部分操作
    /// </summary>
    public void MoneyLack()
    {
        // Runs as the UseItem callback when funds are short. It opens the currency page of the
        // shop and stores the tab, the gun and a false InitGunflag, so Start and SelectGun restore
        // this selection on return.
        DataManager.Instance.storePanelState = StorePanelState.货币界面;
        UIManager.mInstance.CloseUI(UIManager.mInstance.GetPopUIPanelStack());
        UIManager.mInstance.OpenUI(EnumUIType.PanelShop);
        DataManager.Instance.curSelectGunType = curGunLan;
        DataManager.Instance.InitGunflag = false;
        DataManager.Instance.curSelectGun = curClickGun;
    }
}
