/*
 * Abstraction for a float-to-float mapping, with an adapter that samples a Unity AnimationCurve.
 */
using System;
using UnityEngine;

namespace Forgotten
{
    public interface ICurve
    {
        public float Sample(float value);
    }

    [Serializable]
    public class AnimationCurveAdapter : ICurve
    {
        [SerializeField]
        private AnimationCurve curve;
        
        public float Sample(float value)
        {
            return curve.Evaluate(value);
        }
    }
}
