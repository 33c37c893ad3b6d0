/*
 * Marker message with no data; its type alone signals the enabling.
 */
namespace CalveTor.Nitrogen.Carbonite.Portable.Messages
{
	public class WorkflowNavigationEnabledEvent
	{
	}
}
