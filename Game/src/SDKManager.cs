using System;
using System.Collections.Generic;

/// <summary>
/// 游戏与SDK的桥接：计费、打点、分享、评分、兑换码。
/// A purchase is granted only on the store's paid answer: StartBuyItem hands that answer to the
/// caller, which grants the item; restored and unfinished orders are granted here.
/// </summary>
public class SDKManager
{
    public static SDKManager instance = new SDKManager();

    #region 计费
    /// <summary>
    /// Asks the store for the charge id; the callback gets true only when it was paid.
    /// </summary>
    public void StartBuyItem(object item, int chargeId, int pos, Action<bool> callback)
    {
        DataManager.Instance.isPaying = true;
        GMGStore.Buy(chargeId, (isPaid) =>
        {
            DataManager.Instance.isPaying = false;
            callback(isPaid);
        });
    }

    /// <summary>
    /// 掉单补发: grants the orders the store reports paid but not yet delivered.
    /// </summary>
    public void GetLoseShopItem()
    {
        GMGStore.QueryUnfinished((chargeIds) =>
        {
            for (int i = 0; i < chargeIds.Length; i++)
            {
                GiveShopItem(chargeIds[i]);
            }
        });
    }

    /// <summary>
    /// 恢复购买: grants what the store restores, marks the recover button used, then calls back.
    /// </summary>
    public void RecoverShopItem(Action callback)
    {
        GMGStore.Restore((chargeIds) =>
        {
            for (int i = 0; i < chargeIds.Length; i++)
            {
                GiveShopItem(chargeIds[i]);
            }
            PlayerPrefsExtend.Instance().SetRecoverBtn();
            callback();
        });
    }

    /// <summary>
    /// Grants a paid charge id as its buyer does: a gun shop entry (charged by its ChargeID)
    /// unlocks its gun, a shop item (charged by its ID) gives its ItemType/ItemNum rewards.
    /// </summary>
    void GiveShopItem(int chargeId)
    {
        foreach (GunShopItemInfoSheet gunItem in ConfigData.Instance().GunShopItemInfoConfig.Values)
        {
            if (gunItem.ChargeID == chargeId)
            {
                DataManager.Instance.Guns[gunItem.ID].isHave = true;
                DataManager.Instance.SaveGunsData();
                return;
            }
        }
        ShopItemInfoSheet shopItem = ConfigData.Instance().ShopItemInfoConfig[chargeId];
        List<int> itemTypes = DataManager.Instance.StringToInt(shopItem.ItemType);
        List<int> itemNums = DataManager.Instance.StringToInt(shopItem.ItemNum);
        for (int i = 0; i < itemTypes.Count; i++)
        {
            DataManager.Instance.GetRewardThings((ItemIdEnum)itemTypes[i], itemNums[i], -1);
        }
    }
    #endregion

    #region 打点
    public void SetGameLevelLog(int levelId, ChapterType chapterType, bool isFinish, string mess)
    {
        GMGAnalytics.Event("game_level", levelId, chapterType, isFinish, mess);
    }

    public void SetGameOverLog(bool isWin, int reliveCount, int gameTime)
    {
        GMGAnalytics.Event("game_over", isWin, reliveCount, gameTime);
    }

    public void SetGamePageLog(EnumUIType fromPage, EnumUIType toPage, string mess)
    {
        GMGAnalytics.Event("game_page", fromPage, toPage, mess);
    }

    public void SetGameButton(string buttonName, string action, string mess)
    {
        GMGAnalytics.Event("game_button", buttonName, action, mess);
    }

    public void SetConsumeLog(bool isSuccess, int num, int itemId, int useFor, int panel)
    {
        GMGAnalytics.Event("consume", isSuccess, num, itemId, useFor, panel);
    }
    #endregion

    #region 分享 评分 兑换码
    public void FaceBookShare(Action<bool> callback)
    {
        GMGSDK.shareFacebook(callback);
    }

    public void FiveStarOk()
    {
        GMGSDK.jumpToGP();
    }

    public void FiveStarAdvice()
    {
        GMGSDK.showComplaintDialog();
    }

    /// <summary>
    /// The server answers whether the code is valid; a refused code shows the "Code-Error" message.
    /// </summary>
    public void GetReedomCode(string code)
    {
        GameServer.Redeem(code, (isValid, mess) =>
        {
            if (!isValid)
            {
                DataManager.Instance.SetSendMessage("Code-Error");
            }
        });
    }
    #endregion
}
