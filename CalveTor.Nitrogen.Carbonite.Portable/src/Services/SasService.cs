/*
 * Wraps blob access behind ISharedAccessSignature. Every method builds a fresh
 * SharedAccessSignature from the SAS token it is given and forwards the call to it, so no token or
 * connection state is kept between calls. Overloads that take no cancellation token pass a default
 * one, which can never be cancelled.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CalveTor.Carbon.Contracts;
using AlleNia.Azure.Blob;
using CalveTor.Nitrogen.Common.Data.Container;

namespace CalveTor.Nitrogen.Carbonite.Portable.Services
{
    public sealed class SasService : ISharedAccessSignature
    {
        public Task PutObjectWithNameAsync(string sasToken, string objectName, Stream stream)
        {
            // Defaults the content type, then goes through the overload that supplies a
            // non-cancellable token.
            return PutObjectWithNameAsync(sasToken, objectName, stream, "binary/octet-stream");
        }

        public async Task PutObjectWithNameAsync(string sasToken, string objectName, Stream stream, string contentType)
        {
            // new CancellationToken() equals CancellationToken.None, so this upload runs until the
            // underlying call finishes or fails.
            var cancellationToken = new CancellationToken();
            await new SharedAccessSignature(sasToken).PutObjectWithNameAsync(objectName, stream, contentType, cancellationToken).ConfigureAwait(false);
        }

        public async Task PutObjectWithNameAsync(string sasToken, string objectName, Stream stream, string contentType, CancellationToken cancellationToken)
        {
            await new SharedAccessSignature(sasToken).PutObjectWithNameAsync(objectName, stream, contentType, cancellationToken).ConfigureAwait(false);
        }

        public async Task<Stream> GetObjectAsStreamAsync(string sasToken, string objectName)
        {
            var cancellationToken = new CancellationToken();
            return await new SharedAccessSignature(sasToken).GetObjectAsStreamAsync(objectName, cancellationToken).ConfigureAwait(false);            
        }

        public async Task<Stream> GetObjectAsStreamAsync(string sasToken, string objectName, CancellationToken cancellationToken)
        {
            return await new SharedAccessSignature(sasToken).GetObjectAsStreamAsync(objectName, cancellationToken).ConfigureAwait(false);
        }

        public async Task<bool> ObjectExists(string sasToken, string objectName)
        {
            // Existence is decided by fetching the full object listing and comparing names with
            // ==, an exact, case-sensitive ordinal match. A name that differs only in case reports
            // false, and the cost grows with the number of objects in the listing.
            IEnumerable<string> objects = await new SharedAccessSignature(sasToken).ListObjectsAsync().ConfigureAwait(false);
            return objects.Any(o => o == objectName);
        }

        public async Task<IEnumerable<string>> ListObjects(string sasToken)
        {
            return await new SharedAccessSignature(sasToken).ListObjectsAsync().ConfigureAwait(false);
        }
    }
}
