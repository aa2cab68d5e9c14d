// Host-only members for the Animator stand-in: an animator controller built in code, as the editor's state machine window would make it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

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
        ///     .Transition("*", "EyesAreClosed", "!isOpeningEyes");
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
                public string Op;
                public float Value;
            }

            internal sealed class TransitionModel
            {
                public int To;
                public bool FromAny;
                public Condition[] Conditions;
                public float? ExitTime;
                public float Duration;
            }

            internal sealed class StateModel
            {
                public string Name;
                public int FullPathHash, ShortNameHash, TagHash;
                public float Length, Speed;
                public bool Loop;
                public int SpeedParameter = -1;
                public readonly List<TransitionModel> Transitions = new List<TransitionModel>();
                public readonly List<(float time, string function, string text)> Events = new List<(float, string, string)>();
            }

            internal sealed class LayerModel
            {
                public string Name;
                public readonly List<StateModel> States = new List<StateModel>();
                public readonly List<TransitionModel> AnyState = new List<TransitionModel>();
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
            public AnimatorController State(string name, float length = 1f, string tag = null, bool loop = false, float speed = 1f, string speedParameter = null)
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
                    Speed = speed,
                    SpeedParameter = speedParameter == null ? -1 : ParameterIndex(speedParameter),
                });
                return this;
            }

            /// <summary>Adds a transition in the current layer from a state ("*" for any state, which never re-enters the state it
            /// leads to) to another. when: conditions joined by "&amp;&amp;": "flag", "!flag", "trigger" (consumed when taken),
            /// "count == 2", "count != 0", "speed > 0.5", "speed &lt; 1". exitTime: the normalized time the state must reach first;
            /// with no condition it is 1 (the state's end). duration: seconds of blend, during which IsInTransition is true.</summary>
            public AnimatorController Transition(string from, string to, string when = null, float? exitTime = null, float duration = 0f)
            {
                var layer = Layers[Layers.Count - 1];
                var conditions = string.IsNullOrWhiteSpace(when)
                    ? Array.Empty<Condition>()
                    : when.Split(new[] { "&&" }, StringSplitOptions.RemoveEmptyEntries).Select(ParseCondition).ToArray();
                var transition = new TransitionModel
                {
                    To = StateIndex(layer, to),
                    FromAny = from == "*",
                    Conditions = conditions,
                    ExitTime = exitTime ?? (conditions.Length == 0 ? 1f : (float?)null),
                    Duration = duration,
                };
                if (transition.FromAny) layer.AnyState.Add(transition);
                else layer.States[StateIndex(layer, from)].Transitions.Add(transition);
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

            private Condition ParseCondition(string text)
            {
                var parts = text.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length == 1)
                {
                    var negated = parts[0].StartsWith("!");
                    return new Condition { Parameter = ParameterIndex(parts[0].TrimStart('!')), Op = "==", Value = negated ? 0f : 1f };
                }
                if (parts.Length != 3 || !new[] { "==", "!=", ">", "<" }.Contains(parts[1]))
                    throw new ArgumentException($"Cannot read the condition '{text}'.");
                var value = parts[2] == "true" ? 1f : parts[2] == "false" ? 0f : float.Parse(parts[2], CultureInfo.InvariantCulture);
                return new Condition { Parameter = ParameterIndex(parts[0]), Op = parts[1], Value = value };
            }
        }
    }
}
