using CalveTor.Nitrogen.Common.Exceptions;
using InvalidAccessTokenException = CalveTor.Carbon.Transfer.Client.InvalidAccessTokenException;
using System;
using System.IO;
using System.Threading.Tasks;
using CalveTor.Beryllium.ArgumentValidation;
using CalveTor.Aluminum.Sas;
using CalveTor.Aluminum.Sas.Service.Client;
using CalveTor.Carbon.Contracts;

namespace CalveTor.Nitrogen.Carbonite.Portable.TransferClient
{
    /// <summary>
    /// Carries the three values needed to request a container token: where to ask, which account
    /// and which container.
    /// </summary>
    public sealed class BlobStoreSasTokenConfiguration
    {
        /// <summary>
        /// Gets or sets the token generation client URL.
        /// </summary>
        /// <value>
        /// The token generation client URL.
        /// </value>
        public Uri TokenGenerationClientUrl { get; set; }

        /// <summary>
        /// Gets or sets the name of the storage account.
        /// </summary>
        /// <value>
        /// The name of the storage account.
        /// </value>
        public string StorageAccountName { get; set; }

        /// <summary>
        /// Gets or sets the name of the container.
        /// </summary>
        /// <value>
        /// The name of the container.
        /// </value>
        public string ContainerName { get; set; }

        /// <summary>
        /// Converts from the base sastokenconfiguration.
        /// </summary>
        /// <param name="baseSasTokenConfiguration">The base sas token configuration.</param>
        public static BlobStoreSasTokenConfiguration FromTokenConfiguration(SasTokenConfiguration baseSasTokenConfiguration)
        {
            // Only the outer configuration is checked; a null nested
            // BlobStoreSasTokenConfiguration throws NullReferenceException when read below.
            Validate.Argument(baseSasTokenConfiguration).IsNotNull();

            // Copies the values out, so later changes to the source configuration do not affect
            // this instance.
            return new BlobStoreSasTokenConfiguration
            {
                ContainerName = baseSasTokenConfiguration.BlobStoreSasTokenConfiguration.ContainerName,
                StorageAccountName = baseSasTokenConfiguration.BlobStoreSasTokenConfiguration.StorageAccountName,
                TokenGenerationClientUrl = baseSasTokenConfiguration.BlobStoreSasTokenConfiguration.TokenGenerationClientUrl,
            };
        }
    }

    /// <summary>
    /// Provides the ability to download from an azure blob by using a generated sas token from the api.
    /// </summary>
    /// <remarks>
    /// This will automatically call the api to generated a token for you, and will execute the download.
    /// </remarks>
    public sealed class DownloadClient : TransferClient
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DownloadClient"/> class.
        /// </summary>
        /// <param name="transfer">The transfer.</param>
        /// <param name="clientTokenGenerationUri">The client token generation URI. i.e. COE Or Carbon.Aluminum</param>
        /// <param name="identityTokenProvider">The identity token provider. Used to asynchronously obtain and identity token.</param>
        public DownloadClient(IBlobTransferService transfer, Uri clientTokenGenerationUri, IIdentityTokenProvider identityTokenProvider)
        {
            // Only the transfer service is checked here; the URI and identity provider go
            // unchecked into the token client.
            Validate.Argument(transfer).IsNotNull();

            SasGenerationClient = new SasGenerationClient(clientTokenGenerationUri, identityTokenProvider);
            BlobTransfer = transfer;
        }

        /// <summary>
        /// The version string is used directly as the blob name, so it must match the stored object
        /// name exactly.
        /// </summary>
        public async Task<Stream> GetWorkflowByVersion(BlobStoreSasTokenConfiguration configuration, string version)
        {
            // Asks for read-only rights, enough for a download, before any blob access is tried.
            var sasToken = await GetBlobStoreContainerSasTokenAsync(configuration, BlobStoreAccessRights.Read).ConfigureAwait(false);
            
            // An empty or null token is turned into a typed error here rather than letting the
            // download fail on argument validation.
            if (string.IsNullOrEmpty(sasToken))
            {
                throw new InvalidAccessTokenException("Null sastoken while attempting to download workflow.");
            }

            // The overload without a token is used, so this download cannot be cancelled.
            return await BlobTransfer.DownloadXmlBlobAsync(sasToken, version).ConfigureAwait(false);
        }
    }   
}
