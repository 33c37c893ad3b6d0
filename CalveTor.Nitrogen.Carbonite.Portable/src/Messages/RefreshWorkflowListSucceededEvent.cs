/*
 * Marker message with no data; its type alone signals the success.
 */
namespace CalveTor.Nitrogen.Carbonite.Portable.Messages
{
	public class RefreshWorkflowListSucceededEvent
	{
	}
}
