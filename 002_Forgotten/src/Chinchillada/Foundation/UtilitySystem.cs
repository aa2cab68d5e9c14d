namespace Chinchillada.Foundation
{
    /// <summary>Carries out the option a utility system chooses.</summary>
    public interface IUtilityExecutor<in T>
    {
    }

    /// <summary>A utility system, built on the executor that carries out its choices.</summary>
    public class UtilitySystem<T>
    {
        public UtilitySystem(IUtilityExecutor<T> executor)
        {
        }
    }
}
