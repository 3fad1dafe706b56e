/*
 * Sign-in panel that exposes a static instance. On enable it shows Close only when PanelMain is at
 * the top of the popup stack, then pushes itself onto the stack. Start shows the 7-day or 30-day
 * view from signType and hides OK for VIP buyers. OK opens the shop on the VIP tab. Close pops the
 * panel and reopens the new top of the stack.
 */
using SeldaLor.Common.Extensions.UI;
using UnityEngine;
using UnityEngine.UI;

public class PanelSignIn : MonoBehaviour
{
    public static PanelSignIn instance;
    public Text sign7DayCutTime, sign30DayCutTime;
    public Transform sign30DayPanel, sign7DayPanel;
    public Button OKBtn, Close;
    void Awake()
    {
        // Holds whichever instance ran Awake last.
        instance = this;
    }
    void OnEnable()
    {
        // The stack is checked before the push; afterwards the top would be this panel itself.
        Close.transform.gameObject.SetActive(UIManager.mInstance.GetPopUIPanelStack() == EnumUIType.PanelMain);
        UIManager.mInstance.PushUIPanelStack(EnumUIType.PanelSignIn);
    }
    void Start()
    {
        OKBtn.transform.gameObject.SetActive(!DataManager.Instance.isBuyVip);
        EventTriggerListener.Get(OKBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(Close.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        sign30DayPanel.transform.gameObject.SetActive(DataManager.Instance.signType == SignPanelType.签到30天);
        sign7DayPanel.transform.gameObject.SetActive(DataManager.Instance.signType == SignPanelType.签到7天);
    }
    private void OnButtonClick(GameObject go, object _args, params object[] _params)
    {
        // Clicks are ignored while another panel, such as settings, has cleared isClickBtn.
        if (!DataManager.Instance.isClickBtn)
        {
            return;
        }
        if (go == OKBtn.gameObject)
        {
            SoundManager.self.SetPlayAudio(UIAudioType.普通按钮点击);
            DataManager.Instance.storePanelState = StorePanelState.VIP购买;
            UIManager.mInstance.CloseUI(UIManager.mInstance.GetPopUIPanelStack());
            UIManager.mInstance.OpenUI(EnumUIType.PanelShop);
        }
        if (go == Close.gameObject)
        {
            SoundManager.self.SetPlayAudio(UIAudioType.普通按钮点击);
            UIManager.mInstance.CloseUI(UIManager.mInstance.DeletPopUIPanelStack());
            // After popping, the panel that is now on top is reopened.
            UIManager.mInstance.OpenUI(UIManager.mInstance.GetPopUIPanelStack());
        }
    }
    void Update()
    {
    }
    void OnDisable()
    {
    }
}
