/*
 * Resolves the service endpoints, storage account hosts and telemetry names for the whole app from
 * one static Environment value, with optional per-service overrides. Each URL getter returns its
 * Configurable property when that is non-empty, and otherwise picks a default for the current
 * environment. Derived URLs such as the token, diagnostic and service bus endpoints append a fixed
 * path to those base getters. Nothing is cached, so every read re-evaluates, and setting
 * Environment or an override later changes all values read afterwards. Configure Environment and
 * any overrides before other code reads these properties.
 */
namespace CalveTor.Nitrogen.Common.Data
{
    using System;

    public class CalveTorInfrastructure
    {
        /// <summary>
        /// Constants are copied at compile time into each assembly that reads them, so changing a
        /// queue name requires rebuilding those callers.
        /// </summary>
        public const string ServiceBusQueueName = "q.carbon";
        public const string ServiceBusSasRequestQueueName = "q.carbon.request";
        public const string TowAuthServiceBusQueueName = "q.carbon";
        /// <summary>
        /// Until assigned it stays NotSet, which every switch below treats as Development; a value
        /// cast from outside 0 to 4, such as (AppEnvironment)9, makes the getters throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        public static AppEnvironment Environment { get; set; }
        /// <summary>
        /// Override for HeliumHostUrl; null or empty means use the environment default.
        /// HeliumClientUrl appends its path directly, so give the value without a trailing slash.
        /// </summary>
        public static string HeliumHostUrlConfigurable { get; set; }

        public static string HeliumHostUrl
        {
            get
            {
                if (string.IsNullOrEmpty(HeliumHostUrlConfigurable))
                {
                    switch (Environment)
                    {
                        // NotSet shares Development's case, so an app that never sets Environment
                        // points at the test hosts rather than production.
                        case AppEnvironment.NotSet:
                        case AppEnvironment.Development:
                            return "https://heliumtest.services.example";
                        case AppEnvironment.Testing:
                            return "https://heliumtest.services.example";
                        case AppEnvironment.Staging:
                            return "https://heliumstaging.services.example";
                        case AppEnvironment.Production:
                            return "https://helium.services.example";
                        default:
                            throw new ArgumentOutOfRangeException();
                    }
                }
                else
                {
                    return HeliumHostUrlConfigurable;
                }
            }
        }

        /// <summary>
        /// Evaluated on each read, so it follows any later change to Environment or the override;
        /// for Staging with no override it is the staging Helium host followed by /api/appversion/.
        /// </summary>
        public static string HeliumClientUrl => HeliumHostUrl + "/api/appversion/";

        /// <summary>
        /// Override for OxigenUri; it also moves AuthorizeUrl, RedirectUrl and TokenUrl, which are
        /// built from it.
        /// </summary>
        public static string OxigenUriConfigurable { get; set; }

        public static string OxigenUri
        {
            get
            {
                if (string.IsNullOrEmpty(OxigenUriConfigurable))
                {
                    switch (Environment)
                    {
                        case AppEnvironment.NotSet:
                        case AppEnvironment.Development:
                            return "https://oxygentest.services.example";
                        case AppEnvironment.Testing:
                            return "https://oxygentest.services.example";
                        case AppEnvironment.Staging:
                            return "https://oxygenstaging.services.example";
                        case AppEnvironment.Production:
                            return "https://oxygen.services.example";
                        default:
                            throw new ArgumentOutOfRangeException();
                    }
                }
                else
                {
                    return OxigenUriConfigurable;
                }
            }
        }

        /// <summary>
        /// These identity endpoints share the /identity prefix under OxigenUri; RedirectUrl keeps a
        /// trailing slash while the two connect endpoints do not.
        /// </summary>
        public static string AuthorizeUrl => OxigenUri + "/identity/connect/authorize";

        public static string RedirectUrl => OxigenUri + "/identity/";

        public static string TokenUrl => OxigenUri + "/identity/connect/token";

        /// <summary>
        /// Override for TokenGenerationClientUrl; unlike the Helium and Oxigen values, no derived
        /// endpoint in this class is built from it.
        /// </summary>
        public static string TokenGenerationClientUrlConfigurable { get; set; }

        public static string TokenGenerationClientUrl
        {
            get
            {
                if (string.IsNullOrEmpty(TokenGenerationClientUrlConfigurable))
                {
                    switch (Environment)
                    {
                        case AppEnvironment.NotSet:
                        case AppEnvironment.Development:
                            return "https://sasservicetest.services.example";
                        case AppEnvironment.Testing:
                            return "https://sasservicetest.services.example";
                        case AppEnvironment.Staging:
                            return "https://sasservicestaging.services.example";
                        case AppEnvironment.Production:
                            return "https://sas.services.example";
                        default:
                            throw new ArgumentOutOfRangeException();
                    }
                }
                else
                {
                    return TokenGenerationClientUrlConfigurable;
                }
            }
        }

        /// <summary>
        /// Blob host names have no override property, so they depend only on Environment;
        /// Development, Testing and Staging all share the staging account and only Production
        /// differs.
        /// </summary>
        public static string CarbonUploadBlobStorageAccountName
        {
            get
            {
                switch (Environment)
                {
                    case AppEnvironment.NotSet:
                    case AppEnvironment.Development:
                        return "upload1staging.blob.core.windows.net";
                    case AppEnvironment.Testing:
                        return "upload1staging.blob.core.windows.net";
                    case AppEnvironment.Staging:
                        return "upload1staging.blob.core.windows.net";
                    case AppEnvironment.Production:
                        return "upload1production.blob.core.windows.net";
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        /// <summary>
        /// Same pattern as the upload account: one shared staging host for every environment except
        /// Production.
        /// </summary>
        public static string CarbonDownloadBlobStorageAccountName
        {
            get
            {
                switch (Environment)
                {
                    case AppEnvironment.NotSet:
                    case AppEnvironment.Development:
                        return "carbonstaging.blob.core.windows.net";
                    case AppEnvironment.Testing:
                        return "carbonstaging.blob.core.windows.net";
                    case AppEnvironment.Staging:
                        return "carbonstaging.blob.core.windows.net";
                    case AppEnvironment.Production:
                        return "carbonproduction.blob.core.windows.net";
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        /// <summary>
        /// Passing true as the second argument makes any use of this misspelled alias a
        /// compile-time error; it only forwards to PotassiumUrl.
        /// </summary>
        [Obsolete("13-11-2017 - Use the correct spelling: CalveTorInfrastructure.PotassiumUrl", true)]
        public static string PotassiuUrl => PotassiumUrl;

        /// <summary>
        /// Override for PotassiumUrl, which also redirects the service bus and diagnostic endpoints
        /// because both base URIs alias it.
        /// </summary>
        public static string PotassiumUrlConfigurable { get; set; }

        public static string PotassiumUrl
        {
            get
            {
                if (string.IsNullOrEmpty(PotassiumUrlConfigurable))
                {
                    switch (Environment)
                    {
                        case AppEnvironment.NotSet:
                        case AppEnvironment.Development:
                            return "https://potassiumtest.services.example";
                        case AppEnvironment.Testing:
                            return "https://potassiumtest.services.example";
                        case AppEnvironment.Staging:
                            return "https://potassiumstaging.services.example";
                        case AppEnvironment.Production:
                            return "https://potassium.services.example";
                        default:
                            throw new ArgumentOutOfRangeException();
                    }
                }
                else
                {
                    return PotassiumUrlConfigurable;
                }
            }
        }

        /// <summary>
        /// ServiceBusBaseUri and DiagnosticBaseUri are both plain aliases of PotassiumUrl, so the
        /// send, relay and diagnostic paths all land on the same host.
        /// </summary>
        public static string ServiceBusBaseUri => PotassiumUrl;

        public static string ServiceBusSendUri => ServiceBusBaseUri + "/ServiceBus/Send";
        public static string ServiceBusRelayRequestUri => ServiceBusBaseUri + "/ServiceBus/RelayRequest";

        public static string DiagnosticBaseUri => PotassiumUrl;

        /// <summary>
        /// Log, LogBatch and Metric are appended to the same base; with Production and no override,
        /// DiagnosticLogUrl resolves to the production potassium host plus /Diagnostic/Log.
        /// </summary>
        public static string DiagnosticLogUrl => DiagnosticBaseUri + "/Diagnostic/Log";

        public static string DiagnosticLogBatchUrl => DiagnosticBaseUri + "/Diagnostic/LogBatch";

        public static string DiagnosticMetricUrl => DiagnosticBaseUri + "/Diagnostic/Metric";

        /// <summary>
        /// Returns the same name for all four defined environments, yet still throws for an
        /// undefined Environment value like the other switches.
        /// </summary>
        public static string TelemetryEventHubName
        {
            get
            {
                switch (Environment)
                {
                    case AppEnvironment.NotSet:
                    case AppEnvironment.Development:
                        return "telemetry";
                    case AppEnvironment.Testing:
                        return "telemetry";
                    case AppEnvironment.Staging:
                        return "telemetry";
                    case AppEnvironment.Production:
                        return "telemetry";
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        /// <summary>
        /// NotSet, Development and Testing share the testing namespace, while Staging and
        /// Production each get their own; there is no override.
        /// </summary>
        public static string TelemetryServiceBusNamespace
        {
            get
            {
                switch (Environment)
                {
                    case AppEnvironment.NotSet:
                    case AppEnvironment.Development:
                        return "telemetry-testing";
                    case AppEnvironment.Testing:
                        return "telemetry-testing";
                    case AppEnvironment.Staging:
                        return "telemetry-staging";
                    case AppEnvironment.Production:
                        return "telemetry-production";
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        /// <summary>
        /// Override for the SignalR hub connection URL; when it is empty the defaults are used,
        /// which, unlike the other base URLs here, end with a slash.
        /// </summary>
        public static string SignalRHubConnectionUrlConfigurable { get; set; }

        public static string SignalRHubConnectionUrl
        {
            get
            {
                if (string.IsNullOrEmpty(SignalRHubConnectionUrlConfigurable))
                {
                    switch (Environment)
                    {
                        case AppEnvironment.NotSet:
                        case AppEnvironment.Development:
                            return "https://irontest.services.example/";
                        case AppEnvironment.Testing:
                            return "https://irontest.services.example/";
                        case AppEnvironment.Staging:
                            return "https://ironstaging.services.example/";
                        case AppEnvironment.Production:
                            return "https://iron.services.example/";
                        default:
                            throw new ArgumentOutOfRangeException();
                    }
                }
                else
                {
                    return SignalRHubConnectionUrlConfigurable;
                }
            }
        }

        /// <summary>
        /// Hub names are fixed and do not vary with Environment.
        /// </summary>
        public static string SignalRHubName => "ChemicalHub";

        public static string SignalRProviderHubName => "ProviderHub";

        public static string SignalRConsumerName => "ConsumerHub";
    }
}
