/*
 * Passes each drag's pointer movement since the last drag event, split by axis, to two callbacks.
 * setMoveAction must run before any drag, since both callbacks are invoked unchecked.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 滑动区域：拖动时把 X、Y 方向的移动量交给回调（转动展示的角色模型）
/// </summary>
public class SlideEventTrigger : MonoBehaviour, IDragHandler
{
    private Action<float> moveXAction;
    private Action<float> moveYAction;

    public void setMoveAction(Action<float> moveX, Action<float> moveY)
    {
        moveXAction = moveX;
        moveYAction = moveY;
    }

    public void OnDrag(PointerEventData eventData)
    {
        moveXAction(eventData.delta.x);
        moveYAction(eventData.delta.y);
    }
}
