/*
 * Act tweens @object's rotation and position to the target's at the same time, with Join running
 * the move alongside the rotation. The ease applies to the whole sequence, and onComplete is
 * invoked when the sequence ends.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;

namespace Forgotten {
    public class LerpToTransform : MonoBehaviour {
        public Transform target;

        [SerializeField]
        public Transform @object;
        
        [FormerlySerializedAs("timeToLerp")] 
        [SerializeField]
        private float duration = 1f;
        
        [SerializeField]
        private Ease ease = Ease.Linear;

        public UnityEvent onComplete;
        private void Complete() => onComplete.Invoke();

        public void Act() {
            var t = @object;
            
            var s = DOTween.Sequence();
            
            s.Append(t.DORotate(target.rotation.eulerAngles, duration))
                .Join(t.DOMove(target.position, duration))
                .SetEase(ease)
                .onComplete += () => onComplete.Invoke();
        }
    }
}
