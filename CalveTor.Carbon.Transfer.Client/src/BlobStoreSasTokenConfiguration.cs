/*
 * Copies the blob-store settings (token service URL, storage account name and container name) from
 * the nested section of a SasTokenConfiguration into a new standalone instance.
 */
using System;
using CalveTor.Beryllium.ArgumentValidation;

namespace CalveTor.Carbon.Transfer.Client
{
    public sealed class BlobStoreSasTokenConfiguration
    {
        public Uri TokenGenerationClientUrl { get; set; }
        public string StorageAccountName { get; set; }
        public string ContainerName { get; set; }

        /// <summary>
        /// Only the outer object is validated. If its BlobStoreSasTokenConfiguration property is
        /// null, the first read below throws NullReferenceException.
        /// </summary>
        public static BlobStoreSasTokenConfiguration FromTokenConfiguration(SasTokenConfiguration baseSasTokenConfiguration)
        {
            Validate.Argument(baseSasTokenConfiguration).IsNotNull();

            return new BlobStoreSasTokenConfiguration
            {
                ContainerName = baseSasTokenConfiguration.BlobStoreSasTokenConfiguration.ContainerName,
                StorageAccountName = baseSasTokenConfiguration.BlobStoreSasTokenConfiguration.StorageAccountName,
                TokenGenerationClientUrl = baseSasTokenConfiguration.BlobStoreSasTokenConfiguration.TokenGenerationClientUrl
            };
        }
    }
}
