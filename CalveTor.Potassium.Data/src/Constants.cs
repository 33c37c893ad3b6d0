/*
 * Holds the string keys and relative route paths that callers and the server side of this contract
 * library share. MessageKeys gathers static readonly keys, all marked Obsolete with the error flag
 * set, so any reference to one of them fails compilation. WebApiRoutes gathers const paths of the
 * form controller/action, grouped by controller. Because the routes are const, each compiled
 * caller keeps its own copy of the value, so a changed path reaches a caller only after that
 * caller is rebuilt.
 */
namespace CalveTor.Potassium.Data
{
    public static class Constants
    {
        /// <summary>
        /// Every key here carries Obsolete with error set to true, so code that names any of them
        /// will not compile.
        /// </summary>
        public static class MessageKeys                                                                                         // Keys for data objects
        {
            [System.Obsolete("Sodium is dead. Get over it and remove it", true)]
            public static readonly string IsSodium = "IsSodium";

            [System.Obsolete("Sodium is dead. Get over it and remove it", true)]
            public static readonly string AccessToken = "AccessToken";

            [System.Obsolete("Sodium is dead. Get over it and remove it", true)]
            public static readonly string WorkflowRequest = "sodium.workflowRequest";

            [System.Obsolete("Sodium is dead. Get over it and remove it", true)]
            public static readonly string SodiumDataViewItems = "sodium.dataViewItems";
        }

        public static class WebApiRoutes
        {
            #region Registration controller
            /// <summary>
            /// All the routes in this region share the registration/ prefix, so renaming that
            /// prefix means changing every constant in the region.
            /// </summary>
            public const string RegistrationControllerRequestOtp = "registration/requestOtp";

            public const string RegistrationControllerValidateOtp = "registration/validateOtp";

            public const string RegistrationControllerCreateUser = "registration/createUser";

            public const string RegistrationControllerRequestResetPasswordOtp = "registration/requestResetPasswordOtp";

            public const string RegistrationControllerValidateResetPasswordOtp = "registration/validateResetPasswordOtp";

            public const string RegistrationControllerDeactivatePhysicalDevicePersonLink = "registration/deactivatePhysicalDevicePersonLink";

            public const string RegistrationControllerCanGoOnDuty = "registration/canGoOnDuty";

            public const string RegistrationControllerGetAppDisplayInfo = "registration/getAppDisplayInfo";
            #endregion

            #region mobile app controller
            public const string GeneralMobileAppControllerGetEnabledCarbonWorkflowsRequest = "generalMobileApp/getEnabledCarbonWorkflowsRequest";

            public const string GeneralMobileAppControllerGetNearbyDestinationsRequest = "generalMobileApp/getNearbyDestinationsRequest";
            #endregion

            #region  Cerium controller

            /// <summary>
            /// Authorized and Unauthorized in the constant names split this group in two, but the
            /// paths themselves all use the same cerium/ prefix and carry no such split.
            /// </summary>
            public const string CeriumAuthorizedControllerGetPolicyInformation = "cerium/getPolicyInformation";

            public const string CeriumAuthorizedControllerRequestAssistance = "cerium/requestAssistance";

            public const string CeriumAuthorizedControllerGetAssistanceRequestState = "cerium/getAssistanceRequestState";

            public const string CeriumAuthorizedControllerCancelAssistanceRequest = "cerium/cancelAssistanceRequest";

            /// <summary>
            /// The constant name says SendPolicyRequest, but the path it holds is
            /// cerium/requestPolicyPdf. Callers get the path, not the name.
            /// </summary>
            public const string CeriumAuthorizedControllerSendPolicyRequest = "cerium/requestPolicyPdf";

            public const string CeriumUnauthorizedControllerRegister = "cerium/register";

            public const string CeriumUnauthorizedControllerSubmitOtpVerification = "cerium/submitOtpVerification";

            #endregion

            #region Service Bus  controller

            /// <summary>
            /// Unlike the lower-case routes above, these and the Diagnostic routes start with a
            /// capital letter, and each value is used exactly as written.
            /// </summary>
            public const string ServiceBusControllerSend = "ServiceBus/Send";

            public const string ServiceBusControllerRelayRequest = "ServiceBus/RelayRequest";

            public const string ServiceBusControllerRelayRequestSerialized = "ServiceBus/RelayRequestSerialized";

            public const string ServiceBusControllerRelaySend = "ServiceBus/RelaySend";

            public const string ServiceBusControllerRelaySendSerialized = "ServiceBus/RelaySendSerialized";
            #endregion

            #region Diagnostic controller
            public const string DiagnosticControllerLogBatch = "Diagnostic/LogBatch";

            public const string DiagnosticControllerLog = "Diagnostic/Log";

            public const string DiagnosticControllerMetric = "Diagnostic/Metric";
            #endregion
        }
    }
}
