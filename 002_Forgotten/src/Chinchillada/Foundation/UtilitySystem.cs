namespace Chinchillada.Foundation
{
    /// <summary>Carries out the option a utility system chooses.</summary>
    public interface IUtilityExecutor<in T>
    {
        void ExecuteOption(T option);

        void Stop();
    }

    /// <summary>Chooses among options and hands the choice to its executor.</summary>
    public class UtilitySystem<T>
    {
        public UtilitySystem(IUtilityExecutor<T> executor)
        {
            Executor = executor;
        }

        public IUtilityExecutor<T> Executor { get; }
    }
}
