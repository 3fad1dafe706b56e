/*
 * A companion driven by a queue of plot events and a small state machine that Update runs while
 * the game is in play. SetNpcEvent appends events together with the current plot's transform. In
 * idle the next event is taken off the front: a move event sends the NavMeshAgent to that
 * transform, and an action event plays eventAction. A walk ends within arriveDistance on the
 * ground plane, other states end when their clip finishes, and both return to idle. Hits lower
 * curHp, a hit while idle or walking plays the hurt clip, and reaching zero fails the level.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// 同伴NPC。剧情交给它的事件按顺序执行：移动到某个点（给事件的剧情所在的位置）或做某个动作，
/// 没有事件时原地等待。敌人可以攻击它，它死了关卡失败，复活时回满血。
/// </summary>
public class NPC : RoleBase
{
    public NpcType curNpcType;

    public NPCState curState;

    //行走速度
    public float moveSpeed = 2f;

    //离目标点多近算到达
    public float arriveDistance = 0.5f;

    //“做某个动作”事件播放的动作
    public NPCState eventAction = NPCState.挥手;

    private NavMeshAgent agent;

    //等待执行的事件，和给出事件的剧情位置
    private List<NpcEventType> waitEvents = new List<NpcEventType>();
    private List<Transform> waitEventPoints = new List<Transform>();

    private bool isDoEvent;//是否正在执行事件
    private NpcEventType curEvent;
    private Transform curMovePoint;

    void Awake()
    {
        curTransform = transform;
        agent = GetComponent<NavMeshAgent>();
        curHp = HP;
    }

    void Start()
    {
        agent.speed = moveSpeed;
        ChangeNpcState(NPCState.待机);
    }

    void Update()
    {
        // Outside 游戏中 or once dead nothing advances, and queued events wait.
        if (GameManager.instance.gamestate != GameState.游戏中 || isDead) return;
        animaInfo = animator.GetCurrentAnimatorStateInfo(0);

        switch (curState)
        {
            case NPCState.待机:
                if (waitEvents.Count > 0)
                {
                    DoNextEvent();
                }
                break;
            case NPCState.行走:
                if (GetIsArrive())
                {
                    isDoEvent = false;
                    ChangeNpcState(NPCState.待机);
                }
                break;
            case NPCState.受伤:
                // After the hurt clip a walk that was interrupted goes on.
                if (GetIsAnimOver())
                {
                    ChangeNpcState(isDoEvent ? NPCState.行走 : NPCState.待机);
                }
                break;
            default:
                //动作做完
                if (GetIsAnimOver())
                {
                    isDoEvent = false;
                    ChangeNpcState(NPCState.待机);
                }
                break;
        }
    }

    /// <summary>
    /// 剧情给的事件，排在已有事件之后；移动的目标是当前剧情的位置
    /// </summary>
    public void SetNpcEvent(List<NpcEventType> npcEvents)
    {
        for (int i = 0; i < npcEvents.Count; i++)
        {
            waitEvents.Add(npcEvents[i]);
            // Every event from one call gets the plot current at call time. A later move goes to
            // where that transform is when the walk starts, not where it was here.
            waitEventPoints.Add(PlotManager.self.curPlot.transform);
        }
    }

    private void DoNextEvent()
    {
        // The oldest event goes first; Update calls this only when the queue is not empty.
        curEvent = waitEvents[0];
        curMovePoint = waitEventPoints[0];
        waitEvents.RemoveAt(0);
        waitEventPoints.RemoveAt(0);
        isDoEvent = true;

        switch (curEvent)
        {
            case NpcEventType.做某个动作:
                ChangeNpcState(eventAction);
                break;
            case NpcEventType.移动到某个点:
                ChangeNpcState(NPCState.行走);
                break;
        }
    }

    /// <summary>
    /// 改变NPC状态，只有行走时导航移动
    /// </summary>
    public void ChangeNpcState(NPCState state)
    {
        curState = state;
        // The agent stops in every state but walking, so an action, a hurt or death halts
        // movement, and a resumed walk sets its destination again from curMovePoint.
        agent.isStopped = state != NPCState.行走;
        if (state == NPCState.行走)
        {
            agent.SetDestination(curMovePoint.position);
        }
        // Restarts from time 0 the Animator state named after the enum value, so each NPCState
        // needs a state with exactly that name.
        animator.Play(state.ToString(), -1, 0);
    }

    private bool GetIsArrive()
    {
        Vector3 offset = curMovePoint.position - curTransform.position;
        offset.y = 0;
        // Height is ignored: a point 0.3 away across the ground and 2 above counts as reached with
        // the default 0.5.
        return offset.magnitude <= arriveDistance;
    }

    private bool GetIsAnimOver()
    {
        // The name check stops the previous state's finished clip from ending a state just
        // entered, and normalizedTime 1 marks one full play.
        return animaInfo.IsName(curState.ToString()) && animaInfo.normalizedTime >= 1;
    }

    public override void ReceiveAttack(AttackParam ap)
    {
        // Same rules as the player: no hits while invincible, outside 游戏中 or once dead.
        if (isInvincible || GameManager.instance.gamestate != GameState.游戏中) return;
        if (isDead) return;

        // Damage is subtracted as given; curHp is clamped to 0 only on death.
        curHp -= ap.damage;
        // Asks the game panel for a health bar on every landed hit, placed 1.3 above the NPC.
        Singleton<UIManager>.mInstance.uiGamePanel.CreatEnemyBlood(this, new Vector3(0, 1.3f, 0));

        if (curHp <= 0)
        {
            //同伴死亡 关卡失败
            curHp = 0;
            isDead = true;
            ChangeNpcState(NPCState.死亡);
            // Once the state leaves 游戏中, this Update and any further hits stop, since both check
            // for it.
            GameManager.instance.gamestate = GameState.失败;
            Singleton<UIManager>.mInstance.uiGamePanel.SetGameWin(false);
        }
        else if (curState == NPCState.待机 || curState == NPCState.行走)
        {
            // An action in progress is not interrupted.
            ChangeNpcState(NPCState.受伤);
        }
    }

    /// <summary>
    /// 复活：回满血，死了的从待机或中断的行走继续
    /// </summary>
    public void SetRelive()
    {
        // Health is refilled even when the NPC is alive.
        curHp = HP;
        if (isDead)
        {
            isDead = false;
            // An interrupted action is dropped rather than replayed; only a pending walk goes on
            // toward its saved point.
            if (isDoEvent && curEvent != NpcEventType.移动到某个点)
            {
                isDoEvent = false;
            }
            ChangeNpcState(isDoEvent ? NPCState.行走 : NPCState.待机);
        }
    }
}
