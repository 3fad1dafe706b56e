/*
 * Runs the top bar: an entry bounce, currency and level and experience display, and the exit and
 * shop buttons. Currency and experience are redrawn whenever an ItemDataChange event arrives. The
 * exit button walks back down the UI panel stack. Along the way it reopens or defers
 * PanelOnlineGunClip through GameManager.RefreshGunClipFlag, and any click that changes the top
 * panel is logged through SDKManager.
 */
using UnityEngine;
using Game.UI;
using UnityEngine.UI;
using DG.Tweening;

public class PanelTop : MonoBehaviour {

    public Button ExitBtn;
    public Button shopBtn;

    public Image ExpImg;
    public Text ExpText;
    public Text curLvText;
    public Text goldNum;
    public Text diamondNum;

    public RectTransform bg;
    public   float curExpNum = 0;
    public   int curLvTotalExp = 0;
    public   int targetExpNum = 0;

    private void OnEnable()
    {
        // From() makes the bar start at local y 100 and bounce down into its placed position.
        transform.DOLocalMoveY(100f, 0.5f).From().SetEase(Ease.OutBounce);
        // The handler refreshes both currencies and experience on any item change. OnDisable
        // clears the dispatcher's listeners, so it is added again on every enable.
        GameEventDispatcher.addListener("ItemDataChange", (sender, e) => 
        {
            ShowGoldAndDiamond();
            SetTopInit();
        });
    }
    void Start () {
        // Start reads the amounts from ItemManager, while later event-driven refreshes read
        // DataManager.DiamondNum and GoldNum.
        diamondNum.text = ItemManager.Instance.GetItem(ItemIdEnum.钻石).ToString();
        goldNum.text = ItemManager.Instance.GetItem(ItemIdEnum.金币).ToString();
        EventTriggerListener.Get(ExitBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(shopBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        SetTopInit();
    }
    private void OnDisable()
    {
        GameEventDispatcher.ClearListener();
    }

   
    void Update()
    {
       
	}
    void OnButtonClick(GameObject go, object _args, params object[] _params)
    {
        if (!DataManager.Instance.isClickBtn) { return; }
        // The top panel is captured before the action and compared after it, so a log entry is
        // sent only when the click actually changed panels; a shop click while already in the shop
        // sends none.
        var fromPanel = Singleton<UIManager>.mInstance.GetPopUIPanelStack();
        if (go == ExitBtn.gameObject)
        {         
            SetBack();
        }
        else if (go == shopBtn.gameObject)
        {
            GoShop();
        }
        if (fromPanel != Singleton<UIManager>.mInstance.GetPopUIPanelStack())
        {
            //切换关卡界面
            SDKManager.instance.SetGamePageLog(fromPanel, Singleton<UIManager>.mInstance.GetPopUIPanelStack(),"界面切换");
        }
    }
    /// <summary>
    /// 显示当前的金钱和钻石
    /// </summary>
    void ShowGoldAndDiamond()
    {
        diamondNum.text = DataManager.Instance.DiamondNum.ToString();
        goldNum.text = DataManager.Instance.GoldNum.ToString();
    }
    /// <summary>
    /// 显示经验
    /// </summary>
    void ShowExp(int exp)
    {

    }
    void SetBack()
    {
        SoundManager.self.SetPlayAudio(UIAudioType.返回);
        EnumUIType type = Singleton<UIManager>.mInstance.GetPopUIPanelStack();
        // When the gun clip flag is set, PanelOnlineGunClip is opened and the flag cleared first;
        // leaving PanelRoleSelect then stops here without popping anything.
        if (GameManager.instance.RefreshGunClipFlag)
        {
            Singleton<UIManager>.mInstance.OpenUI(EnumUIType.PanelOnlineGunClip);
            GameManager.instance.RefreshGunClipFlag = false;
            if(type == EnumUIType.PanelRoleSelect) return;
        }
        
        // Closes the panel being left, then keeps closing while the stack top still reports that
        // same type, so stacked repeats of it go too; the next entry is then popped and reopened.
        Singleton<UIManager>.mInstance.CloseUI(Singleton<UIManager>.mInstance.DeletPopUIPanelStack());
        while (Singleton<UIManager>.mInstance.GetPopUIPanelStack() == type)
        {
            Singleton<UIManager>.mInstance.CloseUI(Singleton<UIManager>.mInstance.DeletPopUIPanelStack());
        }
        Singleton<UIManager>.mInstance.OpenUI(Singleton<UIManager>.mInstance.DeletPopUIPanelStack());
        // Back on PanelBox with the gun clip panel still present, that panel is closed and the
        // flag set again, so a later SetBack reopens it.
        if (Singleton<UIManager>.mInstance.GetPopUIPanelStack() == EnumUIType.PanelBox && Singleton<UIManager>.mInstance.GetUIObject(EnumUIType.PanelOnlineGunClip) != null)
        {
            Singleton<UIManager>.mInstance.CloseUI(EnumUIType.PanelOnlineGunClip);
            GameManager.instance.RefreshGunClipFlag = true;
        }
    }


    bool RandToOnlineGunClip()
    {
        // Random.Range with int arguments excludes 100, so rand runs from 0 to 99, and the values
        // 0 to 19 give a 20 percent chance of opening the gun clip panel.
        int rand = Random.Range(0, 100);
        if (rand < 20)
        {
            Singleton<UIManager>.mInstance.OpenUI(EnumUIType.PanelOnlineGunClip);
            return true;
        }
        return false;
    }



    void GoShop()
    {
        // If the shop is already on top, nothing happens, not even the sound.
        if (Singleton<UIManager>.mInstance.GetPopUIPanelStack() == EnumUIType.PanelShop) { return; }
        SoundManager.self.SetPlayAudio(UIAudioType.进入商店);
        DataManager.Instance.storePanelState = StorePanelState.货币界面;
        // Replaces the current top panel with the shop on its currency page.
        Singleton<UIManager>.mInstance.CloseUI(Singleton<UIManager>.mInstance.GetPopUIPanelStack());
        Singleton<UIManager>.mInstance.OpenUI(EnumUIType.PanelShop);
    }
    void GoSet()
    {
        SoundManager.self.SetPlayAudio(UIAudioType.普通按钮点击);
        // Opens settings on top without closing the current panel.
        Singleton<UIManager>.mInstance.OpenUI(EnumUIType.PanelSet);
    }
    /// <summary>
    /// 页面初始化
    /// </summary>
    void SetTopInit()
    {
        curExpNum = DataManager.Instance.playerExp;
        curLvTotalExp = DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].totalExp;
        ExpText.text = (int)curExpNum + "/" + curLvTotalExp;
        // curExpNum is a float, so this is not integer division: 150 of 600 fills 0.25, while the
        // text shows the truncated whole number.
        ExpImg.fillAmount = curExpNum / curLvTotalExp;
        curLvText.text = "LV." + DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].level;
    }
}
