namespace CalveTor.Nitrogen.Carbonite.Portable.TransferClient
{
    using CalveTor.Aluminum.Sas;
    using CalveTor.Carbon.Contracts;
    using System;
    using System.Threading.Tasks;

    /// <summary>
    /// Represents the base transfer client class
    /// </summary>
    public abstract class TransferClient
    {
        /// <summary>
        /// The blob transfer service
        /// </summary>
        protected IBlobTransferService BlobTransfer { get; set; }

        /// <summary>
        /// Gets or sets the sas generation client.
        /// </summary>
        public ISasGenerationClient SasGenerationClient { get; set; }

        /// <summary>
        /// Gets the service bus sas token.
        /// </summary>
        /// <param name="configuration">The service bus sas token configuration.</param>
        /// <param name="serviceBusAccessRights">The access rights for the service bus entity.</param>
        /// <returns>The SAS token.</returns>
        protected async Task<string> GetServiceBusSasToken(ServiceBusSasTokenConfiguration configuration, ServiceBusAccessRights serviceBusAccessRights)
        {
            string sasToken = null;

            // ConfigureAwait(false) lets the rest of this method run off the UI context; callers
            // resume on their own context.
            sasToken = await SasGenerationClient.GetServiceBusSasTokenAsync(
                configuration.NamespaceName, 
                configuration.QueueNameForSasToken, 
                serviceBusAccessRights).ConfigureAwait(false);

            // A blank answer or the literal text "null" (surrounding whitespace ignored) means no
            // token, so callers only ever see a real token or null. The check is ordinal and
            // case-sensitive, so "NULL" passes through as a token.
            if (string.IsNullOrWhiteSpace(sasToken) || sasToken.Trim().Equals("null"))
            {
                sasToken = null;
            }

            return sasToken;
        }

        /// <summary>
        /// Gets the blob store container sas token.
        /// </summary>
        /// <param name="configuration">The blob store sas token configuration.</param>
        /// <param name="blobStoreAccessRights">The access rights for the blob store container.</param>
        /// <returns>The SAS token.</returns>
        protected async Task<string> GetBlobStoreContainerSasTokenAsync(BlobStoreSasTokenConfiguration configuration, BlobStoreAccessRights blobStoreAccessRights)
        {
            string sasToken = null;
            
            sasToken = await SasGenerationClient.GetBlobStoreContainerSasTokenAsync(
                configuration.StorageAccountName,
                configuration.ContainerName,
                blobStoreAccessRights).ConfigureAwait(false);

            // Same rule as the service bus token: whitespace-only or "null" text becomes null
            // rather than being sent on as a token.
            if (string.IsNullOrWhiteSpace(sasToken) || sasToken.Trim().Equals("null"))
            {
                sasToken = null;
            }

            return sasToken;
        }

        /// <summary>
        /// Gets the blob store blob sas token.
        /// </summary>
        /// <param name="configuration">The blob store sas token configuration.</param>
        /// <param name="blobId">The blob id to target.</param>
        /// <param name="blobStoreAccessRights">The access rights for the blob store blob.</param>
        /// <returns>The SAS token.</returns>
        protected async Task<string> GetBlobStoreBlobSasTokenAsync(BlobStoreSasTokenConfiguration configuration, string blobId, BlobStoreAccessRights blobStoreAccessRights)
        {
            string sasToken = null;

            // The blob id is passed unchanged to the generation client; a token scoped to one file
            // differs from the container-wide token above.
            sasToken = await SasGenerationClient.GetBlobStoreBlobSasTokenAsync(
                configuration.StorageAccountName,
                configuration.ContainerName,
                blobId,
                blobStoreAccessRights).ConfigureAwait(false);

            // Same normalisation as the other two getters; keep all three in step so every token
            // kind treats an empty answer alike.
            if (string.IsNullOrWhiteSpace(sasToken) || sasToken.Trim().Equals("null"))
            {
                sasToken = null;
            }

            return sasToken;
        }
    }
}
