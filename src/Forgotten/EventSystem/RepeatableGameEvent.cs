/*
 * A container event that can fire any number of times: each TryExecute checks its own conditions
 * and, if they pass, tries every child that is neither marked executed nor skipped, then clears
 * that child's flag so it can run again next time. Returning false keeps it from ever reporting
 * success to its caller. Undo, ForceExecute and ForgetExecution forward to every child. Executed
 * has a public setter but is never changed here.
 */
using Sirenix.OdinInspector;
using System.Collections.Generic;
using UnityEngine;
using Chinchillada.Foundation;

namespace Forgotten.EventSystem
{
   public class RepeatableGameEvent : IGameEvent, IUndoable
   {
      #region Properties

      [field: SerializeField]
      public string Name { get; set; }

      [field: SerializeField, ShowIf("@Forgotten.EventSystem.EventManager.SkipModeStatic")]
      public bool Skip { get; set; }

      public bool Executed { get; set; }

      [field: SerializeField, FindNestedComponents]
      public List<ICondition> Conditions { get; } = new();

      [field: SerializeField, FindNestedComponents]
      public List<IGameEvent> Events { get; } = new();

      #endregion

      #region Interface Implementation

      public void Setup()
      {
         foreach (var condition in Conditions)
            condition.Setup();

         foreach (var gameEvent in Events)
            gameEvent.Setup();
      }

      public bool TryExecute()
      {
         // Check if conditions are met
         var allConditionsSatisfied = true;
         // Skipped conditions are passed over, and the first unsatisfied one ends the loop.
         foreach (var condition in Conditions)
         {
            if (condition.Skip && EventManager.SkipModeStatic)
               continue;

            condition.Satisfied = condition.IsSatisfied();
            if (!condition.Satisfied)
            {
               allConditionsSatisfied = false;
               break;
            }

            if (condition.Satisfied && EventManager.VerboseModeStatic)
               Debug.Log("Condition " + condition.GetType().Name + " in RepeatableEvent " + Name + " executed!");
         }

         // If conditions weren't met - do nothing
         if (!allConditionsSatisfied)
            return false;

         // Execute all Events in the list that weren't already executed
         foreach (var gameEvent in Events)
         {
            // Children run here are reset below, so only a flag set elsewhere, such as by a
            // force-execute, keeps a child out.
            if (gameEvent.Executed)
               continue;

            if (gameEvent.Skip && EventManager.SkipModeStatic)
               continue;

            // ForgetExecution follows whether or not the child ran; for a GameEvent it only clears
            // the flag, so effects of a successful run stay.
            if (gameEvent.TryExecute() && EventManager.VerboseModeStatic)
               Debug.Log("GameEvent " + gameEvent.Name + " in RepeatableEvent " + Name + " executed!");

            // Forget because we're repeatable
            gameEvent.ForgetExecution();
         }

         // Never return true - we will be repeated in the next cycle
         return false;
      }

      public void Undo()
      {
         foreach (var gameEvent in Events)
            gameEvent.Undo();
      }

      /// <summary>
      /// Children stay marked executed afterwards, so later TryExecute calls pass over them until
      /// their flags are cleared.
      /// </summary>
      public void ForceExecute()
      {
         foreach (var gameEvent in Events)
            gameEvent.ForceExecute();
      }

      public void ForgetExecution()
      {
         foreach (var gameEvent in Events)
            gameEvent.ForgetExecution();
      }

      public T Accept<T>(IGameEventVisitor<T> visitor)
      {
         return visitor.Repeatable(this);
      }

      #endregion
   }
}
