/*
 * Marker message with no data; its type alone signals the failure.
 */
namespace CalveTor.Nitrogen.Carbonite.Portable.Messages
{
	public class RefreshWorkflowListFailedEvent
	{
	}
}
