/*
 * Uploads streams as named blobs with a fixed content type per kind (image, plain text, XML),
 * downloads XML blobs as streams, checks whether a blob exists and lists a container, all through
 * the injected ISharedAccessSignature using a SAS token the caller supplies. The short overloads
 * pass a null cancellation token to the full ones. The full overloads validate arguments and then
 * call the private helpers, which replace null with a non-cancelable token. Every delegated call
 * stores any exception in the Exception property before rethrowing it, so that property holds the
 * most recent failure from any method.
 */
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using CalveTor.Beryllium.ArgumentValidation;
using CalveTor.Carbon.Contracts;
using System;
using System.Collections.Generic;

namespace CalveTor.Carbon.Transfer.Client
{
    public sealed class AzureBlobTransferService : IBlobTransferService
    {
        /// <summary>
        /// Overwritten by each failing call and never cleared on success, so after a later
        /// successful call it can still refer to an earlier failure.
        /// </summary>
        public Exception Exception { get; set; }
        /// <summary>
        /// The constructor does not check this value, so it must be non-null before any transfer
        /// method runs.
        /// </summary>
        public ISharedAccessSignature SharedAccessSignature { get; set; }

        public AzureBlobTransferService(ISharedAccessSignature sharedAccessSignature)
        {
            SharedAccessSignature = sharedAccessSignature;
        }

        /// <summary>
        /// The null token is replaced by the helper with a default token that never cancels.
        /// </summary>
        public Task<bool> UploadImageBlobAsync(string sasToken, string objectId, Stream imageData)
        {
            return UploadImageBlobAsync(sasToken, objectId, imageData, null);
        }

        public Task<bool> UploadImageBlobAsync(string sasToken, string objectId, Stream imageData, CancellationToken? cancellationToken)
        {
            // These checks run directly inside a non-async method, so anything they raise surfaces
            // from the call itself, not through the returned task.
            Validate.Argument(sasToken).IsNotNullOrWhiteSpace()
                .AndArgument(objectId).IsNotNullOrWhiteSpace()
                .AndArgument(imageData).IsNotNull();

            // Every image is tagged "image/jpg", whatever its actual encoding.
            return UploadNamedBlobAsync(sasToken, objectId, imageData, "image/jpg", cancellationToken);
        }

        public Task<bool> UploadTextBlobAsync(string sasToken, string objectId, Stream textData)
        {
            return UploadTextBlobAsync(sasToken, objectId, textData, null);
        }

        public Task<bool> UploadTextBlobAsync(string sasToken, string objectId, Stream textData, CancellationToken? cancellationToken)
        {
            Validate.Argument(sasToken).IsNotNullOrWhiteSpace()
                .AndArgument(objectId).IsNotNullOrWhiteSpace()
                .AndArgument(textData).IsNotNull();

            return UploadNamedBlobAsync(sasToken, objectId, textData, "text/plain", cancellationToken);
        }

        public Task<bool> UploadXmlBlobAsync(string sasToken, string objectId, Stream xmlData)
        {
            return UploadXmlBlobAsync(sasToken, objectId, xmlData, null);
        }

        public Task<bool> UploadXmlBlobAsync(string sasToken, string objectId, Stream xmlData, CancellationToken? cancellationToken)
        {
            Validate.Argument(sasToken).IsNotNullOrWhiteSpace()
                .AndArgument(objectId).IsNotNullOrWhiteSpace()
                .AndArgument(xmlData).IsNotNull();

            return UploadNamedBlobAsync(sasToken, objectId, xmlData, "text/xml", cancellationToken);
        }

        public Task<Stream> DownloadXmlBlobAsync(string sasToken, string objectId)
        {
            return DownloadXmlBlobAsync(sasToken, objectId, null);
        }

        public Task<Stream> DownloadXmlBlobAsync(string sasToken, string objectId, CancellationToken? cancellationToken)
        {
            Validate.Argument(sasToken).IsNotNullOrWhiteSpace()
                .AndArgument(objectId).IsNotNullOrWhiteSpace();

            return DownloadNamedBlobAsync(sasToken, objectId, cancellationToken);
        }

        /// <summary>
        /// Delegates directly to the signature object and records any failure before rethrowing it.
        /// </summary>
        public async Task<bool> BlobExists(string sasToken, string objectId)
        {
            try
            {
                return await SharedAccessSignature.ObjectExists(sasToken, objectId);
            }
            catch (Exception e)
            {
                this.Exception = e;
                // A bare throw rethrows the same exception with its original stack trace after it
                // has been recorded.
                throw;
            }
        }

        //List all objects available in the container.
        public async Task<IEnumerable<string>> ListObjects(string sasToken)
        {
            try
            {
                return await SharedAccessSignature.ListObjects(sasToken);
            }
            catch (Exception e)
            {
                this.Exception = e;
                throw;
            }
        }

        /// <summary>
        /// Returns true once the put completes. Failures are rethrown, not turned into false, so a
        /// task that completes always yields true.
        /// </summary>
        private async Task<bool> UploadNamedBlobAsync(string sasToken, string objectId,
            Stream data, string contentType, CancellationToken? cancellationToken = null)
        {
            try
            {
                // A new CancellationToken() equals CancellationToken.None and can never be
                // canceled.
                if (cancellationToken == null)
                    cancellationToken = new CancellationToken();

                await SharedAccessSignature.PutObjectWithNameAsync(sasToken, objectId,
                    data,
                    contentType,
                    cancellationToken.Value);

                return true;
            }
            catch (Exception e)
            {
                this.Exception = e;
                throw;
            }
        }

        private async Task<Stream> DownloadNamedBlobAsync(string sasToken, string objectId,
            CancellationToken? cancellationToken = null)
        {
            try
            {
                if (cancellationToken == null)
                    cancellationToken = new CancellationToken();

                // The stream goes back to the caller unwrapped and is not disposed here, so the
                // caller must dispose it.
                var resultStream =
                    await
                        SharedAccessSignature.GetObjectAsStreamAsync(sasToken, objectId, cancellationToken.Value);

                return resultStream;
            }
            catch (Exception e)
            {
                this.Exception = e;
                throw;
            }
        }
    }
}
