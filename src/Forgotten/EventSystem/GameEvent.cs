/*
 * A plain event: named lists of conditions and actions plus an Executed flag. TryExecute checks
 * the conditions in order, stops at the first unsatisfied one, and only when all pass runs every
 * action and sets Executed; Undo reverses the actions last to first and clears the flag.
 * ForceExecute runs all actions with no condition or skip checks. A condition's or action's Skip
 * flag counts only while EventManager's static skip mode is on, and verbose mode logs each
 * satisfied condition and executed action.
 */
using FMODUnity;
using JetBrains.Annotations;
using Sirenix.OdinInspector;
using Sirenix.Serialization;
using System;
using System.Collections.Generic;
using UnityEngine;
using Chinchillada.Foundation;

namespace Forgotten.EventSystem
{
   [Serializable]
   public class GameEvent : IGameEvent, IUndoable
   {
      #region Auto-properties
      [field: SerializeField]
      public string Name { get; set; }

      [field: SerializeField, ShowIf("@Forgotten.EventSystem.EventManager.SkipModeStatic")]
      public bool Skip { get; set; }

      public bool Executed { get; private set; }

      [field: SerializeField, FindNestedComponents]
      public List<ICondition> Conditions { get; } = new();

      [field: OdinSerialize, FindNestedComponents]
      public List<IAction> Actions { get; } = new();
      #endregion

      /// <summary>
      /// Conditions are set up before actions; a throwing item logs the event name and its index,
      /// and the bare throw passes the original exception on unchanged.
      /// </summary>
      public void Setup()
      {
         for (var i = 0; i < Conditions.Count; i++)
         {
            var condition = Conditions[i];

            try
            {
               condition.Setup();
            }
            catch (Exception)
            {
               Debug.LogError($"Error in {Name} for condition at {i}:");
               throw;
            }
         }

         for (var i = 0; i < Actions.Count; i++)
         {
            var action = Actions[i];

            try
            {
               action.Setup();
            }
            catch (Exception)
            {
               Debug.LogError($"Error in {Name} for action at {i}:");
               throw;
            }
         }
      }

      /// <summary>
      /// A failed condition returns false and leaves Executed as it was; an action exception
      /// propagates after being logged.
      /// </summary>
      public bool TryExecute()
      {
         if (!EvaluateConditions())
            return false;

         ExecuteActions();

         return true;
      }

      /// <summary>
      /// Does nothing unless executed; undoing from the last action back to the first unwinds the
      /// effects in the reverse of the order they were applied.
      /// </summary>
      public void Undo()
      {
         if (!Executed)
            return;

         for (var i = Actions.Count - 1; i >= 0; i--)
            Actions[i].Undo();

         Executed = false;
      }

      private static void Setup(IEnumerable<IHasLifetime> items)
      {
         foreach (var item in items)
            item.Setup();
      }

      private static void Teardown(IEnumerable<IHasLifetime> items)
      {
         foreach (var item in items)
            item.Teardown();
      }

      /// <summary>
      /// Toggles the event: an executed event is undone, otherwise execution is attempted with its
      /// conditions checked.
      /// </summary>
      public void InvokeUndo()
      {
         if (Executed)
         {
            Undo();
            return;
         }

         TryExecute();
      }

      /// <summary>
      /// Ignores conditions and Skip flags and has no logging wrapper, so a throwing action leaves
      /// Executed unset.
      /// </summary>
      public void ForceExecute()
      {
         foreach (var action in Actions)
            action.Execute();

         Executed = true;
      }

      /// <summary>
      /// Clears only the flag; the actions' effects stay, so the event can run again, which
      /// RepeatableGameEvent relies on for its children.
      /// </summary>
      public void ForgetExecution()
      {
         Executed = false;
      }

      public T Accept<T>(IGameEventVisitor<T> visitor)
      {
         return visitor.GameEvent(this);
      }

      /// <summary>
      /// Stops at the first false result, so later conditions are neither evaluated nor have their
      /// Satisfied flag refreshed.
      /// </summary>
      public bool EvaluateConditions()
      {
         for (var i = 0; i < Conditions.Count; i++)
         {
            try
            {
               var condition = Conditions[i];
               if (!EvaluateCondition(condition))
                  return false;
            }
            catch (Exception)
            {
               Debug.LogError($"Error in {Name} in {nameof(ICondition)} at index: {i}");
               throw;
            }
         }

         return true;
      }
      /// <summary>
      /// If action i throws, actions before it have already run and Executed stays unset.
      /// </summary>
      public void ExecuteActions()
      {
         for (var i = 0; i < Actions.Count; i++)
         {
            try
            {
               var action = Actions[i];
               ExecuteAction(action);
            }
            catch (Exception)
            {
               Debug.LogError($"Error in {Name} in {nameof(IAction)} at index: {i}");
               throw;
            }
         }

         Executed = true;
      }
      /// <summary>
      /// A skipped condition counts as satisfied without calling IsSatisfied; otherwise the result
      /// is also stored on the condition's Satisfied flag.
      /// </summary>
      private bool EvaluateCondition(ICondition condition)
      {
         if (condition.Skip && EventManager.SkipModeStatic)
            return true;

         condition.Satisfied = condition.IsSatisfied();
         if (!condition.Satisfied)
            return false;

         if (EventManager.VerboseModeStatic)
            Debug.Log("Condition " + condition.GetType().Name + " on " + Name + " is satisfied!");

         return true;
      }
      /// <summary>
      /// A skipped action is not run, yet it does not stop ExecuteActions from marking the event
      /// executed.
      /// </summary>
      void ExecuteAction(IAction action)
      {
         if (action.Skip && EventManager.SkipModeStatic)
            return;

         action.Execute();

         if (EventManager.VerboseModeStatic)
            Debug.Log("Action " + action.GetType().Name + " on " + Name + " was executed!");
      }

      /// <summary>
      /// Has no caller in code; UsedImplicitly keeps it from being reported as unused, and it
      /// supplies a label matching what InvokeUndo will do.
      /// </summary>
      [UsedImplicitly]
      private string GetExecuteUndoBtnName()
      {
         return Executed ? "Undo" : "Try Invoke Actions";
      }

      private Color GetColorFromExecutedState() => Executed ? Color.green : Color.red;
   }
}
