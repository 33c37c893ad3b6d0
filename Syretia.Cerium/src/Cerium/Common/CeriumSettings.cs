using System;
using System.Collections.Generic;
using CalveTor.Nitrogen.Carbonite.Portable.Contracts;
using CalveTor.Nitrogen.Carbonite.Portable.ExtensionMethods;
using CalveTor.Nitrogen.Common.Contracts.Dtos;
using CalveTor.Nitrogen.Tracking.Common.Contracts.Interfaces;
using CalveTor.Nitrogen.Tracking.Common.ExtenstionMethods;

namespace Syretia.Cerium.Common
{
    /// <summary>
    /// The Cerium apps' settings blob: the framework's settings, the workflow uploader's and the
    /// tracking service's.
    /// </summary>
    public class CeriumSettings : ApplicationSettings, ICarboniteSettings, ITrackingSettings
    {
        /// <summary>
        /// The blob is looked up by this Id. Changing it points the apps at a different blob and
        /// its stored settings.
        /// </summary>
        private static readonly Guid SettingsId = new Guid("c3e1a5b2-0002-4c0e-9a11-000000000002");

        public override Guid Id => SettingsId;

        public double CarboniteWorkflowUploaderBandwidthUtilization { get; set; }

        public int CarboniteDaysToKeepUploadedWorkflows { get; set; }

        public int TrackingResolutionInMeters { get; set; }

        public int TrackingSamplingIntervalInMs { get; set; }

        public int TrackingSamplesPerSubmission { get; set; }

        public int TrackingDurationBeforeConsideredNotUploadingInSeconds { get; set; }

        public bool? TrackingShouldAutoRestartUploadWorker { get; set; }

        /// <summary>
        /// The settings a device starts with before Helium sends its own.
        /// </summary>
        public static CeriumSettings DefaultSettings()
        {
            var settings = new CeriumSettings();
            settings.SetDefaultsForMissingSettings();
            return settings;
        }

        public override void SetDefaultsForMissingSettings()
        {
            base.SetDefaultsForMissingSettings();
            this.SetDefaultsForMissingCarboniteSettings();
            // Tracking defaults are filled after the framework's and the uploader's.
            this.SetDefaultsForMissingTrackingSettings();
        }

        protected override List<string> UpdateSpecficSettingsAndSendEvents(ApplicationSettings newSettings)
        {
            // newSettings must implement both interfaces or a cast throws. The returned names list
            // the uploader's changes first, then tracking's.
            var changed = this.UpdateCarbiniteSettings((ICarboniteSettings)newSettings);
            changed.AddRange(this.UpdateTrackingSettings((ITrackingSettings)newSettings));
            return changed;
        }
    }
}
