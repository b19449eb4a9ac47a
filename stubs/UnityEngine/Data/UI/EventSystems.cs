// Stand-in for UnityEngine.EventSystems: the handler interfaces, event data, the current EventSystem (no pointer
// input arrives by itself) and ExecuteEvents, which delivers an event to the handlers on a GameObject.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
    public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }
    public interface IDeselectHandler : IEventSystemHandler { void OnDeselect(BaseEventData eventData); }
    public interface ISubmitHandler : IEventSystemHandler { void OnSubmit(BaseEventData eventData); }

    public class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive()
        {
            return isActiveAndEnabled;
        }

    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem)
        {
            currentEventSystem = eventSystem;
        }

        public EventSystem currentEventSystem { get; private set; }
        public bool used { get; private set; }

        public GameObject selectedObject
        {
            get { return currentEventSystem == null ? null : currentEventSystem.currentSelectedGameObject; }
            set
            {
                if (currentEventSystem != null)
                {
                    currentEventSystem.SetSelectedGameObject(value, this);
                }
            }
        }

        public void Use()
        {
            used = true;
        }

    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton
        {
            Left = 0,
            Right = 1,
            Middle = 2,
        }

        public PointerEventData(EventSystem eventSystem)
            : base(eventSystem)
        {
        }

        public int pointerId { get; set; } = -1;
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public Vector2 pressPosition { get; set; }
        public InputButton button { get; set; }
        public int clickCount { get; set; }
        public bool dragging { get; set; }
        public GameObject pointerPress { get; set; }
        public GameObject pointerDrag { get; set; }
    }

    public class EventSystem : UIBehaviour
    {
        private static readonly List<EventSystem> sSystems = new List<EventSystem>();
        private GameObject mSelected;

        public static EventSystem current
        {
            get
            {
                sSystems.RemoveAll(s => s == null);
                return sSystems.Count > 0 ? sSystems[0] : null;
            }
            set
            {
                sSystems.Remove(value);
                if (value != null)
                {
                    sSystems.Insert(0, value);
                }
            }
        }

        public GameObject currentSelectedGameObject { get { return mSelected; } }
        public bool alreadySelecting { get; private set; }

        protected virtual void OnEnable()
        {
            if (!sSystems.Contains(this))
            {
                sSystems.Add(this);
            }
        }

        protected virtual void OnDisable()
        {
            sSystems.Remove(this);
        }

        public void SetSelectedGameObject(GameObject selected)
        {
            SetSelectedGameObject(selected, new BaseEventData(this));
        }

        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
        {
            // A call made while a selection is in progress returns silently here, while Unity logs
            // an error for it before returning.
            if (alreadySelecting || selected == mSelected)
            {
                return;
            }
            alreadySelecting = true;
            ExecuteEvents.Execute(mSelected, pointer, ExecuteEvents.deselectHandler);
            mSelected = selected;
            ExecuteEvents.Execute(mSelected, pointer, ExecuteEvents.selectHandler);
            alreadySelecting = false;
        }

        /// <summary>
        /// Always false in this stub, wherever the pointer is, while Unity asks the current input
        /// module whether the pointer is over a UI object.
        /// </summary>
        public bool IsPointerOverGameObject()
        {
            return false;
        }

    }

    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

        public static readonly EventFunction<IPointerClickHandler> pointerClickHandler = (h, e) => h.OnPointerClick((PointerEventData)e);
        public static readonly EventFunction<IPointerDownHandler> pointerDownHandler = (h, e) => h.OnPointerDown((PointerEventData)e);
        public static readonly EventFunction<IPointerUpHandler> pointerUpHandler = (h, e) => h.OnPointerUp((PointerEventData)e);
        public static readonly EventFunction<IBeginDragHandler> beginDragHandler = (h, e) => h.OnBeginDrag((PointerEventData)e);
        public static readonly EventFunction<IDragHandler> dragHandler = (h, e) => h.OnDrag((PointerEventData)e);
        public static readonly EventFunction<IEndDragHandler> endDragHandler = (h, e) => h.OnEndDrag((PointerEventData)e);
        public static readonly EventFunction<ISelectHandler> selectHandler = (h, e) => h.OnSelect(e);
        public static readonly EventFunction<IDeselectHandler> deselectHandler = (h, e) => h.OnDeselect(e);
        public static readonly EventFunction<ISubmitHandler> submitHandler = (h, e) => h.OnSubmit(e);

        private static List<T> Handlers<T>(GameObject target) where T : IEventSystemHandler
        {
            List<T> list = new List<T>();
            if (target == null || !target.activeInHierarchy)
            {
                return list;
            }
            foreach (Component c in target.GetComponents<Component>())
            {
                Behaviour b = c as Behaviour;
                if (c is T handler && (b == null || b.isActiveAndEnabled))
                {
                    list.Add(handler);
                }
            }
            return list;
        }

        public static bool CanHandleEvent<T>(GameObject go) where T : IEventSystemHandler
        {
            return Handlers<T>(go).Count > 0;
        }

        /// <summary>
        /// In this stub a handler that throws stops the loop and the exception reaches the caller,
        /// while Unity catches each handler's exception, logs it and goes on to the next handler.
        /// </summary>
        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            List<T> handlers = Handlers<T>(target);
            foreach (T handler in handlers)
            {
                functor(handler, eventData);
            }
            return handlers.Count > 0;
        }

        public static GameObject GetEventHandler<T>(GameObject root) where T : IEventSystemHandler
        {
            for (Transform t = root == null ? null : root.transform; t != null; t = t.parent)
            {
                if (CanHandleEvent<T>(t.gameObject))
                {
                    return t.gameObject;
                }
            }
            return null;
        }

        public static GameObject ExecuteHierarchy<T>(GameObject root, BaseEventData eventData, EventFunction<T> callbackFunction) where T : IEventSystemHandler
        {
            GameObject handler = GetEventHandler<T>(root);
            if (handler != null)
            {
                Execute(handler, eventData, callbackFunction);
            }
            return handler;
        }
    }
}
