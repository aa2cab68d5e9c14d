namespace Chinchillada
{
    /// <summary>Marks a type that lives as a component on a GameObject.</summary>
    public interface IComponent
    {
    }
}
