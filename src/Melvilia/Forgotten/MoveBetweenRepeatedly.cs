/*
 * Moves this transform to a, then loops between b and a forever, matching each target's rotation
 * on the way.
 */
using UnityEngine;
using DG.Tweening;

namespace Melvilia.Forgotten {
    public class MoveBetweenRepeatedly : MonoBehaviour {
        [SerializeField] private Transform a;
        [SerializeField] private Transform b;
        [SerializeField] private float speed;
        
        private void Start() {
            Vector3 aPos = a.position;
            Vector3 bPos = b.position;
            // Positions are captured at Start, so later moves of a or b are ignored. The first
            // move uses SetSpeedBased, which treats speed as units per second. Every other tween
            // treats speed as a duration in seconds.
            transform.DORotateQuaternion(a.rotation, speed);
            transform.DOMove(aPos, speed).SetSpeedBased().onComplete += () => {
                // SetTarget ties the endless sequence to this transform so the DOKill in OnDestroy
                // can stop it.
                DOTween.Sequence()
                    .Append(transform.DOMove(bPos, speed))
                    .Join(transform.DORotateQuaternion(b.rotation, speed))
                    .Append(transform.DOMove(aPos, speed))
                    .Join(transform.DORotateQuaternion(a.rotation, speed))
                    .SetLoops(-1)
                    .SetTarget(transform);
            };
        }

        /// <summary>
        /// Kills the moves and the loop, which all target this transform.
        /// </summary>
        private void OnDestroy() => transform.DOKill();
    }
}
