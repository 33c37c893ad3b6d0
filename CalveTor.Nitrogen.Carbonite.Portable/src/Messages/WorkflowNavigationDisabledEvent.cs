/*
 * Marker message with no data; its type alone signals the disabling.
 */
namespace CalveTor.Nitrogen.Carbonite.Portable.Messages
{
	public class WorkflowNavigationDisabledEvent
	{
	}
}
