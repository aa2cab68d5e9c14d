/*
 * Highlight driven by requests keyed on a requester object, with a state flag.
 */
namespace Forgotten
{
	public interface IHighlight
	{
		bool IsHighlighting { get; }
		void RequestHighlight(object requester);
		void CancelHighlightRequest(object requester);
	}
}
