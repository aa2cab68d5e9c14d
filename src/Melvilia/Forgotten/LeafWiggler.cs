/*
 * Plays a leaf wiggle on demand. WiggleLeaves starts a coroutine that ramps the _Displacement
 * float of every material on the listed renderers from 0 toward targetValue over lerpDuration
 * seconds, then sets it back to 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Melvilia.Forgotten
{

    public class LeafWiggler : MonoBehaviour
    {
        [SerializeField] private GameObject plant;
        [SerializeField] private float lerpDuration = 0.5f;
        [SerializeField] private float targetValue = 0.3f;
        [SerializeField] private AnimationCurve curve;


        [SerializeField] private MeshRenderer[] meshes;

        public void WiggleLeaves()
        {
            StartCoroutine(Wiggle());
        }

        private IEnumerator Wiggle()
        {
            List<Material> allMaterials = new();
            foreach (var mesh in meshes)
            {
                // Renderer.materials returns instanced copies for that renderer, so only these
                // renderers change, not the shared material assets.
                allMaterials.AddRange(mesh.materials);
            }

            float timeElapsed = 0;

            while (timeElapsed < lerpDuration)
            {
                foreach (var activeMaterial in allMaterials)
                {
                    var valueToLerp = Mathf.Lerp(0, targetValue, timeElapsed / lerpDuration);
                    activeMaterial.SetFloat("_Displacement", valueToLerp);
                    Debug.Log(valueToLerp);
                }
                timeElapsed += Time.deltaTime;
                yield return null;
            }

            // After the ramp, the value drops straight to 0 instead of easing back.
            foreach (var activeMaterial in allMaterials)
            {
                activeMaterial.SetFloat("_Displacement", 0);
            }

            Debug.Log("DONE");
        }

    }
}
