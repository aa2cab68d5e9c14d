/*
 * While the animator's base layer is in a transition, switches on an after-effect that fades the
 * visible model out and, every timeBetweenAfterimages seconds, spawns a frozen copy of the whole
 * object that fades over afterimageLifetime and is destroyed. With the effect off, the model's
 * alpha moves back toward 1. Update sets the flag during transitions and each finished copy clears
 * it, so a copy ending turns fading off until the next transition.
 */
using UnityEngine;
using System.Collections;
using Chinchillada.Foundation;
using Forgotten;

namespace Melvilia.Forgotten
{
   public class AfterimageGenerator : ChinchilladaBehaviour
   {
      public Animator animator;
      public GameObject visibleModel;
      [SerializeField] private float timeBetweenAfterimages = 2;
      [SerializeField] private float afterimageLifetime = 2;
      public float timeToFade;
      private float timeSinceLastAfterimage;
      private bool afterEffectable;
      /// <summary>
      /// Renderer.materials hands back instanced materials, so alpha edits here change this
      /// renderer only, not the shared assets.
      /// </summary>
      private Material[] visibleModelMaterials;
      // Use this for initialization
      private void Start()
      {
         visibleModelMaterials = visibleModel.GetComponent<Renderer>().materials;
      }

      // Update is called once per frame
      private void Update()
      {
         if (animator.IsInTransition(0))
         {
            TurnOnAfterEffect();
         }

         if (afterEffectable)
         {
            // The timer only advances while the effect is on, keeps its value while off, and
            // resets when a copy spawns.
            timeSinceLastAfterimage += Time.deltaTime;
            if (timeSinceLastAfterimage > timeBetweenAfterimages)
            {
               timeSinceLastAfterimage = 0;
               StartCoroutine(SpawnAfterimage());
            }

            for (var i = 0; i < visibleModelMaterials.Length; ++i)
            {
               print("fading");
               var tempColor = visibleModelMaterials[i].color;
               // MoveTowards moves at most timeToFade per second; with timeToFade 2, alpha goes
               // from 1 to 0 in half a second.
               tempColor.a = Mathf.MoveTowards(tempColor.a, 0, timeToFade * Time.deltaTime);
               visibleModelMaterials[i].color = tempColor;
            }
         }
         else
         {
            for (var i = 0; i < visibleModelMaterials.Length; ++i)
            {
               print("fading");
               var tempColor = visibleModelMaterials[i].color;
               tempColor.a = Mathf.MoveTowards(tempColor.a, 1, timeToFade * Time.deltaTime);
               visibleModelMaterials[i].color = tempColor;
            }
         }
      }

      public IEnumerator SpawnAfterimage()
      {
         float lifetime = 0;
         // The clone includes this component; disabling every Behaviour, Animator included,
         // freezes its pose and keeps it from spawning copies of its own.
         var go = Instantiate(gameObject);
         go.transform.position = transform.position;
         go.transform.rotation = transform.rotation;
         foreach (var c in go.GetComponentsInChildren<Behaviour>())
            c.enabled = false;

         var renderers = go.GetComponentsInChildren<Renderer>();
         foreach (var r in renderers)
         {
            r.enabled = true;
            r.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
            var materials = r.materials;
            // Each copy gets materials of its own so fading it leaves the original model's
            // materials alone.
            for (var i = 0; i < materials.Length; ++i)
               materials[i] = new Material(materials[i]);
            r.materials = materials;
         }

         // Chosen so an alpha of 1 reaches 0 as the lifetime ends; a lifetime of 2 gives 0.5 per
         // second.
         var alphaLossPerSecond = 1f / afterimageLifetime;
         go.SetLayerRecursively(LayerMask.NameToLayer("Default"));

         while (lifetime < afterimageLifetime)
         {
            lifetime += Time.deltaTime;

            foreach (var r in renderers)
            for (var i = 0; i < r.materials.Length; ++i)
            {
               var c = r.materials[i].color;
               c.a -= alphaLossPerSecond * Time.deltaTime;
               r.materials[i].color = c;
            }

            yield return null;
         }

         // Clears the flag shared with Update, ending the fade-out even if another copy is still
         // fading.
         TurnOffAfterEffect();

         Destroy(go);
      }

      public void TurnOnAfterEffect()
      {
         afterEffectable = true;
      }

      public void TurnOffAfterEffect()
      {
         afterEffectable = false;
      }
   }
}
