/*
 * Tweens the target's scale with DOTween to a uniform value and undoes by tweening back to the
 * scale recorded at the start of the last Execute.
 */
using DG.Tweening;
using EventSystem.Actions;
using UnityEngine;
using Chinchillada.Foundation;

namespace Melvilia.Forgotten
{
   public class ChangeScaleAction : ComponentAction
   {
      [SerializeField] private Transform target;
      [SerializeField] private float multiplier;
      [SerializeField] private TweenParams changeSizeParams;
      private Vector3 originalScale;

      public override void Execute() => Act();
      public override void Undo() => Reset();

      public void Act()
      {
         // Killing running tweens first keeps two tweens from fighting; the scale read next is
         // wherever any interrupted tween left it.
         target.DOKill();
         originalScale = target.localScale;
         // DOScale with a float sets all three axes to that value; multiplier 2 gives (2, 2, 2)
         // whatever the starting scale.
         target.DOScale(multiplier, changeSizeParams.duration).ApplyParams(changeSizeParams);
      }

      public void Reset()
      {
         target.DOKill();
         target.DOScale(originalScale, changeSizeParams.duration).ApplyParams(changeSizeParams);
      }
   }
}
