/*
 * One shop entry, bound by ID to ShopItemInfoConfig, whose ItemType and ItemNum strings are parsed
 * into parallel lists of reward types and amounts. The buy button pays with cash through
 * SDKManager, whose result arrives in qh, or with diamonds through Payment.UseItem; both paths
 * grant each listed reward through DataManager.GetRewardThings. Entries whose BuyCount is not -1
 * are purchase-limited: after a successful cash purchase the count is saved and the entry's
 * visibility is reset from LoadRestrictedPurchaseNum. A first reward type of 14 marks a VIP item,
 * whose button hides once VIP is owned.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

public class ShopItem : MonoBehaviour {
    [CNName("商品编号")]
    public int ID;
    public Button btnBuy;
    [CNName("商品价格显示")]
    public Text price;
    [Header("数量显示")]
    [CNName("数量面板")]
    public List<Text> number;

    public bool BuySuccess;
    public Action buySuccessAction;
    public Action DiamondSuccessAction;

    private EnumUIType uitype;

    private ShopItemInfoSheet itemdata = new ShopItemInfoSheet();
    private List<int> itemtypes = new List<int>();
    private List<int> itemnums = new List<int>();
    void Awake()
    {
          // DataInit must run before the checks below; itemtypes[0] needs at least one parsed
          // type.
          DataInit();
          // A mismatch is only logged; later loops still index itemnums by positions in itemtypes.
          if (itemtypes.Count != itemnums.Count)
          {
              Debug.LogError("付费商品表配置有问题");
          }
          if (itemtypes[0] == 14)
          {
              if(DataManager.Instance.isBuyVip)
                 btnBuy.gameObject.SetActive(false);
          }


    }

    public void DataInit()
    {
        // Each run of DataInit also sets the award panel type as a side effect.
        DataManager.Instance.awardPanelType = OpenAwardPanelType.UI中;
        itemdata = ConfigData.Instance().ShopItemInfoConfig[ID];
        itemtypes = DataManager.Instance.StringToInt(itemdata.ItemType);
        itemnums = DataManager.Instance.StringToInt(itemdata.ItemNum);

    }

    void OnEnable()
    {
        // uitype records the UI a purchase starts from: GamePanel if it exists, otherwise the top
        // popup; it is passed to both payment paths.
        if(Singleton<UIManager>.mInstance.GetUIObject(EnumUIType.GamePanel) != null)
            uitype = EnumUIType.GamePanel;
        else
            uitype = Singleton<UIManager>.mInstance.GetPopUIPanelStack();

        // A BuyCount of -1 means unlimited, so only limited entries check their saved count.
        if (itemdata.BuyCount != -1)
        {
            RestrictedPurchase();
        }
    }
    void Start()
    {
        EventTriggerListener.Get(btnBuy.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        ItemShowInit();
    }

    /// <summary>
    /// 限购商品面板是否显示
    /// </summary>
    void RestrictedPurchase()
    {
        gameObject.SetActive(PlayerPrefsExtend.Instance().LoadRestrictedPurchaseNum(itemdata));
    }
    void ItemShowInit()
    {
        if (price != null)
        {
            // MoneyType 2 is cash, so only it gets the "$" prefix.
            price.text = (itemdata.MoneyType == 2 ? "$" : string.Empty) + itemdata.Price;
        }
        // Filling stops at the first null Text; amounts beyond number.Count are skipped.
        for (int i = 0; i < itemnums.Count; i++)
        {
            if (i < number.Count)
            {
                if (number[i] != null)
                    number[i].text = "X" + itemnums[i];
                else
                {
                    break;
                }
            }
        }
    }


    void OnButtonClick(GameObject go, object _args, params object[] _params)
    {
        if (!DataManager.Instance.isClickBtn)
            return;
        if (go == btnBuy.gameObject)
        {
            SoundManager.self.SetPlayAudio(UIAudioType.普通按钮点击);
            // MoneyType 1 pays with diamonds and 2 with cash; any other value does nothing.
            if (itemdata.MoneyType == 2)
                SetPayMoney();
            else if (itemdata.MoneyType == 1)
            {
                UseDiamondPay();
            }
        }
    }
    /// <summary>
    /// 使用现金购买
    /// </summary>
    void SetPayMoney()
    {
        SDKManager.instance.StartBuyItem(itemdata, (int)itemdata.ID, (int)uitype, qh);
    }

    /// <summary>
    /// 使用钻石购买
    /// </summary>
    public void UseDiamondPay(bool ReopenFlag = true)
    {
        // The price is truncated toward zero by the int cast, so 9.9 becomes 9; GotoShop is passed
        // for the case where the shop's currency page should open instead.
        if (Payment.Instance.UseItem(ItemIdEnum.钻石, (int)(float)itemdata.Price, 1000 + ID, uitype, GotoShop, DiamondSuccessAction, ReopenFlag))
        {
            // _i stays true only if every reward type is 11, 12 or 13; types [11, 5], for example,
            // open the reward panel.
            bool _i = true;
            for (int i = 0; i < itemtypes.Count; i++)
            {
                DataManager.Instance.GetRewardThings((ItemIdEnum) itemtypes[i], itemnums[i], -1);
                if (itemtypes[i] != 12 && itemtypes[i] != 11 && itemtypes[i] != 13)
                    _i = false;
            }
            if (!_i)
                Singleton<UIManager>.mInstance.OpenUI(EnumUIType.PanelGetSomething);
            if (buySuccessAction != null)
                buySuccessAction();
        }
    }
    /// <summary>
    /// 货币不足跳转
    /// </summary>
    void GotoShop()
    {
        // If the shop is already the top popup it is reset to the currency page; otherwise the top
        // popup is closed first and the shop is opened fresh.
        if (Singleton<UIManager>.mInstance.GetPopUIPanelStack() == EnumUIType.PanelShop)
        {
            DataManager.Instance.storePanelState = StorePanelState.货币界面;
            Singleton<UIManager>.mInstance.GetUIObject(EnumUIType.PanelShop).GetComponent<PanelShop>().SetShopPanelInit();
        }
        else
        {
            Singleton<UIManager>.mInstance.CloseUI(Singleton<UIManager>.mInstance.GetPopUIPanelStack());
            DataManager.Instance.storePanelState = StorePanelState.货币界面;
            Singleton<UIManager>.mInstance.OpenUI(EnumUIType.PanelShop);
        }
    }
    /// <summary>
    /// 付费商品获取
    /// </summary>
    public void GetSomething()
    {
        // The VIP case is chosen by the first type alone; unlike the diamond path, other items
        // always open the reward panel, before the rewards are granted.
        if (itemtypes[0] == 14)
        {
            DataManager.Instance.GetVip();
        }
        else
        {
            Singleton<UIManager>.mInstance.OpenUI(EnumUIType.PanelGetSomething);
            for (int i = 0; i < itemtypes.Count; i++)
            {
                DataManager.Instance.GetRewardThings((ItemIdEnum)itemtypes[i], itemnums[i], -1);
            }
        }
    }

    #region 计费点信息
    void qh(bool payResult)
    {
        // The paying flag is cleared on both success and failure.
        DataManager.Instance.isPaying = false;
        Debug.Log("购买状态：" + payResult);
        if (payResult)
        {
            GetSomething();

            //月卡
            if (itemtypes[0] == 14)
            {
                btnBuy.gameObject.SetActive(false);
            }

            if (buySuccessAction != null)
                buySuccessAction();

            // The saved count is updated first, so RestrictedPurchase sees the new total.
            if (itemdata.BuyCount != -1)
            {
                PlayerPrefsExtend.Instance().SaveRestrictedPurchaseNum(itemdata);
                RestrictedPurchase();
            }
        }
        else
        {
            Debug.Log("购买失败");
            //BI埋点设置
            DataManager.Instance.SetSendMessage("Buy-Failed", DataManager.MessageState.None, "", "");
        }
    }
    #endregion
}
