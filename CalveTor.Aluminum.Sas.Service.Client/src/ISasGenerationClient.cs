/*
 * Contract for fetching SAS tokens as strings: a container-wide or single-blob token for blob
 * storage with chosen rights, and service bus tokens for a queue or for an event hub.
 */
using System.Threading.Tasks;

namespace CalveTor.Aluminum.Sas
{
    /// <summary>
    /// Asks the SAS generation service for shared access signatures.
    /// </summary>
    public interface ISasGenerationClient
    {
        Task<string> GetBlobStoreContainerSasTokenAsync(string accountAddress, string blobContainerName, BlobStoreAccessRights accessRights);

        Task<string> GetBlobStoreBlobSasTokenAsync(string accountAddress, string blobContainerName, string blobName, BlobStoreAccessRights accessRights);

        Task<string> GetServiceBusSasTokenAsync(string namespaceAddress, string queueName, ServiceBusAccessRights accessRights);

        /// <summary>
        /// Unlike the other three methods, this one takes no access rights.
        /// </summary>
        Task<string> GetServiceBusEventHubSasTokenAsync(string namespaceAddress, string hubName);
    }
}
