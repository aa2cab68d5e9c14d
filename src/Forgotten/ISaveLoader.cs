/*
 * Contracts for keyed persistence: savable objects write through a saver and read back through a
 * loader, which ISaveLoader combines with save-file queries.
 */
namespace Forgotten
{
    public interface ISavable
    {
        void Save(ISaver saver);
        void Load(ILoader loader);
    }

    public interface ISaver
    {
        void Save<T>(string key, T value);
        void SaveAll(System.Collections.Generic.IEnumerable<ISavable> savables);
    }
    
    public interface ILoader
    {
        T Load<T>(string key, T defaultValue);
    }


    public interface ISaveLoader : ISaver, ILoader
    {
        bool SaveExists();
        void WipeSave();
        int FindIndexLatestSceneWithSaveFile();
    }
}
