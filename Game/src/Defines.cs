/*
 * Plain serializable data holders for a named group of enemy cards carrying a reward item type and
 * amount, for single card entries, and for a charge option with a normal and a discounted price
 * and amount.
 */
using UnityEngine;
using System;
using DG.Tweening;

[Serializable]
public class EnemyCardMess
{
    public int cardId;
    /// <summary>
    /// Defaults to three slots, but serialized data replaces the whole array.
    /// </summary>
    public EnemyCard [] enemyCards = new EnemyCard[3];
    public bool isGet;
    public string name;
    public int rewardNum;
    public ItemIdEnum rewardTy;
}

[Serializable]
public class EnemyCard
{
    public int id;
    public string cardMess;
    public bool isHave;
    public EnemyCardImg imageType;
}


[Serializable]
public class PayConfig
{
    public ItemIdEnum itemType;
    public int chargId;
    public float price;
    public int numGet;
    public float discountPrice;
    public int discountNum;
}

/// <summary>
/// Declares no members.
/// </summary>
public class Defines
{
}
