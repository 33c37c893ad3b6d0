/*
 * Marker message with no data; its type alone signals the change.
 */
namespace CalveTor.Nitrogen.Carbonite.Portable.Messages
{
	public class RefreshWorkflowsBusyChangedEvent
	{
	}
}
