/*
 * Wraps an action found among nested components so it can sit on a GameObject and act as an action
 * itself. Setup, Teardown, Skip, Execute and Undo all forward to the wrapped action, and Position
 * gives the object's world position.
 */
using Chinchillada.Foundation;
using UnityEngine;

namespace Forgotten.EventSystem
{
    public class ActionComponent : ChinchilladaBehaviour, IAction
    {
        [SerializeField, FindNestedComponents]
        private IAction action;
        
        public IAction Action { get => action; set => action = value; }

        public Vector3 Position => transform.position;

        public void Setup()    { action.Setup();    }
        public void Teardown() { action.Teardown(); }

        public bool Skip { get { return action.Skip; } set { action.Skip = value; } }
        
        public void Execute()  { Action.Execute();  }
        public void Undo()     { Action.Undo();     }
    }
}
