/*
 * A component that forwards every line operation to a serialized drawer. It adds a parameterless
 * DrawLine that takes its two end points from the world positions of two RectTransforms.
 */
#nullable enable
namespace Forgotten.UI
{
    using Chinchillada.Foundation;
    using Sirenix.Serialization;
    using UnityEngine;

    public class LineDrawerComponent : ChinchilladaBehaviour, ILineDrawer
    {
        [SerializeField] private RectTransform fromLocation = null!;
        [SerializeField] private RectTransform toLocation = null!;
        [OdinSerialize] private ILineDrawer drawer = null!;
        
        public Vector3 From => drawer.From;
        public Vector3 To => drawer.To;
        public bool IsDrawn => drawer.IsDrawn;

        public LineRenderer Line => drawer.Line;

        public void DrawLine()
        {
            // The positions are read at call time, so later movement of the locations does not
            // change a line that is already drawn.
            DrawLine(fromLocation.position, toLocation.position);
        }

        public void DrawLine(Vector3 from, Vector3 to)
        {
            drawer.DrawLine(from, to);
        }

        public void EraseLine()
        {
            drawer.EraseLine();
        }
    }
}
