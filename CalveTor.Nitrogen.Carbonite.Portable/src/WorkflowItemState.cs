/*
 * Workflow item states. Each shared upload state is numbered one higher than in
 * CarbonWorkflowItemState, and the abandoned states are 10 and 11.
 */
namespace CalveTor.Nitrogen.Carbonite.Portable
{
	public enum WorkflowItemState
	{
		InProgress = 0,
		PendingUpload = 1,
		AttemptingUpload = 2,
		UploadFailed = 3,
		PendingUploadVerification = 4,
		Uploaded = 5,
		AbandonedPendingFileRemoval = 10,
		Abandoned = 11
	}
}
