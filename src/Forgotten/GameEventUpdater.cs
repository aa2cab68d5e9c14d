/*
 * Drives one game event: sets it up each time the component is enabled, then tries to execute it
 * every frame until it reports Executed.
 */
using Chinchillada.Foundation;
using Forgotten.EventSystem;
using Sirenix.Serialization;
using UnityEngine;

namespace Forgotten
{
    public class GameEventUpdater : ChinchilladaBehaviour
    {
        [OdinSerialize]
        private IGameEvent gameEvent;

        private void OnEnable()
        {
            gameEvent.Setup();
        }

        private void Update()
        {
            if (gameEvent.Executed == false)
            {
                gameEvent.TryExecute();
            }
        }
    }
}
