/*
 * Sells a diamond-priced draw of gun cards, with a cooldown kept per pool ID. Awake reads the star
 * tier, price and draw count from the scene's stars and labels. OnEnable and Update ask
 * DataManager for the remaining wait since the time stored in PlayerPrefsExtend, and Refresh swaps
 * the buy button for the countdown. A paid click draws the cards, stores the current time and
 * restarts the cooldown.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GunClipJackpot : MonoBehaviour {

    [CNName("枪械奖池编号（仅关系到冷却时间）")]
    public int ID;
    [CNName("购买按钮")]
    public Button BuyBtn;
    [CNName("抽取数量文本")]
    public Text GunClipTxt;
    [CNName("价格花费")]
    public Text BuyPriceTxt;
    [CNName("星星")]
    public List<Image> Stars;
    [CNName("冷却时间")]
    public Text CDTime;

    bool cd;
    string lastgettime;
    int buyprice;
    int gunstar;
    int gunclipnum;
    long remainingTime;

    // Use this for initialization
    void Awake () {
        BuyBtn.onClick.AddListener(BuyClick);
        for (int i = 0; i < Stars.Count;i++)
        {
            if (Stars[i].gameObject.activeInHierarchy)
            {
                // The tier is the number of stars active in the hierarchy when Awake runs; it
                // selects both the payment purpose and the star table entry.
                gunstar++;
            }
        }
        // Price and draw count are parsed from the labels' text, so those labels must hold plain
        // integers or int.Parse throws.
        buyprice = int.Parse(BuyPriceTxt.text);
        gunclipnum = int.Parse(GunClipTxt.text);
    }
    private void OnEnable()
    {
        lastgettime = PlayerPrefsExtend.Instance().GetGunClipJackpotTime(ID);
        remainingTime = DataManager.Instance.TimeCalculagraph(lastgettime, TimeSpan.TicksPerHour, 24);
        // A positive remaining time means the pool is still cooling down.
        cd = remainingTime > 0;
        Refresh();
    }
    void Start () {
		
	}
    void Update()
    {
        if (cd)
        {
            remainingTime = DataManager.Instance.TimeCalculagraph(lastgettime, TimeSpan.TicksPerHour, 24);
            DataManager.Instance.ShowTime(remainingTime, CDTime,TiemUnit.时);
            // Once the wait runs out, Update stops recomputing and Refresh brings the buy button
            // back.
            if(remainingTime <= 0)
            {
                cd = false;
                Refresh();
            }
        }
    }

    void Refresh()
    {
        // During the wait the timer shows instead of the buy button.
        BuyBtn.gameObject.SetActive(!cd);
        CDTime.gameObject.SetActive(cd);
    }
    //购买次数
    void BuyClick()
    {
        // The purpose is offset by the tier, so tier 2 uses the member two places after
        // SubsistenceGunDrawNum_30. BuyFailed is passed as the failure callback.
        if (Payment.Instance.UseItem(ItemIdEnum.钻石, buyprice, ItemIdFor.SubsistenceGunDrawNum_30+gunstar, EnumUIType.PanelShop, BuyFailed))
        {
            //购买成功
            GetReward();
        }

    }

    void BuyFailed()
    {
        // Acts only when the shop is the top pop panel, switching it to its currency page.
        if (UIManager.mInstance.GetPopUIPanelStack() == EnumUIType.PanelShop)
        {
            DataManager.Instance.storePanelState = StorePanelState.货币界面;
            UIManager.mInstance.GetUIObject(EnumUIType.PanelShop).GetComponent<PanelShop>().SetShopPanelInit();
        }
    }
    void GetReward()
    {
        // Tiers start at 1, so tier 1 reads entry 0; at least one active star is needed.
        BoxGunStarProperty starGuns = DataManager.Instance.BoxGunStarPropertys[gunstar-1];
        //--生成随机值，从宝箱配置表中读取限定枪ID
        int gunRandom = UnityEngine.Random.Range(0, starGuns.gunId.Length);
        for (int i = 0;i < gunclipnum;i++)
        {
            DataManager.Instance.GetRewardThings(ItemIdEnum.枪械卡, 1, starGuns.gunId[gunRandom]);
            int oldId = gunRandom;
            // Rerolls until a different index comes up, so two cards in a row never share an
            // index. With a single gun id, every card is that gun. For example, ids {a,b,c} over
            // three draws may give a, c, a.
            while (oldId == gunRandom && starGuns.gunId.Length > 1)
            {
                gunRandom = UnityEngine.Random.Range(0, starGuns.gunId.Length);
            }
        }
        UIManager.mInstance.OpenUI(EnumUIType.PanelGetSomething);

        PlayerPrefsExtend.Instance().SaveGunClipJackpotTime(ID, DateTimeOffset.Now.Ticks.ToString());
        // Reading the value back keeps Update's countdown based on exactly what was saved.
        lastgettime = PlayerPrefsExtend.Instance().GetGunClipJackpotTime(ID);
        cd = true;
        Refresh();
    }
}
