/*
 * Base class for transfer clients. A subclass sets BlobTransfer and SasGenerationClient, as
 * DownloadClient does in its constructor, before the token helpers run. The three helpers request
 * a SAS token for a service-bus queue, a blob container or a single blob, and normalize a blank
 * reply or the literal text "null" to null. Callers therefore need to test for only one failure
 * value.
 */
using System.Threading.Tasks;
using CalveTor.Beryllium.ArgumentValidation;
using CalveTor.Carbon.Contracts;
using IIdentityTokenProvider = CalveTor.Aluminum.Sas.IIdentityTokenProvider;
using ISasGenerationClient = CalveTor.Aluminum.Sas.ISasGenerationClient;

namespace CalveTor.Carbon.Transfer.Client
{
    public abstract class TransferClient
    {
        protected IBlobTransferService BlobTransfer { get; set; }
        /// <summary>
        /// Publicly settable, so a caller can swap the generator after construction. Every helper
        /// below calls it without a null check.
        /// </summary>
        public ISasGenerationClient         SasGenerationClient    { get; set; }

        protected async Task<string> GetServiceBusSasToken(ServiceBusSasTokenConfiguration configuration, Aluminum.Sas.ServiceBusAccessRights serviceBusAccessRights)
        {
            // Requests the token for QueueNameForSasToken, not QueueName.
            var sasToken = await SasGenerationClient.GetServiceBusSasTokenAsync(configuration.NamespaceName, configuration.QueueNameForSasToken,
                serviceBusAccessRights);

            // For example, " null " trims to "null" and becomes null. The ordinal, case-sensitive
            // comparison lets "NULL" through unchanged.
            if (string.IsNullOrWhiteSpace(sasToken) || sasToken.Trim().Equals("null"))
            {
                sasToken = null;
            }

            return sasToken;
        }

        /// <summary>
        /// Container-wide token. DownloadClient requests it with Read rights before it fetches a
        /// workflow blob.
        /// </summary>
        protected async Task<string> GetBlobStoreContainerSasTokenAsync(BlobStoreSasTokenConfiguration configuration, Aluminum.Sas.BlobStoreAccessRights blobStoreAccessRights)
        {
            var token =
                await
                    SasGenerationClient.GetBlobStoreContainerSasTokenAsync(configuration.StorageAccountName,
                        configuration.ContainerName, blobStoreAccessRights);

            if (string.IsNullOrWhiteSpace(token) || token.Trim().Equals("null"))
            {
                token = null;
            }

            return token;
        }

        /// <summary>
        /// Same as the container helper, but scoped to the single blob named by blobId.
        /// </summary>
        protected async Task<string> GetBlobStoreBlobSasTokenAsync(BlobStoreSasTokenConfiguration configuration, string blobId, Aluminum.Sas.BlobStoreAccessRights blobStoreAccessRights)
        {
            var token =
                await
                    SasGenerationClient.GetBlobStoreBlobSasTokenAsync(configuration.StorageAccountName,
                        configuration.ContainerName, blobId, blobStoreAccessRights);

            // Same normalization as above: blank or exact "null" after trimming becomes null.
            if (string.IsNullOrWhiteSpace(token) || token.Trim().Equals("null"))
            {
                token = null;
            }

            return token;
        }
    }
}
