/*
 * Exposes two task continuation listeners, one for starting tracking and one for stopping it.
 */
using CalveTor.Nitrogen.Common.Contracts;

namespace CalveTor.Nitrogen.Tracking.Common.Contracts.Interfaces
{
    public interface ITrackingTaskListener
    {
        ITaskContinuationListener StartTrackingListener { get; }
        ITaskContinuationListener StopTrackingListener { get; }
    }
}
