// Stand-in for UnityEngine.EventSystems (no Unity here): the pointer handler interfaces, PointerEventData and EventSystem; the start's click, press and release commands deliver the events.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
    public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }

    public class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() { return isActiveAndEnabled; }
    }

    public class BaseEventData
    {
        /// <summary>
        /// The event system is ignored, so selectedObject is a plain property here, while Unity's
        /// reads and sets the EventSystem's selected object.
        /// </summary>
        public BaseEventData(EventSystem eventSystem) { }
        public bool used { get; private set; }
        public void Use() { used = true; }
        public GameObject selectedObject { get; set; }
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left = 0, Right = 1, Middle = 2 }

        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

        public int pointerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public Vector2 pressPosition { get; set; }
        public int clickCount { get; set; }
        public float clickTime { get; set; }
        public bool dragging { get; set; }
        public InputButton button { get; set; }
        public GameObject pointerEnter { get; set; }
        public GameObject pointerPress { get; set; }
        public GameObject pointerDrag { get; set; }
        public GameObject rawPointerPress { get; set; }
    }

    public class BaseRaycaster : UIBehaviour { }

    public class EventSystem : UIBehaviour
    {
        static EventSystem fallback;
        static EventSystem active;

        // The scene's enabled EventSystem, or one kept by the stand-in when the scene holds none.
        public static EventSystem current
        {
            get
            {
                // Unity gives null when no EventSystem is enabled, so code that checks current for
                // null never meets that case here.
                if (active != null) return active;
                if (fallback == null)
                {
                    var go = new GameObject("EventSystem", false);
                    fallback = go.AddComponent<EventSystem>();
                }
                return fallback;
            }
            set { active = value; }
        }

        public GameObject currentSelectedGameObject { get; private set; }

        /// <summary>
        /// Only stores the object here, with no OnSelect or OnDeselect sent, as Unity's does.
        /// </summary>
        public void SetSelectedGameObject(GameObject selected) { currentSelectedGameObject = selected; }

        void OnEnable() { active = this; }

        void OnDisable() { if (active == this) active = null; }

        // True while a pressed finger (the press command) lies on a UI object.
        public bool IsPointerOverGameObject() { return Input.IsOverUI(-1); }

        public bool IsPointerOverGameObject(int pointerId) { return Input.IsOverUI(pointerId); }
    }

    // Delivers a pointer event as Unity's ExecuteEvents.ExecuteHierarchy does: to the nearest object, from the target up, holding a handler.
    public static class ExecuteEvents
    {
        internal static GameObject ExecuteHierarchy<T>(GameObject root, PointerEventData data, System.Action<T, PointerEventData> call) where T : class, IEventSystemHandler
        {
            for (Transform t = root.transform; t != null; t = t.parentTransform)
            {
                var handlers = new List<T>();
                foreach (Component c in t.go.components.ToArray())
                {
                    T h = c as T;
                    Behaviour b = c as Behaviour;
                    if (h != null && !c.destroyed && (b == null || b.isActiveAndEnabled)) handlers.Add(h);
                }
                if (handlers.Count == 0) continue;
                foreach (T h in handlers)
                {
                    try { call(h, data); }
                    catch (System.Exception e) { Engine.ReportException(e); }
                }
                return t.go;
            }
            return null;
        }
    }
}
