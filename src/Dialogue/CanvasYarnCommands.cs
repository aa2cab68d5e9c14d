/*
 * Lets Yarn scripts switch or clear dialogue canvases. Awake registers two command handlers, under
 * configurable names, on the runner, and each handler forwards its first argument to the
 * dispatcher. OnDestroy removes both handlers again.
 */
using Chinchillada.Foundation;
using UnityEngine;
using Yarn.Unity;
using System.Linq;

namespace Dialogue
{
    public class CanvasYarnCommands : ChinchilladaBehaviour
    {
        [SerializeField, FindComponent(SearchStrategy.InChildren)]
        private DialogueUIDispatch uiDispatch;
        
        [SerializeField, FindComponent(SearchStrategy.Parent)]
        private DialogueRunner runner;
        
        [SerializeField]
        private string setCanvasCommand = "setCanvas";
        [SerializeField]
        private string clearCanvasCommand = "clearCanvas";

        protected override void Awake()
        {
            base.Awake();
            
            runner.AddCommandHandler(setCanvasCommand, SetCanvas);
            runner.AddCommandHandler(clearCanvasCommand, ClearCanvas);
        }

        private void OnDestroy()
        {
            runner.RemoveCommandHandler(setCanvasCommand);
            runner.RemoveCommandHandler(clearCanvasCommand);
        }

        private void SetCanvas(string[] parameters)
        {
            // Only the first argument is read as the canvas name; a command with no arguments
            // makes First throw.
            string targetCanvasName = parameters.First();
            uiDispatch.SetCurrentCanvas(targetCanvasName);
        }
        
        private void ClearCanvas(string[] parameters)
        {
            string targetCanvasName = parameters.First();
            // A missing profile or an unknown name is logged by the dispatcher rather than raised
            // here.
            uiDispatch.ClearCanvas(targetCanvasName);
        }
    }
}
