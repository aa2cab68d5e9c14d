/*
 * Runs a wrapped game event's actions while the scene's blink animator has the eyes closed.
 * TryExecute only checks the wrapped event's conditions and then starts a coroutine, Executing.
 * That coroutine closes the eyes, runs the actions, waits, reopens the eyes and restores input.
 * Name, Skip, Executed, forcing and undo are all delegated to the wrapped event. Setup must run
 * before TryExecute, because it creates the routine handler that starts the coroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Chinchillada.Foundation;
using Chinchillada.Foundation.Coroutines;
using UnityEngine;

namespace Forgotten.EventSystem
{
	[Serializable]
	public class BlinkEvent : IGameEvent, IUndoable
	{
		[SerializeField, FindComponent(SearchStrategy.InScene)] private BlinkAnimator blink;
		
		[SerializeField, FindNestedComponents]
		private GameEvent gameEvent;

		[SerializeField]
		private float closedEyesDelay;

		[SerializeField] private bool overrideBlinkSpeed;
		[SerializeField] private float blinkSpeedOverride = 1f;

		[SerializeField]
		private float delayBeforeEnablingInput = 0.1f;
		[SerializeField]
		private List<InputSo> disableWhileBlinking = new List<InputSo>();

		/// <summary>
		/// Holds the running coroutine and is null when idle. IsBlinking depends on it, so it also
		/// acts as the guard against starting a second blink.
		/// </summary>
		private IEnumerator executionRoutine;

		private RoutineHandler routineHandler;
		private bool IsBlinking => executionRoutine != null;
		public IGameEvent Event => gameEvent;
		public string Name
		{
			get => gameEvent.Name;
			set => gameEvent.Name = value;
		}
		public bool Executed => gameEvent.Executed;
		public bool Skip
		{
			get => gameEvent.Skip;
			set => gameEvent.Skip = value;
		}
		
		public void Setup()
		{
			routineHandler = new RoutineHandler(blink);
			gameEvent.Setup();
		}

		/// <summary>
		/// The call that starts a blink returns false. True only comes from a later call, once the
		/// wrapped event reports Executed. While a blink is running, the conditions are not
		/// evaluated again.
		/// </summary>
		public bool TryExecute()
		{
			if(IsBlinking) return false;
			if(Executed) return true;
			if(gameEvent.EvaluateConditions())
			{
				executionRoutine = Executing();
				routineHandler.StartRoutine(executionRoutine);
			}
			return false;
		}

		private void SetInputActionsActive(bool active)
		{
			// A null list is tolerated here, but the Count check in Executing also handles null,
			// so an empty or null list skips the re-enable delay altogether.
			if(disableWhileBlinking == null) return;
			foreach(var action in disableWhileBlinking)
			{
				action.SetEnabled(active);
			}
		}

		private IEnumerator Executing()
		{
			// The override is added and removed with the same key and value, so that only this
			// event's speed override is withdrawn once the eyes reopen.
			if(overrideBlinkSpeed) blink.AddSpeedOverride(this, blinkSpeedOverride);
			
			// If there are InputSo conditions in disableWhileBlinking, disable them now
			SetInputActionsActive(false);
			
			yield return blink.CloseRoutine();
			// Actions run between the close and open routines, so any visible change they cause
			// happens while the eyes are shut.
			gameEvent.ExecuteActions();
			yield return new WaitForSeconds(closedEyesDelay);
			yield return blink.OpenRoutine();
			
			if(overrideBlinkSpeed) blink.RemoveSpeedOverride(this, blinkSpeedOverride);
			
			if(disableWhileBlinking is { Count: > 0 })
			{
				yield return new WaitForSeconds(delayBeforeEnablingInput);
				SetInputActionsActive(true);
			}

			// Cleared only after the eyes have reopened and input is back on. Until then, every
			// TryExecute call returns false straight away.
			executionRoutine = null;
		}

		public void ForceExecute() => gameEvent.ForceExecute();
		public void ForgetExecution() => gameEvent.ForgetExecution();
		public T Accept<T>(IGameEventVisitor<T> visitor) => visitor.Blink(this);
		public void Undo() => gameEvent.Undo();
	}
}
