namespace Chinchillada.Foundation.UI
{
    /// <summary>A choice that can show itself on a button.</summary>
    public interface IOption
    {
        void Present(ButtonController button);

        /// <summary>Shows the option with its position in the list.</summary>
        void Present(ButtonController button, int index);
    }
}
