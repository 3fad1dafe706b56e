/*
 * Builds lookup tables from the rows of one SerializableSet asset on first request and keeps them
 * in a single shared instance. Most tables go through ByLevel, which groups rows by an id and then
 * by a level or stage, or through ById for single-key tables. Enemy kinds with only one row per
 * level use 0 as the outer key. Enemy cards are numbered by their order within each set, and
 * language rows are copied into a list unchanged.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 配置表数据
/// The exported tables, loaded once from the SerializableSet asset and keyed the way the game
/// reads them. A duplicate key in a table throws while loading.
/// </summary>
public class ConfigData
{
    private static ConfigData mInstance;

    public Dictionary<int, Dictionary<int, GunSheet>> gunConfigData;                 //[枪ID][等级] 等级从1开始
    public Dictionary<int, LevelSheet> levelConfigData;                               //[关卡ID] 从0开始
    public Dictionary<int, Dictionary<int, MonsterSheet>> enemyConfigdata;           //[(int)EnemyType][等级]
    public Dictionary<int, Dictionary<int, HeroSheet>> roleConfigData;               //[角色][等级] 等级从1开始
    public Dictionary<int, Dictionary<int, HeroSkillSheet>> HeroSkillConfig;         //[角色][天赋等级] 从0开始
    public Dictionary<int, Dictionary<int, HatchetEnemySheet>> hatchetEnemyConfig;   //[0][等级]
    public Dictionary<int, Dictionary<int, NunEnemySheet>> NunEnemyConfig;           //[0][等级]
    public Dictionary<int, Dictionary<int, UltimateBossSheet>> UltimateBossConfig;   //[0][等级]
    public Dictionary<int, Dictionary<int, ClownEnemySheet>> ClownEnemyConfig;       //[0][等级]
    public Dictionary<int, Dictionary<int, EnemyCardSheet>> enemyCardConfigdata;     //[卡组][卡片序号] 从0开始
    public Dictionary<int, AchieveSheet> achieveConfigData;                           //[ID]
    public Dictionary<int, Dictionary<int, AwardEnemyInfoSheet>> AwardEnemyInfoConfig; //[枪星级][完成次数] 从1开始
    public Dictionary<int, OnlineGunClipAwardSheet> OnlineGunConfig;                  //[ID] 从0开始
    public Dictionary<int, ShopItemInfoSheet> ShopItemInfoConfig;                     //[ID]
    public Dictionary<int, GunShopItemInfoSheet> GunShopItemInfoConfig;               //[枪ID]
    public List<LanguageSheet> LanguageConfigdata;

    public static ConfigData Instance()
    {
        if (mInstance == null)
        {
            // The tables are built only on the first call; every later call returns the same
            // instance without reading the asset again.
            mInstance = new ConfigData(Resources.Load<SerializableSet>("SerializableSet"));
        }
        return mInstance;
    }

    ConfigData(SerializableSet set)
    {
        gunConfigData = ByLevel(set.Guns, row => row.id, row => row.level);
        levelConfigData = ById(set.Levels, row => row.id);
        enemyConfigdata = ByLevel(set.Monsters, row => (int)row.enemyType, row => row.level);
        roleConfigData = ByLevel(set.Heros, row => row.id, row => row.level);
        HeroSkillConfig = ByLevel(set.HeroSkills, row => row.id, row => row.level);
        // Hatchet, nun, ultimate-boss and clown rows all go under outer key 0, so a lookup such as
        // ClownEnemyConfig[0][level] reaches any level of that kind.
        hatchetEnemyConfig = ByLevel(set.HatchetEnemys, row => 0, row => row.level);
        NunEnemyConfig = ByLevel(set.NunEnemys, row => 0, row => row.level);
        UltimateBossConfig = ByLevel(set.UltimateBosss, row => 0, row => row.level);
        ClownEnemyConfig = ByLevel(set.ClownEnemys, row => 0, row => row.level);
        achieveConfigData = ById(set.Achieves, row => row.ID);
        AwardEnemyInfoConfig = ByLevel(set.AwardEnemyInfos, row => row.GunStar, row => row.Stage);
        OnlineGunConfig = ById(set.OnlineGunClipAwards, row => row.ID);
        ShopItemInfoConfig = ById(set.ShopItemInfos, row => row.ID);
        GunShopItemInfoConfig = ById(set.GunShopItemInfos, row => row.ID);
        // Copied in table order with no key check, so a repeated Key stays in the list as a
        // separate row.
        LanguageConfigdata = new List<LanguageSheet>(set.Languages);

        // A card's place in its set is its order in the table.
        enemyCardConfigdata = new Dictionary<int, Dictionary<int, EnemyCardSheet>>();
        foreach (EnemyCardSheet row in set.EnemyCards)
        {
            if (!enemyCardConfigdata.ContainsKey(row.id))
            {
                enemyCardConfigdata.Add(row.id, new Dictionary<int, EnemyCardSheet>());
            }
            // The inner key is the number of cards already in that set, so rows with ids 2, 5, 2
            // become [2][0], [5][0] and [2][1], whatever rows lie between them.
            enemyCardConfigdata[row.id].Add(enemyCardConfigdata[row.id].Count, row);
        }
    }

    static Dictionary<int, T> ById<T>(T[] rows, Func<T, int> id)
    {
        Dictionary<int, T> dic = new Dictionary<int, T>();
        // Rows are stored in array order under id(row); an empty array gives an empty dictionary.
        foreach (T row in rows)
        {
            dic.Add(id(row), row);
        }
        return dic;
    }

    /// <summary>
    /// Two-level grouping: the inner dictionary for an id is created the first time that id
    /// appears, then the row goes in under level(row). For example, gun rows (id 3, level 1) and
    /// (id 3, level 2) give gunConfigData[3][1] and gunConfigData[3][2]. id(row) is evaluated up to
    /// three times per row.
    /// </summary>
    static Dictionary<int, Dictionary<int, T>> ByLevel<T>(T[] rows, Func<T, int> id, Func<T, int> level)
    {
        Dictionary<int, Dictionary<int, T>> dic = new Dictionary<int, Dictionary<int, T>>();
        foreach (T row in rows)
        {
            if (!dic.ContainsKey(id(row)))
            {
                dic.Add(id(row), new Dictionary<int, T>());
            }
            dic[id(row)].Add(level(row), row);
        }
        return dic;
    }
}
