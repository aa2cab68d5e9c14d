/*
 * A scene component wrapping an inner event, a GameEvent by default, and forwarding name, skip,
 * executed state, setup, undo and force-execution to it. TryExecute adds two things: it invokes
 * the serialized UnityEvent only when the inner event reports success, and it logs any exception
 * and returns false instead of letting it escape. Visitors reach it through Component and usually
 * continue into Event.
 */
using System;
using Melvilia.Forgotten.EventSystem;
using Chinchillada.Foundation;
using UnityEngine;
using UnityEngine.Events;

namespace Forgotten.EventSystem
{
   public class GameEventComponent : ChinchilladaBehaviour, IGameEvent, IUndoable, IGameEventComponent
   {
      [SerializeField] private EventGizmoSettings gizmoSettings;

      [SerializeField]
      private UnityEvent executeEvent = new();

      [FindNestedComponents]
      public IGameEvent gameEvent = new GameEvent();

      public IGameEvent Event => gameEvent;
      #region Properties

      public string Name
      {
         get => gameEvent.Name;
         set => gameEvent.Name = value;
      }

      public bool Skip
      {
         get => gameEvent.Skip;
         set => gameEvent.Skip = value;
      }

      public bool Executed => gameEvent.Executed;

      /// <summary>
      /// Turns off the component's enabled flag only; the inner event's state is untouched.
      /// </summary>
      public void Disable()
      {
         enabled = false;
      }

      #endregion

      #region Events

      /// <summary>
      /// Wraps each Action as a UnityEvent listener through its Invoke method; removal builds a
      /// delegate with the same target and method, so it matches the one added.
      /// </summary>
      public event Action ExecuteEvent
      {
         add => executeEvent.AddListener(value.Invoke);
         remove => executeEvent.RemoveListener(value.Invoke);
      }

      public void Setup()
      {
         gameEvent.Setup();
      }

      #endregion

      #region Interface Implementation

      /// <summary>
      /// Exceptions from conditions or actions, which GameEvent logs and rethrows, end here, so a
      /// throwing event reads as not executed and the UnityEvent is not raised.
      /// </summary>
      public bool TryExecute()
      {
         try
         {
            var executed = gameEvent.TryExecute();
            if (executed)
               executeEvent.Invoke();

            return executed;
         }
         catch (Exception exception)
         {
            Debug.LogException(exception);
            return false;
         }
      }

      public void Undo()
      {
         gameEvent.Undo();
      }

      public void ForceExecute()
      {
         gameEvent.ForceExecute();
      }

      public void ForgetExecution()
      {
         gameEvent.ForgetExecution();
      }

      public T Accept<T>(IGameEventVisitor<T> visitor)
      {
         return visitor.Component(this);
      }

      #endregion

      #region Gizmos

      private void DrawGizmos()
      {
      }

      /// <summary>
      /// Nothing is drawn without settings; ShowAlways draws here, ShowWhenSelected in
      /// OnDrawGizmosSelected.
      /// </summary>
      private void OnDrawGizmos()
      {
         if (gizmoSettings == null)
            return;

         if (gizmoSettings.Mode == GizmosMode.ShowAlways)
            DrawGizmos();
      }

      private void OnDrawGizmosSelected()
      {
         if (gizmoSettings == null)
            return;

         if (gizmoSettings.Mode == GizmosMode.ShowWhenSelected)
            DrawGizmos();
      }

      #endregion
   }
}
