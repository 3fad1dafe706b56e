using UnityEngine;
using System;
using DG.Tweening;
using GMGSDK;

/// <summary>
/// Enum names are kept as they stand and used as the image type of an enemy card.
/// </summary>
public enum EnemyCardImg 
{
    Round1,
    Round2,
    Round3,
    Round4,
    Round5,
    Round6,
    Round7,
    Round8

}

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

public class Defines
{
}
