/*
 * Keeps tracking settings consistent in two ways: merging a new set of values into an existing
 * one, and filling unset values with defaults. UpdateTrackingSettings copies each differing field
 * onto oldValues in place and returns the names of the changed properties, so callers can react
 * only to what changed. SetDefaultsForMissingTrackingSettings treats zero ints and a null flag as
 * missing. GetShouldAutoRestartUploadWorker reads the flag with the same true default.
 */
using System.Collections.Generic;
using CalveTor.Nitrogen.Tracking.Common.Contracts.Interfaces;

namespace CalveTor.Nitrogen.Tracking.Common.ExtenstionMethods
{
    public static class TrackingSettingsExtensions
    {
        /// <summary>
        /// Mutates oldValues rather than returning a copy and only reads newValues. For example,
        /// old resolution 10 and new 25 sets old to 25 and adds "TrackingResolutionInMeters"; if
        /// nothing differs the returned list is empty.
        /// </summary>
        public static List<string> UpdateTrackingSettings(this ITrackingSettings oldValues,
            ITrackingSettings newValues)
        {
            List<string> updateValues = new List<string>();
            if (oldValues.TrackingResolutionInMeters != newValues.TrackingResolutionInMeters)
            {
                oldValues.TrackingResolutionInMeters = newValues.TrackingResolutionInMeters;
                updateValues.Add(nameof(ITrackingSettings.TrackingResolutionInMeters));
            }

            if (oldValues.TrackingSamplingIntervalInMs != newValues.TrackingSamplingIntervalInMs)
            {
                oldValues.TrackingSamplingIntervalInMs = newValues.TrackingSamplingIntervalInMs;
                updateValues.Add(nameof(ITrackingSettings.TrackingSamplingIntervalInMs));
            }

            if (oldValues.TrackingSamplesPerSubmission != newValues.TrackingSamplesPerSubmission)
            {
                oldValues.TrackingSamplesPerSubmission = newValues.TrackingSamplesPerSubmission;
                updateValues.Add(nameof(ITrackingSettings.TrackingSamplesPerSubmission));
            }

            if (oldValues.TrackingDurationBeforeConsideredNotUploadingInSeconds !=
                newValues.TrackingDurationBeforeConsideredNotUploadingInSeconds)
            {
                oldValues.TrackingDurationBeforeConsideredNotUploadingInSeconds = newValues
                    .TrackingDurationBeforeConsideredNotUploadingInSeconds;
                updateValues.Add(nameof(ITrackingSettings.TrackingDurationBeforeConsideredNotUploadingInSeconds));
            }
            
            // Nullable comparison: true or false against null counts as a change, so a null in
            // newValues overwrites a set flag with null.
            if (oldValues.TrackingShouldAutoRestartUploadWorker != newValues.TrackingShouldAutoRestartUploadWorker)
            {
                oldValues.TrackingShouldAutoRestartUploadWorker = newValues.TrackingShouldAutoRestartUploadWorker;
                updateValues.Add(nameof(ITrackingSettings.TrackingShouldAutoRestartUploadWorker));
            }

            return updateValues;
        }

        /// <summary>
        /// A zero int cannot be told apart from unset here, so a deliberate 0 is also replaced by
        /// the value from TrackingSettingsDefaultValues.
        /// </summary>
        public static void SetDefaultsForMissingTrackingSettings(this ITrackingSettings setting)
        {
            if (setting.TrackingResolutionInMeters == 0)
            {
                setting.TrackingResolutionInMeters = TrackingSettingsDefaultValues.TrackingResolutionInMeters;
            }

            if (setting.TrackingSamplingIntervalInMs == 0)
            {
                setting.TrackingSamplingIntervalInMs = TrackingSettingsDefaultValues.TrackingSamplingIntervalInMs;
            }

            if (setting.TrackingSamplesPerSubmission == 0)
            {
                setting.TrackingSamplesPerSubmission = TrackingSettingsDefaultValues.TrackingSamplesPerSubmission;
            }

            if (setting.TrackingDurationBeforeConsideredNotUploadingInSeconds == 0)
            {
                setting.TrackingDurationBeforeConsideredNotUploadingInSeconds = TrackingSettingsDefaultValues.TrackingDurationBeforeConsideredNotUploadingInSeconds;
            }

            if (setting.TrackingShouldAutoRestartUploadWorker == null)
            {
                setting.TrackingShouldAutoRestartUploadWorker = true;
            }
        }

        /// <summary>
        /// Falls back to true without writing it back, matching the default
        /// SetDefaultsForMissingTrackingSettings would assign.
        /// </summary>
        internal static bool GetShouldAutoRestartUploadWorker(this ITrackingSettings setting) =>
            setting.TrackingShouldAutoRestartUploadWorker ?? true;
    }
}
