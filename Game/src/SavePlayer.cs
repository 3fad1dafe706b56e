/*
 * Serializable save record for one character, covering identity, guns, talents, skills, health and
 * experience, mostly in obscured wrappers.
 */
using System;
using UnityEngine; 
using ObscuredTypes = CodeStage.AntiCheat.ObscuredTypes;

[Serializable]
public class SavePlayer
{ 
    public  ObscuredTypes.ObscuredInt  id;                                   //角色Id  
    public  ObscuredTypes.ObscuredString  name;                 //角色名 

    /// <summary>
    /// Two gun slots are allocated when the object is built, so index 0 and 1 are usable before any
    /// load.
    /// </summary>
    public ObscuredTypes.ObscuredInt[] gunId = new ObscuredTypes.ObscuredInt[2] ;     //初始携带枪ID 

    public  ObscuredTypes.ObscuredInt level;                                 //初始等级
    public  ObscuredTypes.ObscuredInt  canAddTalentCount;                        //初始可分配天赋点
    /// <summary>
    /// Fixed at two slots, matching the two passive skills carried at start.
    /// </summary>
    public ObscuredTypes.ObscuredInt [] saveSkills = new ObscuredTypes.ObscuredInt[2];  //玩家选择的Skill ID；角色初始携带2个被动技能
    /// <summary>
    /// Sixteen skill-level slots are created up front; any index outside 0 to 15 throws.
    /// </summary>
    public HeroSkillLevel [] heroSkill = new HeroSkillLevel[16] ;
    public ObscuredTypes.ObscuredInt  curTalentStage;              //玩家天赋分配的层数
    public ObscuredTypes.ObscuredBool  isHave;                     //是否获得该角色
    public ObscuredTypes.ObscuredInt  totalHp; 
    public ObscuredTypes.ObscuredInt  totalExp;   
    public ObscuredTypes.ObscuredInt  curHp; 
    public ObscuredTypes.ObscuredInt  curEp;
    public ObscuredTypes.ObscuredBool  isHaveRunSkill;
    public ObscuredTypes.ObscuredBool  isHaveBigHeadSkill;
    public ObscuredTypes.ObscuredBool   isHaveRecoverBloodSkill;

}
