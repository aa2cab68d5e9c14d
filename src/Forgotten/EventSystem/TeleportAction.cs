/*
 * Moves a transform to a destination, either at once or through a DOTween sequence with the chosen
 * ease and time, optionally leaving its rotation alone. Execute records the starting position and
 * rotation, and Undo snaps back to them.
 */
using System;
using DG.Tweening;
using Sirenix.OdinInspector;
using UnityEngine;

namespace Forgotten.EventSystem
{
    [Serializable]
    public class TeleportAction : ActionBase
    {
        [SerializeField]
        private Transform @object;

        [SerializeField]
        private Transform destination;

        [SerializeField]
        private bool lerp;

        [SerializeField, ShowIf(nameof(lerp))]
        private Ease ease;
        
        [SerializeField, ShowIf(nameof(lerp))]
        private float time;

        [SerializeField]
        private bool avoidRotation = false;

        private Vector3 sourcePosition;

        private Quaternion sourceRotation;

        /// <summary>
        /// Set only by a lerped Execute; an instant Execute leaves the earlier reference in place.
        /// </summary>
        private Sequence sequence;

        #region IAction

        public override void Execute()
        {
            sourcePosition = @object.position;
            sourceRotation = @object.rotation;
            
            if (lerp)
            {
                // The ease applies to the whole sequence, and the rotation tween is joined so it
                // runs alongside the move over the same time.
                sequence = DOTween.Sequence().SetEase(ease).Append(@object.DOMove(destination.position, time));
                if (!avoidRotation) sequence.Join(@object.DORotateQuaternion(destination.rotation, time));
            } else
            {
                @object.position = destination.position;
                if (!avoidRotation) @object.rotation = destination.rotation;
            }
        }

        public override void Undo()
        {
            // Undo is instant and always restores rotation, even when avoidRotation was set; a
            // running tween is stopped first.
            sequence.Kill();
            @object.position = sourcePosition;
            @object.rotation = sourceRotation;
        }

        #endregion // IAction
    }
}
