/*
 * Role selection screen that shows a carousel of role Transforms held in roleList. After each
 * arrow switch, index 0 of the list is the displayed role, which DOTween slides into rolePos over
 * 0.2 seconds. The shared DataManager.isClickBtn flag is cleared when an arrow is accepted and set
 * again when the tween completes, so moves cannot overlap. Start connects the drag callbacks,
 * places the carousel for curPlayerI and wires four buttons to one handler. OnEnable opens the
 * click gate and pushes this panel onto the UI stack.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using DG.Tweening;
//角色选择界面
public class PanelRoleMess : MonoBehaviour {
    //升级按钮
    public Button upgradeBtn;
    //天赋按钮
    public Button talentBtn;
    //左箭头
    public Button LeftBtn;
    //右箭头
    public Button RightBtn;
    //角色旋转控件
    public SlideEventTrigger roleRote;
    //物体父对象
    [NonSerialized]
    public Transform role;
    public Transform role1;
    public Transform role2;
    //物体列表
    public List<Transform> roleList;
    //物体pos
    public Transform rolePos;
    //左 pos
    public Transform roleLeftPos;
    //右 pos
    public Transform roleRightPos;
    //每次都交换的角色
    private Transform roleTemp;

    void OnEnable()
    {
        DataManager.Instance.isClickBtn = true;
        Singleton<UIManager>.mInstance.PushUIPanelStack(EnumUIType.PanelRoleMess);
    }
    void OnDisable()
    {
    }
    void Start () {
        // The drag callbacks rotate role, which SetRoleMessInit assigns on the next line.
        roleRote.setMoveAction(OnClickMoveX, OnClickMoveY);
        SetRoleMessInit();
        //升级按钮
        EventTriggerListener.Get(upgradeBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        //天赋按钮
        EventTriggerListener.Get(talentBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        //切换按钮
        EventTriggerListener.Get(LeftBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(RightBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
    }
	
	void Update () {
	
	}

    void OnButtonClick(GameObject go, object _args, params object[] _params)
    {
        if (go == upgradeBtn.gameObject)
        {
            SetRoleUpgrade();
        }
        else if (go == talentBtn.gameObject)
        {
            GoTalentPanel();
        }
        else if (go == LeftBtn.gameObject)
        {
            // While a 0.2-second tween runs, further arrow clicks are ignored until its OnComplete
            // sets isClickBtn back to true.
            if (DataManager.Instance.isClickBtn)
            {
                DataManager.Instance.isClickBtn = false;
                SetLeft();
            }
        }
        else if (go == RightBtn.gameObject)
        {
            if (DataManager.Instance.isClickBtn)
            {
                DataManager.Instance.isClickBtn = false;
                SetRight();
            }
        }
    }
    void SetRoleMessInit()
    {
        // When curPlayerI is 0, roleList[0] is shown as it is. When it is 1, a single left shift
        // brings the second role to index 0, using the same tween and gate reset.
        if (DataManager.Instance.curPlayerI == 0)
        {
            role = roleList[0];
        }
        else if(DataManager.Instance.curPlayerI == 1)
        {
            SetLeft();
        }
    }
    void SetRoleUpgrade()
    {

    }
    void GoTalentPanel()
    {
        // Closes whichever panel is on top of the UI stack, then opens PanelTalent.
        Singleton<UIManager>.mInstance.CloseUI(Singleton<UIManager>.mInstance.GetPopUIPanelStack());
        Singleton<UIManager>.mInstance.OpenUI(EnumUIType.PanelTalent);
    }
    //左
    void SetLeft()
    {
        // Example: [A,B,C] becomes [B,C,A]. A slides to roleLeftPos, while B snaps to roleRightPos
        // and slides to rolePos.
        roleTemp = roleList[0];
        roleTemp.DOLocalMove(roleLeftPos.localPosition, 0.2f);
        roleList.Remove(roleList[0]);
        roleList.Add(roleTemp);
        role = roleList[0];
        role.localPosition = roleRightPos.localPosition;
        role.DOLocalMove(rolePos.localPosition, 0.2f).OnComplete(() =>
        {
            DataManager.Instance.isClickBtn = true;
        });
    }
    //右
    void SetRight()
    {
        // Example: [A,B,C] becomes [C,A,B]. A, still at index 0 before the list changes, slides to
        // roleRightPos, while C snaps to roleLeftPos and slides in.
        roleTemp = roleList[roleList.Count - 1];
        roleList[0].DOLocalMove(roleRightPos.localPosition, 0.2f);
        roleList.Remove(roleList[roleList.Count - 1]);
        roleList.Insert(0, roleTemp);
        role = roleList[0];
        role.localPosition = roleLeftPos.localPosition;
        role.DOLocalMove(rolePos.localPosition, 0.2f).OnComplete(()=> 
        {
            DataManager.Instance.isClickBtn = true;
        });
    }
    public void OnClickMoveX(float coefficient)
    {
        Vector2 v2d = Vector2.zero;
        v2d.x = coefficient;
        // A horizontal drag spins role about the world Y axis by half the coefficient, negated: a
        // coefficient of 10 turns it by -5 degrees.
        role.Rotate(new Vector3(0, -v2d.x, 0) * 0.5f, Space.World);
    }
    public void OnClickMoveY(float coefficient)
    {
        Vector2 v2d = Vector2.zero;
        v2d.y = coefficient;
        role.Rotate(new Vector3(0, 0, 0) * 0.5f, Space.World);
    }
}
