/*
 * Keeps UI selection from being lost. After each frame's updates, if the EventSystem has nothing
 * selected, the most recently pushed recoverable is asked to restore the selection.
 */
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;

namespace Forgotten
{
    public class SelectionRecoverer : SerializedMonoBehaviour
    {
        [SerializeField] 
        private Stack<ISelectionRecoverable> selectionRecoverables = new Stack<ISelectionRecoverable>();
        
        private void LateUpdate()
        {
            if (UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject == null)
            {
                SelectTop();
            }
        }

        public void Push(ISelectionRecoverable recoverable)
        {
            selectionRecoverables.Push(recoverable);
        }
        
        public void Pop()
        {
            // Stack.Pop throws InvalidOperationException when nothing has been pushed.
            selectionRecoverables.Pop();
        }

        public void SelectTop()
        {
            // With an empty stack, nothing is restored.
            if (selectionRecoverables.Count == 0)
            {
                return;
            }
            
            selectionRecoverables.Peek().RecoverSelection();
        }
    }
}
