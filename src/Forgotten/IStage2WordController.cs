/*
 * Declares a stage-two word controller that runs as a coroutine, offering a given number of
 * options through a presenter.
 */
using System.Collections;
using Chinchillada.Foundation;
using Chinchillada.Foundation.UI;
using UnityEngine;

namespace Forgotten
{
    public interface IStage2WordController
    {
        IEnumerator Execute(IMultipleChoicePresenter<IOption> optionPresenter, int optionCount);
    }
}
