/*
 * Supplies the continuation listeners that start and stop the workflow data uploader.
 */
using CalveTor.Nitrogen.Common.Contracts;

namespace CalveTor.Nitrogen.Carbonite.Portable.Contracts
{
	public interface ICarboniteTaskListener
	{
		ITaskContinuationListener StartWorkflowDataUploaderListener { get; }
		ITaskContinuationListener StopWorkflowDataUploaderListener { get; }
	}
}
