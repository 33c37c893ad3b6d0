using System;
using System.IO;
using System.Threading.Tasks;
using CalveTor.Beryllium.ArgumentValidation;
using CalveTor.Carbon.Contracts;
using IIdentityTokenProvider = CalveTor.Aluminum.Sas.IIdentityTokenProvider;
using SasGenerationClient = CalveTor.Aluminum.Sas.Service.Client.SasGenerationClient;

namespace CalveTor.Carbon.Transfer.Client
{
    /// <summary>
    /// Downloads workflow documents using a container-level read token fetched per call.
    /// </summary>
    public sealed class DownloadClient : TransferClient
    {
        public DownloadClient(IBlobTransferService transfer, Uri clientTokenGenerationUri, IIdentityTokenProvider identityTokenProvider)
        {
            Validate.Argument(transfer).IsNotNull();

            // The token-generation client is built here, so the Uri and provider are not validated
            // by this constructor.
            SasGenerationClient = new SasGenerationClient(clientTokenGenerationUri, identityTokenProvider);
            BlobTransfer = transfer;
        }

        /// <summary>
        /// Gets the workflow by version.
        /// This allows to get the workflow by specific version instead of the latest.
        /// </summary>
        /// <param name="configuration">The configuration.</param>
        /// <param name="version">The version.</param>
        /// <returns></returns>
        /// <exception cref="InvalidAccessTokenException">Null sastoken while attempting to download workflow.</exception>
        public async Task<Stream> GetWorkflowByVersion(BlobStoreSasTokenConfiguration configuration, string version)
        {
            // The token helper maps blank or "null" responses to null, so this check covers both
            // cases.
            var readToken = await GetBlobStoreContainerSasTokenAsync(configuration, Aluminum.Sas.BlobStoreAccessRights.Read);
            if (String.IsNullOrEmpty(readToken))
            {
                throw new InvalidAccessTokenException("Null sastoken while attempting to download workflow.");
            }

            // The version string is used directly as the blob name.
            return await this.BlobTransfer.DownloadXmlBlobAsync(readToken, version);
        }
    }
}
