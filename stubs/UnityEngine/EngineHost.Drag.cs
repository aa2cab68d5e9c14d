// Host-only members (Unity has none of these): a whole pointer drag of one UI object onto another, as the event system sends it.
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static partial class EngineHost
    {
        /// <summary>
        /// Drags the active object of that name from where it is onto the active target (found once the drag has begun):
        /// begin drag, pointer enter on the target and its parents, drag and end drag at the target's position (screen
        /// points are world points on an overlay canvas), then pointer exit there. False when either is missing.
        /// </summary>
        public static bool DragOnto(string name, string targetName)
        {
            var dragged = GameObject.Find(name);
            if (dragged == null || !BeginDrag(name, dragged.transform.position)) return false;
            var target = GameObject.Find(targetName);
            var position = target != null ? (Vector2)target.transform.position : (Vector2)dragged.transform.position;
            if (target != null) PointerEnter(targetName);
            Drag(name, position);
            EndDrag(name, position);
            var data = PointerData(position);
            for (var t = target != null ? target.transform : null; t != null; t = t.parent)
                UIEvents.Execute<IPointerExitHandler>(t.gameObject, h => h.OnPointerExit(data));
            return target != null;
        }
    }
}
