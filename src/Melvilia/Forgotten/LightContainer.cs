/*
 * Switches every light in lightsInApartment on or off by activating or deactivating its
 * GameObject; intensity and the Light component itself are left alone.
 */
using UnityEngine;

namespace Melvilia.Forgotten
{
    public class LightContainer : MonoBehaviour
    {
        public Light[] lightsInApartment;

        public void TurnOnLights()
        {
            for (int i = 0; i < lightsInApartment.Length; i++)
            {
                lightsInApartment[i].gameObject.SetActive(true);
            }
        }
        public void TurnOffLights()
        {
            for (int i = 0; i < lightsInApartment.Length; i++)
            {
                lightsInApartment[i].gameObject.SetActive(false);
            }
        }
    }
}
