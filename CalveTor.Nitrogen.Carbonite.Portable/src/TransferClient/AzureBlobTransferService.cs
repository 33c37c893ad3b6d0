using CalveTor.Nitrogen.Common.Exceptions;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using CalveTor.Beryllium.ArgumentValidation;
using CalveTor.Carbon.Contracts;

namespace CalveTor.Nitrogen.Carbonite.Portable.TransferClient
{
    /// <summary>
    /// All transfers go through the ISharedAccessSignature set here; each call takes its own token,
    /// so one instance can serve containers with different tokens.
    /// </summary>
    public sealed class AzureBlobTransferService : IBlobTransferService
    {
        #region Properties

        /// <summary>
        /// Gets the last exception that occurs when using this class. Null otherwise.
        /// </summary>
        public Exception Exception { get; set; }

        /// <summary>
        /// Left as set by the constructor; a null value only fails when a transfer method is first
        /// called.
        /// </summary>
        public ISharedAccessSignature SharedAccessSignature { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="AzureBlobTransferService"/> class.
        /// </summary>
        /// <param name="sharedAccessSignature">The shared access signature.</param>
        public AzureBlobTransferService(ISharedAccessSignature sharedAccessSignature)
        {
            SharedAccessSignature = sharedAccessSignature;
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Uploads an image to the shared access container which the signature was provided for.
        /// </summary>
        /// <param name="objectId">The name of the image.</param>
        /// <param name="imageData">The image as an open stream. Do not close this stream.</param>
        /// <returns>A Task which when awaited, returns true or false depending on the operation status.</returns>
        public Task<bool> UploadImageBlobAsync(string sasToken, string objectId, Stream imageData)
        {
            return UploadImageBlobAsync(sasToken, objectId, imageData, null);
        }

        /// <summary>
        /// Uploads an image to the shared access container which the signature was provided for.
        /// </summary>
        /// <param name="objectId">The name of the image.</param>
        /// <param name="imageData">The image as an open stream. Do not close this stream.</param>
        /// <param name="cancellationToken">The cancellationToken</param>
        /// <returns>A Task which when awaited, returns true or false depending on the operation status.</returns>
        public Task<bool> UploadImageBlobAsync(string sasToken, string objectId, Stream imageData, CancellationToken? cancellationToken)
        {
            // Rejects null or whitespace token and name and a null stream before any network work,
            // so argument errors throw directly rather than as a faulted task.
            Validate.Argument(sasToken).IsNotNullOrWhiteSpace().AndArgument(objectId).IsNotNullOrWhiteSpace().AndArgument(imageData).IsNotNull();

            // The content type is fixed per overload, so callers choose the type by choosing the
            // method.
            return UploadNamedBlobAsync(sasToken, objectId, imageData, "image/jpg", cancellationToken);
        }

        /// <summary>
        /// Uploads some text to the shared access container which the signature was provided for.
        /// </summary>
        /// <param name="objectId">The name of the text.</param>
        /// <param name="textData">The text as an open stream. Do not close this stream.</param>
        /// <returns>A Task which when awaited, returns true or false depending on the operation status.</returns>
        public Task<bool> UploadTextBlobAsync(string sasToken, string objectId, Stream textData)
        {
            return UploadTextBlobAsync(sasToken, objectId, textData, null);
        }

        /// <summary>
        /// Uploads some text to the shared access container which the signature was provided for.
        /// </summary>
        /// <param name="objectId">The name of the text.</param>
        /// <param name="textData">The text as an open stream. Do not close this stream.</param>
        /// <param name="cancellationToken">The cancellationToken</param>
        /// <returns>A Task which when awaited, returns true or false depending on the operation status.</returns>
        public Task<bool> UploadTextBlobAsync(string sasToken, string objectId, Stream textData, CancellationToken? cancellationToken)
        {
            // Same argument rule as the image upload: token and name must have text and the stream
            // must be non-null.
            Validate.Argument(sasToken).IsNotNullOrWhiteSpace().AndArgument(objectId).IsNotNullOrWhiteSpace().AndArgument(textData).IsNotNull();

            return UploadNamedBlobAsync(sasToken, objectId, textData, "text/plain", cancellationToken);
        }

        /// <summary>
        /// Uploads some XML to the shared access container which the signature was provided for.
        /// </summary>
        /// <param name="objectId">The name of the XML file.</param>
        /// <param name="xmlData">The XML as an open stream. Do not close this stream.</param>
        /// <returns>A Task which when awaited, returns true or false depending on the operation status.</returns>
        public Task<bool> UploadXmlBlobAsync(string sasToken, string objectId, Stream xmlData)
        {
            return UploadXmlBlobAsync(sasToken, objectId, xmlData, null);
        }

        /// <summary>
        /// Uploads some XML to the shared access container which the signature was provided for.
        /// </summary>
        /// <param name="objectId">The name of the XML file.</param>
        /// <param name="xmlData">The XML as an open stream. Do not close this stream.</param>
        /// <param name="cancellationToken">The cancellationToken</param>
        /// <returns>A Task which when awaited, returns true or false depending on the operation status.</returns>
        public Task<bool> UploadXmlBlobAsync(string sasToken, string objectId, Stream xmlData, CancellationToken? cancellationToken)
        {
            // Same argument rule as the other uploads; only the content type differs.
            Validate.Argument(sasToken).IsNotNullOrWhiteSpace().AndArgument(objectId).IsNotNullOrWhiteSpace().AndArgument(xmlData).IsNotNull();

            return UploadNamedBlobAsync(sasToken, objectId, xmlData, "text/xml", cancellationToken);
        }

        /// <summary>
        /// Downloads an xml object by directly executing a blob transfer to the filesystem.
        /// </summary>
        /// <returns>The file on the filesystem as a Stream.</returns>
        public Task<Stream> DownloadXmlBlobAsync(string sasToken, string objectId)
        {
            return DownloadXmlBlobAsync(sasToken, objectId, null);
        }

        /// <summary>
        /// Downloads an xml object by directly executing a blob transfer to the filesystem.
        /// </summary>
        /// <returns>The file on the filesystem as a Stream.</returns>
        public Task<Stream> DownloadXmlBlobAsync(string sasToken, string objectId, CancellationToken? cancellationToken)
        {
            // No stream argument here, so only the token and object name are checked.
            Validate.Argument(sasToken).IsNotNullOrWhiteSpace().AndArgument(objectId).IsNotNullOrWhiteSpace();

            return DownloadNamedBlobAsync(sasToken, objectId, cancellationToken);
        }

        /// <summary>
        /// Unlike the upload and download methods, the token and name are not validated here and go
        /// straight to the signature object.
        /// </summary>
        public async Task<bool> BlobExists(string sasToken, string objectId)
        {
            try
            {
                return await SharedAccessSignature.ObjectExists(sasToken, objectId).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                // Stored before rethrow so the last failure can be inspected later.
                Exception = e;
                throw;
            }
        }

        /// <summary>
        /// Lists the names visible to the given token; failures are recorded and rethrown like the
        /// other operations.
        /// </summary>
        public async Task<IEnumerable<string>> ListObjects(string sasToken)
        {
            try
            {
                return await SharedAccessSignature.ListObjects(sasToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                Exception = e;
                throw;
            }
        }

        /// <summary>
        /// Shared path for every upload; the public overloads validate first, so arguments here are
        /// never null or whitespace. Returns true only after the put finishes; any failure is
        /// recorded in Exception and rethrown, so false is never returned.
        /// </summary>
        private async Task<bool> UploadNamedBlobAsync(string sasToken, string objectId, Stream data, string contentType, CancellationToken? cancellationToken = null)
        {
            try
            {
                // A null token becomes default(CancellationToken), which can never be cancelled,
                // so an overload without a token runs to completion.
                if (cancellationToken == null)
                {
                    cancellationToken = new CancellationToken();
                }

                // The caller's stream is passed through unclosed; the caller keeps ownership and
                // must not dispose it before this task completes.
                await SharedAccessSignature.PutObjectWithNameAsync(sasToken, objectId, data, contentType, cancellationToken.Value).ConfigureAwait(false);

                return true;
            }
            catch (Exception e)
            {
                // Records the failure for callers that read Exception afterwards, then rethrows
                // with the original stack trace. Exception is never cleared on success, so it may
                // still hold an earlier call's error.
                Exception = e;
                throw;
            }
        }

        /// <summary>
        /// Shared path for downloads; arguments are checked by the public overload before this is
        /// reached.
        /// </summary>
        private async Task<Stream> DownloadNamedBlobAsync(string sasToken, string objectId, CancellationToken? cancellationToken = null)
        {
            try
            {
                if (cancellationToken == null)
                {
                    cancellationToken = new CancellationToken();
                }
                // The returned stream comes from the signature object; disposing it falls to
                // whoever awaits this task.
                return await SharedAccessSignature.GetObjectAsStreamAsync(sasToken, objectId, cancellationToken.Value).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                Exception = e;
                throw;
            }
        }

        #endregion
    }
}
