/*
 * Describes a presenter that also raises a selection event carrying itself as the sender, and that
 * can clear its content.
 */
using System;
using Chinchillada;
using Chinchillada.Foundation.UI;
using Sirenix.OdinInspector;

namespace Tests._Prototypes.Dialogue
{
    public interface ISelectablePresenter<T> : IPresenter<T>, IComponent
    {
        event Action<ISelectablePresenter<T>> SelectedEvent;

        void Clear();
    }
}
