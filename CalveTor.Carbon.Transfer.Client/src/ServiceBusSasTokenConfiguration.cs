/*
 * Copies the service-bus settings (token service URL, namespace, queue name and a separate queue
 * name used for SAS requests) from the nested section of a SasTokenConfiguration into a new
 * standalone instance.
 */
using System;
using CalveTor.Beryllium.ArgumentValidation;

namespace CalveTor.Carbon.Transfer.Client
{
    public sealed class ServiceBusSasTokenConfiguration
    {
        public Uri TokenGenerationClientUrl { get; set; }
        public string NamespaceName { get; set; }
        public string QueueName { get; set; }
        /// <summary>
        /// TransferClient.GetServiceBusSasToken requests its token for this name, not for
        /// QueueName.
        /// </summary>
        public string QueueNameForSasToken { get; set; }

        public static ServiceBusSasTokenConfiguration FromTokenConfiguration(SasTokenConfiguration configuration)
        {
            // Only the outer object is checked. A null nested ServiceBusSasTokenConfiguration
            // throws NullReferenceException on the reads below.
            Validate.Argument(configuration).IsNotNull();
            return new ServiceBusSasTokenConfiguration
            {
                TokenGenerationClientUrl = configuration.ServiceBusSasTokenConfiguration.TokenGenerationClientUrl,
                NamespaceName = configuration.ServiceBusSasTokenConfiguration.NamespaceName,
                QueueName = configuration.ServiceBusSasTokenConfiguration.QueueName,
                QueueNameForSasToken = configuration.ServiceBusSasTokenConfiguration.QueueNameForSasToken
            };
        }
    }
}
