/*
 * Contract for a receiver that accepts DeviceStateStreamEvent telemetry asynchronously.
 */
using CalveTor.Iron.Messages;
using System.Threading.Tasks;

namespace CalveTor.Iron.Common
{
    public interface ILatestTelemetryListener
    {
        Task PublishTelemetry(DeviceStateStreamEvent deviceStateStreamEvent);
    }
}
