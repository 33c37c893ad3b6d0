/*
 * Kinds of message raised during a workflow, numbered implicitly from zero.
 */
namespace CalveTor.Nitrogen.Carbonite.Portable.Messages
{
	public enum WorkflowMessageType
	{
		ImageCaptured,
		ValidationPerformed,
		ErrorOccurred,
		IncorrectBarcodeScanned,
		CancelledBarcodeScanned,
		AdvanceToNextStep,
		Notification,
		WorkflowCancelled
	}
}
