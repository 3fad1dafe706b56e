/*
 * Unity ScriptableObject asset that holds an array of rows for each sheet type below, so Unity can
 * serialize all the tables into one asset.
 */
using System;
using UnityEngine;


[Serializable]
public class SerializableSet : ScriptableObject
{
    public AchieveSheet[] Achieves;
    public AwardEnemyInfoSheet[] AwardEnemyInfos;
    public ClownEnemySheet[] ClownEnemys;
    public DoubleHeadEnemySheet[] DoubleHeadEnemys;
    public EnemyCardSheet[] EnemyCards;
    public GunSheet[] Guns;
    /// <summary>
    /// Each element is one GunShopItemInfoSheet row, carrying its ID, gun name, price and charge
    /// ID.
    /// </summary>
    public GunShopItemInfoSheet[] GunShopItemInfos;
    public HatchetEnemySheet[] HatchetEnemys;
    public HeroSheet[] Heros;
    public HeroSkillSheet[] HeroSkills;
    public LanguageSheet[] Languages;
    public LevelSheet[] Levels;
    public MonsterSheet[] Monsters;
    public NunEnemySheet[] NunEnemys;
    public OnlineGunClipAwardSheet[] OnlineGunClipAwards;
    public ShopItemInfoSheet[] ShopItemInfos;
    public UltimateBossSheet[] UltimateBosss;
}
