/*
 * Holds the addresses used to obtain SAS tokens for a blob store and a service bus, and builds the
 * preset for workflow data. ForWorkflowData fills both parts from CalveTorInfrastructure constants
 * with one shared token generation URL. ServiceBusSasTokenConfiguration.FromTokenConfiguration
 * takes the service bus part back out as an independent copy.
 */
using System;
using CalveTor.Beryllium.ArgumentValidation;
using CalveTor.Nitrogen.Common.Data;

namespace CalveTor.Nitrogen.Carbonite.Portable.TransferClient
{
    public sealed class SasTokenConfiguration
    {
        public ServiceBusSasTokenConfiguration ServiceBusSasTokenConfiguration { get; set; }
        public BlobStoreSasTokenConfiguration BlobStoreSasTokenConfiguration { get; set; }

        /// <summary>
        /// Workflow data goes to the Carbon upload storage account, with tokens from the token
        /// generation service, and its completion to the service bus of the CalveTor infrastructure.
        /// </summary>
        public static SasTokenConfiguration ForWorkflowData()
        {
            // Parsed once and given to both parts, so both request tokens from the same endpoint;
            // an invalid constant throws UriFormatException here.
            var tokenGenerationClientUrl = new Uri(CalveTorInfrastructure.TokenGenerationClientUrl);
            return new SasTokenConfiguration
            {
                BlobStoreSasTokenConfiguration = new BlobStoreSasTokenConfiguration
                {
                    TokenGenerationClientUrl = tokenGenerationClientUrl,
                    StorageAccountName = CalveTorInfrastructure.CarbonUploadBlobStorageAccountName
                },
                ServiceBusSasTokenConfiguration = new ServiceBusSasTokenConfiguration
                {
                    TokenGenerationClientUrl = tokenGenerationClientUrl,
                    NamespaceName = CalveTorInfrastructure.ServiceBusSendUri
                }
            };
        }
    }

    public sealed class ServiceBusSasTokenConfiguration
    {
        public Uri TokenGenerationClientUrl { get; set; }
        public string NamespaceName { get; set; }        
        public string QueueName { get; set; }
        public string QueueNameForSasToken { get; set; }

        public static ServiceBusSasTokenConfiguration FromTokenConfiguration(SasTokenConfiguration configuration)
        {
            configuration.Argument("configuration").IsNotNull();

            // Copies the four values into a new object, so later changes to it do not touch the
            // source. The source's ServiceBusSasTokenConfiguration must be set, or dereferencing
            // it throws NullReferenceException.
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
