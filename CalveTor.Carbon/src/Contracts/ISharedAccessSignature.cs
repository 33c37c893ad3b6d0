namespace CalveTor.Carbon.Contracts
{
    using System.Collections.Generic;
    using System.IO;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// Provides capabilities to use a shared access signature (from an API) to interact with storage
    /// </summary>
    public interface ISharedAccessSignature
    {
        /// <summary>
        /// Puts data to a blob within the blob container using the name provided.
        /// </summary>
        /// <param name="sasToken">The shared access signature (SAS).</param>
        /// <param name="objectName">The name of the blob.</param>
        /// <param name="stream">The data stream to put.</param>
        /// <returns>A Task</returns>
        Task PutObjectWithNameAsync(string sasToken, string objectName, Stream stream);

        /// <summary>
        /// Puts data to a blob within the blob container using the name provided.
        /// </summary>
        /// <param name="sasToken">The shared access signature (SAS).</param>
        /// <param name="objectName">The name of the blob.</param>
        /// <param name="stream">The data stream to put.</param>
        /// <param name="contentType">Content type</param>
        /// <returns>A Task</returns>
        Task PutObjectWithNameAsync(string sasToken, string objectName, Stream stream, string contentType);

        /// <summary>
        /// Puts data to a blob within the blob container using the name provided.
        /// </summary>
        /// <param name="sasToken">The shared access signature (SAS).</param>
        /// <param name="objectName">The name of the blob.</param>
        /// <param name="stream">The data stream to put</param>
        /// <param name="contentType">Content type</param>
        /// <param name="cancellationToken">The task cancellation token.</param>
        /// <returns>A Task</returns>
        Task PutObjectWithNameAsync(string sasToken, string objectName, Stream stream, string contentType, CancellationToken cancellationToken);

        /// <summary>
        /// Gets the named blob as a stream asynchronously.
        /// </summary>
        /// <param name="sasToken">The shared access signature (SAS).</param>
        /// <param name="objectName">The name of the blob to get as a stream.</param>
        /// <returns>The requested blob stream</returns>
        Task<Stream> GetObjectAsStreamAsync(string sasToken, string objectName);

        /// <summary>
        /// Gets the named blob as a stream asynchronously.
        /// </summary>
        /// <param name="sasToken">The shared access signature (SAS).</param>
        /// <param name="objectName">The name of the blob to get as a stream.</param>
        /// <param name="cancellationToken">The task cancellation token.</param>
        /// <returns>The requested blob stream</returns>
        Task<Stream> GetObjectAsStreamAsync(string sasToken, string objectName, CancellationToken cancellationToken);

        /// <summary>
        /// Checks if an object (blob) exists.
        /// </summary>
        /// <param name="sasToken">The shared access signature (SAS).</param>
        /// <param name="objectName">The name of the blob</param>
        /// <returns>True if object exists, false otherwise</returns>
        Task<bool> ObjectExists(string sasToken, string objectName);

        /// <summary>
        /// Lists all the objects in a blob, name only.
        /// </summary>
        /// <param name="sasToken">The sas token</param>
        /// <returns>The element names if objects exist, empty collection otherwise</returns>
        Task<IEnumerable<string>> ListObjects(string sasToken);
    }
}
