/*
 * Shop with four tab pages, each paired with a tab button. On enable it pushes itself onto
 * UIManager's popup stack and shows its close button only while a PanelRelive UI object exists. It
 * then rebuilds the page and button lists and opens the tab named by DataManager.storePanelState,
 * which callers set before opening the shop. ShowPage activates one page, hides the rest and
 * scales the selected button to 1.2 while tweening the others back to 1. Clicks act only while
 * isClickBtn is true, and close pops the top of the popup stack and closes it.
 */
using SeldaLor.Common.Extensions.UI;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PanelShop : MonoBehaviour
{
    public Button MoneyBtn, GiftBtn, VipBtn, DaysGiftBagBtn, CloseBtn;
    public Transform MoneyPage, GiftBagPage, VipPage, DaysGiftBagPage;
    private List<Transform> pageList = new List<Transform>();
    private List<Button> btnList = new List<Button>();
    void OnEnable()
    {
        // Enables the isClickBtn gate that every click branch below checks.
        DataManager.Instance.isClickBtn = true;
        UIManager.mInstance.PushUIPanelStack(EnumUIType.PanelShop);
        CloseBtn.gameObject.SetActive(UIManager.mInstance.GetUIObject(EnumUIType.PanelRelive) != null);
        InitPageList();
        SetShopPanelInit();
    }
    void OnDisable()
    {
    }
    /// <summary>
    /// 初始化俩个列表
    /// </summary>
    private void InitPageList()
    {
        // The lists are rebuilt on every enable, so reopening the shop does not add duplicate
        // entries.
        if (pageList != null)
        {
            pageList.Clear();
        }
        if (btnList != null)
        {
            btnList.Clear();
        }
        // ShowPage matches entries by reference, so the order of the pages and buttons here does
        // not matter.
        pageList.Add(MoneyPage);
        pageList.Add(GiftBagPage);
        pageList.Add(VipPage);
        pageList.Add(DaysGiftBagPage);

        btnList.Add(MoneyBtn);
        btnList.Add(GiftBtn);
        btnList.Add(VipBtn);
        btnList.Add(DaysGiftBagBtn);
    }
    /// <summary>
    /// Handlers are registered once here rather than on each enable.
    /// </summary>
    void Start()
    {
        EventTriggerListener.Get(MoneyBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(GiftBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(VipBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(DaysGiftBagBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(CloseBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);

    }

    // Update is called once per frame
    void Update()
    {

    }
    /// <summary>
    /// 设置shop界面
    /// </summary>
    public void SetShopPanelInit()
    {
        // A state not listed here changes nothing, so pages keep their previous visibility.
        switch (DataManager.Instance.storePanelState)
        {
            case StorePanelState.货币界面:
                ShowPage(MoneyPage, MoneyBtn);
                break;
            case StorePanelState.VIP购买:
                ShowPage(VipPage, VipBtn);
                break;
            case StorePanelState.礼包界面:
                ShowPage(GiftBagPage, GiftBtn);
                break;
            case StorePanelState.每日礼包界面:
                ShowPage(DaysGiftBagPage, DaysGiftBagBtn);
                break;
        }
    }
    /// <summary>
    /// 显示相应的shop界面
    /// </summary>
    /// <param name="tran"></param>
    /// <param name="btn"></param>
    private void ShowPage(Transform tran, Button btn)
    {
        // The selected button grows to 1.2 over 0.3 s; the others shrink back to 1 below.
        btn.transform.DOScale(new Vector3(1.2f, 1.2f, 1.2f), 0.3f);
        tran.gameObject.SetActive(true);
        for (int i = 0; i < pageList.Count; i++)
        {
            // Every page except the target is hidden, so exactly the chosen page stays visible.
            if (pageList[i] != tran)
            {
                pageList[i].gameObject.SetActive(false);
            }
        }

        for (int i = 0; i < btnList.Count; i++)
        {
            if (btnList[i] != btn)
            {
                btnList[i].transform.DOScale(Vector3.one, 0.3f);
            }
        }
    }
    /// <summary>
    /// 按钮事件监听
    /// </summary>
    /// <param name="go"></param>
    /// <param name="_args"></param>
    /// <param name="_params"></param>
    private void OnButtonClick(GameObject go, object _args, params object[] _params)
    {
        int index = _params.Length == 0 ? 0 : (int)_params[0];
        if (go == MoneyBtn.gameObject && DataManager.Instance.isClickBtn)
        {
            SoundManager.self.SetPlayAudio(UIAudioType.普通按钮点击);
            ShowPage(MoneyPage, MoneyBtn);
        }
        if (go == GiftBtn.gameObject && DataManager.Instance.isClickBtn)
        {
            SoundManager.self.SetPlayAudio(UIAudioType.普通按钮点击);
            ShowPage(GiftBagPage, GiftBtn);
        }
        if (go == VipBtn.gameObject && DataManager.Instance.isClickBtn)
        {
            SoundManager.self.SetPlayAudio(UIAudioType.普通按钮点击);
            ShowPage(VipPage, VipBtn);

        }
        if (go == DaysGiftBagBtn.gameObject && DataManager.Instance.isClickBtn)
        {
            SoundManager.self.SetPlayAudio(UIAudioType.普通按钮点击); 
            ShowPage(DaysGiftBagPage, DaysGiftBagBtn);
        }
        if (go == CloseBtn.gameObject && DataManager.Instance.isClickBtn)
        {
            SoundManager.self.SetPlayAudio(UIAudioType.普通按钮点击);
            // Closing pops the top entry of the popup stack and closes that panel.
            UIManager.mInstance.CloseUI(UIManager.mInstance.DeletPopUIPanelStack());
        }
    }
}
