using System;
using CalveTor.Nitrogen.Common.Contracts;

namespace CalveTor.Nitrogen.Common.Location.Contracts
{
    /// <summary>
    /// A position of the device as the tracking and the workflows record it.
    /// </summary>
    public interface ITrackingLocation : ILocation
    {
        double Altitude { get; }

        double Accuracy { get; }

        double AltitudeAccuracy { get; }

        double Heading { get; }

        double Speed { get; }

        DateTime DateTime { get; }
    }
}
