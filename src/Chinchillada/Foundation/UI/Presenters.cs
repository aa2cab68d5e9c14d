using System;
using System.Collections.Generic;

namespace Chinchillada.Foundation.UI
{
    /// <summary>Shows content of type T.</summary>
    public interface IPresenter<in T>
    {
    }

    /// <summary>Shows several choices and reports the one selected.</summary>
    public interface IMultipleChoicePresenter<T>
    {
        event Action<T> SelectedEvent;

        void Present(IEnumerable<T> options);

        void Hide();
    }

    /// <summary>Shows a list of items and reports the one selected.</summary>
    public interface ISelectorView<T>
    {
        event Action<T> Selected;

        void Show(List<T> items);

        void Hide();
    }
}
