/*
 * Key names for tracking settings. The first four equal their own constant names through nameof.
 * The two auto-restart keys carry a "Tracking" prefix, so they match the names of the matching
 * constants in TrackingSettingsDefaultValues.
 */
namespace CalveTor.Nitrogen.Tracking.Common
{
    public class TrackingSettingsPropertyNameConstants
    {
        public const string
            TrackingResolutionInMeters = nameof(TrackingResolutionInMeters),
            TrackingSamplingIntervalInMs = nameof(TrackingSamplingIntervalInMs),
            TrackingSamplesPerSubmission = nameof(TrackingSamplesPerSubmission),
            TrackingDurationBeforeConsideredNotUploadingInSeconds = nameof(TrackingDurationBeforeConsideredNotUploadingInSeconds),
            ShouldAutoRestartSampleGatherWorker = "TrackingShouldAutoRestartSampleGatherWorker",
            ShouldAutoRestartUploadWorker = "TrackingShouldAutoRestartUploadWorker";
    }
}
