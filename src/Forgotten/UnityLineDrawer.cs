/*
 * Draws a single straight line with a LineRenderer taken from a pool and splits it into evenly
 * spaced points. Redrawing reuses the line already held, and erasing returns it to the pool, so
 * the next draw takes a fresh one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Forgotten.UI;
using JetBrains.Annotations;
using Sirenix.Serialization;
using UnityEngine;

namespace Forgotten
{
    [PublicAPI]
    [Serializable]
    public class UnityLineDrawer : ILineDrawer
    {
        [OdinSerialize]
        private IGameObjectPool linePool;
        
        /// <summary>
        /// Min(2) is an inspector limit; a value of 2 gives just the two ends, because the interior
        /// loop then runs zero times.
        /// </summary>
        [SerializeField, Min(2)]
        private int pointCount = 2;
        
        [SerializeField]
        private LineRenderer line;
        public LineRenderer Line
        {
            get => line;
            private set => line = value;
        }
        /// <summary>
        /// Holding a line is what marks the drawer as drawn; From and To read that line, so they
        /// need IsDrawn to be true.
        /// </summary>
        public bool IsDrawn => Line != null;
        public Vector3 From => Line.GetPosition(0);
        public Vector3 To => Line.GetPosition(Line.positionCount - 1);
        
        public void DrawLine(Vector3 from, Vector3 to)
        {
            if (IsDrawn == false)
            {
                Line = linePool.Instantiate<LineRenderer>();
            }

            Vector3[] points = CreatePoints(from, to).ToArray();
            Line.positionCount = points.Length;
            Line.SetPositions(points);
        }

        /// <summary>
        /// Interior points use t = i / (pointCount - 1), so with 4 points t is 1/3 and 2/3.
        /// </summary>
        private IEnumerable<Vector3> CreatePoints(Vector3 from, Vector3 to)
        {
            yield return from;
            for (int i = 1; i < pointCount - 1; i++)
            {
                var t = i / (float)(pointCount - 1);
                yield return Vector3.Lerp(from, to, t);
            }
            yield return to;
        }

        public void EraseLine()
        {
            if (IsDrawn == false)
            {
                return;
            }
            
            linePool.Return(Line.gameObject);
            // Cleared so IsDrawn turns false and the returned object is not touched again.
            Line = null;
        }
    }
}
