/*
 * Implements ICarboniteTaskListener with null for both the start and stop workflow data uploader
 * listeners, so no continuation listener is supplied.
 */
using CalveTor.Nitrogen.Carbonite.Portable.Contracts;
using CalveTor.Nitrogen.Common.Contracts;

namespace CalveTor.Silicon.Common.TaskListeners
{
    public class CarboniteTaskListener : ICarboniteTaskListener
    {
        public ITaskContinuationListener StartWorkflowDataUploaderListener => null;
        public ITaskContinuationListener StopWorkflowDataUploaderListener => null;
    }
}
