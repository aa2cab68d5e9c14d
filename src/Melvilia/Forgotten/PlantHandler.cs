/*
 * At Start, keeps the active pot child, takes its MeshRenderer as the soil, and destroys every
 * inactive pot and plant child. Water triggers the watering can's Tilt animation and starts
 * Splash. Splash waits half a second, plays the water particles, then raises the wet-soil
 * material's _Opacity from 0 to 1 over soilLerpDuration seconds.
 */
using System.Collections;
using UnityEngine;

namespace Melvilia.Forgotten {
    public class PlantHandler : MonoBehaviour
    {
        [SerializeField] private GameObject pots;
        [SerializeField] private GameObject plants;
        [SerializeField] private ParticleSystem waterParticles;
        [SerializeField] private GameObject wateringCan;
        /// <summary>
        /// This is an index into the soil renderer's materials array and must be within its length,
        /// or Splash throws.
        /// </summary>
        [SerializeField] private int wetSoilIndex;
        [SerializeField] private float soilLerpDuration;

        private MeshRenderer soilRenderer;
        private GameObject activePot;

        private void Start()
        {
            // If several pots are active, the last one in child order wins; if none are active,
            // activePot stays null and the GetComponent call below throws.
            for (int i = 0; i < pots.transform.childCount; i++)
            {
                if (pots.transform.GetChild(i).gameObject.activeSelf)
                {
                    activePot = pots.transform.GetChild(i).gameObject;
                }
            }

            soilRenderer = activePot.GetComponent <MeshRenderer>();

            for (int i = 0; i < pots.transform.childCount; i++)
            {
                if (!pots.transform.GetChild(i).gameObject.activeSelf)
                {
                    // Destroy takes effect at the end of the frame, so childCount and the child
                    // indexes stay stable while this loop runs.
                    Destroy(pots.transform.GetChild(i).gameObject);
                }
            }

            for (int i = 0; i < plants.transform.childCount; i++)
            {
                if (!plants.transform.GetChild(i).gameObject.activeSelf)
                {
                    Destroy(plants.transform.GetChild(i).gameObject);
                }
            }
        }

        public void Water()
        {
            if (wateringCan != null && wateringCan.GetComponent<Animator>() != null)
            {
                wateringCan.GetComponent<Animator>().SetTrigger("Tilt");
            }

            // Each call starts a new Splash, so repeated waterings run overlapping fades on the
            // same material.
            StartCoroutine(Splash());
        }

        private IEnumerator Splash()
        {
            yield return new WaitForSeconds(0.5f);

            if(waterParticles != null)
            {
                waterParticles.Play();
            }

            // Reading materials[wetSoilIndex] throws if the index is out of range before any null
            // test is made.
            if (soilRenderer.materials[wetSoilIndex] != null)
            {
                float time = 0;
                while (time < soilLerpDuration)
                {
                    // The opacity follows elapsed time over duration: with a 2-second duration, 1
                    // second in gives 0.5.
                    soilRenderer.materials[wetSoilIndex].SetFloat("_Opacity", Mathf.Lerp(0.0f, 1.0f, time / soilLerpDuration));
                    time += Time.deltaTime;
                    yield return null;
                }

                // This is set explicitly because the loop exits with opacity still below 1, since
                // the last step used a time below the duration.
                soilRenderer.materials[wetSoilIndex].SetFloat("_Opacity", 1.0f);
            }

            yield return null;
        }
    }
}
