/*
 * Default values for tracking settings: a 1-metre resolution, a sample every 10,000 ms, one sample
 * per submission, a 30-second not-uploading threshold, and automatic restart enabled for both
 * workers.
 */
namespace CalveTor.Nitrogen.Tracking.Common
{
    internal class TrackingSettingsDefaultValues
    {
        public const int
             TrackingResolutionInMeters = 1,
             TrackingSamplingIntervalInMs = 10 * 1000,
             TrackingSamplesPerSubmission = 1,
             TrackingDurationBeforeConsideredNotUploadingInSeconds = 30;



        public const bool
            TrackingShouldAutoRestartSampleGatherWorker = true,
            TrackingShouldAutoRestartUploadWorker = true;
    }
}
