/*
 * Gives any UI object at most one callback for each touch kind. Get finds or adds the listener on
 * an object, and SetEventHandle stores a handler with its arguments under a kind. When the
 * EventSystem reports a pointer event, the matching method looks up that kind and calls its
 * handler. Kinds with no handler are ignored.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 触摸事件监听：给任意 UI 物体挂上点击/按下/抬起/进入/离开的回调。
/// The handler gets (this object, the PointerEventData, the extra args given to SetEventHandle).
/// </summary>
public class EventTriggerListener : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
{
    class TouchHandle
    {
        public OnTouchEventHandle handle;
        public object[] args;
    }

    /// <summary>
    /// Keyed by touch kind, so each kind holds one handler at a time and its arguments are stored
    /// with it.
    /// </summary>
    private Dictionary<EnumTouchEventType, TouchHandle> handles = new Dictionary<EnumTouchEventType, TouchHandle>();

    /// <summary>
    /// Reuses a listener already on the object, so several callers share one handler table and no
    /// second component is added.
    /// </summary>
    public static EventTriggerListener Get(GameObject go)
    {
        EventTriggerListener listener = go.GetComponent<EventTriggerListener>();
        if (listener == null)
        {
            listener = go.AddComponent<EventTriggerListener>();
        }
        return listener;
    }

    /// <summary>
    /// Replaces the handler of that kind, so setting it again (each OnEnable, a pooled button) does
    /// not call twice.
    /// </summary>
    public void SetEventHandle(EnumTouchEventType type, OnTouchEventHandle handle, params object[] args)
    {
        handles[type] = new TouchHandle { handle = handle, args = args };
    }

    void CallEventHandle(EnumTouchEventType type, PointerEventData eventData)
    {
        TouchHandle touch;
        // A kind that was never set is skipped without error, so an object can listen to clicks
        // only.
        if (handles.TryGetValue(type, out touch))
        {
            touch.handle(gameObject, eventData, touch.args);
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        CallEventHandle(EnumTouchEventType.OnClick, eventData);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        CallEventHandle(EnumTouchEventType.OnDown, eventData);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        CallEventHandle(EnumTouchEventType.OnUp, eventData);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        CallEventHandle(EnumTouchEventType.OnEnter, eventData);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        CallEventHandle(EnumTouchEventType.OnExit, eventData);
    }
}
