using System;

namespace CalveTor.Nitrogen.Common.Location.Contracts
{
    /// <summary>
    /// A position of the device as the tracking and the workflows record it.
    /// </summary>
    public interface ITrackingLocation
    {
        double Latitude { get; }

        double Longitude { get; }

        double Altitude { get; }

        double Accuracy { get; }

        double AltitudeAccuracy { get; }

        double Heading { get; }

        double Speed { get; }

        DateTime DateTime { get; }
    }
}
