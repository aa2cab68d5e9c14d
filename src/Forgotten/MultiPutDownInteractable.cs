/*
 * Put-down target with several spots: it reports room while any spot is unoccupied, and it hands
 * out the first free spot in list order.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Forgotten
{
    public class MultiPutDownInteractable : PutDownInteractableBase
    {
        [SerializeField] 
        private List<PutDownSpot> spots;
        
        public override bool HasEmptySpot => spots.Any(IsFree);

        public override PutDownSpot GetSpot() => spots.First(IsFree);

        private static bool IsFree(PutDownSpot spot) => !spot.IsOccupied;
    }
}
