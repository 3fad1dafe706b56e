/*
 * Drives a skill's child effects from an animation's normalized time, read each frame from the
 * owning role or, with isPlayerGun, from the current player gun. SkillSteps start in array order
 * as their StartWithAnim times pass, and auto-hide steps hide again at HideWithAnim. When the last
 * step is current and all steps are hidden past its hide time, or otherwise once the animation
 * reaches its end, the object deactivates itself or, for loop attacks, restarts animationName and
 * the step sequence. OnDisable hides every step and restores isAutoMove.
 */
using System;
using UnityEngine;

public class NormalSkill : MonoBehaviour
{
    [Serializable]
    public class ShowEffect
    {
        public Transform targetTF;
        public Transform followTF;
        public Vector3 localOffsetV3;
    }

    [Serializable]
    public class RangeLoopAnimClass
    {
        public bool isRangeLoop;
        [Range(0, 1)]
        public float start;
        [Range(0, 1)]
        public float end;
    }

    [Serializable]
    public class SkillStep
    {
        [Range(0, 1)]
        public float StartWithAnim;
        [Range(0, 1)]
        public float HideWithAnim;
        public bool isAutoHide;
        public Transform skillStepTF;
    }

    //根据Unity动画的归一化时间，随时隐藏自身

    //一般是激活自己，通过播放技能动画控制技能音效和技能特效；
    public RoleBase roleBase;
    public ShowEffect[] showEffects;
    public SkillStep[] SkillSteps;
    public bool isAutoMove;//进入行为的时候是否使用自动移动，方便布局REmove行为不播放技能声音特效
    public bool isPlayerGun;

    bool oriAutoMoveValue;
    public AnimationCurve SkillAnimSpeed = null;//动画播放速度的拐点曲线

    SkillStep CurSkillStep;
    int CurSkillStepI = 0;

    RoleBase[] rolebases;
    AnimatorStateInfo curAnimatorStateInfo;

    public bool isLoopAttack = false;
    [VisibilityWithBool("isLoopAttack", true)]
    public string animationName;

    private bool isAllSonHide;

    void Awake()
    {
        // Takes the first RoleBase that is active and enabled, searching from this object upward;
        // if none is, roleBase keeps its inspector value.
        rolebases = this.GetComponentsInParent<RoleBase>();
        for (int i = 0; i < rolebases.Length; i++)
        {
            if (rolebases[i].isActiveAndEnabled)
            {
                roleBase = rolebases[i];
                break;
            }
        }

        // Kept so OnDisable can put isAutoMove back if it changes while the skill runs.
        oriAutoMoveValue = isAutoMove;
    }

    private void OnEnable()
    {
        // Resetting here makes every enable replay the steps from the first one.
        CurSkillStep = null;
        CurSkillStepI = 0;
    }

    void Update()
    {
        if (isPlayerGun)
        {
            curAnimatorStateInfo = GameSceneManager.Instance.curPlayerGun.animaInfo;
        }
        else
        {
            //确保动画状态的名字匹配是正确的
            if (!roleBase.isNameWithCurStateStype())
                return;
            curAnimatorStateInfo = roleBase.animaInfo;
        }
        // Steps are started before HideSelf runs, so a step started this frame already counts as
        // visible in the all-hidden check.
        SetCheckAnimState();

        HideSelf();
    }

    /// <summary>
    /// 设置和检查动画的状态
    /// </summary>
    void SetCheckAnimState()
    {
        // Every started step is checked, so one whose hide time falls after the next step's start
        // still hides.
        for (int i = 0; i < CurSkillStepI; i++)
        {
            if (SkillSteps[i].isAutoHide && curAnimatorStateInfo.normalizedTime >= SkillSteps[i].HideWithAnim)
                SkillSteps[i].skillStepTF.gameObject.SetActive(false);
        }
        // Only one step can start per frame: with starts at 0.2 and 0.3 and time jumping to 0.5,
        // the first starts now and the second next frame.
        if (CurSkillStepI < SkillSteps.Length && curAnimatorStateInfo.normalizedTime >= SkillSteps[CurSkillStepI].StartWithAnim)
        {

            CurSkillStep = SkillSteps[CurSkillStepI];
            CurSkillStep.skillStepTF.gameObject.SetActive(true);
            CurSkillStepI++;

        }
    }

    /// <summary>
    /// 设置特效跟随的位置
    /// </summary>
    public void SetEffectsFollow()
    {
        for (int i = 0; i < showEffects.Length; i++)
        {
            if (showEffects[i].followTF != null)
            {
                showEffects[i].targetTF.position = showEffects[i].followTF.position;
                // The target snaps to the follow transform's world position, then the offset is
                // added in its parent's space; entries without followTF are skipped.
                showEffects[i].targetTF.localPosition += showEffects[i].localOffsetV3;
            }
        }
    }

    /// <summary>
    /// 手动隐藏自己
    /// </summary>
    void HideSelf()
    {
        //只在自动隐藏上，手动隐藏不能处理
        for (int i = 0; i < SkillSteps.Length; i++)
        {
            // isAllSonHide ends true only when no step object is active; the first active one
            // stops the scan.
            if (SkillSteps[i].skillStepTF.gameObject.activeSelf)
            {
                isAllSonHide = false;
                break;
            }
            else
            {
                isAllSonHide = true;
            }
        }
        // Compared by reference, so this branch runs only after the last step has started.
        if (SkillSteps.Length > 0 && CurSkillStep == SkillSteps[SkillSteps.Length - 1])
        {
            if (isAllSonHide && curAnimatorStateInfo.normalizedTime >= CurSkillStep.HideWithAnim)
            {
                if (isLoopAttack)
                {

                    // Loop attacks wait for the full clip even after the hide time, then replay it
                    // from time zero and restart the step count.
                    if (curAnimatorStateInfo.normalizedTime >= 1)
                    {
                        CurSkillStepI = 0;
                        roleBase.animator.Play(animationName, -1, 0);
                    }
                }
                else
                {
                    this.gameObject.SetActive(false);
                }
            }
        }
        else
        {
            if (curAnimatorStateInfo.normalizedTime >= 1)
            {
                if (isLoopAttack)
                {
                    CurSkillStepI = 0;
                    roleBase.animator.Play(animationName, -1, 0);
                }
                else
                {
                    this.gameObject.SetActive(false);
                }
            }
        }
    }

    void OnDisable()
    {
        for (int i = 0; i < SkillSteps.Length; i++)
        {
            // Hiding every step here leaves the next enable with a clean start.
            SkillSteps[i].skillStepTF.gameObject.SetActive(false);
        }
        isAutoMove = oriAutoMoveValue;
    }
}
