/*
 * Contract for a disposable hub connection that connects and publishes telemetry events and string
 * messages; the ConnectToHub callback defaults to null.
 */
using System;
using System.Threading.Tasks;
using CalveTor.Iron.Messages;

namespace CalveTor.Iron.Common
{
    public interface IHubClient: IDisposable
    {
        Task PublishTelemetry( DeviceStateStreamEvent deviceStateStreamEvent );
        void PublishMessage( string message );
        Task ConnectToHub(Action optionalAfterConnected = null);
    }
}
