/*
 * Registers a Yarn dialogue command that plays a named timeline. The command's first parameter is
 * looked up in a playable collection and played on the director; unknown names are logged as
 * errors.
 */
using System.Linq;
using UnityEngine;
using Chinchillada.Foundation;
using Yarn.Unity;

namespace Forgotten
{
    public class YarnTimelineCommands : MonoBehaviour
    {
        [SerializeField] 
        private string timelineCommand = "triggerTimeline";
        [SerializeField, FindComponent(SearchStrategy.InChildren)]
        private DialogueRunner runner;
        [SerializeField]
        private PlayableAssetCollection playables;
        [SerializeField]
        private UnityEngine.Playables.PlayableDirector director;

        private void OnEnable()
        {
            // Registered on enable and removed on disable, so dialogue can only trigger timelines
            // while this component is active.
            runner.AddCommandHandler(timelineCommand, TriggerTimeline);
        }

        private void OnDisable()
        {
            runner.RemoveCommandHandler(timelineCommand);
        }

        private void TriggerTimeline(string[] parameters)
        {
            // Extra parameters are ignored; with none, First throws.
            var timelineName = parameters.First();
            TriggerPlayable(timelineName);
        }

        public void TriggerPlayable(string timelineName)
        {
            if (playables.TryGetValue(timelineName, out var playable))
            {
                director.Play(playable);
            }
            else
            {
                Debug.LogError($"Failed to start timeline, name not found: {timelineName}");
            }
        }
    }
}
