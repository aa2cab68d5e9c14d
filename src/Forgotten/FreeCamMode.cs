/*
 * Switches between the player and a spawned free camera. Enabling deactivates the player root and
 * instantiates the camera at the spawn transform; disabling reactivates the player and destroys
 * that instance.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Forgotten
{
    public class FreeCamMode : MonoBehaviour
    {
        [SerializeField] 
        private FreeCam freeCamPrefab;

        [SerializeField] 
        private GameObject playerRoot;

        [SerializeField] 
        private Transform spawnPosition;
        
        private FreeCam freeCam;

        [UsedImplicitly]
        public void EnableFreeCamMode()
        {
            playerRoot.SetActive(false);
            freeCam = Instantiate(freeCamPrefab, spawnPosition.position, spawnPosition.rotation);
        }

        [UsedImplicitly]
        public void DisableFreeCamMode()
        {
            playerRoot.SetActive(true);
            // Unity's object check is false for a null or already destroyed camera, so disabling
            // without a prior enable only reactivates the player.
            if (freeCam)
            {
                Destroy(freeCam.gameObject);
            }
        }
    }
}
