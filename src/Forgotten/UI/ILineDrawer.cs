/*
 * Contract for drawing and erasing one line, exposing its endpoints, drawn state and LineRenderer.
 */
using UnityEngine;

namespace Forgotten.UI
{
    public interface ILineDrawer
    {
        Vector3 From { get; }
        Vector3 To { get; }
        bool IsDrawn { get; }
        LineRenderer Line { get; }
        void DrawLine(Vector3 from, Vector3 to);
        void EraseLine();
    }
}
