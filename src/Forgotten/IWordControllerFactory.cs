/*
 * Declares a factory that builds a controller from a word model and view.
 */
using Chinchillada.Foundation;

namespace Forgotten
{
    public interface IWordControllerFactory<out TController>
    {
        TController Create(WordModel model, WordView view);
    }
}
