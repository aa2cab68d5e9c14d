/*
 * Shows or hides a target by moving it and all its children to a layer. Showing uses the chosen
 * visible layer and hiding uses the layer named "Invisible", and Undo applies the other one.
 */
using System;
using QFSW.QC;
using Sirenix.OdinInspector;
using Sirenix.Utilities;
using UnityEngine;

namespace Forgotten.EventSystem
{
    [Serializable]
    public class SetVisibleAction : ActionBase
    {
        [SerializeField]
        private GameObject target;

        [SerializeField]
        private bool makeVisible;

        private Renderer renderer;

        [SerializeField, ValidateInput(nameof(ValidLayerSelection), "Only select one layer!")]
        private LayerMask visibleLayer;

        #region IAction

        public override void Execute()
        {
            if (renderer.SafeIsUnityNull()) renderer = target.GetComponentInChildren<Renderer>();
            target.SetLayerRecursively(makeVisible ? visibleLayer.ToLayerIndex() : LayerMask.NameToLayer("Invisible"));
        }

        public override void Undo()
        {
            // Undo does not restore earlier layers; it sets the opposite of what Execute set, so
            // objects that started on some other layer end up on one of these two.
            target.SetLayerRecursively(!makeVisible ? visibleLayer.ToLayerIndex() : LayerMask.NameToLayer("Invisible"));
        }

        bool ValidLayerSelection()
        {
            var value = visibleLayer.value;
            // A mask names a single layer when its value is a power of two. For example, layer 3
            // alone gives 8, while layers 3 and 4 give 24 and fail.
            return Mathf.IsPowerOfTwo(value);
        }
        #endregion // IAction
    }
}
