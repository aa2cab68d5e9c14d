/*
 * Acts as the single Yarn UI the runner talks to and routes its calls to several canvases.
 * RunLine, RunOptions and RunCommand go to the current canvas only. Start, completion and Clear go
 * to the default canvas plus every canvas in the current profile. Assigning a profile may reset
 * the current canvas to the default. SetCurrentCanvas and ClearCanvas look canvases up by name in
 * that profile and log a failed lookup instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Yarn.Unity;

namespace Dialogue
{
    /// <summary>
    /// Forwards Yarn dialogue calls to the canvas currently selected from the registered canvas profile.
    /// </summary>
    internal class DialogueUIDispatch : DialogueUIBase
    {
        private IEnumerable<DialogueUIBase> Canvasses
        {
            get
            {
                // The default canvas always comes first and is present even with no profile;
                // profile canvases follow in their own order.
                IEnumerable<DialogueUIBase> canvasses = Chinchillada.Foundation.Enumerables.Single(defaultDialogueUI);
                if (profile != null) {
                    canvasses = canvasses.Concat(profile.Canvasses);
                }
                return canvasses;
            }
        }

        [SerializeField]
        private DialogueUIBase defaultDialogueUI;
    
        private DialogueUIBase currentUI;

        private ICanvasProfile profile;

        
        public ICanvasProfile Profile 
        { 
            set 
            {
                profile = value;
                // With StartWithDefault false, the canvas picked in an earlier dialogue stays
                // current; on a fresh dispatcher that field is null, so CurrentUI still falls back
                // to the default.
                if (value == null || value.StartWithDefault) {
                    currentUI = defaultDialogueUI;
                }
            } 
        }

        /// <summary>
        /// Unity's bool conversion also treats a destroyed canvas as missing, so the default takes
        /// over.
        /// </summary>
        public DialogueUIBase CurrentUI => currentUI ? currentUI : defaultDialogueUI;

        public void SetCurrentCanvas(string canvasName)
        {
            // On a failed lookup the current canvas is left as it was.
            try {
                currentUI = GetCanvas(canvasName);
            }
            catch (DialogueCanvasException exception) {
                Debug.LogException(exception, this);
            }
        }

        public void ClearCanvas(string canvasName) {
            // Unlike SetCurrentCanvas, this catches any exception, including one thrown by the
            // canvas's own Clear, and logs it.
            try {
                GetCanvas(canvasName).Clear();
            }
            catch (Exception exception) {
                Debug.LogException(exception, this);
            }
        }

        public override void DialogueStarted()
        {
            foreach (DialogueUIBase dialogueUI in Canvasses)
            {
                dialogueUI.DialogueStarted();
            }
        }

        public override void DialogueComplete()
        {
            foreach (DialogueUIBase dialogueUI in Canvasses)
            {
                dialogueUI.DialogueComplete();
            }
        }

        private DialogueUIBase GetCanvas(string canvasName) 
        {
            if (profile == null) {
                throw new DialogueCanvasException("Can't set dialogue canvas, no profile registered.");
            }

            if (!profile.TryGetCanvas(canvasName, out DialogueUIBase canvas)) {
                throw new DialogueCanvasException($"Could not find dialogue canvas with name: {canvasName} in profile: {profile}");
            }
            return canvas;
        }

        public override Yarn.Dialogue.HandlerExecutionType RunLine(Yarn.Line line, ILineLocalisationProvider localisationProvider, 
            Action onLineComplete)
        {
            return CurrentUI.RunLine(line, localisationProvider, onLineComplete);
        }
        
        public override void RunOptions(Yarn.OptionSet optionSet, ILineLocalisationProvider localisationProvider, Action<int> onOptionSelected)
        {
            CurrentUI.RunOptions(optionSet, localisationProvider, onOptionSelected);
        }

        public override Yarn.Dialogue.HandlerExecutionType RunCommand(Yarn.Command command, Action onCommandComplete)
        {
            return CurrentUI.RunCommand(command, onCommandComplete);
        }

        public override void Clear()
        {
            foreach (DialogueUIBase dialogueUI in Canvasses)
            {
                dialogueUI.Clear();
            }
        }

        class DialogueCanvasException : Exception
        {
            public DialogueCanvasException(string message) : base(message) {}
        }
    }
}
