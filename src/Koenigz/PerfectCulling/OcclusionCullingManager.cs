/*
 * Switches one culling volume among three preassigned sets of baked culling data, one
 * argument-free public method per slot, and each successful call replaces whatever data the volume
 * currently uses.
 */
using UnityEngine;

namespace Koenigz.PerfectCulling
{
    public class OcclusionCullingManager : MonoBehaviour
    {
        public PerfectCullingVolume cullingVolume;

        public PerfectCullingBakeData cullingBakeData1;
        public PerfectCullingBakeData cullingBakeData2;
        public PerfectCullingBakeData cullingBakeData3;

        /// <summary>
        /// An unassigned bake data slot leaves the volume on its current data instead of clearing
        /// it.
        /// </summary>
        public void SetCulling1()
        {
            // Unity's implicit bool test on an object is false for null and also for a destroyed
            // object, so either case skips the switch.
            if (cullingBakeData1)
            {
                cullingVolume.SetBakeData(cullingBakeData1);
            }
        }

        public void SetCulling2()
        {
            if (cullingBakeData2)
            {
                cullingVolume.SetBakeData(cullingBakeData2);
            }
        }

        public void SetCulling3()
        {
            if (cullingBakeData3)
            {
                cullingVolume.SetBakeData(cullingBakeData3);
            }
        }
    }
}
