/*
 * Declares two contracts: one restores a selection, the other runs a stage-one word controller
 * holding a view and model.
 */
using Forgotten.UI;
using Chinchillada.Foundation;
using UnityEngine;

namespace Forgotten
{
    public interface ISelectionRecoverable
    {
        void RecoverSelection();
    }
    
    public interface IStage1WordController
    {
        WordView View { get; }
        WordModel Model { get; }
        void Execute();
    }
}
