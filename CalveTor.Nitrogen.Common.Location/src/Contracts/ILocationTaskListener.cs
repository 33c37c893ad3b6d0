/*
 * Exposes two task continuation listeners, one for starting location listening and one for
 * stopping it.
 */
using CalveTor.Nitrogen.Common.Contracts;

namespace CalveTor.Nitrogen.Common.Location.Contracts
{
    public interface ILocationTaskListener
    {
        ITaskContinuationListener StartLocationListener { get; }
        ITaskContinuationListener StopLocationListener { get; }
    }
}
