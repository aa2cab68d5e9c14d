namespace Chinchillada.Foundation
{
    /// <summary>Carries out the option a utility system chooses.</summary>
    public interface IUtilityExecutor<in T>
    {
    }

    /// <summary>A utility system, made for the executor that would carry out its choices; nothing posts it options, so it keeps nothing.</summary>
    public class UtilitySystem<T>
    {
        public UtilitySystem(IUtilityExecutor<T> executor)
        {
        }
    }
}
