/*
 * Keeps BaseGood items in a dictionary keyed by item id and passes use requests on to the stored
 * item. Init must run before any other call, because it creates the dictionary.
 */
using System.Collections.Generic;
using UnityEngine;

public class GoodManager : Singleton<GoodManager>
{
    public Dictionary<int, BaseGood> dicGoods;

    public override void Init()
    {
        dicGoods = new Dictionary<int, BaseGood>();
    }

    /// <summary>
    /// Returns null both when the id is absent and when the stored item is not a T, because of the
    /// as cast.
    /// </summary>
    public T Get<T>(int itemId) where T : BaseGood
    {
        if (dicGoods.ContainsKey(itemId))
        {            
            return dicGoods[itemId] as T;
        }        
        return null;
    }

    public void AddGood(BaseGood baseGood)
    {
        AddGood(baseGood.mItemId, baseGood);
    }

    /// <summary>
    /// A key that is already present is left untouched, so the first item added for an id wins.
    /// </summary>
    public void AddGood(int key, BaseGood baseGood)
    {
        if (!dicGoods.ContainsKey(key))
        {
            dicGoods.Add(key, baseGood);
        }
    }

    public void RemoveGood(BaseGood baseGood)
    {
        RemoveGood(baseGood.mItemId);
    }

    public void RemoveGood(int key)
    {
        if (dicGoods.ContainsKey(key))
        {
            dicGoods.Remove(key);
        }
    }

    /// <summary>
    /// A missing id is only logged, and the count is passed to BaseGood.UseGood without any check.
    /// </summary>
    public void UseGood(int key, int count)
    {
        if (dicGoods.ContainsKey(key))
        {
            BaseGood baseGood = dicGoods[key];
            baseGood.UseGood(count);
        }
        else 
        {
            DebugUtil.Debug("There is no the good ,key:" + key, true);
        }
    }
}
