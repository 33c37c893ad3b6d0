using System;
using System.Collections.Generic;
using CalveTor.Nitrogen.Common.Contracts.Dtos;

namespace CalveTor.Silicon.Common.Contracts.Dtos
{
    /// <summary>
    /// The settings of the Silicon app, kept in the settings blob that Helium serves under Id.
    /// </summary>
    public class SiliconSettings : ApplicationSettings
    {
        private static readonly Guid SettingsId = new Guid("5111c0e0-5e77-4a6e-9b1a-000000000045");

        public override Guid Id => SettingsId;

        public static SiliconSettings DefaultSettings()
        {
            var settings = new SiliconSettings();
            settings.SetDefaultsForMissingSettings();
            return settings;
        }

        /// <summary>
        /// The Silicon app has no settings beyond the common ones.
        /// </summary>
        protected override List<string> UpdateSpecficSettingsAndSendEvents(ApplicationSettings newSettings)
        {
            return new List<string>();
        }
    }
}
