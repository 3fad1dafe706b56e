/*
 * Runs a boss catch skill while this object is enabled, optionally starting an interrupt window
 * first. It keeps the boss facing the target until the boss animator is enabled, then fixes a
 * destination and slides the boss toward it. Success comes when the target is close and in front.
 * Failure comes when the destination is reached or the player is invincible. Each outcome plays a
 * Skill{index}Success or Failed animation and disables this object and its parent.
 */
using UnityEngine;

public class UltimateBossSkillCatch : MonoBehaviour
{
    private UltimateBoss curBoss;
    private Vector3 startCatchPlayerPos;

    public bool isNeedInterrupt;
    [CNName("蓄力时间")]
    public float interruptTime;

    private bool isCanCatch;

    private bool isInit;

    private void Awake()
    {
        curBoss = GetComponentInParent<UltimateBoss>();
    }

    private void OnEnable()
    {
        // isInit stays false until setup ends, so Update does nothing before then.
        isInit = false;
        isCanCatch = false;
        if (isNeedInterrupt)
        {
            curBoss.SetInterrupt(interruptTime, true);
        }
        isInit = true;
    }

    private void Update()
    {
        if (!isInit ||curBoss.isWillDead){
            return;}
        if (!isCanCatch)
        {
            if (curBoss.animator.enabled)
            {
                // The destination is the target's position if it is within the max catch distance.
                // Otherwise it is clamped along the direction to the target: with max 10 and the
                // target 16 away, the point is 10 units toward it.
                if(Vector3.Distance(curBoss.GetTransform().position, curBoss.GetTarget().position) <= curBoss.GetCurSkillMaxCatchDistance())
                {
                    startCatchPlayerPos = curBoss.GetTarget().position;
                }
                else
                {
                    Vector3 _dir = curBoss.GetTarget().position - curBoss.GetTransform().position;                  
                    startCatchPlayerPos = curBoss.GetTransform().position + _dir.normalized * curBoss.GetCurSkillMaxCatchDistance();
                }
                isCanCatch = true;
            }
            else
            {
                //转向
                Vector3 _dir = curBoss.GetTarget().position - curBoss.GetTransform().position;                               
                curBoss.GetTransform().rotation = Quaternion.LookRotation(_dir);
                curBoss.GetTransform().rotation = Quaternion.Euler(0f, curBoss.GetTransform().eulerAngles.y, 0f);
            }
        }
        else
        {
            // Lerping by speed times deltaTime closes a fraction of the remaining gap each frame,
            // so the boss slows as it nears the destination. The 1-unit check below ends the run.
            curBoss.GetTransform().position = Vector3.Lerp(curBoss.GetTransform().position, startCatchPlayerPos, curBoss.GetCurSkillMoveSpeed() * Time.deltaTime);
            curBoss.GetTransform().rotation = Quaternion.LookRotation(startCatchPlayerPos - curBoss.GetTransform().position);
            curBoss.GetTransform().rotation = Quaternion.Euler(0f, curBoss.GetTransform().eulerAngles.y, 0f);

            if (GameSceneManager.Instance.curMoveController.healthController.isInvincible)
            {
                CatchFailed();
                return;
            }

            // Success is checked first, so a target within 2 units and 60 degrees wins even when
            // the destination is also reached.
            if (Vector3.Distance(curBoss.GetTransform().position, curBoss.GetTarget().position) <= 2f && Vector3.Angle(curBoss.GetTransform().forward, curBoss.GetTarget().position - curBoss.GetTransform().position) <= 60f)
            {
                CatchSuccess();
            }
            else if (Vector3.Distance(curBoss.GetTransform().position, startCatchPlayerPos) <= 1f)
            {
                CatchFailed();
            }
        }
    }

    private void CatchSuccess()
    {
        // The boss becomes invincible for the success animation, and this script does not reset
        // it.
        curBoss.isInvincible = true;
        curBoss.animator.Play("Skill" + curBoss.GetCurSkillI() + "Success", -1, 0);

        //成功之后隐藏自己
        gameObject.SetActive(false);
        transform.parent.gameObject.SetActive(false);
    }

    private void CatchFailed()
    {        
        curBoss.animator.Play("Skill" + curBoss.GetCurSkillI() + "Failed", -1, 0);

        //失败之后隐藏自己
        gameObject.SetActive(false);
        transform.parent.gameObject.SetActive(false);
    }
}
