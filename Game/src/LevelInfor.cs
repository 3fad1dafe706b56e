/*
 * Serializable data classes that describe a level's setup in the inspector: its id, music, task
 * progress, type, special tasks, goals, optional time limit and download flag. LevelGoal keeps one
 * field per task type, and its VisibilityWithEnum attributes tie each of those fields to a
 * chapterTaskType value from 0 to 5.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

[Serializable]
public class LevelInfor

{
    
    [CNName("关卡ID")]
    public int levelId;         //关卡ID
    [CNName("关卡背景音效")]
    public AudioClip level_bgfight;     //战斗音效
    
    [CNName("已经完成的任务ID")]
    public int curFinishId;     //当前关卡完成的任务ID  对应方式：取配置表中大于已经完成的任务ID（如当前任务为-1，则取大于-1的第一个作为玩家目标。显示的时候需要ID+1）
    [CNName("当前 关卡类型")]
    public ChapterType curType;            //当前 关卡类型
    public SpecialLevelTask[] specailGoaal;     //特殊关卡需求（如通关任务中在关卡中获取稀有的玩法）
    public LevelGoal[] levelGoals;     //关卡目标集
    [CNName("是否有时间限制")]
    public bool isTimeLimit;        //是否有时间限制
    /// <summary>
    /// timeLimit is tied through this attribute to isTimeLimit being true.
    /// </summary>
    [VisibilityWithBoolAttribute("isTimeLimit",true)]
    public float timeLimit;
    [CNName("是否不需要下载")]
    public bool isDoNotNeedDonLoad; //是否可以不下载

}

[Serializable]
public class SpecialLevelTask
{
    [CNName("击杀数量")]
    public int killnum;      //击杀数量
    [CNName("奖励宝箱类型")]
    public int awardBoxType; //奖励宝箱类型
    [CNName("奖励数量")]
    public int awardNum;     //奖励数量
    [CNName("任务介绍")]
    public string taskMess;        //任务介绍
    [CNName("是否完成")]
    public bool isFinish;      //是否完成

}

[Serializable]
public class LevelGoal
{
    [CNName("当前任务是否完成")]
    public bool isFinish;



    /// <summary>
    /// 因为不想用重复的代码，但是解析困难，只能通过给予标记得到对应脚本
    /// </summary>
    
    public ChapterTaskType chapterTaskType;

    /// <summary>
    /// Values 0 to 3 pair with a task object and values 4 and 5 pair with a bool flag.
    /// </summary>
    [VisibilityWithEnum("chapterTaskType", true, 0)]
    public ChapterGatherTask curChapterGatherTask;

    [VisibilityWithEnum("chapterTaskType", true, 1)]
    public ChapterGuardTask curChapterGuardTask;

    [VisibilityWithEnum("chapterTaskType", true, 2)]
    public ChapterKillEnemy curChapterKillEnemy;

    [VisibilityWithEnum("chapterTaskType", true, 3)]
    public ChapterDistroyTask curChapterDistroyTask;

    [VisibilityWithEnum("chapterTaskType", true, 4)]
    public bool isOpen;

    [VisibilityWithEnum("chapterTaskType", true, 5)]
    public bool isNull;


    public string taskMess;      //任务详情信息
}


/// <summary>
/// Pairs an enemy type with a kill count and a task text.
/// </summary>
[Serializable]
public class EnemyGoal
{
    public EnemyType enmeyType;
    public int enemyMount;      //杀伤数量
    public string task;         //任务信息
}
