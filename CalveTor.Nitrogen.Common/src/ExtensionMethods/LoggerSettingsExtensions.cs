/*
 * Helpers for the seven batch logger settings of ILoggerSettings. One merges new values into
 * existing ones and reports which changed; the other fills zero values with defaults. Both change
 * the settings object in place, and a new setting must be added to both methods to be merged and
 * defaulted.
 */
using System.Collections.Generic;
using CalveTor.Nitrogen.Common.Contracts;

namespace CalveTor.Nitrogen.Common.ExtensionMethods
{
    public static class LoggerSettingsExtensions
    {
        /// <summary>
        /// Copies each differing value from newValues onto oldValues and returns the names of the
        /// changed properties.
        /// </summary>
        public static List<string> UpdateLoggerSettings(this ILoggerSettings oldValues, ILoggerSettings newValues)
        {
            // Stays empty when nothing differs. The names follow the order of the checks below and
            // come from nameof, so they equal the property names.
            var updateValues = new List<string>();
            if (oldValues.LoggerMinimumBackOffInSeconds != newValues.LoggerMinimumBackOffInSeconds)
            {
                // Example: old 10 and new 20 sets the old value to 20 and adds
                // "LoggerMinimumBackOffInSeconds" to the result.
                oldValues.LoggerMinimumBackOffInSeconds = newValues.LoggerMinimumBackOffInSeconds;
                updateValues.Add(nameof(ILoggerSettings.LoggerMinimumBackOffInSeconds));
            }

            if (oldValues.LoggerMaximumBackOffInSeconds != newValues.LoggerMaximumBackOffInSeconds)
            {
                oldValues.LoggerMaximumBackOffInSeconds = newValues.LoggerMaximumBackOffInSeconds;
                updateValues.Add(nameof(ILoggerSettings.LoggerMaximumBackOffInSeconds));
            }

            if (oldValues.LoggerLogEntriesTimeToLiveInDays != newValues.LoggerLogEntriesTimeToLiveInDays)
            {
                oldValues.LoggerLogEntriesTimeToLiveInDays = newValues.LoggerLogEntriesTimeToLiveInDays;
                updateValues.Add(nameof(ILoggerSettings.LoggerLogEntriesTimeToLiveInDays));
            }

            if (oldValues.LoggerMaxLogEntriesPerBatch != newValues.LoggerMaxLogEntriesPerBatch)
            {
                oldValues.LoggerMaxLogEntriesPerBatch = newValues.LoggerMaxLogEntriesPerBatch;
                updateValues.Add(nameof(ILoggerSettings.LoggerMaxLogEntriesPerBatch));
            }

            if (oldValues.LoggerSendTimeoutRetryCount != newValues.LoggerSendTimeoutRetryCount)
            {
                oldValues.LoggerSendTimeoutRetryCount = newValues.LoggerSendTimeoutRetryCount;
                updateValues.Add(nameof(ILoggerSettings.LoggerSendTimeoutRetryCount));
            }

            if (oldValues.LoggerNewDataDelayInSeconds != newValues.LoggerNewDataDelayInSeconds)
            {
                oldValues.LoggerNewDataDelayInSeconds = newValues.LoggerNewDataDelayInSeconds;
                updateValues.Add(nameof(ILoggerSettings.LoggerNewDataDelayInSeconds));
            }

            if (oldValues.LoggerSendTimeoutInSeconds != newValues.LoggerSendTimeoutInSeconds)
            {
                oldValues.LoggerSendTimeoutInSeconds = newValues.LoggerSendTimeoutInSeconds;
                updateValues.Add(nameof(ILoggerSettings.LoggerSendTimeoutInSeconds));
            }

            // newValues is only read; oldValues now matches it on all seven settings.
            return updateValues;
        }

        /// <summary>
        /// Zero counts as missing, as an int never set stays 0.
        /// </summary>
        public static void SetDefaultsForMissingLoggerSettings(this ILoggerSettings setting)
        {
            // A zero value becomes 10 seconds; any other value, negative ones included, is kept.
            if (setting.LoggerMinimumBackOffInSeconds == 0)
                setting.LoggerMinimumBackOffInSeconds = 10;

            // The maximum back-off defaults to 300 seconds, which is thirty times the minimum
            // default.
            if (setting.LoggerMaximumBackOffInSeconds == 0)
                setting.LoggerMaximumBackOffInSeconds = 300;

            // Log entries default to a time to live of 7 days.
            if (setting.LoggerLogEntriesTimeToLiveInDays == 0)
                setting.LoggerLogEntriesTimeToLiveInDays = 7;

            // A batch defaults to at most 50 log entries.
            if (setting.LoggerMaxLogEntriesPerBatch == 0)
                setting.LoggerMaxLogEntriesPerBatch = 50;

            // The retry count defaults to 3. Because zero is replaced, a setting of 0 cannot mean
            // no retries.
            if (setting.LoggerSendTimeoutRetryCount == 0)
                setting.LoggerSendTimeoutRetryCount = 3;

            // The new-data delay here and the send timeout below both default to 30 seconds.
            if (setting.LoggerNewDataDelayInSeconds == 0)
                setting.LoggerNewDataDelayInSeconds = 30;

            if (setting.LoggerSendTimeoutInSeconds == 0)
                setting.LoggerSendTimeoutInSeconds = 30;
        }
    }
}
