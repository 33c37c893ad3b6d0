/*
 * Holds tunable tracking parameters; zero ints and a null flag count as unset and are filled in by
 * SetDefaultsForMissingTrackingSettings.
 */
namespace CalveTor.Nitrogen.Tracking.Common.Contracts.Interfaces
{
    public interface ITrackingSettings
    {
        int TrackingResolutionInMeters { get; set; }
        int TrackingSamplingIntervalInMs { get; set; }
        int TrackingSamplesPerSubmission { get; set; }
        int TrackingDurationBeforeConsideredNotUploadingInSeconds { get; set; }
        bool? TrackingShouldAutoRestartUploadWorker { get; set; }
    }
}
