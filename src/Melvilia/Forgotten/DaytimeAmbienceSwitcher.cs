/*
 * Blends the scene's lighting from its current state to configured end values over one duration.
 * Start reads the intensities of the additional lights and the after-lights, gives each window a
 * random brightness and copies the skybox material. ChangeTimeOfDay copies the current colours,
 * weights and intensities into fields, starts the Tween coroutine and starts every light switch
 * group's fade-in in the same call. Each frame, Tween feeds elapsed time through the animation
 * curve to lerp every enabled element. After the loop it writes the exact end values and invokes
 * OnFinished. Tween reads the fields that Start and ChangeTimeOfDay fill, so both must have run
 * before it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Rendering;

namespace Melvilia.Forgotten
{
    /// <summary>
    /// Blends lighting, sky, fog, ambient colour, volumes, buildings, probes and windows from their
    /// current state to set end values over one duration.
    /// </summary>
    public class DaytimeAmbienceSwitcher : MonoBehaviour
    {
        [Header("Blend to new post processing volume")]
        [SerializeField]
        private Volume startVolume;
        /// <summary>
        /// Weight the start volume had at the last ChangeTimeOfDay; Tween lerps it toward zero when
        /// fadeOutStartVolume is set.
        /// </summary>
        private float startVolumeStartWeight;
        [SerializeField]
        private Volume endVolume;
        /// <summary>
        /// Weight the end volume had at the last ChangeTimeOfDay; Tween lerps it from this value up
        /// to volumeEndIntensity.
        /// </summary>
        private float endVolumeStartWeight;
        [SerializeField]
        private float transitionDuration;
        [SerializeField]
        private bool onStart;
        [SerializeField]
        private float volumeEndIntensity = 1;
        [SerializeField]
        private bool fadeOutStartVolume = true;

        [Header("Rotate and change sun color")]
        [SerializeField]
        private bool rotateSun = true;
        [SerializeField]
        private GameObject sun;
        /// <summary>
        /// Supplies the sun's end rotation and, through its Light, the end colour and intensity, so
        /// it must carry a Light whenever sun is set.
        /// </summary>
        [SerializeField]
        private Transform newSun;
        /// <summary>
        /// When set, the sun's intensity runs down to zero during the blend and the sun object is
        /// deactivated once the blend ends.
        /// </summary>
        [SerializeField]
        private bool fadeOutSun;
        /// <summary>
        /// Sun start and end values are kept in fields so that every frame of Tween and its final
        /// write share them; colour and intensity are read in ChangeTimeOfDay, rotation in Tween.
        /// </summary>
        private Color startSunColor;
        private Color endSunColor;
        private Quaternion startRotation;
        private Quaternion endRotation;
        private float endIntensity;
        private float startIntensity;

        [Header("Additional lights")]
        [SerializeField]
        private bool turnDownAdditionalLights;
        [SerializeField]
        private Light[] additionalLights;
        /// <summary>
        /// Parallel to additionalLights by index; filled in Start only when
        /// turnDownAdditionalLights is set, otherwise left at zero.
        /// </summary>
        private float[] additionalLightsIntensities;
        [SerializeField]
        private bool turnUpLightsAfter;
        [SerializeField]
        private GameObject[] afterLights;
        /// <summary>
        /// Parallel to afterLights by index; holds the intensity each after-light had at Start,
        /// which becomes its ramp target.
        /// </summary>
        private float[] afterLightsIntensities;

        /// <summary>
        /// Maps normalized time from 0 to 1 to a blend factor for most blends, and is also handed
        /// to every light switch group; e.g. a curve that gives 0.5 at 0.25 puts a colour halfway
        /// after a quarter of the duration.
        /// </summary>
        [SerializeField]
        private AnimationCurve animationCurve;

        [Header("LightSwitches")]
        [SerializeField]
        private LightSwitchGroup[] lightSwitchGroups;
        /// <summary>
        /// This delay and the duration below are passed unchanged to every group's FadeIn along
        /// with animationCurve.
        /// </summary>
        [SerializeField]
        private float lightSwitchTurnOnDelay;
        [SerializeField]
        private float lightSwitchDuration;

        [Header("Environment lighting settings")]
        [SerializeField]
        private bool changeEnvironmentLighting;
        /// <summary>
        /// Target for both the _Top and _Bottom skybox colours, so the sky ends as one flat colour.
        /// </summary>
        [SerializeField]
        private Color endSkyboxColor;
        [SerializeField]
        private Color endFogColour;
        [SerializeField]
        private float fogStart;
        [SerializeField]
        private float fogEnd;
        private float currentFogStart;
        private float currentFogEnd;

        [Header("Environment color settings")]
        [SerializeField]
        private bool changeEnvironmentColors;
        [SerializeField]
        private Color endSkyColor;
        [SerializeField]
        private Color endGroundColor;
        [SerializeField]
        private Color endEquatorColor;

        [Header("Buildings")]
        [SerializeField]
        private MeshRenderer streetBuildings;
        [SerializeField]
        private MeshRenderer courtyardBuildings;
        /// <summary>
        /// One end colour used for both building renderers.
        /// </summary>
        [SerializeField]
        private Color buildingEndColor;
        /// <summary>
        /// One start colour shared by both building renderers, taken in ChangeTimeOfDay.
        /// </summary>
        private Color buildingStartColor;

        /// <summary>
        /// Start colours are copied in ChangeTimeOfDay only when their matching flag is set, and
        /// Tween reads them under the same flags.
        /// </summary>
        private Color startSkyboxColorTop;
        private Color startSkyboxColorBottom;
        private Color startSkyColor;
        private Color startEquatorColor;
        private Color startGroundColor;
        private Color startFogColor;

        [Header("Reflection probes")]
        [SerializeField]
        private ReflectionProbe[] reflectionProbes;

        /// <summary>
        /// Invoked as the last step of Tween.
        /// </summary>
        [SerializeField]
        private UnityEvent OnFinished;

        [Header("Windows")]
        [SerializeField]
        private MeshRenderer[] windows;
        /// <summary>
        /// End colour for each window's _Color; scaled by that window's random brightness, it is
        /// also the end emission colour.
        /// </summary>
        [SerializeField]
        private Color windowEmissionColor;
        /// <summary>
        /// Bounds for the random brightness that Start draws once per window.
        /// </summary>
        [SerializeField]
        private float windowEmissionIntensityMin;
        [SerializeField]
        private float windowEmissionIntensityMax;
        /// <summary>
        /// Both window colours blend from this set colour rather than from whatever their materials
        /// held before.
        /// </summary>
        [SerializeField]
        private Color startColor;
        /// <summary>
        /// One brightness per window, by the same index; it is allocated only when windows is
        /// non-null, which matches the null checks in Tween.
        /// </summary>
        private float[] windowIntensities;

        private void Start()
        {
            // Arrays are always allocated so indexing in Tween works even when the matching flag
            // is off.
            additionalLightsIntensities = new float[additionalLights.Length];
            afterLightsIntensities = new float[afterLights.Length];

            if (turnDownAdditionalLights)
            {
                for (int i = 0; i < additionalLights.Length; i++)
                {
                    additionalLightsIntensities[i] = additionalLights[i].intensity;
                }
            }

            if (turnUpLightsAfter)
            {
                for (int i = 0; i < afterLights.Length; i++)
                {
                    // Each after-light object must carry a Light component.
                    afterLightsIntensities[i] = afterLights[i].GetComponent<Light>().intensity;
                }
            }

            if (windows != null)
            {
                windowIntensities = new float[windows.Length];
                for (int i = 0; i < windowIntensities.Length; i++)
                {
                    // Each window gets its own random brightness once, so windows glow unevenly
                    // but stay constant across the blend.
                    windowIntensities[i] = Random.Range(windowEmissionIntensityMin, windowEmissionIntensityMax);
                }
            }

            // Replaces the skybox with a copy of itself, so the SetColor calls in Tween change
            // that copy rather than the shared material asset.
            if (changeEnvironmentLighting)
                RenderSettings.skybox = new Material(RenderSettings.skybox);

            // Runs after the arrays above are allocated, because Tween indexes them.
            if (onStart) 
                ChangeTimeOfDay();
        }

        /// <summary>
        /// Start values are read here, at call time, so a later call blends from whatever the scene
        /// shows then.
        /// </summary>
        public void ChangeTimeOfDay()
        {
            // Each weight is captured whenever its own volume is set, even if the other volume is
            // missing.
            if (endVolume != null) endVolumeStartWeight = endVolume.weight;
            if (startVolume != null) startVolumeStartWeight = startVolume.weight;

            if (sun != null)
            {
                // The sun is activated first so a sun faded out earlier can be blended again;
                // newSun must be set whenever sun is.
                sun.gameObject.SetActive(true);
                // The sun object must carry a Light, since its colour and intensity are read
                // through GetComponent here and on every Tween frame.
                startSunColor = sun.GetComponent<Light>().color;
                startIntensity = sun.GetComponent<Light>().intensity;
                endSunColor = newSun.GetComponent<Light>().color;
                endIntensity = newSun.GetComponent<Light>().intensity;
            }

            if (changeEnvironmentLighting) 
            {
                // The skybox material is expected to have _Top and _Bottom colour properties;
                // Tween blends both to endSkyboxColor.
                startSkyboxColorTop = RenderSettings.skybox.GetColor("_Top");
                startSkyboxColorBottom = RenderSettings.skybox.GetColor("_Bottom");
                startFogColor = RenderSettings.fogColor;

                // The current fog distances are captured so Tween can blend from them toward any
                // nonzero target.
                currentFogStart = RenderSettings.fogStartDistance;
                currentFogEnd = RenderSettings.fogEndDistance;
            }

            if (changeEnvironmentColors)
            {
                startSkyColor = RenderSettings.ambientSkyColor;
                startEquatorColor = RenderSettings.ambientEquatorColor;
                startGroundColor = RenderSettings.ambientGroundColor;
            }

            if (streetBuildings != null || courtyardBuildings != null)
            {
                // Both building groups blend from the street colour, or the courtyard's when only
                // that renderer is set.
                buildingStartColor = (streetBuildings != null ? streetBuildings : courtyardBuildings).material.color;
            }

            // The coroutine then runs over the following frames, while ChangeTimeOfDay returns
            // straight after the group fade-ins below start.
            StartCoroutine(Tween(endVolume, transitionDuration));

            // Every group starts its fade-in in the same frame as the blend and uses the same
            // curve.
            foreach (var group in lightSwitchGroups)
            {
                group.FadeIn(lightSwitchTurnOnDelay, lightSwitchDuration, animationCurve);
            }
        }

        /// <summary>
        /// Public coroutine that reads the fields ChangeTimeOfDay fills; started on its own, it
        /// blends from whatever those fields last held.
        /// </summary>
        public IEnumerator Tween(Volume end, float duration)
        {
            // Rotations are read when the coroutine begins, not at ChangeTimeOfDay.
            if (newSun != null) endRotation = newSun.rotation;
            if (sun != null) startRotation = sun.transform.rotation;

            // Elapsed seconds, so time / duration runs from 0 toward 1 and is fed to the curve.
            float time = 0;
            // A zero duration skips the loop and snaps straight to the end values below.
            while (time < duration)
            {
                if (sun != null)
                {
                    // Quaternion.Lerp between the two rotations by the curve value; e.g. a curve
                    // value of 0.5 sets the sun halfway between them.
                    if (rotateSun) 
                        sun.transform.rotation = Quaternion.Lerp(startRotation, endRotation, animationCurve.Evaluate(time / duration));
                    sun.GetComponent<Light>().color = Color.Lerp(startSunColor, endSunColor, animationCurve.Evaluate(time / duration));
                    if (fadeOutSun)
                    {
                        Debug.Log("fading");
                        // Intensity follows linear time while other blends follow the curve.
                        sun.GetComponent<Light>().intensity = Mathf.Lerp(startIntensity, 0, time / duration);
                    }
                    else 
                        sun.GetComponent<Light>().intensity = Mathf.Lerp(startIntensity, endIntensity, time / duration);
                }

                if (turnDownAdditionalLights)
                {
                    for (int i = 0; i < additionalLights.Length; i++)
                    {
                        // Each light dims from its Start intensity; e.g. intensity 2 with a curve
                        // value of 0.25 gives 1.5.
                        additionalLights[i].intensity = Mathf.Lerp(additionalLightsIntensities[i], 0, animationCurve.Evaluate(time / duration));
                    }
                }

                if (turnUpLightsAfter)
                {
                    for (int i = 0; i < afterLights.Length; i++)
                    {
                        // After-lights are switched on from the first frame and ramp up from zero.
                        afterLights[i].SetActive(true);
                        afterLights[i].GetComponent<Light>().intensity = Mathf.Lerp(0, afterLightsIntensities[i], animationCurve.Evaluate(time / duration));
                    }
                }

                if (changeEnvironmentLighting)
                {
                    // Both skybox ends blend toward the single endSkyboxColor, each from its own
                    // start colour.
                    RenderSettings.skybox.SetColor("_Top", Color.Lerp(startSkyboxColorTop, endSkyboxColor, animationCurve.Evaluate(time / duration)));
                    RenderSettings.skybox.SetColor("_Bottom", Color.Lerp(startSkyboxColorBottom, endSkyboxColor, animationCurve.Evaluate(time / duration)));
                    RenderSettings.fogColor = Color.Lerp(startFogColor, endFogColour, animationCurve.Evaluate(time / duration));
                    // A fog distance of zero means leave that distance unchanged.
                    if (fogStart != 0) RenderSettings.fogStartDistance = Mathf.Lerp(currentFogStart, fogStart, animationCurve.Evaluate(time / duration));
                    if (fogEnd != 0) RenderSettings.fogEndDistance = Mathf.Lerp(currentFogEnd, fogEnd, animationCurve.Evaluate(time / duration));
                }

                if (changeEnvironmentColors)
                {
                    // Each ambient colour (sky, equator and ground) blends from its own captured
                    // start value.
                    RenderSettings.ambientSkyColor = Color.Lerp(startSkyColor, endSkyColor, animationCurve.Evaluate(time / duration));
                    RenderSettings.ambientEquatorColor = Color.Lerp(startEquatorColor, endEquatorColor, animationCurve.Evaluate(time / duration));
                    RenderSettings.ambientGroundColor = Color.Lerp(startGroundColor, endGroundColor, animationCurve.Evaluate(time / duration));
                }

                if (streetBuildings != null)
                {
                    // Renderer.material gives this renderer its own material instance, so the
                    // shared building material is not changed.
                    streetBuildings.material.color = Color.Lerp(buildingStartColor, buildingEndColor, animationCurve.Evaluate(time / duration));
                }

                if (courtyardBuildings != null)
                {
                    courtyardBuildings.material.color = Color.Lerp(buildingStartColor, buildingEndColor, animationCurve.Evaluate(time / duration));
                }

                // Volume weights blend only when both volumes are set, though the end weights
                // below are applied to each on its own.
                if (endVolume != null && startVolume != null)
                {
                    // The weight is set on the end parameter while the check is on the endVolume
                    // field; ChangeTimeOfDay passes endVolume, so the two match there.
                    end.weight = Mathf.Lerp(endVolumeStartWeight, volumeEndIntensity, animationCurve.Evaluate(time / duration));

                    if (fadeOutStartVolume) {
                        // e.g. a start weight of 1 with a curve value of 0.4 gives a weight of
                        // 0.6.
                        startVolume.weight = Mathf.Lerp(startVolumeStartWeight, 0, animationCurve.Evaluate(time / duration));
                    }
                }

                if (reflectionProbes != null)
                {
                    // Probe intensity follows the curve between two fixed values; a curve value of
                    // 0.5 gives 1.05.
                    for (int i = 0; i < reflectionProbes.Length; i++)
                    {
                        // Probe intensity always runs from 1.3 to 0.8 regardless of its starting
                        // value.
                        reflectionProbes[i].intensity = Mathf.Lerp(1.3f, 0.8f, animationCurve.Evaluate(time / duration));
                    }
                }

                if (windows != null)
                {
                    for (int i = 0; i < windows.Length; i++)
                    {
                        // The surface colour goes from startColor to the window colour without the
                        // brightness factor.
                        windows[i].material.SetColor("_Color", Color.Lerp(startColor, windowEmissionColor, animationCurve.Evaluate(time / duration)));
                        // Emission is the window colour scaled by that window's brightness, e.g.
                        // brightness 2 doubles the target emission.
                        windows[i].material.SetColor("_EmissionColor", Color.Lerp(startColor, windowEmissionColor * windowIntensities[i], animationCurve.Evaluate(time / duration)));
                        // The emission keyword must be on or the emission colour has no effect.
                        windows[i].material.EnableKeyword("_EMISSION");
                    }
                }

                // Time can pass duration on the last frame, so the end values are set exactly
                // after the loop.
                time += Time.deltaTime;
                // Yields one frame, so the blend advances once per rendered frame.
                yield return null;
            }

            for (int i = 0; i < additionalLights.Length; i++)
            {
                // Additional lights are deactivated once the blend ends, even when they were not
                // faded.
                additionalLights[i].gameObject.SetActive(false);
            }

            // The sun is deactivated before its final colour, rotation and intensity are written
            // below.
            if (fadeOutSun) sun.SetActive(false);

            if (sun != null)
            {
                sun.transform.rotation = endRotation;
                sun.GetComponent<Light>().color = endSunColor;
                // With fadeOutSun the sun is already inactive; its end intensity still comes from
                // newSun.
                sun.GetComponent<Light>().intensity = endIntensity;
            }

            // Each after-light gets exactly the intensity captured in Start, whatever the curve
            // ended at.
            if (turnUpLightsAfter)
            {
                for (int i = 0; i < afterLights.Length; i++)
                {
                    afterLights[i].SetActive(true);
                    afterLights[i].GetComponent<Light>().intensity = afterLightsIntensities[i];
                }
            }

            if (endVolume != null)
                endVolume.weight = volumeEndIntensity;

            // Without fadeOutStartVolume the start volume keeps whatever weight it last had.
            if (startVolume != null && fadeOutStartVolume)
                startVolume.weight = 0;

            if (changeEnvironmentColors)
            {
                RenderSettings.ambientSkyColor = endSkyColor;
                RenderSettings.ambientEquatorColor = endEquatorColor;
                RenderSettings.ambientGroundColor = endGroundColor;
            }

            if (changeEnvironmentLighting)
            {
                RenderSettings.skybox.SetColor("_Top", endSkyboxColor);
                RenderSettings.skybox.SetColor("_Bottom", endSkyboxColor);
                RenderSettings.fogColor = endFogColour;
                if (fogStart != 0) RenderSettings.fogStartDistance = fogStart;
                if (fogEnd != 0) RenderSettings.fogEndDistance = fogEnd;
            }

            if (streetBuildings != null)
            {
                streetBuildings.material.color = buildingEndColor;
            }

            if (courtyardBuildings != null)
            {
                courtyardBuildings.material.color = buildingEndColor;
            }


            // Every probe ends at the fixed 0.8, the same value the per-frame blend aims for.
            if (reflectionProbes != null)
            {
                for (int i = 0; i < reflectionProbes.Length; i++)
                {
                    reflectionProbes[i].intensity = 0.8f;
                }
            }

            if (windows != null)
            {
                for (int i = 0; i < windows.Length; i++)
                {
                    windows[i].material.SetColor("_Color", windowEmissionColor);
                    // Final emission is the window colour scaled by that window's brightness;
                    // Color times a float scales every channel including alpha, e.g. (1, 0.8, 0.4,
                    // 1) times 1.5 gives (1.5, 1.2, 0.6, 1.5).
                    windows[i].material.SetColor("_EmissionColor", windowEmissionColor * windowIntensities[i]);
                }
            }

            // Listeners run only after every end value is in place.
            OnFinished.Invoke();
        }
    }
}
