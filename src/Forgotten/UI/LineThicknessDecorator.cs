/*
 * Sets a line's start and end widths from the distance of its first and last points to a root
 * Transform. Each distance is clamped to the minimum–maximum range and mapped linearly onto the
 * two configured widths. This runs after each draw through the LineDecorator base.
 */
namespace Forgotten.UI
{
    using System;
    using Chinchillada.Foundation;
    using Sirenix.Serialization;
    using UnityEngine;

    [Serializable]
    public class LineThicknessDecorator : LineDecorator
    {
        [SerializeField] private float minDistanceFromRoot;
        [SerializeField] private float maxDistanceFromRoot;
        
        [SerializeField] private float widthAtMinDistance;
        [SerializeField] private float widthAtMaxDistance;
        
        [OdinSerialize] private IReference<Transform> rootReference;

        protected override void Decorate(LineRenderer line)
        {
            UpdateLineWidth(line);
        }

        private void UpdateLineWidth(LineRenderer line)
        {
            var startPosition = line.GetFirstPosition();
            var endPosition = line.GetLastPosition();
            
            line.startWidth = CalculateWidth(startPosition);
            line.endWidth = CalculateWidth(endPosition);
        }

        private float CalculateWidth(Vector3 position)
        {
            var distanceToRoot = GetDistanceToRoot(position);
            return GetWidthAtDistance(distanceToRoot);
        }

        private float GetDistanceToRoot(Vector3 position)
        {
            // The root's position is read at each decoration, so moving the root changes the
            // widths of lines drawn afterwards.
            var rootPosition = rootReference.Reference.position;
            return Vector3.Distance(position, rootPosition);
        }

        private float GetWidthAtDistance(float distance)
        {
            // Example: with a range of 1 to 5 and widths from 0.2 to 0.05, a distance of 3 gives t
            // = 0.5 and a width of 0.125. A distance of 10 is clamped to 5 and gives 0.05.
            distance = Mathf.Clamp(distance, minDistanceFromRoot, maxDistanceFromRoot);

            var t = Mathf.InverseLerp(minDistanceFromRoot, maxDistanceFromRoot, distance);
            return Mathf.Lerp(widthAtMinDistance, widthAtMaxDistance, t);
        }
    }
}
