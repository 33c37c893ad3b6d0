/*
 * Marker command with no data; its type alone requests the stop.
 */
namespace CalveTor.Nitrogen.Carbonite.Portable.Messages
{
	public class StopWorkflowDataUploaderCommand
	{
	}
}
