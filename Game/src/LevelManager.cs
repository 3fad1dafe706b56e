/*
 * Runs the in-play rules of one chapter. LoadData takes the chapter's LevelInfor at DataManager's
 * selected index and resets goals, timers, award goals and kill caches, then ClearData sets the
 * task timers again. Each frame, Update calls CheckGameTime, which counts total play time and the
 * chapter limit, then CheckGameWin, which evaluates only the goal at index curFinishId, so goals
 * finish strictly in order. Each finished goal raises curFinishId, decrements GoalAchieves and
 * dispatches ShowCurTaskEvent. When GoalAchieves reaches zero the award events fire and the state
 * becomes 胜利, while any expired timer sets 失败 and shows the loss panel.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using DG.Tweening;

/// <summary>
/// 关卡管理器
/// </summary>
public class LevelManager : MonoBehaviour {

    /// <summary>
    /// Set in Awake; LoadData reads levelInfors through it, which works because Start runs after
    /// every Awake.
    /// </summary>
    public static LevelManager instance;
    /// <summary>
    /// 关卡信息
    /// </summary>
    public LevelInfor[] levelInfors;

    /// <summary>
    /// 奖励关卡信息
    /// </summary>
    public AwardLevelInfo[] awardLevelInfo = new AwardLevelInfo[9];

    /// <summary>
    /// 当前奖励关卡信息
    /// </summary>
    public AwardLevelInfo curAwardLevelInfo = new AwardLevelInfo();

    /// <summary>
    /// 当前关卡信息
    /// </summary>
    public LevelInfor curLevelInfo = new LevelInfor();
    /// <summary>
    /// 总游戏时间
    /// </summary>
    public float TotalGameTime;
    /// <summary>
    /// 当前游戏时间
    /// </summary>
    public float curGameTime;

    //各个关卡任务剩余时间
    public float killTaskTime;//剩余击杀任务时间
    /// <summary>
    /// These three count down in seconds only while Time.timeScale is exactly 1; CheckGameWin
    /// reloads them from the current goal's limitTime when a new goal becomes current, and a value
    /// below zero while counting fails the chapter.
    /// </summary>
    public float distroyTaskTime;//破坏任务剩余时间
    public float gatherTaskTime;//收集任务剩余时间
    /// <summary>
    /// Loaded by SetDefendTask from the current goal's guardTime; when it drops below zero the
    /// defend goal is finished, not failed.
    /// </summary>
    public float defendTaskTm;//防守任务剩余时间
    // The goal whose own limits the three task timers above were last given.
    private int timedGoalI = -1;

    /// <summary>
    /// While false, CheckGameWin returns as soon as it reaches a current defend goal, so no later
    /// goal and no victory check runs that frame.
    /// </summary>
    public bool isStartTime;//是否开始同伴防守任务倒计时
    /// <summary>
    /// 胜利任务目标数量
    /// </summary>
    private int GoalAchieves;


    /// <summary>
    /// Refilled by RandAwardLevelPos on every LoadData.
    /// </summary>
    public List<int> AwardLevelPos = new List<int>();

    private void Awake()
    {
        instance = this;
    }
   
	void Start () {
        LoadData();
        // ClearData overwrites a timer only if a goal of its type exists, using the last such
        // goal's limit; otherwise the value left by LoadData's loop stays, and CheckGameWin
        // replaces all three on its first frame anyway.
        ClearData();
        
	}

    void Update()
    {
        // CheckGameTime runs first, so a chapter timeout sets 失败 before CheckGameWin checks the
        // state and returns.
        CheckGameTime();
        CheckGameWin();
    }

    /// <summary>
    /// 相关数据的初始化
    /// </summary>
    public void LoadData()
    {
        // levelInfors must have an element at DataManager's curSelectChapterI; the progress fields
        // below are reset on the element taken from that array.
        curLevelInfo = LevelManager.instance.levelInfors[DataManager.Instance.curSelectChapterI];//获取进入的是第几个关卡
        curLevelInfo.curFinishId=0;
        // -1 matches no goal index, so the first CheckGameWin frame loads goal 0's own time
        // limits.
        timedGoalI = -1;
        // Decremented once per finished goal; CheckGameWin declares victory at zero or below, so
        // an empty levelGoals array wins on the first frame in play.
        GoalAchieves = curLevelInfo.levelGoals.Length;
        //卡关卡任务字段赋值
        for (int i = 0; i < curLevelInfo.levelGoals.Length; i++)
        {
           curLevelInfo.levelGoals[i].isFinish = false;
           curLevelInfo.levelGoals[i].isNull = false;
           curLevelInfo.levelGoals[i].isOpen = false;
           // Every pass overwrites all three timers, so after the loop they hold the last goal's
           // limits whatever its type.
           killTaskTime = curLevelInfo.levelGoals[i].curChapterKillEnemy.limitTime;
           distroyTaskTime = curLevelInfo.levelGoals[i].curChapterDistroyTask.limitTime;
           gatherTaskTime = curLevelInfo.levelGoals[i].curChapterGatherTask.limitTime;

        }
        // ClearData assigns this again from the same value.
        curGameTime = curLevelInfo.timeLimit;//关卡游戏计时赋值
        ClearSpecialLevelGoalData();//初始化过关条件标志位
       
        //初始化奖励关卡数据
        if (curAwardLevelInfo != null)
        {
            // Each award goal's remaining count curNum goes back to its target num and its finish
            // flag is cleared.
            for (int x = 0; x < curAwardLevelInfo.awardLevelGoal.Length; x++)
            {
                curAwardLevelInfo.awardLevelGoal[x].curNum = curAwardLevelInfo.awardLevelGoal[x].num;
                curAwardLevelInfo.awardLevelGoal[x].isFinish = false;
            }
        }

        // Both kill caches are emptied and their saving stopped; CheckGameWin turns task-kill
        // saving back on while a kill goal is current.
        DataManager.Instance.ClearPlotKillNum();
        DataManager.Instance.isStartSavePlotKillNum = false;
        //清除任务击杀缓存
        DataManager.Instance.ClearTastKillNum();
        DataManager.Instance.isStartSaveTaskKillNum = false;

        // Removes every NPC and stops the defend countdown, so the defend goal needs SetDefendTask
        // again.
        GameManager.instance.RemoveAllNpc();
        isStartTime = false;

        DataManager.Instance.ReliveCount = 0;


        // Only CheckGameTime adds to this, and only while the state is 游戏中.
        TotalGameTime = 0;

        AwardLevelPos = RandAwardLevelPos();
    }

    /// <summary>
    /// Draws twelve times from 0 to 10, since the int overload of Range excludes its maximum, and
    /// keeps each value on its first draw; example: draws 3, 7, 3, 0 give 3, 7, 0, so the list
    /// holds one to eleven distinct positions in draw order.
    /// </summary>
    private List<int> RandAwardLevelPos()
    {
        List<int> pos = new List<int>();
        for (int i = 0; i < 12; i++)
        {
            int x = UnityEngine.Random.Range(0, 11);
            while (!pos.Contains(x))
            {
                pos.Add(x);
            }
        }
        return pos;
    }

    //清空数据相关操作
    public void ClearData()
    {
        // Only kill, destroy and gather goals carry a limitTime; the defend, door and empty cases
        // leave the timers as they are.
        curGameTime = curLevelInfo.timeLimit;
        for (int i = 0; i < curLevelInfo.levelGoals.Length; i++)
        {
            switch (curLevelInfo.levelGoals[i].chapterTaskType)
            {
                case ChapterTaskType.防守任务:
                    break;

                case ChapterTaskType.击杀任务:
                    killTaskTime = curLevelInfo.levelGoals[i].curChapterKillEnemy.limitTime;//击杀任务时间赋值
                    break;

                case ChapterTaskType.破坏任务:
                    distroyTaskTime = curLevelInfo.levelGoals[i].curChapterDistroyTask.limitTime;//破坏任务时间赋值
                    break;

                case ChapterTaskType.收集任务:
                    gatherTaskTime = curLevelInfo.levelGoals[i].curChapterGatherTask.limitTime;//收集任务时间赋值
                    break;

                case ChapterTaskType.开门:
                    break;

                case ChapterTaskType.空:
                    break;
            }
        }
    }

    //关卡特殊任务初始化
    public void ClearSpecialLevelGoalData()
    {
        // Clears the finish flag of every special goal of the current chapter.
        for (int i = 0; i < curLevelInfo.specailGoaal.Length; i++)
        {
            curLevelInfo.specailGoaal[i].isFinish = false;
        }
    }
    /// <summary>
    /// 全局计时器
    /// </summary>
    public void CheckGameTime()
    {
        // Nothing is counted outside the 游戏中 state, so both clocks stand still after a win, a loss
        // or any other state.
        if (GameManager.instance.gamestate == GameState.游戏中)
        {
            // Counts every frame in play regardless of timeScale, while the limit below counts
            // only at a timeScale of exactly 1; example: at timeScale 0.5 TotalGameTime grows but
            // curGameTime holds.
            TotalGameTime += Time.deltaTime;//计时器
            if (curLevelInfo.isTimeLimit)
            {
                if (Time.timeScale == 1)
                {
                    curGameTime -= Time.deltaTime;//总游戏时间递减
                }
                // Below zero the chapter fails and the loss panel is shown; the state change means
                // this branch is not reached again next frame.
                if (curGameTime < 0 && GameManager.instance.gamestate != GameState.胜利)
                {
                    GameManager.instance.gamestate = GameState.失败;
                    Singleton<UIManager>.mInstance.uiGamePanel.SetGameWin(false);
                }
            }
        }
    }

    /// <summary>
    /// 各个关卡任务计时器
    /// </summary>
    /// <param name="tage">是否开启该关卡时间限制</param>
    /// <param name="limitTime">剩余时间</param>
    public void GoalsLimitTime(bool tage,ref float limitTime)
    {
        // Same rule as CheckGameTime for a single timer: ref lets the caller's own field be
        // decremented in place, counting happens only when tage is true, and a value below zero
        // fails the chapter.
        if (GameManager.instance.gamestate == GameState.游戏中)
        {
            if (tage)
            {
                if (Time.timeScale == 1)
                {
                    limitTime -= Time.deltaTime;//递减任务时间
                }
                if (limitTime < 0 && GameManager.instance.gamestate != GameState.胜利)
                {
                    GameManager.instance.gamestate = GameState.失败;
                    Singleton<UIManager>.mInstance.uiGamePanel.SetGameWin(false);
                }
            }
        }
    }
    /// <summary>
    /// 监视胜利/失败条件
    /// </summary>
    private void CheckGameWin()
    {
        //如果不是处于游戏中状态取消所有逻辑
        if (GameManager.instance.gamestate != GameState.游戏中)
        {
            return;
        }

        //检查是否有时间限制的奖励关卡

        JudgeAwardLevelGoalEvent awardLevelEvent = new JudgeAwardLevelGoalEvent(AwardLevelGoalType.时间限制);
        // The time-limit award check is dispatched every frame in play, before any goal is
        // evaluated.
        awardLevelEvent.algt = AwardLevelGoalType.时间限制;
        GameEventDispatcher.dispatcherEvent(null, awardLevelEvent);

        //如果当前在游戏中
        for (int i = 0; i < curLevelInfo.levelGoals.Length; i++)
        {
            // Only the goal at curFinishId is evaluated; a finish raises curFinishId to i + 1, so
            // the loop's next pass matches the next goal and checks it in the same frame.
            if (i == curLevelInfo.curFinishId)
            {
                // A goal's own time limit starts when it becomes the current goal, so a second
                // goal of the same type does not run on the first one's leftover time.
                if (timedGoalI != i)
                {
                    timedGoalI = i;
                    killTaskTime = curLevelInfo.levelGoals[i].curChapterKillEnemy.limitTime;
                    distroyTaskTime = curLevelInfo.levelGoals[i].curChapterDistroyTask.limitTime;
                    gatherTaskTime = curLevelInfo.levelGoals[i].curChapterGatherTask.limitTime;
                }
                switch (curLevelInfo.levelGoals[i].chapterTaskType)
                {
                    case ChapterTaskType.防守任务:
                        // Until SetDefendTask starts the countdown, this return skips every later
                        // goal and the victory check for this frame.
                        if (!isStartTime)
                        {
                            return;
                        }
                        if (curLevelInfo.levelGoals[i].isFinish == false)
                        {
                            if (Time.timeScale == 1)
                            {
                                defendTaskTm -= Time.deltaTime;                           
                            }
                            // Surviving past guardTime finishes the goal; isStartTime is cleared
                            // so a later defend goal waits for its own SetDefendTask.
                            if (defendTaskTm < 0f)
                            {
                                GoalAchieves--;
                                curLevelInfo.levelGoals[i].isFinish = true;
                                curLevelInfo.curFinishId++;
                                isStartTime = false;
                                GameEventDispatcher.dispatcherEvent(null, new ShowCurTaskEvent(curLevelInfo.curFinishId));
                            }
                        }
                        break;

                    case ChapterTaskType.击杀任务:
                        // Set every frame while a kill goal is current so kills count toward
                        // GetTastKillNum; CheckKillGoalNum turns it off on completion.
                        DataManager.Instance.isStartSaveTaskKillNum = true;
                        if (GameManager.instance.gamestate == GameState.游戏中 && curLevelInfo.levelGoals[i].curChapterKillEnemy.isLimitTime)//判断是否开启击杀任务时间限制
                        {                 
                            // killTaskTime counts only when the goal's isLimitTime is set; below
                            // zero the chapter fails.
                            if (Time.timeScale == 1)
                            {
                                killTaskTime -= Time.deltaTime;                          
                            }
                            if (killTaskTime < 0 && GameManager.instance.gamestate != GameState.胜利)
                            {
                                GameManager.instance.gamestate = GameState.失败;
                                Singleton<UIManager>.mInstance.uiGamePanel.SetGameWin(false);
                            }
                        }
                        //击杀检查
                        if (!curLevelInfo.levelGoals[i].isFinish)
                        {
                            // Passes the cached kill count for the goal's enemyType.
                            CheckKillGoalNum(DataManager.Instance.GetTastKillNum(curLevelInfo.levelGoals[i].curChapterKillEnemy.enemyType), curLevelInfo.levelGoals[i]);                            
                        }
                        break;

                    case ChapterTaskType.收集任务:
                        // As with kills, gatherTaskTime counts only when the goal's isLimitTime is
                        // set.
                        if (GameManager.instance.gamestate == GameState.游戏中 && curLevelInfo.levelGoals[i].curChapterGatherTask.isLimitTime)//判断是否开启收集任务时间限制                      
                        {
                            if (Time.timeScale == 1)
                            {
                                gatherTaskTime -= Time.deltaTime;                              
                            }
                            if (gatherTaskTime < 0 && GameManager.instance.gamestate != GameState.胜利)
                            {
                                GameManager.instance.gamestate = GameState.失败;
                                Singleton<UIManager>.mInstance.uiGamePanel.SetGameWin(false);
                            }
                        }
                        if (!curLevelInfo.levelGoals[i].isFinish)
                        {
                            // The count for the goal's propType is compared with getNum inside
                            // GetSomeThingNum.
                            GetSomeThingNum(DataManager.Instance.GetPropNum(curLevelInfo.levelGoals[i].curChapterGatherTask.propType), curLevelInfo.levelGoals[i]);
                        }
                      

                        break;

                    case ChapterTaskType.破坏任务:
                        // distroyTaskTime counts only when the goal's isLimitTime is set.
                        if (GameManager.instance.gamestate == GameState.游戏中 && curLevelInfo.levelGoals[i].curChapterDistroyTask.isLimitTime)//判断是否开启破坏任务时间限制
                        {                          
                            if (Time.timeScale == 1)
                            {
                                distroyTaskTime -= Time.deltaTime;                               
                            }
                            if (distroyTaskTime < 0 && GameManager.instance.gamestate != GameState.胜利)
                            {
                                GameManager.instance.gamestate = GameState.失败;
                                Singleton<UIManager>.mInstance.uiGamePanel.SetGameWin(false);
                            }
                        }
                        //破坏任务检查
                        if (!curLevelInfo.levelGoals[i].isFinish && (curLevelInfo.levelGoals[i].curChapterDistroyTask.getNum - DataManager.Instance.GetPropNum(curLevelInfo.levelGoals[i].curChapterDistroyTask.propType) <= 0))
                        {
                            // Reached when the counted propType items meet getNum, that is getNum
                            // minus count is zero or less; example: getNum 5 with 5 counted gives
                            // 0 and finishes.
                            GoalAchieves--;//胜利条件数量递减
                            curLevelInfo.curFinishId += 1;
                            curLevelInfo.levelGoals[i].isFinish = true;

                            GameEventDispatcher.dispatcherEvent(null, new ShowCurTaskEvent(curLevelInfo.curFinishId));

                            
                        }

                        break;

                    case ChapterTaskType.开门:
                        //开门检查
                        if (!curLevelInfo.levelGoals[i].isFinish && curLevelInfo.levelGoals[i].isOpen)
                        {
                            // Finishes on the first frame the goal's isOpen flag is true; LoadData
                            // clears that flag.
                            GoalAchieves--;//胜利条件数量递减
                            curLevelInfo.curFinishId += 1;
                            curLevelInfo.levelGoals[i].isFinish = true;

                            GameEventDispatcher.dispatcherEvent(null, new ShowCurTaskEvent(curLevelInfo.curFinishId));

                          

                        }
                        break;

                    case ChapterTaskType.空:
                        if (!curLevelInfo.levelGoals[i].isFinish)
                        {                   
                            // Copies the shared DataManager.isTriggerNullObj flag into this goal's
                            // isNull.
                            curLevelInfo.levelGoals[i].isNull = DataManager.Instance.isTriggerNullObj;

                            if (curLevelInfo.levelGoals[i].isNull)
                            {
                                GoalAchieves--;//胜利条件数量递减
                                curLevelInfo.curFinishId++;
                                curLevelInfo.levelGoals[i].isFinish = true;

                                // Consumes the shared flag so a later 空 goal needs a fresh
                                // trigger.
                                DataManager.Instance.isTriggerNullObj = false;
                                GameEventDispatcher.dispatcherEvent(null, new ShowCurTaskEvent(curLevelInfo.curFinishId));  
                            }
                        }
                        break;
                }

            }
        }

        //检查是否有满血通关的奖励关卡
        if (GoalAchieves <= 0)
        {
            // On victory the full-HP and NPC-full-HP award checks are dispatched before the state
            // becomes 胜利 and the win panel is shown.
            JudgeAwardLevelGoalEvent fullHpEvent = new JudgeAwardLevelGoalEvent(AwardLevelGoalType.满血通关);
            fullHpEvent.algt = AwardLevelGoalType.满血通关;
            GameEventDispatcher.dispatcherEvent(null, fullHpEvent);

            //检查是否有同伴满血的奖励关卡
            JudgeAwardLevelGoalEvent npcFullHpEvent = new JudgeAwardLevelGoalEvent(AwardLevelGoalType.NPC满血);
            npcFullHpEvent.algt = AwardLevelGoalType.NPC满血;
            GameEventDispatcher.dispatcherEvent(null, npcFullHpEvent);

            GameManager.instance.gamestate = GameState.胜利;
            Singleton<UIManager>.mInstance.uiGamePanel.SetGameWin(true);
        }
    }

    /// <summary>
    /// 获取收集或消除的数量
    /// </summary>
    /// <param name="num"></param>
    /// <param name="tagerGoal"></param>
    public void GetSomeThingNum(int num,LevelGoal tagerGoal)
    {
        
        // num is the GetPropNum count; reaching getNum finishes the goal and advances curFinishId
        // by one, which announces the next goal.
        if (num >= tagerGoal.curChapterGatherTask.getNum)
        {
            GoalAchieves--;
            tagerGoal.isFinish = true;
            curLevelInfo.curFinishId++;
            GameEventDispatcher.dispatcherEvent(null, new ShowCurTaskEvent(curLevelInfo.curFinishId));   
        }
    }

    /// <summary>
    /// 击杀数量检查
    /// </summary>
    /// <param name="num"></param>
    /// <param name="tagerGoal"></param>
    public void CheckKillGoalNum(int num,LevelGoal tagerGoal)
    {
        // Meeting killNum also stops saving and clears the task kill cache, so a following kill
        // goal counts from zero.
        if (num >= tagerGoal.curChapterKillEnemy.killNum)
        {
            GoalAchieves--;
            tagerGoal.isFinish = true;
            curLevelInfo.curFinishId++;
            DataManager.Instance.isStartSaveTaskKillNum=false;
            DataManager.Instance.ClearTastKillNum();
            GameEventDispatcher.dispatcherEvent(null, new ShowCurTaskEvent(curLevelInfo.curFinishId));
        }
    }

    /// <summary>
    /// 设置保卫任务
    /// </summary>
    public void SetDefendTask()
    {
        // Reads guardTime from the goal at curFinishId, so it must be called while the defend goal
        // is current and curFinishId is within levelGoals.
        defendTaskTm = curLevelInfo.levelGoals[curLevelInfo.curFinishId].curChapterGuardTask.guardTime;
        isStartTime = true;
    }
}
