/*
 * Wraps item and currency operations behind a lazily created shared instance, passing adds, counts
 * and deductions to ItemManager. Each deduction is logged and reported to SDKManager whether it
 * succeeds or not. A failed gold or diamond deduction can open the money-lack panel and hand it
 * the caller's callbacks. Pay configuration lookups scan DataManager's PayConfigItems for the
 * first entry whose item type matches.
 */
using UnityEngine;
using System;

public class Payment
{
	private static Payment mInstance;
	
	public Payment ()
	{
	}
	
	/// <summary>
	/// Created on first read, with no locking.
	/// </summary>
	public static Payment Instance{
		get{
			if(mInstance == null)
			{
				mInstance = new Payment();
			}
			return mInstance;
		}
	}
	
	public void AddItem(ItemIdEnum itemId,int num)
	{
        ItemManager.Instance.AddItem(itemId, num);
	}

	public bool UseItem(ItemIdEnum itemId,int num, ItemIdFor itemidfor,EnumUIType panelType=EnumUIType.None,Action closeEvent=null,Action SuccessEvent=null,bool ReOpen=true)
	{
	
		// The deduction happens first, and its result drives the log, the SDK report and whether
		// the panel opens.
		bool bol=ItemManager.Instance.UseItem(itemId,num);
        Debug.Log("购买状态："+bol+"花费物品："+itemId+" 花费数量："+num+"用于"+itemidfor+"在"+panelType+"页面");

        SDKManager.instance.SetConsumeLog(bol, num, (int)itemId, (int)itemidfor, (int)panelType);
		if(!bol)
		{
			// Only gold and diamond failures get the panel; other items just return false.
			if(itemId==ItemIdEnum.金币||itemId==ItemIdEnum.钻石){
                // With ReOpen false, no panel is shown, but false is still returned.
                if (ReOpen)
                {
                    GameManager.instance.UIPool.SetSpawn(Resources.Load("Prefab/UI/MoneyLackChild") as GameObject, GameManager.instance.UIPool.transform.position, Quaternion.identity);
                    // The panel is opened before GetUIObject is asked for it, and only then are
                    // its money type and callbacks set.
                    Singleton<UIManager>.mInstance.OpenUI(EnumUIType.PanelMoneyLack);
                    PanelMoneyLack m_MoneyLack = Singleton<UIManager>.mInstance.GetUIObject(EnumUIType.PanelMoneyLack).GetComponent<PanelMoneyLack>();
                    m_MoneyLack.MoneyType = itemId;
                    m_MoneyLack.GoShopEvent = closeEvent;
                    m_MoneyLack.SuccessPayCallback = SuccessEvent;
                }
			}
		}
		return bol;
	}

    /// <summary>
    /// 扣除物品
    /// </summary>
    public bool UseItem(ItemIdEnum itemId, int num, int id, EnumUIType panelType = EnumUIType.None, Action closeEvent = null, Action SuccessEvent = null, bool ReOpen = true)
    {

        // Same flow as the ItemIdFor overload, but the purpose is a raw int passed straight to the
        // log and SDK.
        bool bol = ItemManager.Instance.UseItem(itemId, num);
        Debug.Log("购买状态：" + bol + "花费物品：" + itemId + " 花费数量：" + num + "用于" + id + "在" + panelType + "页面");

        SDKManager.instance.SetConsumeLog(bol, num, (int)itemId, id, (int)panelType);
        if (!bol)
        {
            if (itemId == ItemIdEnum.金币 || itemId == ItemIdEnum.钻石)
            {
                if (ReOpen)
                {
                    GameManager.instance.UIPool.SetSpawn(Resources.Load("Prefab/UI/MoneyLackChild") as GameObject, GameManager.instance.UIPool.transform.position, Quaternion.identity);
                    Singleton<UIManager>.mInstance.OpenUI(EnumUIType.PanelMoneyLack);
                    PanelMoneyLack m_MoneyLack = Singleton<UIManager>.mInstance.GetUIObject(EnumUIType.PanelMoneyLack).GetComponent<PanelMoneyLack>();
                    m_MoneyLack.MoneyType = itemId;
                    m_MoneyLack.GoShopEvent = closeEvent;
                    m_MoneyLack.SuccessPayCallback = SuccessEvent;
                }
            }
        }
        return bol;
    }

	public int GetItem(ItemIdEnum itemId){
        return ItemManager.Instance.GetItem(itemId);
	}

	public int GetPayConfigCid(ItemIdEnum itemId){
        for (int i = 0; i < DataManager.Instance.PayConfigItems.Length; i++)
        {
            if (itemId == DataManager.Instance.PayConfigItems[i].itemType)
            {
                return DataManager.Instance.PayConfigItems[i].chargId;
            }
        }
        // A missing entry gives 0, which looks the same as a real chargId of 0.
        return 0;
	}

	public PayConfig GetPayConfig(ItemIdEnum itemId){
        // With no match, a default-constructed PayConfig is returned rather than null.
        PayConfig PC = new PayConfig();
        for (int i = 0; i < DataManager.Instance.PayConfigItems.Length; i++)
        {
            if (itemId == DataManager.Instance.PayConfigItems[i].itemType)
            {
                PC = DataManager.Instance.PayConfigItems[i];
                break;
            }
        }
        return PC;
	}

	public void ExitGame(){
		// Application.Quit has no effect when running inside the Unity editor.
		Application.Quit();
	}
}
