// Stand-in for UnityEngine.EventSystems handler interfaces and event data, with the dispatch the event system does (to active, enabled handlers on an object or up its parents).
using System;
using System.Linq;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
    public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }
    public interface IDeselectHandler : IEventSystemHandler { void OnDeselect(BaseEventData eventData); }
    public interface ISubmitHandler : IEventSystemHandler { void OnSubmit(BaseEventData eventData); }

    public class BaseEventData
    {
        private readonly EventSystem eventSystem;

        public BaseEventData(EventSystem eventSystem) => this.eventSystem = eventSystem;

        public GameObject selectedObject => eventSystem != null ? eventSystem.currentSelectedGameObject : null;
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

        public Vector2 position { get; set; }

        /// <summary>The camera of the canvas pressed on; null for a screen-space overlay canvas.</summary>
        public Camera pressEventCamera => null;
    }

    internal static class UIEvents
    {
        /// <summary>Sends to every active, enabled handler on the object; true when one took it.</summary>
        internal static bool Execute<T>(GameObject target, Action<T> send) where T : IEventSystemHandler
        {
            if (target == null || !target.activeInHierarchy) return false;
            var handlers = target.GetComponents<T>().Where(h => !(h is Behaviour b) || b.isActiveAndEnabled).ToArray();
            foreach (var handler in handlers) Engine.Guarded(() => send(handler));
            return handlers.Length > 0;
        }

        /// <summary>Sends to the first object from the target up its parents that handles it; returns that object.</summary>
        internal static GameObject ExecuteHierarchy<T>(GameObject target, Action<T> send) where T : IEventSystemHandler
        {
            for (var t = target != null ? target.transform : null; t != null; t = t.parent)
                if (Execute(t.gameObject, send)) return t.gameObject;
            return null;
        }
    }
}
