/*
 * A ScriptableObject asset tied to one Rewired action that answers input queries only for the
 * listener at the top of its stack. Listeners Push themselves to take control and Pop to give it
 * back. Each query first checks that the asset is not force disabled, that input is not already
 * consumed this frame, and that the caller is on top. A successful query consumes the input by
 * default by recording the frame number, so later queries in the same frame return null, even from
 * the top listener. Player comes from the referenced PlayerReferenceAsset, so its Initialize must
 * run before any query.
 */
using Chinchillada.Foundation;
using UnityEngine;
using Rewired;
using System;
using System.Collections.Generic;
using System.Linq;
using Forgotten.EventSystem;
using Sirenix.OdinInspector;

namespace Forgotten
{
    [CreateAssetMenu(fileName = "NEW_INPUT", menuName = "Scrobs/Input")]
    public class InputSo : SerializedScriptableObject, IInput
    {
        private const string SetupGroup = "Setup";

        [NonSerialized]
        private LinkedListStack<object> inputListeners = new LinkedListStack<object>();

        [SerializeField] 
        private string action;
        
        [SerializeField]
        [DefaultAsset("ref_PlayerInput")]
        private PlayerReferenceAsset playerReference;
        
        [NonSerialized]
        private bool forceDisabled;

        /// <summary>
        /// Frame number of the last consume; input counts as consumed only while Time.frameCount
        /// still equals it, so consumption lasts one frame.
        /// </summary>
        private int consumedOnFrame;

        public Player Player => playerReference.Player;
        public string Action => action;

        #region Helpers
        
        private bool IsConsumed => consumedOnFrame == Time.frameCount;

        private bool IsTopOfStack(object listener)
        {
            // An empty stack logs a warning and denies input rather than throwing.
            if (inputListeners.Count == 0)
            {
                var debug = $"{listener} Attempted to ask for input {name}, but there are no listeners," +
                            $" did you forget to set an InputSo somewhere?";

                Debug.LogWarning(debug, this);
                return false;
            }
            
            // This is reference equality, since both sides are typed object.
            return inputListeners.Peek() == listener;
        }

        #endregion

        #region Lifecycle
        
        public float? GetAxis(object listener, bool consume = true) =>
            GetFloatAction(listener, Player.GetAxis, consume);
        
        public float? GetAxisRaw(object listener, bool consume = true) =>
            GetFloatAction(listener, Player.GetAxisRaw, consume);

        /// <summary>
        /// Bypasses the listener, disabled and consumed checks and reads the raw axis directly.
        /// </summary>
        public float GetAxisForced() => Player.GetAxisRaw(action);
        
        public bool? GetButtonDown(object listener, bool consume = true) =>
            GetBoolAction(listener, Player.GetButtonDown, consume);

        public bool? GetButtonUp(object listener, bool consume = true) =>
            GetBoolAction(listener, Player.GetButtonUp, consume);

        public bool? GetButton(object listener, bool consume = true) =>
            GetBoolAction(listener, Player.GetButton, consume);

        public void Push(object listener)
        {
            inputListeners.Push(listener);
            MarkDirty();
        }

        /// <summary>
        /// Removes listener wherever it sits in the stack. Popping an object that is not there does
        /// nothing.
        /// </summary>
        public void Pop(object listener)
        {
            if (inputListeners.Remove(listener))
                MarkDirty();
        }

        public void SetEnabled(bool shouldBeEnabled)
        {
            // Only IsValid reads this flag, and while it is set every listener query returns null.
            forceDisabled = !shouldBeEnabled;
        }

        private void MarkDirty()
        {
            
        }

        #endregion

        #region Debug

        public IEnumerable<string> GetMaps() => 
            Player.controllers.maps.ButtonMapsWithAction(action)
                .Select(result => result.elementIdentifierName);

        public ControllerType? GetSource()
        {
            var sources = Player.GetCurrentInputSources(action);
            return sources.Count > 0 ? sources[0].controllerType : default(ControllerType?);
        }
        
        public string GetHint()
        {
            var sources = Player.GetCurrentInputSources(action);
            return sources.Count > 0 ? sources[0].elementIdentifierName : "Error: Not found!";
        }

        public void Consume()
        {
            consumedOnFrame = Time.frameCount;
        }

        #endregion

        #region Internal

        private float? GetFloatAction(object listener, Func<string, float> getter, bool consume = true)
        {
            if (!IsValid(listener))
                return default;

            // Consuming before the read marks the frame so other queries this frame fail, while
            // this caller still gets the value.
            if (consume)
                Consume();
         
            return getter(action);
        }

        private bool? GetBoolAction(object listener, Func<string, bool> getter, bool consume)
        {
            if (!IsValid(listener))
                return default;

            if (consume)
                Consume();

            return getter(action);
        }

        private bool IsValid(object listener)
        {
            return !forceDisabled && !IsConsumed && IsTopOfStack(listener);
        }

        #endregion
    }
}
