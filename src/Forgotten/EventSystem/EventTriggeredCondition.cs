/*
 * Condition that becomes satisfied once the referenced GameEventComponent raises ExecuteEvent, and
 * stays satisfied until it is reset. EventCondition's Setup and Teardown attach and detach the
 * handler.
 */
using System;
using Chinchillada.Foundation;
using UnityEngine;

namespace Forgotten.EventSystem
{
	[Serializable]
	public class EventTriggeredCondition : EventCondition
	{
		[SerializeField, FindComponent] private GameEventComponent @event;
		protected override void Subscribe(Action subscriber) => @event.ExecuteEvent += subscriber;
		protected override void Unsubscribe(Action subscriber) => @event.ExecuteEvent -= subscriber;
	}
}
