/*
 * Supplies no continuation listener for starting or stopping location updates; both properties
 * always return null.
 */
using CalveTor.Nitrogen.Common.Contracts;
using CalveTor.Nitrogen.Common.Location.Contracts;

namespace Syretia.Cerium.TaskListeners
{
    public class LocationTaskListener : ILocationTaskListener
    {
        public ITaskContinuationListener StartLocationListener => null;
        public ITaskContinuationListener StopLocationListener => null;
    }
}
