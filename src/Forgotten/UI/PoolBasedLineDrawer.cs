/*
 * Borrows a DrawLineOverTime from an object pool on the first draw and forwards drawing to it.
 * Erasing starts the borrowed line's erase and forgets it at once. A later draw therefore takes a
 * new pooled line while the old one may still be animating. The old line goes back to the pool
 * when it raises Erased.
 */
namespace Forgotten.UI
{
    using System;
    using Chinchillada;
    using Sirenix.Serialization;
    using UnityEngine;

    [Serializable]
    public class PoolBasedLineDrawer : ILineDrawer
    {
        [OdinSerialize] private ObjectPoolReference linePool;

        private DrawLineOverTime currentLine;

        private bool HasLine => currentLine != null;

        /// <summary>
        /// From, To and Line dereference currentLine, so they need a line taken by DrawLine and not
        /// yet released by EraseLine.
        /// </summary>
        public Vector3 From => currentLine.From;

        public Vector3 To => currentLine.To;

        public bool IsDrawn => HasLine && currentLine.IsDrawn;

        public LineRenderer Line => currentLine.Line;

        public void DrawLine(Vector3 from, Vector3 to)
        {
            if (!HasLine)
            {
                currentLine = linePool.Instantiate<DrawLineOverTime>();
            }

            currentLine.DrawLine(from, to);
        }

        public void EraseLine()
        {
            if (!HasLine) return;
            
            // The handler is attached before erasing because an instant erase raises Erased during
            // the EraseLine call.
            currentLine.Erased += OnLineErased;
            currentLine.EraseLine();
            currentLine = null;
        }

        private void OnLineErased(DrawLineOverTime line)
        {
            // The handler is removed before the line returns to the pool, so a reused instance
            // does not call back into this drawer.
            line.Erased -= OnLineErased;
            linePool.Return(line.gameObject);
        }
    }
}
