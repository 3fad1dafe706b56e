/*
 * Routes game events by string tag to registered OnEvent listeners, and defines the event payload
 * types that travel through it. Each event subclass passes its EVENT_TAG constant to the GameEvent
 * constructor. dispatcherEvent then looks up the listener list stored under that same tag in a
 * static dictionary shared by the whole program. When no dispatch is running, addListener and
 * removeListener change that dictionary directly. During a dispatch they queue their change
 * instead, and the outermost dispatch applies the queues after its loop. Dispatch, add and remove
 * share one lock, so a caller on another thread waits until the current call finishes.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
public class GameEvent
{
    /// <summary>
    /// _TAG is the dictionary key that selects which listener list receives this event; subclasses
    /// fill it from their EVENT_TAG.
    /// </summary>
    public string _TAG;
    public GameEvent(string tag)
    {
        _TAG = tag;
    }
}

// 事件分发器
public class GameEventDispatcher
{
    /// <summary>
    /// Maps each tag to its listeners in registration order. A tag's list is created on the first
    /// add and stays in the dictionary, possibly empty, after its listeners are removed.
    /// </summary>
    public static Dictionary<string, List<OnEvent>> events = new Dictionary<string, List<OnEvent>>();
    /// <summary>
    /// Removals requested while a dispatch is running; they are applied only after the outermost
    /// dispatch ends.
    /// </summary>
    private static List<KeyValuePair<string, OnEvent>> cacheRemove = new List<KeyValuePair<string, OnEvent>>();
    /// <summary>
    /// Additions requested while a dispatch is running; they are applied before the queued
    /// removals.
    /// </summary>
    private static List<KeyValuePair<string, OnEvent>> cacheadd = new List<KeyValuePair<string, OnEvent>>();
    private static bool isDispatching = false;
    private static System.Object lockObj = new System.Object();
    // 发送事件
    public static void dispatcherEvent(object sender, GameEvent evt)
    {
        // The lock is reentrant for the same thread, so a listener that dispatches, adds or
        // removes from inside this call does not deadlock.
        lock (lockObj)
        {


            // A null event is ignored: no listener runs and the queues are left untouched.
            if (evt != null)
            {
                // While this flag is set, add and remove calls are queued instead of changing the
                // lists that are being iterated. A dispatch from inside a listener leaves the queues
                // to the outer one.
                bool wasDispatching = isDispatching;
                isDispatching = true;
                try
                {
                    if (events.ContainsKey(evt._TAG))
                    {
                        List<OnEvent> evtList = events[evt._TAG];

                        // n is the count before any listener runs, so entries appended to this
                        // list during the loop are not reached; the check below stops early if the
                        // list has become shorter.
                        int n = evtList.Count;
                        for (int i = 0; i < n; ++i)
                        {
                            if (i >= evtList.Count)
                                break;
                            OnEvent listener = evtList[i];
                            // Null entries are skipped rather than invoked.
                            if (listener != null)
                            {
                                listener(sender, evt);
                            }
                        }
                    }
                }
                finally
                {
                    // Restoring the saved value instead of false keeps an inner dispatch from
                    // ending the outer one's queueing early. If a listener throws, the flag is
                    // still reset, but the queued changes wait for the next outermost dispatch.
                    isDispatching = wasDispatching;
                }
                // Because additions run before removals, a listener that is both added and removed
                // during one dispatch ends up removed. Additions repeat the duplicate check of
                // addListener.
                if (!wasDispatching && cacheadd.Count > 0)
                {
                    foreach (KeyValuePair<string, OnEvent> pair in cacheadd)
                    {
                        if (!events.ContainsKey(pair.Key))
                        {
                            events[pair.Key] = new List<OnEvent>();
                        }
                        if (!events[pair.Key].Contains(pair.Value))
                        {
                            events[pair.Key].Add(pair.Value);
                        }
                    }
                    cacheadd.Clear();
                }

                if (!wasDispatching && cacheRemove.Count > 0)
                {
                    foreach (KeyValuePair<string, OnEvent> pair in cacheRemove)
                    {
                        if (events.ContainsKey(pair.Key))
                        {
                            // Remove drops only the first matching delegate and does nothing if it
                            // is absent.
                            events[pair.Key].Remove(pair.Value);
                        }
                    }
                    cacheRemove.Clear();
                }

            }
        }
    }

    // 添加事件监听
    public static void addListener(string tag, OnEvent evt)
    {
        lock (lockObj)
        {
            // The change is queued so the list being iterated is not modified mid-loop; the
            // duplicate check happens only when the queue is applied.
            if (isDispatching)
            {
                cacheadd.Add(new KeyValuePair<string, OnEvent>(tag, evt));
                return;
            }

            if (!events.ContainsKey(tag))
            {
                events.Add(tag, new List<OnEvent>());
            }

            // Delegate equality means the same method on the same target is registered only once
            // per tag, however often this is called.
            if (!events[tag].Contains(evt))
            {
                events[tag].Add(evt);
            }
        }
    }

    // 移除事件监听
    public static void removeListener(string tag, OnEvent evt)
    {
        lock (lockObj)
        {
            if (isDispatching)
            {
                cacheRemove.Add(new KeyValuePair<string, OnEvent>(tag, evt));
                return;
            }

            if (events.ContainsKey(tag) && events[tag].Contains(evt))
            {
                events[tag].Remove(evt);
            }
        }
    }
    /// <summary>
    /// Drops every tag and both queues; listeners must be added again afterwards.
    /// </summary>
    public static void ClearListener()
    {
        events.Clear();
        cacheRemove.Clear();
        cacheadd.Clear();
    }
}

//打枪时通知更新弹药量（用于更新背后的枪械模型的更新和弹痕贴图更新）
public class GunSetFireEvent : GameEvent
{
    /// <summary>
    /// Each event type's tag constant is the key listeners register under, e.g. a handler passed to
    /// addListener with GunSetFireEvent.EVENT_TAG receives events built from this class.
    /// </summary>
    public const string EVENT_TAG = "GunSetFire";
    public int bulletNum;
    public GunSetFireEvent(int num)
        : base(EVENT_TAG)
    {
        bulletNum = num;
    }
}

//怪物被爆头
public class EnemyBeHeadShootEvent : GameEvent
{
    public const string EVENT_TAG = "EnemyBeHeadShoot";
    public bool isHeadShoot;
    public EnemyBeHeadShootEvent(bool isTrue)
        : base(EVENT_TAG)
    {
        isHeadShoot = isTrue;
    }
}

//怪物被射到某个点了
public class EnemyBeShootPointEvent : GameEvent
{
    public const string EVENT_TAG = "EnemyBeShootPoint";
    public EnemySite enemySite;
    public Transform enemy;
    public EnemyBeShootPointEvent(EnemySite type, Transform enemy)
        : base(EVENT_TAG)
    {
        this.enemySite = type;
        this.enemy = enemy;
    }
}

//显示温馨提示面板
public class ShowTalkPanelEvent : GameEvent
{
    public const string EVENT_TAG = "ShowTalkPanel";
    public int id;
    public string key;
    /// <summary>
    /// key is optional and defaults to an empty string when only an id is given.
    /// </summary>
    public ShowTalkPanelEvent(int id, string key = "")
        : base(EVENT_TAG)
    {
        this.id = id;
        this.key = key;
    }
}



//杀死怪物   １将要杀怪的类型　２实际杀死的数量
public class SetKillEnemyNumEvent : GameEvent
{
    public const string EVENT_TAG = "SetKillEnemyNum";
    public int num;
    public EnemyType enemyType;
    public SetKillEnemyNumEvent(int num, EnemyType enemyType)
        : base(EVENT_TAG)
    {
        this.num = num;
        this.enemyType = enemyType;
    }
}

public class SetSenceBlaskEvent : GameEvent
{
    public const string EVENT_TAG = "SetSenceBlask";
    public bool isBlack;
    public Transform tran;
    public SetSenceBlaskEvent(bool isBlack, Transform tran)
        : base(EVENT_TAG)
    {
        this.isBlack = isBlack;
        this.tran=tran;
    }
}


/// <summary>
/// 显示靠近或远离dor
/// </summary>
public class ShowOpenDoorBtnEvent : GameEvent
{
    public const string EVENT_TAG = "ShowOpenDoorBtn";
    public bool isOpen;
    public bool isclose;
    public Plot plot;
    public BoxContral box;
    /// <summary>
    /// plot and box default to null, so callers that only toggle the button state can omit them.
    /// </summary>
    public ShowOpenDoorBtnEvent(bool isOpen, bool isclose,Plot plot=null,BoxContral box=null)
        : base(EVENT_TAG)
    {
        this.isOpen = isOpen;
        this.isclose=isclose;
        this.plot = plot;
        this.box = box;
    }
}

/// <summary>
/// 开启和npc对话
/// </summary>
public class TalkWithNPCEvent : GameEvent
{
    public const string EVENT_TAG = "TalkWithNPC";
    public Plot curPlot;
    public TalkWithNPCEvent(Plot curPlot)
        : base(EVENT_TAG)
    {
        this.curPlot = curPlot;
    }
}

/// <summary>
/// 动态显示剧情当前任务
/// </summary>
public class ShowCurTaskEvent : GameEvent
{
    public const string EVENT_TAG = "ShowCurTask";
    public int id;
    public ShowCurTaskEvent(int id)
        : base(EVENT_TAG)
    {
        this.id = id;
    }
}

/// <summary>
/// 动态显示剧情怪物距离
/// </summary>
public class ShowRoadDiatanceEvent : GameEvent
{
    public const string EVENT_TAG = "ShowRoadDiatance";
    public Transform tran;
    public ShowRoadDiatanceEvent(Transform tran)
        : base(EVENT_TAG)
    {
        this.tran = tran;
    }
}


public class StatisticsAvhieveNumEvent : GameEvent
{
    public const string EVENT_TAG = "StatisticsAvhieveNum";
    public Achievetype achieveTP;
    public StatisticsAvhieveNumEvent(Achievetype achieveTP)
        : base(EVENT_TAG)
    {
        this.achieveTP = achieveTP;
    }
}


public class JudgeAwardLevelGoalEvent : GameEvent
{
    public const string EVENT_TAG = "JudgeAwardLevelGoal";
    public AwardLevelGoalType algt;
    public JudgeAwardLevelGoalEvent(AwardLevelGoalType algt)
        : base(EVENT_TAG)
    {
        this.algt = algt;
    }
}



public class ItemDataChange : GameEvent
{
    public const string EVENT_TAG = "ItemDataChange";
    public ItemIdEnum item;
    public int count;
    public ItemDataChange(ItemIdEnum item, int count)
        : base(EVENT_TAG)
    {
        this.item = item;
        this.count = count;
    }
}

public class HurtEnemySite : GameEvent
{
    public const string EVENT_TAG = "HurtEnemySite";
    public Vector3 pos;
    public HurtEnemySite(Vector3 pos)
        : base(EVENT_TAG)
    {
        this.pos = pos;
    }
}

public class HurtEnemyNumEvent : GameEvent
{
    /// <summary>
    /// Listeners should register through this constant; its value carries the Event suffix of the
    /// class name.
    /// </summary>
    public const string EVENT_TAG = "HurtEnemyNumEvent";
    public Vector3 pos;
    public int hurtnum;
    public bool IsDanger;
    public HurtEnemyNumEvent(Vector3 pos,int hurtnum,bool IsDanger)
        : base(EVENT_TAG)
    {
        this.pos = pos;
        this.IsDanger = IsDanger;
        this.hurtnum = hurtnum;
    }
}

public class GetWeaponBox : GameEvent
{
    public const string EVENT_TAG = "GetWeaponBox";
    public int GunID;
    
    public GetWeaponBox(int GunID)
        : base(EVENT_TAG)
    {
        this.GunID = GunID;
    }
}

//玩家触碰信息
public class TouchInfo
{
    //旋转
    public TouchPhase phase;
    //移动或开枪
    public Vector2 position = Vector2.zero;
}
