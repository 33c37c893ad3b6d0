using System;
using System.Collections.Generic;
using CalveTor.Nitrogen.Common.Contracts.Messages.Events;
using CalveTor.Nitrogen.Common.Data;
using CalveTor.Nitrogen.Common.ExtensionMethods;
using CalveTor.Nitrogen.Common.Helpers;

namespace CalveTor.Nitrogen.Common.Contracts.Dtos
{
    /// <summary>
    /// Add settings that you want to sync with the server here
    /// You also need to add the same settings in <see cref="CalveTor.Oxygen.Data.Entities.Enums.SettingPropertyName"/> with
    /// a meaningful name
    /// Then you will be able to use this setting in any method by calling ApplicationSettings.YOUR_SETTING
    /// </summary>
    public abstract class ApplicationSettings : ILoggerSettings
    {
        /// <summary>
        /// These strings are the names carried by ApplicationSettingChangedEvent, so renaming one
        /// changes what listeners receive.
        /// </summary>
        private const string HeliumHostUrlPropertyName = "HeliumHostUrl";
        private const string OxygenUrlPropertyName = "OxygenUrl";
        private const string IronUrlPropertyName = "IronUrl";
        private const string PotassiumUrlPropertyName = "PotassiumUrl";
        private const string TokenGenerationUrlPropertyName = "TokenGenerationUrl";
        public const string PeriodicUsabilityTestInHoursPropertyName = "PeriodicUsabilityTestInHours";
        public const int PeriodicUsabilityTestInHoursDefaultValue = 24;
        public const string ConnectivityBetweenAttemptsToReachWebInSecondsPropertyName = "ConnectivityBetweenAttemptsToReachWebInSeconds";
        public const int ConnectivityBetweenAttemptsToReachWebInSecondsDefaultValue = 10;

        /// <summary>
        /// Read once, when the type is first initialized. Later changes to CalveTorInfrastructure
        /// do not reach these defaults.
        /// </summary>
        private static readonly string HeliumHostUrlDefaultValue = CalveTorInfrastructure.HeliumHostUrl;
        private static readonly string OxygenUrlDefaultValue = CalveTorInfrastructure.OxigenUri;
        private static readonly string IronUrlDefaultValue = CalveTorInfrastructure.SignalRHubConnectionUrl;
        private static readonly string PotassiumUrlDefaultValue = CalveTorInfrastructure.PotassiumUrl;
        private static readonly string TokenGenerationUrlDefaultValue = CalveTorInfrastructure.TokenGenerationClientUrl;

        public abstract Guid Id { get; }

        /// <summary>
        /// Leaves every setting at 0 or null until SetDefaultsForMissingSettings fills the gaps.
        /// </summary>
        protected ApplicationSettings()
        {
        }

        /// <summary>
        /// Using constructor to avoid forgetting to add new settings
        /// </summary>
        protected ApplicationSettings(
            int periodicUsabilityTestInHours,
            int loggerMinimumBackOffInSeconds,
            int loggerMaximumBackOffInSeconds,
            int loggerLogEntriesTimeToLiveInDays,
            int loggerMaxLogEntriesPerBatch,
            int loggerSendTimeoutRetryCount,
            int loggerNewDataDelayInSeconds,
            int loggerSendTimeoutInSeconds,
            string heliumHostUrl,
            string oxygenUrl,
            string ironUrl,
            string potassiumUrl,
            string tokenGenerationUrl)
        {
            PeriodicUsabilityTestInHours = periodicUsabilityTestInHours;
            LoggerMinimumBackOffInSeconds = loggerMinimumBackOffInSeconds;
            LoggerMaximumBackOffInSeconds = loggerMaximumBackOffInSeconds;
            LoggerLogEntriesTimeToLiveInDays = loggerLogEntriesTimeToLiveInDays;
            LoggerMaxLogEntriesPerBatch = loggerMaxLogEntriesPerBatch;
            LoggerSendTimeoutRetryCount = loggerSendTimeoutRetryCount;
            LoggerNewDataDelayInSeconds = loggerNewDataDelayInSeconds;
            LoggerSendTimeoutInSeconds = loggerSendTimeoutInSeconds;
            HeliumHostUrl = heliumHostUrl;
            OxygenUrl = oxygenUrl;
            IronUrl = ironUrl;
            PotassiumUrl = potassiumUrl;
            TokenGenerationUrl = tokenGenerationUrl;
        }

        #region Fields (Setting Properties)

        /// <summary>
        /// AppVersion. This version will allow us to change ApplicationSettings.cs in future if new settings are added
        /// </summary>
        public string Version { get; set; }

        /// <summary>
        /// URL to the CalveTorPanel server.
        /// </summary>
        public string HeliumHostUrl { get; set; }

        /// <summary>
        /// URL to retrieve Identity information like organization, remote and mobile. The url to CalveTor authorization port.
        /// </summary>
        public string OxygenUrl { get; set; }

        /// <summary>
        /// The url to CalveTor authorization server for authentication.
        /// </summary>
        public string AuthorizeUrl
        {
            // Plain concatenation with no separator handling: OxygenUrl "X" gives
            // "X/identity/connect/authorize". A trailing slash on OxygenUrl produces "//". A null
            // OxygenUrl yields just the suffix.
            get { return OxygenUrl + "/identity/connect/authorize"; }
        }

        /// <summary>
        /// redirect Uri to Nitrogen
        /// </summary>
        public string RedirectUrl
        {
            get { return OxygenUrl + "/identity/"; }
        }

        /// <summary>
        /// The url to CalveTor authorization server for token.
        /// </summary>
        public string TokenUrl
        {
            get { return OxygenUrl + "/identity/connect/token"; }
        }

        /// <summary>
        /// The url to CalveTor Iron realtime
        /// </summary>
        public string IronUrl { get; set; }

        /// <summary>
        /// Url to Potassium Logging Server for client logging
        /// </summary>
        public string PotassiumUrl { get; set; }

        /// <summary>
        /// URL for scan token generation
        /// </summary>
        public string TokenGenerationUrl { get; set; }

        /// <summary>
        /// Number in hours defining the interval between forced connection tests to the server when the device think
        /// it is offline
        /// </summary>
        public int PeriodicUsabilityTestInHours { get; set; }

        /// <summary>
        /// Number in seconds for wait time between 2 attempts to reach the web when testing internet connectivity
        /// </summary>
        public int ConnectivityBetweenAttemptsToReachWebInSeconds { get; set; }

        #region Logging Settings
        public int LoggerMinimumBackOffInSeconds { get; set; }

        public int LoggerMaximumBackOffInSeconds { get; set; }

        public int LoggerLogEntriesTimeToLiveInDays { get; set; }

        public int LoggerMaxLogEntriesPerBatch { get; set; }

        public int LoggerSendTimeoutRetryCount { get; set; }

        public int LoggerNewDataDelayInSeconds { get; set; }

        public int LoggerSendTimeoutInSeconds { get; set; }
        #endregion

        #endregion

        /// <summary>
        /// Serializes the settings with their type information.
        /// </summary>
        /// <returns>
        /// The versioned blob.
        /// </returns>
        public virtual VersionedBlob GetVersionedBlob()
        {
            // Type information is written so the concrete derived settings type can be restored.
            // The blob is keyed by Id.
            string data = SerializationHelper.SerializeToJsonWithType(this, SerializationType.JsonTypeNameHandlingObjects);
            return new VersionedBlob(Id, data);
        }
        
        public virtual void SetDefaultsForMissingSettings()
        {
            // Zero counts as missing because an int never set or absent from stored data stays 0.
            // Negative values are kept as they are.
            if (PeriodicUsabilityTestInHours == 0)
                PeriodicUsabilityTestInHours = PeriodicUsabilityTestInHoursDefaultValue;

            if (ConnectivityBetweenAttemptsToReachWebInSeconds == 0)
                ConnectivityBetweenAttemptsToReachWebInSeconds = ConnectivityBetweenAttemptsToReachWebInSecondsDefaultValue;
            
            // Only null or empty is replaced. A whitespace URL is kept.
            if (string.IsNullOrEmpty(HeliumHostUrl))
                HeliumHostUrl = HeliumHostUrlDefaultValue;

            if (string.IsNullOrEmpty(OxygenUrl))
                OxygenUrl = OxygenUrlDefaultValue;

            if (string.IsNullOrEmpty(IronUrl))
                IronUrl = IronUrlDefaultValue;

            if (string.IsNullOrEmpty(PotassiumUrl))
                PotassiumUrl = PotassiumUrlDefaultValue;

            if (string.IsNullOrEmpty(TokenGenerationUrl))
                TokenGenerationUrl = TokenGenerationUrlDefaultValue;

            // Logger defaults are applied by the ILoggerSettings helper, not here.
            this.SetDefaultsForMissingLoggerSettings();
        }

        /// <summary>
        /// A null newSettings throws at the first line, before anything changes.
        /// </summary>
        public void UpdateSettings(ApplicationSettings newSettings)
        {
            // Version is copied unconditionally and is never reported as a changed setting.
            Version = newSettings.Version;

            List<string> settingsChanged = UpdateBaseSettingsAndSendEvents(newSettings);
            settingsChanged.AddRange(UpdateSpecficSettingsAndSendEvents(newSettings));

            // Events go out only after all base and specific settings have been updated, so every
            // listener sees the complete new state.
            SendAllApplicationSettingChangedEvent(settingsChanged);
        }

        /// <summary>
        /// Update and return all settings changed
        /// </summary>
        protected virtual List<string> UpdateBaseSettingsAndSendEvents(ApplicationSettings newSettings)
        {
            // Values are copied as they come, null or empty included. Defaults are not reapplied
            // during an update.
            List<string> settingsChanged = new List<string>();
            
            if (PeriodicUsabilityTestInHours != newSettings.PeriodicUsabilityTestInHours)
            {
                PeriodicUsabilityTestInHours = newSettings.PeriodicUsabilityTestInHours;
                settingsChanged.Add(PeriodicUsabilityTestInHoursPropertyName);
            }

            if (ConnectivityBetweenAttemptsToReachWebInSeconds != newSettings.ConnectivityBetweenAttemptsToReachWebInSeconds)
            {
                ConnectivityBetweenAttemptsToReachWebInSeconds = newSettings.ConnectivityBetweenAttemptsToReachWebInSeconds;
                settingsChanged.Add(ConnectivityBetweenAttemptsToReachWebInSecondsPropertyName);
            }

            // String comparison is by value, so a change between null and empty also counts as a
            // change.
            if (HeliumHostUrl != newSettings.HeliumHostUrl)
            {
                HeliumHostUrl = newSettings.HeliumHostUrl;
                settingsChanged.Add(HeliumHostUrlPropertyName);
            }

            if (OxygenUrl != newSettings.OxygenUrl)
            {
                OxygenUrl = newSettings.OxygenUrl;
                settingsChanged.Add(OxygenUrlPropertyName);
            }

            if (IronUrl != newSettings.IronUrl)
            {
                IronUrl = newSettings.IronUrl;
                settingsChanged.Add(IronUrlPropertyName);
            }

            if (PotassiumUrl != newSettings.PotassiumUrl)
            {
                PotassiumUrl = newSettings.PotassiumUrl;
                settingsChanged.Add(PotassiumUrlPropertyName);
            }

            if (TokenGenerationUrl != newSettings.TokenGenerationUrl)
            {
                TokenGenerationUrl = newSettings.TokenGenerationUrl;
                settingsChanged.Add(TokenGenerationUrlPropertyName);
            }

            // Logger settings are compared and copied by the ILoggerSettings helper, which returns
            // their changed names.
            settingsChanged.AddRange(this.UpdateLoggerSettings(newSettings));

            return settingsChanged;
        }

        /// <summary>
        /// Return the names of the changed settings. UpdateSettings sends one event per returned
        /// name after the base ones, so sending events here as well would duplicate them.
        /// </summary>
        protected abstract List<string> UpdateSpecficSettingsAndSendEvents(ApplicationSettings newSettings);

        protected void SendApplicationSettingChangedEvent(string propertyName)
        {
            Messaging.Send(new ApplicationSettingChangedEvent(propertyName));
        }

        protected void SendAllApplicationSettingChangedEvent(List<string> proprtiesChanged)
        {
            // One event per entry, in list order. A name listed twice is announced twice.
            foreach (var propertyName in proprtiesChanged)
                SendApplicationSettingChangedEvent(propertyName);
        }
    }
}
