/*
 * Keeps a settings object in step with another. One method copies across only the values that
 * differ and reports which ones changed. The other fills zero values with defaults.
 */
using System.Collections.Generic;
using CalveTor.Nitrogen.Carbonite.Portable.Contracts;

namespace CalveTor.Nitrogen.Carbonite.Portable.ExtensionMethods
{
    public static class CarboniteSettingsExtensions
    {
        /// <summary>
        /// Copies each differing value from newValues onto oldValues and returns the names of the
        /// properties it changed, in a fixed order. For example, if only the days-to-keep value
        /// differs, the list holds just that one name. If nothing differs, the list is empty and
        /// oldValues is untouched.
        /// </summary>
        public static List<string> UpdateCarbiniteSettings(this ICarboniteSettings oldValues, ICarboniteSettings newValues)
        {
            var result = new List<string>();

            if (!oldValues.CarboniteWorkflowUploaderBandwidthUtilization.Equals(newValues.CarboniteWorkflowUploaderBandwidthUtilization))
            {
                oldValues.CarboniteWorkflowUploaderBandwidthUtilization = newValues.CarboniteWorkflowUploaderBandwidthUtilization;
                result.Add(nameof(ICarboniteSettings.CarboniteWorkflowUploaderBandwidthUtilization));
            }

            if (!oldValues.CarboniteDaysToKeepUploadedWorkflows.Equals(newValues.CarboniteDaysToKeepUploadedWorkflows))
            {
                oldValues.CarboniteDaysToKeepUploadedWorkflows = newValues.CarboniteDaysToKeepUploadedWorkflows;
                result.Add(nameof(ICarboniteSettings.CarboniteDaysToKeepUploadedWorkflows));
            }

            return result;
        }

        /// <summary>
        /// Treats zero as "not set" and replaces it with the matching default. Any other value,
        /// including a negative one, is left as it is.
        /// </summary>
        public static void SetDefaultsForMissingCarboniteSettings(this ICarboniteSettings setting)
        {
            if (setting.CarboniteWorkflowUploaderBandwidthUtilization.Equals(0))
            {
                setting.CarboniteWorkflowUploaderBandwidthUtilization = CarboniteSettingsDefaultValues.CarboniteWorkflowUploaderBandwidthUtilization;
            }

            if (setting.CarboniteDaysToKeepUploadedWorkflows.Equals(0))
            {
                setting.CarboniteDaysToKeepUploadedWorkflows = CarboniteSettingsDefaultValues.DaysToKeepUploadedWorkflows;
            }
        }

    }
}
