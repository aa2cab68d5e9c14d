/*
 * Reshapes a drawn line by moving each point's x and/or z between the first and last points. The
 * amount comes from an AnimationCurve sampled by the point's index fraction. The y value and any
 * axis that is not enabled keep their values. The array is read from the LineRenderer, changed in
 * place and written back.
 */
namespace Forgotten.UI
{
    using System;
    using System.Linq;
    using UnityEngine;

    [Serializable]
    public class LineCurveDecorator : LineDecorator
    {
        [SerializeField] private bool lerpX;
        [SerializeField] private bool lerpZ;
        [SerializeField] private AnimationCurve curve;
        
        protected override void Decorate(LineRenderer line)
        {
            var positions = line.GetAllPositions();
            positions = AdjustPositionsAlongCurve(positions);
            
            line.SetPositions(positions);
        }

        private Vector3[] AdjustPositionsAlongCurve(Vector3[] positions)
        {
            // Linq's First and Last throw if the line has no positions.
            var startPosition = positions.First();
            var endPosition = positions.Last();
            
            for (var i = 0; i < positions.Length; i++)
            {
                var position = positions[i];

                // Samples i/(n-1), so with 5 points the curve is read at 0, 0.25, 0.5, 0.75 and 1. A
                // curve value of 0 means the start and 1 means the end.
                var distance = (float) i / (positions.Length - 1);
                var positionOnCurve = curve.Evaluate(distance);

                if (lerpX)
                {
                    // The curve value picks a place between the ends: with start x 0, end x 10 and
                    // a curve value of 0.3, x becomes 3. Values outside 0 to 1 are clamped by
                    // Mathf.Lerp.
                    position.x = Mathf.Lerp(startPosition.x, endPosition.x, positionOnCurve);
                }

                if (lerpZ)
                {
                    position.z = Mathf.Lerp(startPosition.z, endPosition.z, positionOnCurve);
                }

                positions[i] = position;
            }

            return positions;
        }
    }
}
