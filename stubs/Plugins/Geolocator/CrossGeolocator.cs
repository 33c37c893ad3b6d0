// Stand-in for Plugin.Geolocator.CrossGeolocator and its implementation, of the
// Xam.Plugin.Geolocator package. There is no GPS here: the device is where Position says. It
// starts at PLUGIN_GEOLOCATOR_POSITION ("latitude,longitude", invariant culture) or at 0,0, and
// whoever plays the device moves it by setting Position.
using System;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using Plugin.Geolocator.Abstractions;

namespace Plugin.Geolocator
{
    public static class CrossGeolocator
    {
        static readonly GeolocatorImplementation s_current = new GeolocatorImplementation();

        public static IGeolocator Current => s_current;
    }

    public sealed class GeolocatorImplementation : IGeolocator
    {
        public const string PositionVariable = "PLUGIN_GEOLOCATOR_POSITION";

        readonly object _gate = new object();
        Position _position;

        public GeolocatorImplementation()
        {
            _position = FromEnvironment() ?? new Position(0, 0);
        }

        public event EventHandler<PositionEventArgs> PositionChanged;

        public event EventHandler<PositionErrorEventArgs> PositionError;

        public double DesiredAccuracy { get; set; } = 100;

        public bool IsListening { get; private set; }

        /// <summary>
        /// Settable here so a test can switch location off; in the package this property is
        /// read-only and reflects whether location is turned on in the device's settings.
        /// </summary>
        public bool IsGeolocationEnabled { get; set; } = true;

        /// <summary>
        /// Where the device is. Setting it while listening reports the new position, or a
        /// PositionUnavailable error when set to null.
        /// </summary>
        public Position Position
        {
            get { lock (_gate) return _position == null ? null : new Position(_position); }
            set
            {
                bool listening;
                lock (_gate)
                {
                    _position = value == null ? null : new Position(value);
                    listening = IsListening;
                }

                if (listening)
                    Report(value);
            }
        }

        /// <summary>
        /// Answers at once with a copy of Position. The timeout, includeHeading and DesiredAccuracy
        /// are ignored here, whereas the package waits for a fix from the device.
        /// </summary>
        public Task<Position> GetPositionAsync(TimeSpan? timeout = null, CancellationToken? token = null, bool includeHeading = false)
        {
            if (token.HasValue && token.Value.IsCancellationRequested)
                return Task.FromCanceled<Position>(token.Value);
            if (!IsGeolocationEnabled)
                return Task.FromException<Position>(new InvalidOperationException("Geolocation is turned off."));

            Position fix = Fix();
            if (fix == null)
                return Task.FromException<Position>(new InvalidOperationException("No position is available."));
            return Task.FromResult(fix);
        }

        /// <summary>
        /// The two minimums are only range-checked. While listening, every set of Position is
        /// reported, whereas the package reports only the updates that meet them.
        /// </summary>
        public Task<bool> StartListeningAsync(TimeSpan minimumTime, double minimumDistance, bool includeHeading = false)
        {
            if (minimumTime.TotalMilliseconds < 0)
                throw new ArgumentOutOfRangeException(nameof(minimumTime));
            if (minimumDistance < 0)
                throw new ArgumentOutOfRangeException(nameof(minimumDistance));

            lock (_gate)
            {
                if (IsListening)
                    throw new InvalidOperationException("Already listening.");
                IsListening = true;
            }

            // The first fix comes right after listening starts.
            Report(Position);
            return Task.FromResult(true);
        }

        public Task<bool> StopListeningAsync()
        {
            lock (_gate)
            {
                if (!IsListening)
                    return Task.FromResult(true);
                IsListening = false;
            }

            return Task.FromResult(true);
        }

        void Report(Position position)
        {
            if (position == null)
            {
                PositionError?.Invoke(this, new PositionErrorEventArgs(GeolocationError.PositionUnavailable));
                return;
            }

            Position fix = new Position(position);
            if (fix.Timestamp == default(DateTimeOffset))
                fix.Timestamp = DateTimeOffset.Now;
            PositionChanged?.Invoke(this, new PositionEventArgs(fix));
        }

        Position Fix()
        {
            Position fix = Position;
            if (fix != null && fix.Timestamp == default(DateTimeOffset))
                fix.Timestamp = DateTimeOffset.Now;
            return fix;
        }

        static Position FromEnvironment()
        {
            string text = Environment.GetEnvironmentVariable(PositionVariable);
            if (string.IsNullOrWhiteSpace(text))
                return null;

            string[] parts = text.Split(',');
            if (parts.Length == 2
                && double.TryParse(parts[0].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out double latitude)
                && double.TryParse(parts[1].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out double longitude))
            {
                return new Position(latitude, longitude);
            }

            return null;
        }
    }
}
