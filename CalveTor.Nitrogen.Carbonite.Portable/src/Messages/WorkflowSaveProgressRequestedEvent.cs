/*
 * Marker message with no data; its type alone signals the request.
 */
namespace CalveTor.Nitrogen.Carbonite.Portable.Messages
{
	public class WorkflowSaveProgressRequestedEvent
	{
	}
}
