/*
 * Shortcuts for reading a LineRenderer's positions: all of them as a new array sized to
 * positionCount, or just the first or the last one.
 */
using UnityEngine;

namespace Forgotten
{
    public static class LineRendererExtensions
    {
        public static Vector3[] GetAllPositions(this LineRenderer line)
        {
            var positions = new Vector3[line.positionCount];
            line.GetPositions(positions);
            return positions;
        }

        public static Vector3 GetFirstPosition(this LineRenderer line)
        {
            return line.GetPosition(0);
        }

        /// <summary>
        /// Needs a positionCount of at least 1.
        /// </summary>
        public static Vector3 GetLastPosition(this LineRenderer line)
        {
            return line.GetPosition(line.positionCount - 1);
        }
    }
}
