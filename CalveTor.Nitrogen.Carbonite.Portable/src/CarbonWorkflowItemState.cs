/*
 * Upload states of a workflow item; PendingUpload is the zero default.
 */
namespace CalveTor.Nitrogen.Carbonite.Portable
{
	public enum CarbonWorkflowItemState
	{
		PendingUpload = 0,
		AttemptingUpload = 1,
		UploadFailed = 2,
		PendingUploadVerification = 3,
		Uploaded = 4
	}
}
