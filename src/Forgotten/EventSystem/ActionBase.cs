/*
 * Base for serializable actions: subclasses supply Execute, while Undo, Setup and Teardown default
 * to no-ops. Skip is shown in the inspector only while the event manager's static skip mode is on.
 */
using Sirenix.OdinInspector;
using UnityEngine;

namespace Forgotten.EventSystem
{
    public abstract class ActionBase : IAction
    {
        [field: SerializeField, ShowIf("@Forgotten.EventSystem.EventManager.SkipModeStatic", null)]
        public bool Skip { get; set; }
        public abstract void Execute();

        public virtual void Undo() { }
        public virtual void Setup() { }
        public virtual void Teardown() { }
    }
}
