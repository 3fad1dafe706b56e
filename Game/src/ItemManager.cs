using UnityEngine;

/// <summary>
/// 道具管理：金币、钻石、宝箱等的数量，按道具ID存在本地（PlayerPrefs "Item" + id + "Num"）。
/// Every change is reported to DataManager.ItemChangeCallBack, which refreshes its cached counts
/// and sends the ItemDataChange event.
/// </summary>
public class ItemManager
{
    private static ItemManager mInstance;

    public static ItemManager Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new ItemManager();
            }
            return mInstance;
        }
    }

    public int GetItem(ItemIdEnum itemId)
    {
        return PlayerPrefs.GetInt(Key(itemId), 0);
    }

    public void AddItem(ItemIdEnum itemId, int num)
    {
        PlayerPrefs.SetInt(Key(itemId), GetItem(itemId) + num);
        DataManager.Instance.ItemChangeCallBack(itemId, num);
    }

    /// <summary>
    /// Takes num away; with fewer than num held nothing changes and false is returned.
    /// </summary>
    public bool UseItem(ItemIdEnum itemId, int num)
    {
        int have = GetItem(itemId);
        if (have < num)
        {
            return false;
        }
        PlayerPrefs.SetInt(Key(itemId), have - num);
        DataManager.Instance.ItemChangeCallBack(itemId, -num);
        return true;
    }

    static string Key(ItemIdEnum itemId)
    {
        return "Item" + (int)itemId + "Num";
    }
}
