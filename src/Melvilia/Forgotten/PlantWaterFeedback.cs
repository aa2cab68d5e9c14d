/*
 * Forwards a water request to the assigned PlantHandler, and does nothing when none is assigned.
 */
using UnityEngine;

namespace Melvilia.Forgotten {
    public class PlantWaterFeedback : MonoBehaviour
    {
        public PlantHandler activePlant;

        public void WaterPlant()
        {
            if (activePlant != null)
            {
                activePlant.Water();
            }
        }
    }
}
