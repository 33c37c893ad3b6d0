/*
 * Combines the framework's ApplicationSettings and the uploader settings of ICarboniteSettings in
 * one object. DefaultSettings builds an instance and fills it through
 * SetDefaultsForMissingSettings, which runs the base defaults before the Carbonite extension's.
 */
using System;
using System.Collections.Generic;
using CalveTor.Nitrogen.Carbonite.Portable.Contracts;
using CalveTor.Nitrogen.Carbonite.Portable.ExtensionMethods;
using CalveTor.Nitrogen.Common.Contracts.Dtos;

namespace CalveTor.Silicon.Common.Contracts.Dtos
{
    /// <summary>
    /// The settings of the Silicon app, kept in the settings blob that Helium serves under Id: the
    /// framework's settings and the workflow uploader's.
    /// </summary>
    public class SiliconSettings : ApplicationSettings, ICarboniteSettings
    {
        /// <summary>
        /// The value is fixed, so every instance, whether default or loaded, reports the same Id
        /// through the override below.
        /// </summary>
        private static readonly Guid SettingsId = new Guid("5111c0e0-5e77-4a6e-9b1a-000000000045");

        public override Guid Id => SettingsId;

        public double CarboniteWorkflowUploaderBandwidthUtilization { get; set; }

        public int CarboniteDaysToKeepUploadedWorkflows { get; set; }

        public static SiliconSettings DefaultSettings()
        {
            var settings = new SiliconSettings();
            settings.SetDefaultsForMissingSettings();
            return settings;
        }

        public override void SetDefaultsForMissingSettings()
        {
            base.SetDefaultsForMissingSettings();
            this.SetDefaultsForMissingCarboniteSettings();
        }

        /// <summary>
        /// The cast assumes the new settings also implement ICarboniteSettings; any other
        /// ApplicationSettings type throws InvalidCastException.
        /// </summary>
        protected override List<string> UpdateSpecficSettingsAndSendEvents(ApplicationSettings newSettings)
        {
            return this.UpdateCarbiniteSettings((ICarboniteSettings)newSettings);
        }
    }
}
