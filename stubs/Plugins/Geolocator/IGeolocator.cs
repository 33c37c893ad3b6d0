// Stand-in for Plugin.Geolocator.Abstractions.IGeolocator of the Xam.Plugin.Geolocator package.
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Plugin.Geolocator.Abstractions
{
    /// <summary>
    /// The package's interface has more members than this stub, among them IsGeolocationAvailable
    /// and SupportsHeading.
    /// </summary>
    public interface IGeolocator
    {
        event EventHandler<PositionEventArgs> PositionChanged;

        event EventHandler<PositionErrorEventArgs> PositionError;

        double DesiredAccuracy { get; set; }

        bool IsListening { get; }

        bool IsGeolocationEnabled { get; }

        Task<Position> GetPositionAsync(TimeSpan? timeout = null, CancellationToken? token = null, bool includeHeading = false);

        Task<bool> StartListeningAsync(TimeSpan minimumTime, double minimumDistance, bool includeHeading = false);

        Task<bool> StopListeningAsync();
    }
}
