/*
 * Kinds of workflow item message, numbered implicitly from zero.
 */
namespace CalveTor.Nitrogen.Carbonite.Portable.Messages
{
	public enum WorkflowItemMessageType
	{
		MultipleChanged,
		NewWorkflowPendingUpload,
		StateMessageAndProgressUpdated
	}
}
