using System;
using CalveTor.Beryllium.ArgumentValidation;

namespace CalveTor.Nitrogen.Carbonite.Portable.TransferClient
{
    /// <summary>
    /// Groups the settings for the Service Bus token and the blob store token.
    /// </summary>
    public sealed class SasTokenConfiguration
    {
        public ServiceBusSasTokenConfiguration ServiceBusSasTokenConfiguration { get; set; }
        public BlobStoreSasTokenConfiguration BlobStoreSasTokenConfiguration { get; set; }
    }

    public sealed class ServiceBusSasTokenConfiguration
    {
        public Uri TokenGenerationClientUrl { get; set; }
        public string NamespaceName { get; set; }        
        public string QueueName { get; set; }
        public string QueueNameForSasToken { get; set; }

        /// <summary>
        /// Copies the nested Service Bus settings into a new object. Throws if configuration is
        /// null; a null ServiceBusSasTokenConfiguration inside it throws NullReferenceException.
        /// </summary>
        public static ServiceBusSasTokenConfiguration FromTokenConfiguration(SasTokenConfiguration configuration)
        {
            configuration.Argument("configuration").IsNotNull();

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
