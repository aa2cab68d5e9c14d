// Host-only members (Unity has none of these): the pointer and selection events the event system would send from a real mouse or pad.
using System;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static partial class EngineHost
    {
        /// <summary>The pointer enters the active GameObject of that name: its handlers and its parents' get OnPointerEnter.</summary>
        public static bool PointerEnter(string name) => SendUp<IPointerEnterHandler>(name, (h, d) => h.OnPointerEnter(d));

        /// <summary>The pointer leaves the active GameObject of that name: its handlers and its parents' get OnPointerExit.</summary>
        public static bool PointerExit(string name) => SendUp<IPointerExitHandler>(name, (h, d) => h.OnPointerExit(d));

        /// <summary>Pointer down, up and click go to the first object from the named one up its parents that handles them.</summary>
        public static bool PointerDown(string name) => SendFirst<IPointerDownHandler>(name, (h, d) => h.OnPointerDown(d));

        public static bool PointerUp(string name) => SendFirst<IPointerUpHandler>(name, (h, d) => h.OnPointerUp(d));
        public static bool PointerClick(string name) => SendFirst<IPointerClickHandler>(name, (h, d) => h.OnPointerClick(d));

        /// <summary>A drag of the named object with the pointer at a screen position.</summary>
        public static bool BeginDrag(string name, Vector2 position) => SendFirst<IBeginDragHandler>(name, (h, d) => h.OnBeginDrag(d), position);

        public static bool Drag(string name, Vector2 position) => SendFirst<IDragHandler>(name, (h, d) => h.OnDrag(d), position);
        public static bool EndDrag(string name, Vector2 position) => SendFirst<IEndDragHandler>(name, (h, d) => h.OnEndDrag(d), position);

        /// <summary>Submits the current selection (a pad's confirm button).</summary>
        public static bool Submit()
        {
            var selected = EventSystem.current != null ? EventSystem.current.currentSelectedGameObject : null;
            return UIEvents.ExecuteHierarchy<ISubmitHandler>(selected, h => h.OnSubmit(new BaseEventData(EventSystem.current))) != null;
        }

        private static PointerEventData PointerData(Vector2? position) =>
            new PointerEventData(EventSystem.current) { position = position ?? (Vector2)Input.mousePosition };

        private static bool SendUp<T>(string name, Action<T, PointerEventData> send) where T : IEventSystemHandler
        {
            var target = GameObject.Find(name);
            var data = PointerData(null);
            var handled = false;
            for (var t = target != null ? target.transform : null; t != null; t = t.parent)
                handled |= UIEvents.Execute<T>(t.gameObject, h => send(h, data));
            return handled;
        }

        private static bool SendFirst<T>(string name, Action<T, PointerEventData> send, Vector2? position = null) where T : IEventSystemHandler
        {
            var data = PointerData(position);
            return UIEvents.ExecuteHierarchy<T>(GameObject.Find(name), h => send(h, data)) != null;
        }
    }
}
