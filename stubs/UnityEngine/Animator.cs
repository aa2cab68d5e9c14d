// Stand-in for UnityEngine.Animator: parameters and a state machine (EngineHost.AnimatorController) advanced each frame.
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public enum AnimatorControllerParameterType { Float = 1, Int = 3, Bool = 4, Trigger = 9 }

    public class RuntimeAnimatorController : Object
    {
    }

    public struct AnimatorStateInfo
    {
        internal int fullPath, shortName, tag;

        public int shortNameHash => shortName;
        public int tagHash => tag;

        /// <summary>True for the state's name, alone or with its layer ("Base Layer.Idle").</summary>
        public bool IsName(string name)
        {
            var hash = Animator.StringToHash(name);
            return hash == fullPath || hash == shortName;
        }
    }

    public class Animator : Behaviour
    {
        private struct LayerRun
        {
            public int State, Next;
            public float Time, NextTime, Blend, Duration;
        }

        private static readonly List<Animator> animators = new List<Animator>();

        private RuntimeAnimatorController controller;
        private RuntimeAnimatorController boundTo;
        private float[] values;
        private LayerRun[] layers;

        static Animator()
        {
            // Every animator runs on scaled Time.deltaTime; Unity's updateMode and Animator.speed
            // have no counterpart here.
            Engine.AnimationUpdate += () =>
            {
                animators.RemoveAll(a => a.destroyed);
                foreach (var animator in animators.ToArray()) animator.Animate(Time.deltaTime);
            };
            Engine.Resetting += animators.Clear;
        }

        public Animator() => animators.Add(this);

        public RuntimeAnimatorController runtimeAnimatorController { get => controller; set => controller = value; }

        /// <summary>The CRC-32 of the name's UTF-8 bytes.</summary>
        public static int StringToHash(string name)
        {
            var crc = 0xFFFFFFFFu;
            foreach (var b in Encoding.UTF8.GetBytes(name ?? ""))
            {
                crc ^= b;
                for (var i = 0; i < 8; i++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
            }
            return unchecked((int)~crc);
        }

        public void SetBool(string name, bool value) => Set(StringToHash(name), name, AnimatorControllerParameterType.Bool, value ? 1f : 0f);
        public void SetBool(int id, bool value) => Set(id, null, AnimatorControllerParameterType.Bool, value ? 1f : 0f);
        public bool GetBool(string name) => Get(StringToHash(name), name) != 0f;
        public void SetInteger(string name, int value) => Set(StringToHash(name), name, AnimatorControllerParameterType.Int, value);
        public int GetInteger(string name) => (int)Get(StringToHash(name), name);
        public void SetFloat(string name, float value) => Set(StringToHash(name), name, AnimatorControllerParameterType.Float, value);
        public float GetFloat(string name) => Get(StringToHash(name), name);
        public void SetTrigger(string name) => Set(StringToHash(name), name, AnimatorControllerParameterType.Trigger, 1f);
        public void ResetTrigger(string name) => Set(StringToHash(name), name, AnimatorControllerParameterType.Trigger, 0f);

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            if (!Bound() || layerIndex < 0 || layerIndex >= layers.Length) return default;
            var state = Model.Layers[layerIndex].States.Count == 0 ? null : Model.Layers[layerIndex].States[layers[layerIndex].State];
            if (state == null) return default;
            // Only the name and tag hashes are carried; Unity's AnimatorStateInfo also reports
            // normalized time, length and speed.
            return new AnimatorStateInfo
            {
                fullPath = state.FullPathHash,
                shortName = state.ShortNameHash,
                tag = state.TagHash,
            };
        }

        public bool IsInTransition(int layerIndex) => Bound() && layerIndex >= 0 && layerIndex < layers.Length && layers[layerIndex].Next >= 0;

        private EngineHost.AnimatorController Model => controller as EngineHost.AnimatorController;

        private void OnDisable() => boundTo = null;

        /// <summary>Binds to the controller (default states, default parameter values) on first use and again after a disable.</summary>
        private bool Bound()
        {
            var model = Model;
            if (model == null || go == null || !go.activeInHierarchy) return false;
            if (ReferenceEquals(boundTo, model)) return true;
            boundTo = model;
            values = model.Parameters.ConvertAll(p => p.Default).ToArray();
            layers = new LayerRun[model.Layers.Count];
            for (var i = 0; i < layers.Length; i++) layers[i].Next = -1;
            return true;
        }

        private int ParameterIndex(int hash, string name)
        {
            var index = Model.Parameters.FindIndex(p => p.Hash == hash);
            if (index < 0) Debug.LogWarning($"Parameter '{name ?? "Hash " + hash}' does not exist.");
            return index;
        }

        private void Set(int hash, string name, AnimatorControllerParameterType type, float value)
        {
            if (!Bound())
            {
                Debug.LogWarning("Animator is not playing an AnimatorController");
                return;
            }
            var index = ParameterIndex(hash, name);
            if (index < 0) return;
            if (Model.Parameters[index].Type != type)
            {
                Debug.LogWarning($"Parameter type '{Model.Parameters[index].Type}' does not match.");
                return;
            }
            values[index] = value;
        }

        private float Get(int hash, string name)
        {
            if (!Bound()) return 0f;
            var index = ParameterIndex(hash, name);
            return index < 0 ? 0f : values[index];
        }

        /// <summary>
        /// Only states, times, triggers and events advance; no clip is sampled and no transform or
        /// property is animated, as Unity's Animator would do.
        /// </summary>
        private void Animate(float dt)
        {
            if (!isActiveAndEnabled || !Bound()) return;
            for (var l = 0; l < layers.Length; l++)
            {
                var layer = Model.Layers[l];
                if (layer.States.Count == 0) continue;
                ref var run = ref layers[l];
                if (run.Next >= 0)
                {
                    run.Time = Advance(layer.States[run.State], run.Time, dt);
                    run.NextTime = Advance(layer.States[run.Next], run.NextTime, dt);
                    run.Blend += dt;
                    if (run.Blend < run.Duration) continue;
                    run.State = run.Next;
                    run.Time = run.NextTime;
                    run.Next = -1;
                    continue;
                }
                var state = layer.States[run.State];
                run.Time = Advance(state, run.Time, dt);
                foreach (var transition in state.Transitions)
                {
                    if (transition.ExitTime.HasValue && run.Time < transition.ExitTime.Value) continue;
                    if (!System.Array.TrueForAll(transition.Conditions, Holds)) continue;
                    foreach (var condition in transition.Conditions)
                        if (Model.Parameters[condition.Parameter].Type == AnimatorControllerParameterType.Trigger)
                            values[condition.Parameter] = 0f;
                    if (transition.Duration > 0f)
                    {
                        run.Next = transition.To;
                        run.NextTime = 0f;
                        run.Blend = 0f;
                        run.Duration = transition.Duration;
                    }
                    else
                    {
                        run.State = transition.To;
                        run.Time = 0f;
                    }
                    break;
                }
            }
        }

        private bool Holds(EngineHost.AnimatorController.Condition condition) => values[condition.Parameter] == condition.Value;

        /// <summary>Moves a state's normalized time on and sends the animation events it passes.</summary>
        private float Advance(EngineHost.AnimatorController.StateModel state, float time, float step)
        {
            var rate = (state.SpeedParameter >= 0 ? values[state.SpeedParameter] : 1f) / state.Length;
            var next = time + step * rate;
            foreach (var (at, function, text) in state.Events)
            {
                var loops = state.Loop ? Mathf.FloorToInt(Mathf.Max(time, next)) : 0;
                for (var k = 0; k <= loops; k++)
                {
                    var mark = k + at;
                    if (time <= mark && mark < next) go.SendMessage(function, text);
                }
            }
            return next;
        }
    }
}
