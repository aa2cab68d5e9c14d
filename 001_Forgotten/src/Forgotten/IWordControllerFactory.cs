using Chinchillada.Foundation;
using UI.Narrative.Word;
using Word.Gameplay;
using Words;
using Forgotten.Words;
using UI.Narrative.Word.FirstWord;
using UI.Words;

namespace Forgotten
{
    /// <summary>
    /// Because of out, a factory for a derived controller can serve where a base-controller factory
    /// is expected.
    /// </summary>
    public interface IWordControllerFactory<out TController>
    {
        TController Create(WordModel model, WordView view);
    }
}
