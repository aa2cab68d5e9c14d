/*
 * Scene component that owns the top-level list of game events and polls them every frame. Start
 * calls Setup on each event. Update then tries every event that has not yet executed, as long as
 * Executing is true. GameEventComponents that were tried are disabled after the pass. Inspector
 * settings are copied into static flags on serialization so that conditions can read them. The
 * console commands build executor and lister helpers over the same events list in order to
 * force-run or list events by index path.
 */
using System.Collections.Generic;
using System.Linq;
using Chinchillada.Foundation;
using JetBrains.Annotations;
using QFSW.QC;
using Sirenix.OdinInspector;
using Sirenix.Serialization;
using UnityEngine;
using Melvilia.Forgotten.EventSystem;

namespace Forgotten.EventSystem
{
	[CommandPrefix("EventManager.")]
	[HelpURL("https://docs.example/event-manager")]
	public class EventManager : ChinchilladaBehaviour, IEventManager
	{
		private const string ConfigGroup = "Configuration";
		private const string ConfigTabsGroup = "Configuration/Tabs";
		private const string ConfigDebugGroup = "Debug";
		private const string ConfigManageGroup = "Conversion";
		private const string EventsGroup = "Events";
		private const string EventsButtonGroup = "Events/Buttons";

		/// <summary>
		/// These statics let inline conditions, which have no reference to a manager, read the
		/// settings in their inspector attributes. They are only refreshed in OnBeforeSerialize.
		/// </summary>
		public static bool ShowConditionStatusStatic;

		// When enabled, events/actions/conditions can be skipped using checkboxes which are only shown in this mode
		public static bool SkipModeStatic;
		public static bool VerboseModeStatic;
		
		/// <summary>
		/// Gates Update. When false, no event is tried; ToggleExecution flips it.
		/// </summary>
		[field: SerializeField]
		[field: HideInInspector]
		public bool Executing { get; set; } = true;
		
		[field: SerializeField, Tooltip("Execute a single event per frame")]
		public bool SingleSuccessPerFrame { get; set; }

		[field: SerializeField, Tooltip("Adds a checkbox to see if a condition is satisfied")]
		private bool ShowConditionStatus { get; set; }
		
		[field: SerializeField, Tooltip("Allows events/conditions/actions to be skipped")]
		private bool SkipMode { get; set; }
		
		[field: SerializeField, Tooltip("Prints verbose event execution information to the console")]
		public bool VerboseMode { get; set; }

		
		/// <summary>
		/// Processed in list order each frame. Index paths used by the commands count positions in
		/// this list.
		/// </summary>
		[FindNestedComponents, OdinSerialize]
		private List<IGameEvent> events = new List<IGameEvent>();
		/// <summary>
		/// Filled during a pass and emptied right after it, so components are disabled outside the
		/// foreach over events.
		/// </summary>
		private readonly List<GameEventComponent> disableList = new List<GameEventComponent>();
		
		private void Start()
		{
			// Events added later through Register are not set up here, because Register does not
			// call Setup.
			foreach(var e in events) e.Setup();
		}

		private void Update()
		{
			if(Executing)
			{
				HandleEvents();
			}
		}

		protected override void OnBeforeSerialize()
		{
			base.OnBeforeSerialize();
			// Copying here keeps the statics in step with the last serialized instance. If several
			// managers exist, the last one serialized wins.
			SkipModeStatic = SkipMode;
			ShowConditionStatusStatic = ShowConditionStatus;
			VerboseModeStatic = VerboseMode;
		}
		

		public void Register(IGameEvent gameEvent)
		{
			// Duplicates are ignored, so an event is only ever tried once per pass.
			if(!events.Contains(gameEvent)) events.Add(gameEvent);
		}

		public void Unregister(IGameEvent gameEvent)
		{
			// Removes the first match and does nothing if the event is absent.
			events.Remove(gameEvent);
		}

		private void HandleEvents()
		{
			foreach(var gameEvent in events)
			{
				if(gameEvent.Executed) continue;
				// Skipped events are only bypassed while skip mode is on. Otherwise the Skip flag
				// has no effect here.
				if(gameEvent.Skip && SkipModeStatic) continue;
				try
				{
					gameEvent.TryExecute();
				}
				catch
				{
					// Points the error log at the event's own object when it is a MonoBehaviour,
					// or at the manager otherwise.
					var context = gameEvent as MonoBehaviour ?? this as Object;
					Debug.LogError("Exception occurred in game event " + gameEvent.Name, context);
					// Rethrowing ends the pass early, so later events are not tried that frame and
					// ProcessDisableList does not run for it.
					throw;
				}

				if(gameEvent.Executed && VerboseMode)
				{
					Debug.Log($"GameEvent {gameEvent.Name} executed!");
				}
				if(gameEvent is GameEventComponent eventComponent)
				{
					disableList.Add(eventComponent);
				}

				// Stops after the first event that executed.
				if(SingleSuccessPerFrame && gameEvent.Executed) break;
			}

			ProcessDisableList();
		}

		private void ProcessDisableList()
		{
			foreach(var eventComponent in disableList)
			{
				eventComponent.Disable();
			}
			
			disableList.Clear();
		}

		public void ToggleExecution() => Executing = !Executing;
		public Color GetExecutionStatusColor() => Executing ? Color.green : Color.red;

		[UsedImplicitly]
		private string GetToggleExecutionButtonName() => Executing ? "Press to pause" : "Press to resume";

		private void AddGameEvent()
		{
			var gameEvent = new GameEvent();
			events.Add(gameEvent);
		}

		private void AddGameEventComponent()
		{
			var go = new GameObject("New Event") {transform = {parent = transform}};
			var eventComponent = go.AddComponent<GameEventComponent>();
			events.Add(eventComponent);
		}

		private void AddEventGroup()
		{
			var eventGroup = new EventGroup();
			events.Add(eventGroup);
		}

		private void AddRepeatableGameEvent()
		{
			var repeatableGameEvent = new RepeatableGameEvent();
			events.Add(repeatableGameEvent);
		}
		
		private void ConvertAllInlineEventsToChildren()
		{
			for(var i = 0; i < events.Count; i++)
			{
				// Each converted or existing component's transform is moved to sibling index i, so
				// the child order matches the list order.
				ConvertInlineEventToChild(i)
					.SetSiblingIndex(i);
			}
		}

		private Transform ConvertInlineEventToChild(int index)
		{
			var gameEvent = events[index];
			var eventComponent = gameEvent as GameEventComponent;
			// Events that are already components are left in place and only their transform is
			// returned.
			if(eventComponent != null) return eventComponent.transform;
			var go = new GameObject(gameEvent.Name);
			go.transform.SetParent(transform);
			var component = go.AddComponent<GameEventComponent>();
			// The inline event object is handed to the new component and the list slot is
			// replaced. The component now stands in for it in the events list.
			component.gameEvent = gameEvent;
			events[index] = component;

			return component.transform;
		}
		
		[Command, UsedImplicitly, CommandDescription("Executes the next unexecuted event in the event manager.")]
		public void ExecuteNextEvent()
		{
			// A fresh executor is built on every call over the live events list. Any matched
			// events are listed with their names joined by '/'.
			var executor = new IncrementalForceExecutor(events);
			var result = executor.ExecuteNext();

			if(result.Count > 0)
			{
				var names = result.Select(gameEvent => gameEvent.Name);
				var message = string.Join("/", names);
				Debug.Log("Executed event: " + message);
			}
			else
			{
				Debug.Log("No un-executed event found.");
			}
		}

		[Command, UsedImplicitly, CommandDescription("Writes a list of all events in the event manager to this console.")]
		public void ListEvents()
		{
			var lister = new EventLister(events);
			Debug.Log(lister.BuildList());
		}

		[Command, UsedImplicitly, CommandDescription("Execute a specific event, specified through the path of indices to that event.")]
		public void ExecuteEventAt([CommandParameterDescription("The indices of the events leading to the event to " +
		                                                        "execute. So if we want to execute the second event in " +
		                                                        "group 3, we write 3.1. To see what indices a given " +
		                                                        "event has, use EventManager.ListEvents")] string eventPath)
		{
			var indices = ParseIndexPath(eventPath);
			var executor = new IndexedForceExecutor(events);
			// True is logged as success. Otherwise a failure message is logged and nothing else
			// happens.
			if(executor.ExecuteAt(indices))
			{
				Debug.Log("Executed at " + eventPath);
			}
			else
			{
				Debug.Log("Failed to execute at " + eventPath);
			}
		}
		
		[Command, UsedImplicitly, CommandDescription("Execute all events up to and including the event " +
		                                    "specified through the path of indices.")]
		public void ExecuteEventsUpTo([CommandParameterDescription("The indices of the events leading to the event to " +
		                                                           "execute. So if we want to execute the second " +
		                                                           "event in group 3, we write 3.1. To see what indices " +
		                                                           "a given event has, use EventManager.ListEvents")] string eventPath)
		{
			var indices = ParseIndexPath(eventPath);
			var executor = new CumulativeForceExecutor(events);
			// A count of zero is reported as no unexecuted events having been found up to the
			// path.
			var count = executor.ExecuteEventsUntil(indices);
			if(count > 0)
			{
				Debug.Log($"Executed {count} until {eventPath}");
			}
			else
			{
				Debug.Log("Could find no unexecuted events up to " + eventPath);
			}
		}

		/// <summary>
		/// For example, "3.1" becomes {3, 1}. Anything that is not an integer, including an empty
		/// part as in "3..1", makes int.Parse throw.
		/// </summary>
		private int[] ParseIndexPath(string source) => source.Split('.').Select(int.Parse).ToArray();
	}
}
