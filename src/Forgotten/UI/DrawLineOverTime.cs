/*
 * Wraps another line drawer and animates it with DOTween. Drawing starts as a zero-length line at
 * the start point, and the end is then tweened to the target. Erasing either tweens the end back
 * to the start or happens at once, and in both cases it then erases the inner line and raises
 * Erased. The state properties forward to the inner drawer, which counts as drawn for the whole
 * animation.
 */
#nullable enable
namespace Forgotten.UI
{
    using System;
    using Chinchillada.Foundation;
    using Chinchillada.UI;
    using DG.Tweening;
    using Sirenix.Serialization;
    using UnityEngine;

    public class DrawLineOverTime : ChinchilladaBehaviour, ILineDrawer
    {
        [SerializeField] private float duration = 0.8f;
        [SerializeField] private TweenSettings settings;
        [OdinSerialize] private ILineDrawer lineDrawer;
        [SerializeField] private bool eraseOverTime;

        private Tweener? tweener;

        public Vector3 From => lineDrawer.From;
        public Vector3 To => lineDrawer.To;
        public bool IsDrawn => lineDrawer.IsDrawn;
        public LineRenderer Line => lineDrawer.Line;

        public event Action<DrawLineOverTime>? Erased; 

        /// <summary>
        /// Calls made while a line is drawn or drawing are ignored, so new end points take effect
        /// only after the line has been erased.
        /// </summary>
        public void DrawLine(Vector3 from, Vector3 to)
        {
            if (IsDrawn) return;
            
            // The completion callback redraws the exact from–to line, so the result matches the
            // target however the tween settings shape the motion.
            StartDrawing(from, from, to, () => lineDrawer.DrawLine(from, to));
        }

        public void EraseLine()
        {
            void FinishErasing()
            {
                // Kills any tween still running when the erase is instant, so an unfinished draw
                // tween cannot redraw the line after it is erased.
                tweener?.Kill();
                lineDrawer.EraseLine();
                Erased?.Invoke(this);
            }
            
            if (!IsDrawn) return;

            if (eraseOverTime)
            {
                // Tweens the end from To back to From, and then FinishErasing removes the line and
                // raises Erased.
                StartDrawing(From, To, From, FinishErasing);
            }
            else
            {
                FinishErasing();
            }
        }
        
        /// <summary>
        /// Kills the previous tween first so that two tweens never drive the line end at the same
        /// time.
        /// </summary>
        private void StartDrawing(Vector3 origin, Vector3 startEnd, Vector3 finishEnd, TweenCallback onFinish = null)
        {
            tweener?.Kill();
            
            lineDrawer.DrawLine(origin, startEnd);
            tweener = TweenLineEndTowards(finishEnd, onFinish);
        }
        
        private Tweener TweenLineEndTowards(Vector3 lineEndTarget, TweenCallback onFinish)
        {
            // The getter reads the inner drawer's current end, so each tween starts from wherever
            // the end is at that moment.
            var tweener = DOTween.To(
                () => lineDrawer.To,
                UpdateLine,
                lineEndTarget,
                duration
                );
            
            settings.Apply(tweener);

            tweener.onComplete = onFinish;

            return tweener;
        }
        
        /// <summary>
        /// Each tween step keeps the start fixed and moves only the end.
        /// </summary>
        private void UpdateLine(Vector3 to)
        {
            lineDrawer.DrawLine(From, to);
        }
    }
}
