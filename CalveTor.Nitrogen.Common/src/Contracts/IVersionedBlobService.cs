/*
 * Keeps versioned blobs stored by Guid: refreshes them from a Helium client, seeds defaults, and
 * rebuilds that client from a new URL.
 */
using CalveTor.Nitrogen.Common.Contracts.Dtos;
using System;
using System.Threading.Tasks;

namespace CalveTor.Nitrogen.Common.Contracts
{
    public interface IVersionedBlobService
    {
        Task RefreshAll();

        Task RefreshVersionedBlob(Guid blobId);

        void InsertDefaultVersionedBlob(VersionedBlob versionedBlob);

        VersionedBlob GetStoredVerionedBlob(Guid id);

        bool HasStoredVerionedBlob(Guid id);

        void ReCreateHeliumClient(string heliumClientUrl);
    }
}
