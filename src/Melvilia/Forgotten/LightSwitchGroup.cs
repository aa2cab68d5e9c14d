/*
 * Controls a group of lights. Start records each light's intensity, the switch methods activate or
 * deactivate the lights' GameObjects and track lightsOn, and FadeIn raises the intensities from 0
 * to the recorded values along a curve. The recorded intensities are the only reference FadeIn
 * uses, so Start must run before any fade.
 */
using System.Collections;
using UnityEngine;

namespace Melvilia.Forgotten
{
    
    public class LightSwitchGroup : MonoBehaviour
    {
        public Light[] lights;

        /// <summary>
        /// Index-aligned with lights and filled once in Start; the instant switch methods never
        /// read or change intensity.
        /// </summary>
        private float[] lightsIntensities;

        public bool lightsOn;

        private void Start()
        {
            lightsIntensities = new float[lights.Length];
            for (int i = 0; i < lights.Length; i++)
            {
                lightsIntensities[i] = lights[i].intensity;
            }
            
        }

        /// <summary>
        /// lightsOn is set only inside the loop, so with an empty lights array it stays unchanged.
        /// </summary>
        public void SwitchOnAll()
        {
            foreach (var eachLight in lights)
            {
                eachLight.gameObject.SetActive(true);
                lightsOn = true;
            }
        }

        public void SwitchOffAll()
        {
            foreach (var eachLight in lights)
            {
                eachLight.gameObject.SetActive(false);
                lightsOn = false;
            }
        }

        /// <summary>
        /// Toggles based on lightsOn, which FadeIn also sets once its fade completes.
        /// </summary>
        public void Switch()
        {
            if (lightsOn)
            {
                SwitchOffAll();
            }
            else
            {
                SwitchOnAll();
            }
        }

        public void FadeIn(float fadeDelay, float fadeDuration, AnimationCurve animationCurve)
        {
            StartCoroutine(TweenLightSwitches(fadeDelay, fadeDuration, animationCurve));
        }
        public IEnumerator TweenLightSwitches(float delay, float duration, AnimationCurve curve)
        {
            yield return new WaitForSeconds(delay);

            float currentTime = 0f;
            // Lights are activated and faded from zero along the curve. The loop stops before
            // reaching duration, so the captured intensities are set after it. lightsOn is set
            // only when the fade finishes.
            while (currentTime < duration)
            {
                for (int i = 0; i < lights.Length; i++)
                {
                    lights[i].gameObject.SetActive(true);
                    // For example, a recorded intensity of 2 with the curve evaluating to 0.25 at
                    // this point gives an intensity of 0.5.
                    lights[i].intensity = Mathf.Lerp(0, lightsIntensities[i], curve.Evaluate(currentTime / duration));

                    
                }
                currentTime += Time.deltaTime;
                yield return null;
            }

            for (int i = 0; i < lights.Length; i++)
            {
                lights[i].gameObject.SetActive(true);
                lights[i].intensity = lightsIntensities[i];
            }

            lightsOn = true;
        }
    }
}
