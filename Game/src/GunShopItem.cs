/*
 * Sells a gun bundle for real money through SDKManager. OnEnable loads the shop row by ChargeID,
 * parses its ItemNum into gun ids and hooks the click handler. A successful purchase grants each
 * gun, adds clips for guns already owned, saves, opens the reward panel and hides this item and
 * Parent.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using CodeStage.AntiCheat.Storage;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GunShopItem : MonoBehaviour
{
    public int ChargeID;     //购买ID
    public Button BuyBtn;    //购买按钮
    public GameObject Parent;  //父节点，用于某些界面关闭所有界面

    ShopItemInfoSheet itemdata;
    public List<int> GetGunID = new List<int>();

    private void OnEnable()
    {
        itemdata = ConfigData.Instance().ShopItemInfoConfig[ChargeID];
        if (Parent != null && !Parent.gameObject.activeInHierarchy)
        {
            // If Parent is hidden, this item hides itself as well.
            gameObject.SetActive(false);
        }
        GetGunID.Clear();
        // Each enable replaces the list with the ids parsed from ItemNum.
        GetGunID = DataManager.Instance.StringToInt(itemdata.ItemNum);
        EventTriggerListener.Get(BuyBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
    }
    void Start()
    {
        
    }
    void Update()
    {

    }
    void OnButtonClick(GameObject go, object _args, params object[] _params)
    {
        // Clicks are ignored while isPaying is true; the purchase callback clears the flag
        // whatever the result.
        if (go == BuyBtn.gameObject && !DataManager.Instance.isPaying)
        {
            SDKManager.instance.StartBuyItem(itemdata, (int)itemdata.ID, (int)UIManager.mInstance.GetPopUIPanelStack(), (payResult) =>
            {
                DataManager.Instance.isPaying = false;
                Debug.Log("购买状态：" + payResult);
                //如果购买成功的话
                if (payResult)
                {
                    for (int i = 0; i < GetGunID.Count; i++)
                    {
                        int clipNum = 0;
                        if (DataManager.Instance.Guns[GetGunID[i]].isHave)     //如果原先拥有枪械，获得枪械卡
                        {
                            // Guns already owned get row 1's clipNum as clips. A gun not yet owned
                            // keeps clipNum 0 and is only unlocked below.
                            clipNum = ConfigData.Instance().gunConfigData[GetGunID[i]][1].clipNum;
                            SaveGunProperty gun = DataManager.Instance.Guns[GetGunID[i]];
                            gun.gunClipNum += clipNum;
                        }
                        // This is set after the ownership check, so the first purchase only
                        // unlocks the gun and a later one adds clips.
                        DataManager.Instance.Guns[GetGunID[i]].isHave = true;
                        // Queues the entry that PanelGetSomething shows, with the clip count
                        // granted (0 for a new gun).
                        DataManager.Instance.SetShowRewardThing(ItemIdEnum.枪械卡, GetGunID[i].ToString(), clipNum, GetGunID[i]);
                    }
                    // Saved once, after every gun in the bundle has been updated.
                    DataManager.Instance.SaveGunsData();
                    if (Parent != null)
                    {
                        Parent.SetActive(false);
                    }
                    UIManager.mInstance.OpenUI(EnumUIType.PanelGetSomething);
                    gameObject.SetActive(false);
                }
                else
                {
                    Debug.Log("购买失败");
                    // On failure the item stays open and a message is sent through DataManager.
                    DataManager.Instance.SetSendMessage("Buy-Failed", DataManager.MessageState.None, string.Empty, string.Empty);
                }
            });
        }
    }
}
