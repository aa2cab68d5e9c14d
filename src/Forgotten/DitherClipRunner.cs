/*
 * Fades a material float toward preset levels: CrossFade looks up the clip's target level by name,
 * resolves the duration and curve names through Named, stops any running fade and starts a Fade
 * coroutine from the material's current value. Only one fade runs at a time, and it is tracked in
 * fade.
 */
using System.Collections;
using Chinchillada;
using UnityEngine;

namespace Forgotten
{
    /// <summary>
    /// Cross-fades a material's dither amount to the level of a named clip, over a named or given
    /// duration and along a named curve; an empty name means the default.
    /// </summary>
    public class DitherClipRunner : MonoBehaviour
    {
        [SerializeField]
        private Material material;

        [SerializeField]
        private string ditherProperty = "_Dither";

        [SerializeField]
        private SerializableDictionary<string, float> clips = new SerializableDictionary<string, float>();

        [SerializeField]
        private SerializableDictionary<string, float> durations = new SerializableDictionary<string, float>();

        [SerializeField]
        private SerializableDictionary<string, AnimationCurve> curves = new SerializableDictionary<string, AnimationCurve>();

        [SerializeField]
        private float defaultDuration = 1f;

        [SerializeField]
        private AnimationCurve defaultCurve = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);

        private Coroutine fade;

        /// <summary>
        /// False when no clip has that name; a fade under way then goes on.
        /// </summary>
        public bool CrossFade(string clipName, string durationName, string curvesName) =>
            CrossFade(clipName, Named(durations, durationName, defaultDuration), curvesName);

        public bool CrossFade(string clipName, float duration, string curvesName)
        {
            if (!clips.TryGetValue(clipName, out var level))
                return false;

            // Stopping first lets the new fade start from wherever the old one left the value.
            if (fade != null)
                StopCoroutine(fade);
            fade = StartCoroutine(Fade(level, duration, Named(curves, curvesName, defaultCurve)));
            return true;
        }

        private T Named<T>(SerializableDictionary<string, T> values, string key, T fallback)
        {
            // An empty name picks the default without a message; an unknown name logs a warning
            // first.
            if (key == "")
                return fallback;
            if (values.TryGetValue(key, out var value))
                return value;

            Debug.LogWarning($"{name} has nothing named {key}, using the default", this);
            return fallback;
        }

        private IEnumerator Fade(float level, float duration, AnimationCurve curve)
        {
            var start = material.GetFloat(ditherProperty);
            // Example: start 0, level 1 and duration 2 reach curve.Evaluate(0.5) at time 1; a
            // duration of zero or less skips the loop.
            for (var time = 0f; time < duration; time += Time.deltaTime)
            {
                // Unclamped, so a curve going past 0 or 1 overshoots the level instead of being
                // cut off.
                material.SetFloat(ditherProperty, Mathf.LerpUnclamped(start, level, curve.Evaluate(time / duration)));
                yield return null;
            }

            // The loop stops before time reaches duration, so the exact level is set here.
            material.SetFloat(ditherProperty, level);
            fade = null;
        }
    }
}
