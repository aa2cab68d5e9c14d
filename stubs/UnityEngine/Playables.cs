// Stand-in for UnityEngine.Playables: PlayableDirector plays an asset of some duration on game time (its graph root's speed scales it) and stops at the end; playables and behaviours as the mixers call them.
using System;
using System.Collections.Generic;

namespace UnityEngine.Playables
{
    public enum PlayState { Paused, Playing }

    public interface IPlayableBehaviour
    {
        void ProcessFrame(Playable playable, FrameData info, object playerData);
    }

    public abstract class PlayableBehaviour : IPlayableBehaviour
    {
        public virtual void ProcessFrame(Playable playable, FrameData info, object playerData) { }
    }

    public struct FrameData { }

    /// <summary>A timeline or other playable asset; its length is the serialized duration.</summary>
    public class PlayableAsset : ScriptableObject
    {
        [SerializeField]
        private double m_Duration = 0.0;

        /// <summary>
        /// Unity's base PlayableAsset reports an unbounded default duration, while here it is the
        /// serialized value, zero unless set, so a director playing such an asset stops at its
        /// first advance.
        /// </summary>
        public virtual double duration => m_Duration;
    }

    internal sealed class PlayableNode
    {
        public double Speed = 1.0;
        public object Behaviour = null;
        public readonly List<(PlayableNode node, float weight)> Inputs = new List<(PlayableNode, float)>();
    }

    public struct Playable
    {
        internal readonly PlayableNode node;

        internal Playable(PlayableNode node) => this.node = node;

        public int GetInputCount() => node?.Inputs.Count ?? 0;
        public float GetInputWeight(int inputIndex) => node.Inputs[inputIndex].weight;
        public Playable GetInput(int inputIndex) => new Playable(node.Inputs[inputIndex].node);

        public void SetSpeed(double value)
        {
            if (node == null) throw new ArgumentException("The playable is invalid.");
            node.Speed = value;
        }
    }

    public struct ScriptPlayable<T> where T : class, IPlayableBehaviour, new()
    {
        private readonly PlayableNode node;

        private ScriptPlayable(PlayableNode node) => this.node = node;

        public T GetBehaviour() => node?.Behaviour as T;

        public static explicit operator ScriptPlayable<T>(Playable playable)
        {
            if (playable.node != null && !(playable.node.Behaviour is T))
                throw new InvalidCastException($"Incompatible playable type: the behaviour is not a {typeof(T).Name}.");
            return new ScriptPlayable<T>(playable.node);
        }
    }

    public struct PlayableGraph
    {
        private readonly PlayableNode root;

        internal PlayableGraph(PlayableNode root) => this.root = root;

        public Playable GetRootPlayable(int index)
        {
            if (root == null) throw new ArgumentException("The PlayableGraph is invalid: the director has not played its asset.");
            if (index != 0) throw new IndexOutOfRangeException($"The graph has one root playable, not {index + 1}.");
            return new Playable(root);
        }
    }

    public class PlayableDirector : Behaviour
    {
        [SerializeField]
        private PlayableAsset m_PlayableAsset;
        [SerializeField]
        private bool m_PlayOnAwake = true;
        private PlayableNode root;

        static PlayableDirector() => Engine.AnimationUpdate += Advance;

        public PlayableAsset playableAsset { get => m_PlayableAsset; set => m_PlayableAsset = value; }
        public PlayState state { get; private set; }
        public double time { get; set; }
        public double duration => m_PlayableAsset != null ? m_PlayableAsset.duration : 0.0;
        public PlayableGraph playableGraph => new PlayableGraph(root);

        private void Awake()
        {
            if (m_PlayOnAwake) Play();
        }

        public void Play()
        {
            if (m_PlayableAsset == null) return;
            root ??= new PlayableNode();
            state = PlayState.Playing;
        }

        public void Play(PlayableAsset asset)
        {
            if (asset != m_PlayableAsset)
            {
                Stop();
                m_PlayableAsset = asset;
            }
            Play();
        }

        public void Stop()
        {
            root = null;
            time = 0.0;
            state = PlayState.Paused;
        }

        private static void Advance()
        {
            foreach (var director in Engine.FindObjects<PlayableDirector>(false))
            {
                if (!director.enabled || director.state != PlayState.Playing || director.root == null) continue;
                director.time += Time.deltaTime * director.root.Speed;
                if (director.time >= director.duration) director.Stop();
            }
        }
    }
}
