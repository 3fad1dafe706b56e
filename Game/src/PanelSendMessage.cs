/*
 * Shows a message popup whose text and visible buttons depend on
 * DataManager.Instance.SendMessageType, and slides the message in each time the panel is enabled.
 * In the AD state it shows a countdown built from the stored last normal-level pass time and the
 * next chapter's wait time. Its ad button plays a video picked from the serialized level-to-ad
 * table. A successful view moves the stored pass time back by that wait time and reports that the
 * freeze is cleared. In the Download state the text follows asset loading progress and the panel
 * closes once loading completes. Disabling the panel resets the message state to None.
 */
using System;
using SeldaLor.Common.Extensions.UI;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class PanelSendMessage : MonoBehaviour
{
    public Button OkBtn, GoAwardBtn, AdBtn, VipBtn;
    public GameObject messtran;
    public Text sendmessageText, TimeTxt, AdFreezeTxt;
    /// <summary>
    /// Seconds before the panel closes itself; only counted down while isTimeCut is set.
    /// </summary>
    public float life;
    public bool isTimeCut;
    /// <summary>
    /// Remaining seconds; reset to life on every Refresh, so a failed ad view restarts the timer.
    /// </summary>
    private float curLife;
    [SerializeField]
    private List<AdItem> Adlist = new List<AdItem>();
    /// <summary>
    /// Chapter level to ad ID, filled from Adlist in Awake; Dictionary.Add throws if two Adlist
    /// entries share a level.
    /// </summary>
    private Dictionary<int, int> AdDic = new Dictionary<int, int>();

    void Awake()
    {
        EventTriggerListener.Get(OkBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(GoAwardBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(AdBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(VipBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        for (int i = 0; i < Adlist.Count; i++)
        {
            AdDic.Add(Adlist[i].level, Adlist[i].AdID);
        }
    }
    void OnEnable()
    {

        Refresh();
    }
    void Refresh()
    {
        AdFreezeTxt.text = LanguageManager.instance.GetLanguageText("SendMessBtn-AD");
        curLife = life;
        ShowMess();
        // Y is forced to 0 first because From() tweens from 1000 back to the current position, so
        // the message always ends at 0 even if an earlier tween was cut short.
        messtran.transform.SetLocalPositionY(0f);
        messtran.transform.DOLocalMoveY(1000f, 0.3f).From();
        TimeTxt.gameObject.SetActive(DataManager.Instance.SendMessageType == DataManager.MessageState.AD);
        // The award shortcut appears only in the GotoAward state and only once the saved passed
        // chapter is at least 6.
        GoAwardBtn.gameObject.SetActive(DataManager.Instance.SendMessageType == DataManager.MessageState.GotoAward && DataManager.Instance.savePassChapterI >= 6);
        AdBtn.gameObject.SetActive(DataManager.Instance.SendMessageType == DataManager.MessageState.AD);
        VipBtn.gameObject.SetActive(DataManager.Instance.SendMessageType == DataManager.MessageState.AD && !DataManager.Instance.isBuyVip);
    }
    /// <summary>
    /// 当面板隐藏时
    /// </summary>
    void OnDisable()
    {
        // Clears the state, so whoever opens this panel next must set a fresh message and state.
        DataManager.Instance.SendMessageType = DataManager.MessageState.None;
    }
    private void OnButtonClick(GameObject go, object _args, params object[] _params)
    {
        if (go == OkBtn.gameObject)
        {
            SoundManager.self.SetPlayAudio(UIAudioType.普通按钮点击);
            SetBack();
        }
        if (go == GoAwardBtn.gameObject)
        {
            SoundManager.self.SetPlayAudio(UIAudioType.普通按钮点击);
            GoAwardLevel();
        }
        if (go == AdBtn.gameObject)
        {
            SoundManager.self.SetPlayAudio(UIAudioType.普通按钮点击);
            // Ads are keyed by the next chapter (saved passed chapter + 1).
            if (AdDic.ContainsKey(DataManager.Instance.savePassChapterI + 1))
            {
                DataManager.Instance.OnVideoGiftPackgeClick(AdDic[DataManager.Instance.savePassChapterI + 1], ClearFreeze, WatchFailed);
            }
            else if (DataManager.Instance.savePassChapterI + 1 > Adlist[Adlist.Count - 1].level)
            {
                DataManager.Instance.OnVideoGiftPackgeClick(Adlist[Adlist.Count - 1].AdID, ClearFreeze, WatchFailed);

            }

        }
        if (go == VipBtn.gameObject)
        {
            SoundManager.self.SetPlayAudio(UIAudioType.普通按钮点击);
            // Sets storePanelState before opening the shop, because PanelShop reads it on enable
            // to select the VIP tab.
            SetBack();
            UIManager.mInstance.CloseUI(UIManager.mInstance.GetPopUIPanelStack());
            DataManager.Instance.storePanelState = StorePanelState.VIP购买;
            UIManager.mInstance.OpenUI(EnumUIType.PanelShop);
        }
    }

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (isTimeCut)
        {
            // Uses scaled time only when timeScale is exactly 1; when paused or slowed it switches
            // to unscaled time so the countdown keeps running.
            if (Time.timeScale == 1)
            {
                curLife -= Time.deltaTime;
            }
            else
            {
                curLife -= Time.unscaledDeltaTime;
            }
            if (curLife < 0)
            {
                UIManager.mInstance.CloseUI(EnumUIType.PanelSendMessage);
            }
        }

        if (DataManager.Instance.SendMessageType == DataManager.MessageState.Download)
        {
            // Progress runs from 0 to 1 and the percentage is truncated, e.g. 0.456 shows 45%.
            if (GameManager.instance.loadingAssetProcess >= 1f)
            {
                SetBack();
            }
            else
            {
                sendmessageText.text = LanguageManager.instance.GetLanguageText("Download-Process") + " : " + (int)(GameManager.instance.loadingAssetProcess * 100) + "%";
            }
        }
        if (DataManager.Instance.SendMessageType == DataManager.MessageState.AD)
        {
            // Remaining freeze time is computed from the stored pass time (tick string), the ticks
            // in a minute and the next chapter's waitTime in minutes.
            long time = DataManager.Instance.TimeCalculagraph(PlayerPrefsExtend.Instance().lastPassNormalLevelTime, TimeSpan.TicksPerMinute, ConfigData.Instance().levelConfigData[DataManager.Instance.savePassChapterI + 1].waitTime);
            DataManager.Instance.ShowTime(time, TimeTxt, TiemUnit.天);
        }
    }
    public void ShowMess()
    {
        sendmessageText.text = DataManager.Instance.SendMessageStr;
    }
    public void SetBack()
    {
        UIManager.mInstance.CloseUI(EnumUIType.PanelSendMessage);

    }
    public void GoAwardLevel()
    {

        UIManager.mInstance.CloseUI(EnumUIType.PanelSendMessage);
        UIManager.mInstance.CloseUI(UIManager.mInstance.DeletPopUIPanelStack());
        DataManager.Instance.curPanelLevelState = PanelLevelState.打开奖励模式关卡;
        UIManager.mInstance.OpenUI(EnumUIType.PanelSelectLevel);

    }
    /// <summary>
    /// Lifts the freeze by moving the saved pass time back by the full wait, so the countdown in
    /// Update is already over. E.g. a 30-minute wait subtracts 30 × 600,000,000 = 18,000,000,000
    /// ticks. The new time is saved, the message state is set to None, and Refresh then hides the
    /// AD controls.
    /// </summary>
    public void ClearFreeze()
    {
        long waitMinutes = ConfigData.Instance().levelConfigData[DataManager.Instance.savePassChapterI + 1].waitTime;
        Debug.Log(DataManager.Instance.ShowTimeLog(long.Parse(PlayerPrefsExtend.Instance().lastPassNormalLevelTime)));
        // long.Parse throws if the stored time is not a numeric tick string.
        long newLastPassTime = long.Parse(PlayerPrefsExtend.Instance().lastPassNormalLevelTime) - waitMinutes * TimeSpan.TicksPerMinute;
        PlayerPrefsExtend.Instance().lastPassNormalLevelTime = newLastPassTime.ToString();
        PlayerPrefsExtend.Instance().SavePassChapterInfo();
        DataManager.Instance.SetSendMessage("Cross-FrezzeTime", DataManager.MessageState.None);
        Refresh();
    }
    /// <summary>
    /// Keeps the AD state and shows a video message that carries the failure text, then redraws the
    /// panel.
    /// </summary>
    public void WatchFailed(string str)
    {
        DataManager.Instance.SetSendMessage("4-1-video", DataManager.MessageState.AD,string.Empty, str);
        Refresh();
    }
}
