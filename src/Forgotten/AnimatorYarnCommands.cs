/*
 * Exposes two Yarn dialogue commands on this object. setAnimation writes a named parameter on the
 * Animator found through FindComponent, and log echoes a message to the Unity console with this
 * component as context. Neither command keeps any state between calls.
 */
using System.Globalization;
using Chinchillada.Foundation;
using JetBrains.Annotations;
using UnityEngine;
using Yarn.Unity;

namespace Forgotten
{
    public class AnimatorYarnCommands : ChinchilladaBehaviour
    {
        #region Fields

        /// <summary>
        /// All four setter branches in SetAnimation call into this Animator.
        /// </summary>
        [SerializeField]
        [FindComponent]
        private Animator animator;

        #endregion

        
        #region Methods

        [UsedImplicitly]
        [YarnCommand("setAnimation")]
        public void SetAnimation(string type, string parameter, string value)
        {
            // The type word picks the parser; a known type with an unparsable value falls through
            // to the error log.
            if (type == "float" && float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out var f))
            {
                // InvariantCulture makes the dot the decimal mark in every locale, so "0.5" parses
                // as 0.5 even where the system uses a comma.
                animator.SetFloat(parameter, f);
            }
            else if (type == "bool" && bool.TryParse(value, out var b))
            {
                animator.SetBool(parameter, b);
            }
            else if (type == "integer" && int.TryParse(value, out var i))
            {
                animator.SetInteger(parameter, i);
            }
            else if (type == "trigger" && (value == "set" || value == "reset"))
            {
                // Only the words set and reset reach here; any other word, such as "on", goes to
                // the error log.
                if (value == "set")
                {
                    animator.SetTrigger(parameter);
                }
                else if (value == "reset")
                {
                    animator.ResetTrigger(parameter);
                }
            }
            else
            {
                // Logs with this component as context so the failing object can be selected from
                // the console.
                Debug.LogError($"Yarn (SetAnimation): Could not parse parameter {parameter} with value {value} as {type}", this);
            }
        }
        
        [YarnCommand("log")]
        public void Log(string msg)
        {
            Debug.Log($"Yarn (Log): {msg}", this);
        }
        #endregion
    }
}
