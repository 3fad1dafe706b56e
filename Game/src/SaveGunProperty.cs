/*
 * Serializable save records: one holds a single gun's saved state (ownership, use, level, prices
 * and combat stats), and the other holds whether one supply item was collected. Most fields use
 * the anti-cheat obscured wrappers, so values stay hidden in memory while the classes can still be
 * serialized; mGunType and madeState are stored unwrapped.
 */
using System;
using UnityEngine; 
using ObscuredTypes = CodeStage.AntiCheat.ObscuredTypes;
[Serializable]
public class  SaveGunProperty   
{ 
    public ObscuredTypes.ObscuredInt gunId;  
    public  ObscuredTypes.ObscuredInt gunLevel;              
    public  ObscuredTypes.ObscuredString gunName;               
    public  ObscuredTypes.ObscuredBool isGunMain;                                
    public GameGunType mGunType;
    public ObscuredTypes.ObscuredBool isHave;    
    public  ObscuredTypes.ObscuredBool  isUse;                  
    public  ObscuredTypes.ObscuredBool  isDiscount;             
    public  ObscuredTypes.ObscuredInt gunStarNum;               
    public  ObscuredTypes.ObscuredInt buyType;                  
    public  ObscuredTypes.ObscuredFloat price;                    
    /// <summary>
    /// Each pay-type integer sits next to a float price, in the same way that buyType pairs with
    /// price.
    /// </summary>
    public  ObscuredTypes.ObscuredInt upgradePayType;            
    public  ObscuredTypes.ObscuredFloat upgradePayPrice;          
    public  ObscuredTypes.ObscuredInt quickPayType;             
    public  ObscuredTypes.ObscuredFloat  quickPayPrice;           
    public  ObscuredTypes.ObscuredFloat  damage;                  
    public  ObscuredTypes.ObscuredInt gunClipNum;                                       
    public  ObscuredTypes.ObscuredFloat gunPerSecondDamage;             
    /// <summary>
    /// madeState is kept together with madeTimeStr, which holds its time as a string rather than a
    /// number.
    /// </summary>
    public  GunMadeState madeState;
    public  ObscuredTypes.ObscuredString madeTimeStr;

}

	
/// <summary>
/// One record per supply type, with isGet marking whether it was collected.
/// </summary>
[Serializable]
public class SupplyIsGet
{
    public ItemIdEnum supplyType;
    public ObscuredTypes.ObscuredBool isGet;
}
