namespace CalveTor.Carbon.Contracts
{
    using System.Collections.Generic;
    using System.IO;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// Provides capabilities to transfer data (to and from) to blob storage
    /// </summary>
    public interface IBlobTransferService
    {
        /// <summary>
        /// Overloads without a token should behave like passing null as the token.
        /// </summary>
        Task<bool> UploadImageBlobAsync(string sasToken, string objectId, Stream imageData);
        Task<bool> UploadImageBlobAsync(string sasToken, string objectId,  Stream imageData, CancellationToken? cancellationToken);
        Task<bool> UploadTextBlobAsync(string sasToken, string objectId, Stream textData);
        Task<bool> UploadTextBlobAsync(string sasToken, string objectId, Stream textData,  CancellationToken? cancellationToken);

        /// <summary>
        /// Upload methods report success as a bool; download returns the blob content as a stream.
        /// </summary>
        Task<bool> UploadXmlBlobAsync(string sasToken, string objectId, Stream xmlData);
        Task<bool> UploadXmlBlobAsync(string sasToken, string objectId, Stream xmlData,  CancellationToken? cancellationToken);
        /// <summary>
        /// The caller owns the returned stream and should dispose it.
        /// </summary>
        Task<Stream> DownloadXmlBlobAsync(string sasToken, string objectId);
        Task<Stream> DownloadXmlBlobAsync(string sasToken, string objectId,  CancellationToken? cancellationToken);
        /// <summary>
        /// Checks the named object under the given SAS token before upload or download.
        /// </summary>
        Task<bool> BlobExists(string sasToken, string objectId);

        /// <summary>
        /// Lists all the objects in a blob, name only.
        /// </summary>
        /// <param name="sasToken">The sas token</param>
        /// <returns>The element names if objects exist, empty collection otherwise</returns>
        Task<IEnumerable<string>> ListObjects(string sasToken);


    }
}
