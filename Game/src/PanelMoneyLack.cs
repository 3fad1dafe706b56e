/*
 * Prompt shown when gold or diamonds run short. It shows only the shop items for MoneyType, closes
 * itself after any purchase or on Close, and More leads on to a shop. On enable it saves the
 * shared click flag and forces it on, and it restores the saved value when closing. When
 * GameManager raises its next-day event, it applies item visibility again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
// ReSharper disable once CheckNamespace

public class PanelMoneyLack : MonoBehaviour {

    public List<ShopItem> GoldList = new List<ShopItem>();
    public List<ShopItem> DiamondList = new List<ShopItem>();
    public Button Close;
    public Button More;
    public ItemIdEnum MoneyType;
    public Transform Content;
    /// <summary>
    /// If set, GotoShop calls this instead of opening PanelShop at the currency tab.
    /// </summary>
    public Action GoShopEvent;
    /// <summary>
    /// Start and OnDestroy read this, so it must be set before Start runs for it to be attached to
    /// the items.
    /// </summary>
    public Action SuccessPayCallback;
    /// <summary>
    /// The click flag as it was when the prompt opened; CloseFunction puts it back.
    /// </summary>
    private bool oldClickFlag;

    private void OnEnable() {
        GameManager.instance.NextDayEvent += Refresh;
        // From() animates up from zero to the current scale; CloseFunction resets the scale to one
        // so the next opening has a full size to grow to.
        Content.DOScale(Vector3.zero, 0.3f).From().SetUpdate(true);
        this.oldClickFlag = DataManager.Instance.isClickBtn;
        DataManager.Instance.isClickBtn = true;
    }


    // Use this for initialization
    void Start() {
		// Purchase handlers are added once, in Start, and removed when the prompt is destroyed.
		for (int i = 0; i < this.GoldList.Count; i++) {
			this.GoldList[i].gameObject.SetActive(this.MoneyType == ItemIdEnum.金币);
			this.GoldList[i].buySuccessAction += this.CloseFunction;
			if (this.SuccessPayCallback != null) {
				this.GoldList[i].buySuccessAction += this.SuccessPayCallback;
			}
		}
		for (int i = 0; i < this.DiamondList.Count; i++) {
			this.DiamondList[i].gameObject.SetActive(this.MoneyType == ItemIdEnum.钻石);
			this.DiamondList[i].buySuccessAction += this.CloseFunction;
			if (this.SuccessPayCallback != null) {
				this.DiamondList[i].buySuccessAction += this.SuccessPayCallback;
			}
		}

		EventTriggerListener.Get(this.Close.gameObject).SetEventHandle(EnumTouchEventType.OnClick, this.OnButtonClick);
		EventTriggerListener.Get(this.More.gameObject).SetEventHandle(EnumTouchEventType.OnClick, this.OnButtonClick);
	}

	private void OnButtonClick(GameObject go, object _args, params object[] _params)
	{
		if (go == this.Close.gameObject)
		{
			this.CloseFunction();
		} else if (go == this.More.gameObject)
		{
			this.GotoShop();
		}
	}

    void GotoShop() {
        // Closes first, which restores the saved click flag before another panel opens.
        CloseFunction();
        if (GoShopEvent != null) {
            GoShopEvent();
        } else {
            DataManager.Instance.storePanelState = StorePanelState.货币界面;
            Singleton<UIManager>.mInstance.OpenUI(EnumUIType.PanelShop);
        }
    }
	private void OnDisable() {
		GameManager.instance.NextDayEvent -= Refresh;
	}

	private void OnDestroy() {
        for (int i = 0; i < this.GoldList.Count; i++) {
            this.GoldList[i].buySuccessAction -= this.CloseFunction;
            if (this.SuccessPayCallback != null) {
                this.GoldList[i].buySuccessAction -= this.SuccessPayCallback;
            }
        }
		for (int i = 0; i < this.DiamondList.Count; i++) {
			this.DiamondList[i].buySuccessAction -= this.CloseFunction;
			if (this.SuccessPayCallback != null) {
				this.DiamondList[i].buySuccessAction -= this.SuccessPayCallback;
			}
		}
	}

    // Update is called once per frame
    void Update() {

    }

    private void CloseFunction() {
        DataManager.Instance.isClickBtn = oldClickFlag;
        Content.DOScale(Vector3.zero, 0.3f).SetUpdate(true).OnComplete(() => {
            Singleton<UIManager>.mInstance.CloseUI(EnumUIType.PanelMoneyLack);
            Content.localScale = Vector3.one;
        });
    }
    /// <summary>
    /// Applies the same visibility rule as Start, without touching the purchase handlers.
    /// </summary>
    private void Refresh() {
        for (int i = 0; i < GoldList.Count; i++) {
            GoldList[i].gameObject.SetActive(MoneyType==ItemIdEnum.金币);
        }
        for (int i = 0; i < DiamondList.Count; i++) {
            DiamondList[i].gameObject.SetActive(MoneyType == ItemIdEnum.钻石);
        }
    }
}
