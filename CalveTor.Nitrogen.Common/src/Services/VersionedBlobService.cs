/*
 * Keeps a local persisted store of versioned blobs in a database file and brings them up to date
 * by asking a HeliumClient for each blob's version status. A refresh by id goes through a check:
 * the blob is only fetched when it is not stored, its version cannot be parsed or its expiry date
 * has passed. RefreshAll refreshes every stored blob without that check. A successful response
 * updates the blob and writes it back to the store. A VersionedBlobChangedEvent is sent only when
 * the blob reports that its version changed. Failures are logged or swallowed and never reach the
 * caller.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using CalveTor.Nitrogen.Common.Contracts;
using CalveTor.Nitrogen.Common.Contracts.Dtos;
using CalveTor.Nitrogen.Common.Contracts.Messages.Events;
using CalveTor.Nitrogen.Common.Data;
using CalveTor.Nitrogen.Common.Helpers;
using CalveTor.Potassium.Data;
using CalveTor.Helium.Client;
using CalveTor.Helium.Contracts;
using CalveTor.Nitrogen.Common.Diagnostic;

namespace CalveTor.Nitrogen.Common.Services
{
    public class VersionedBlobService : IVersionedBlobService
    {
        readonly PersistedCollection<VersionedBlob> _versionBlobStore;
        const string DbFilename = "VersionedBlob.db3";
        private HeliumClient client;

        public VersionedBlobService()
        {
            _versionBlobStore = new PersistedCollection<VersionedBlob>(DbFilename);
            this.client = new HeliumClient(CalveTorInfrastructure.HeliumClientUrl);
        }

        /// <summary>
        /// A null or empty URL falls back to the infrastructure default rather than leaving the
        /// client unset.
        /// </summary>
        public void ReCreateHeliumClient(string heliumClientUrl)
        {
            this.client = !string.IsNullOrEmpty(heliumClientUrl)
                ? new HeliumClient(heliumClientUrl)
                : new HeliumClient(CalveTorInfrastructure.HeliumClientUrl);
        }

        /// <summary>
        /// Returns true only when a refresh was attempted. The inner refresh logs its own failures,
        /// so true does not mean the refresh succeeded.
        /// </summary>
        async Task<bool> RefreshVersionedBlobFromStoreIfNeeded(Guid blobId)
        {
            try{
                var vb = GetStoredVerionedBlob(blobId);

                var shouldRefresh = false;

                // nothing stored yet
                if (vb == null)
                {
                    vb = new VersionedBlob(blobId);
                    shouldRefresh = true;
                }

                // unable to parse version or expired
                if (vb.GetParsedVersion() == null || (vb.DateOfExpiry.HasValue && vb.DateOfExpiry < DateTime.Today))
                    shouldRefresh = true;
                
                if (!shouldRefresh)
                    return false;
    
                await RefreshVersionedBlob(vb).ConfigureAwait(false);
                return true;
            }
            catch(Exception){
                return false;
            }
        }

        public async Task RefreshAll()
        {
            // Copies the items to a list first, so the loop works on a snapshot while each refresh
            // writes items back to the store.
            var all = _versionBlobStore.Items.ToList();
            foreach (var vb in all)
                await RefreshVersionedBlob(vb).ConfigureAwait(false);
        }

        public async Task RefreshVersionedBlob(Guid blobId)
        {
            await RefreshVersionedBlobFromStoreIfNeeded(blobId).ConfigureAwait(false);
        }

        async Task RefreshVersionedBlob(VersionedBlob versionedBlob)
        {
            try
            {
                // A blob with no parsable version is reported to the server as 0.0.0, the lowest
                // possible version.
                var current = versionedBlob.GetParsedVersion() ?? Version.Parse("0.0.0");
                var response = await client.GetVersionStatus(versionedBlob.Id, current).ConfigureAwait(false);
                // The status is recorded on the in-memory blob before the success check. On
                // failure the exception skips UpdateItem, so the failed status is not persisted.
                versionedBlob.RefreshStatus = response.Status;
                if (!response.IsSuccessful)
                    throw new Exception(response.Status);

                if (response.AppVersionStatus != null)
                {
                    var newVersion = response.AppVersionStatus;
                    var updated = await versionedBlob.UpdateVersion(newVersion).ConfigureAwait(false);
                    // The blob is saved whenever a status arrives, even if UpdateVersion reports
                    // no change. Only the event depends on updated.
                    _versionBlobStore.UpdateItem(versionedBlob);
                    
                    if(updated)
                        Messaging.Send(new VersionedBlobChangedEvent(versionedBlob.Id));
                }
            }
            catch (Exception ex)
            {
                Logger.LogWarning(string.Format("Refreshing blob {0} failed", versionedBlob.Id),ex);
            }
        }

        public void InsertDefaultVersionedBlob(VersionedBlob versionedBlob)
        {
            // An existing entry is never overwritten, so defaults only seed blobs with ids not yet
            // stored.
            if (HasStoredVerionedBlob(versionedBlob.Id))
                return;
            _versionBlobStore.AddItem(versionedBlob);
        }

        public VersionedBlob GetStoredVerionedBlob(Guid id)
        {
            return _versionBlobStore.GetItem(id);
        }

        public bool HasStoredVerionedBlob(Guid id)
        {
            return _versionBlobStore.HasItem(id);
        }
    }
}
