using CalveTor.Nitrogen.Common.Contracts;
using CalveTor.Nitrogen.Tracking.Common.Contracts.Interfaces;

namespace Syretia.Cerium.TaskListeners
{
    /// <summary>
    /// Gives no listener for starting or stopping tracking; both properties always return null.
    /// </summary>
    public class TrackingTaskListener : ITrackingTaskListener
    {
        public ITaskContinuationListener StartTrackingListener => null;
        public ITaskContinuationListener StopTrackingListener => null;
    }
}
