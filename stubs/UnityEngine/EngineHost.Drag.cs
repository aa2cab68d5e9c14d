// Host-only members (Unity has none of these): a whole pointer drag of one UI object onto another, as the event system sends it.
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static partial class EngineHost
    {
        /// <summary>
        /// Drags the active object of that name onto the target, looked up first (active, or hidden until the drag shows
        /// it, as a drop spot): begin drag, pointer enter on the target and its parents once it shows, drag and end drag
        /// at the target's position (screen points are world points on an overlay canvas), then pointer exit there.
        /// False, with nothing dragged, when either is missing; a target still hidden once the drag has begun takes no
        /// pointer, and the drop is the game's to refuse.
        /// </summary>
        public static bool DragOnto(string name, string targetName)
        {
            var dragged = GameObject.Find(name);
            var target = Object.FindObjectsOfType<Transform>(true).FirstOrDefault(t => t.name == targetName);
            if (dragged == null || target == null || !BeginDrag(name, dragged.transform.position)) return false;
            var position = (Vector2)target.position;
            var shown = target.gameObject.activeInHierarchy;
            if (shown) PointerEnter(targetName);
            Drag(name, position);
            EndDrag(name, position);
            var data = PointerData(position);
            for (var t = shown ? target : null; t != null; t = t.parent)
                UIEvents.Execute<IPointerExitHandler>(t.gameObject, h => h.OnPointerExit(data));
            return true;
        }
    }
}
