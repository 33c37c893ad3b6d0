namespace CalveTor.Nitrogen.Carbonite.Portable
{
    /// <summary>
    /// Constants.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// The field validation error style.
        /// </summary>
        public const string FieldValidationErrorStyle = "CarbonLabel.FieldValidationError";
        
        /// <summary>
        /// The service bus relay request URI token.
        /// </summary>
        public static string ServiceBusRelayRequestUriToken = "ServiceBusRelayRequestUri";

        /// <summary>
        /// The service bus send URI token.
        /// </summary>
        public static string ServiceBusSendUriToken = "ServiceBusSendUri";
    }

    /// <summary>
    /// Event names.
    /// </summary>
    public class EventNames
    {
        /// <summary>
        /// The display about alert.
        /// </summary>
        public const string DisplayAboutAlert = "DisplayAboutAlert";
    }

    /// <summary>
    /// Carbonite settings property name constants.
    /// </summary>
    public class CarboniteSettingsPropertyNameConstants
    {
        /// <summary>
        /// The carbonite workflow uploader bandwidth utilization.
        /// </summary>
        public const string CarboniteWorkflowUploaderBandwidthUtilization = "CarboniteWorkflowUploaderBandwidthUtilization";
        
        /// <summary>
        /// The carbonite days to keep uploaded workflows.
        /// </summary>
        public const string CarboniteDaysToKeepUploadedWorkflows          = "CarboniteDaysToKeepUploadedWorkflows";
    }

    /// <summary>
    /// Carbonite settings default values.
    /// </summary>
    internal class CarboniteSettingsDefaultValues
    {
        /// <summary>
        /// The carbonite workflow uploader bandwidth utilization.
        /// </summary>
        public const double CarboniteWorkflowUploaderBandwidthUtilization = .4;
        
        /// <summary>
        /// The days to keep uploaded workflows.
        /// </summary>
        public const int DaysToKeepUploadedWorkflows = 1;
    }
}
