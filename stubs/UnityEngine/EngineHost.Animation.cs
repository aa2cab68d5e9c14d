// Host-only members for the Animator stand-in: an animator controller built in code, as the editor's state machine window would make it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static partial class EngineHost
    {
        /// <summary>
        /// An animator controller built in code: parameters, then states and transitions, layer by layer. Give it to
        /// <c>Animator.runtimeAnimatorController</c>. Example:
        /// <code>
        /// new EngineHost.AnimatorController("Blink")
        ///     .Bool("isOpeningEyes").Float("speed", 1f)
        ///     .State("EyesAreClosed", tag: "EyesAreClosed", loop: true)
        ///     .State("Opening", 0.5f, speedParameter: "speed")
        ///     .State("EyesAreOpen", loop: true)
        ///     .Transition("EyesAreClosed", "Opening", "isOpeningEyes")
        ///     .Transition("Opening", "EyesAreOpen")
        ///     .Transition("EyesAreOpen", "EyesAreClosed", "!isOpeningEyes");
        /// </code>
        /// </summary>
        public sealed class AnimatorController : RuntimeAnimatorController
        {
            internal sealed class Parameter
            {
                public string Name;
                public int Hash;
                public AnimatorControllerParameterType Type;
                public float Default;
            }

            internal sealed class Condition
            {
                public int Parameter;
                public float Value;
            }

            internal sealed class TransitionModel
            {
                public int To;
                public Condition[] Conditions;
                public float? ExitTime;
                public float Duration;
            }

            internal sealed class StateModel
            {
                public string Name;
                public int FullPathHash, ShortNameHash, TagHash;
                public float Length;
                public bool Loop;
                public int SpeedParameter = -1;
                public readonly List<TransitionModel> Transitions = new List<TransitionModel>();
                public readonly List<(float time, string function, string text)> Events = new List<(float, string, string)>();
            }

            internal sealed class LayerModel
            {
                public string Name;
                public readonly List<StateModel> States = new List<StateModel>();
            }

            internal readonly List<Parameter> Parameters = new List<Parameter>();
            internal readonly List<LayerModel> Layers = new List<LayerModel>();

            /// <summary>A controller with one layer, "Base Layer"; states added next go there.</summary>
            public AnimatorController(string name)
            {
                this.name = name;
                Layer("Base Layer");
            }

            public AnimatorController Bool(string name, bool value = false) => AddParameter(name, AnimatorControllerParameterType.Bool, value ? 1f : 0f);
            public AnimatorController Int(string name, int value = 0) => AddParameter(name, AnimatorControllerParameterType.Int, value);
            public AnimatorController Float(string name, float value = 0f) => AddParameter(name, AnimatorControllerParameterType.Float, value);
            public AnimatorController Trigger(string name) => AddParameter(name, AnimatorControllerParameterType.Trigger, 0f);

            /// <summary>Starts another layer (layer index 1, 2, …); states added next go there.</summary>
            public AnimatorController Layer(string name)
            {
                Layers.Add(new LayerModel { Name = name });
                return this;
            }

            /// <summary>Adds a state to the current layer; the layer's first state is its default state.
            /// length is in seconds at speed 1; speedParameter names a float parameter that multiplies the speed.</summary>
            public AnimatorController State(string name, float length = 1f, string tag = null, bool loop = false, string speedParameter = null)
            {
                if (length <= 0f) throw new ArgumentException("A state's length must be positive.", nameof(length));
                var layer = Layers[Layers.Count - 1];
                layer.States.Add(new StateModel
                {
                    Name = name,
                    FullPathHash = Animator.StringToHash(layer.Name + "." + name),
                    ShortNameHash = Animator.StringToHash(name),
                    TagHash = Animator.StringToHash(tag ?? ""),
                    Length = length,
                    Loop = loop,
                    SpeedParameter = speedParameter == null ? -1 : ParameterIndex(speedParameter),
                });
                return this;
            }

            /// <summary>Adds a transition in the current layer from a state to another. when: one condition, "flag", "!flag" or
            /// "trigger" (consumed when taken). exitTime: the normalized time the state must reach first; with no condition it
            /// is 1 (the state's end). duration: seconds of blend, during which IsInTransition is true.</summary>
            public AnimatorController Transition(string from, string to, string when = null, float? exitTime = null, float duration = 0f)
            {
                var layer = Layers[Layers.Count - 1];
                var conditions = string.IsNullOrWhiteSpace(when) ? Array.Empty<Condition>() : new[] { ParseCondition(when.Trim()) };
                layer.States[StateIndex(layer, from)].Transitions.Add(new TransitionModel
                {
                    To = StateIndex(layer, to),
                    Conditions = conditions,
                    ExitTime = exitTime ?? (conditions.Length == 0 ? 1f : (float?)null),
                    Duration = duration,
                });
                return this;
            }

            /// <summary>An animation event: when the state (current layer) passes the normalized time (0 to 1, each loop), the
            /// function is called on the scripts of the Animator's GameObject, with text as its string argument if given.</summary>
            public AnimatorController Event(string state, float normalizedTime, string function, string text = null)
            {
                var layer = Layers[Layers.Count - 1];
                layer.States[StateIndex(layer, state)].Events.Add((normalizedTime, function, text));
                return this;
            }

            private AnimatorController AddParameter(string name, AnimatorControllerParameterType type, float value)
            {
                Parameters.Add(new Parameter { Name = name, Hash = Animator.StringToHash(name), Type = type, Default = value });
                return this;
            }

            internal int ParameterIndex(string name)
            {
                var index = Parameters.FindIndex(p => p.Name == name);
                if (index < 0) throw new ArgumentException($"Parameter '{name}' does not exist in controller '{this.name}'.");
                return index;
            }

            private static int StateIndex(LayerModel layer, string name)
            {
                var index = layer.States.FindIndex(s => s.Name == name);
                if (index < 0) throw new ArgumentException($"State '{name}' does not exist in layer '{layer.Name}'.");
                return index;
            }

            private Condition ParseCondition(string text) =>
                new Condition { Parameter = ParameterIndex(text.TrimStart('!')), Value = text.StartsWith("!") ? 0f : 1f };
        }
    }
}
