/*
 * Condition satisfied while the referenced IHighlight reports IsHighlighting, read anew on each
 * evaluation.
 */
using Melvilia.Forgotten.EventSystem;
using Chinchillada.Foundation;
using UnityEngine;

namespace Forgotten.EventSystem
{
   [System.Serializable]
   public class IsHighlightedCondition : ConditionBase
   {
      [SerializeField]
      [FindComponent]
      private IHighlight highlight;

      public override bool IsSatisfied()
      {
         return highlight.IsHighlighting;
      }
   }
}
