namespace Chinchillada.Foundation.UI
{
    /// <summary>An option that carries a value and shows it as text.</summary>
    public class Option<T> : IOption
    {
        public Option(T content)
        {
            Content = content;
        }

        public T Content { get; }

        public void Present(ButtonController button) => button.TextElement.SetText(ToString());

        public void Present(ButtonController button, int index) => button.TextElement.SetText($"{index}: {this}");

        public override string ToString() => Content?.ToString() ?? string.Empty;
    }
}
