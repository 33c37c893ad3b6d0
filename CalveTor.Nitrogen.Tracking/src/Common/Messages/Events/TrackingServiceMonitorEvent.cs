using CalveTor.Nitrogen.Tracking.Common.Contracts.Dtos;

namespace CalveTor.Nitrogen.Tracking.Common.Messages.Events
{
    /// <summary>
    /// Monitor event for tracking service
    /// </summary>
    public class TrackingServiceMonitorEvent
    {
        /// <summary>
        /// The telematics monitor state associated with this event
        /// </summary>
        public TelemetryUploadingState TelemetryUploadingState { get; set; }

        /// <summary>
        /// Statistics for this event
        /// </summary>
        public TrackingServiceStatistics TrackingServiceStatistics { get; set; }

    }
}
