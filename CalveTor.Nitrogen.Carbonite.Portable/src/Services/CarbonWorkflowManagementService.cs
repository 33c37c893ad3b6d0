/*
 * Tracks captured workflows from the moment capture starts until their files are uploaded, keeping
 * them in two persisted stores. Workflows still being captured live in the in-progress store, and
 * WorkflowCapturingCompleted moves each one into the workflow store. Its upload items are built by
 * scanning the "Workflow" folder for file names that begin with the workflow instance id. The
 * upload side picks the next workflow by state, reports per-item progress back, and finally marks
 * the workflow uploaded, which deletes its files. Access to the workflow store goes through
 * _storeLock, which is re-entrant, so locked methods can call other locked methods such as
 * GetCarbonWorkflowItem. Most state changes are broadcast with a WorkflowItemUploadMessage after
 * the lock is released.
 */
namespace CalveTor.Nitrogen.Carbonite.Portable.Services
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Threading.Tasks;

    using Carbon.Data;

    using static CalveTor.Nitrogen.Carbonite.Portable.Carbonite;

    using Common;
    using Common.Contracts;
    using Common.Contracts.Dtos;
    using Common.Data.Container;
    using Common.Diagnostic;
    using Common.Helpers;

    using Dtos;

    using CalveTor.Nitrogen.Carbonite.Portable.Contracts;

    using Helpers;

    using Messages;

    /// <inheritdoc />
    /// <summary>
    /// Manages the creation of databases for each workflow and state management on these databases
    /// </summary>
    public class CarbonWorkflowManagementService : ICarbonWorkflowManagementService
    {
        /// <summary>
        /// Pairs a file name from the workflow folder with the workflow instance id that its first
        /// 36 characters hold. Building one throws if the name is shorter than 36 characters or the
        /// prefix does not parse as a Guid. Because GetAllFilesInWorkflowFolder wraps every file it
        /// finds, a single such name stops the whole folder scan.
        /// </summary>
        private class WorkflowInstanceFile
        {
            public WorkflowInstanceFile(string filename)
            {
                this.Filename = filename;

                // 36 is the length of a Guid in its hyphenated form, so the name "<workflow
                // guid>_<image guid>..." yields just the workflow guid.
                var workflowInstanceId = filename.Substring(0, 36);
                this.WorkflowInstanceId = Guid.Parse(workflowInstanceId);
            }

            public string Filename { get; }

            public Guid WorkflowInstanceId { get; }
        }

        #region Constants

        private const string WorkflowStoreFilename = "CarbonWorkflowStore.db3";

        private const string InProgressStoreFilename = "InProgressCarbonWorkflowStore.db3";

        #endregion

        #region Fields
        /// <summary>
        /// The lock used when initializing workflow management databases
        /// </summary>
        private readonly object _storeLock = new object();

        /// <summary>
        /// Holds workflows whose capture is complete, keyed by workflow instance id and queried by
        /// state name. Every read and write in this class happens under _storeLock.
        /// </summary>
        private readonly PersistedCollection<CarbonWorkflowItem> _workflowStore;

        /// <summary>
        /// Holds workflows still being captured, together with their serialized instance state.
        /// RestoreSqlStoreFromFolder skips any workflow found here, so half-captured files are
        /// never queued for upload.
        /// </summary>
        private readonly InProgressWorkflowItemStore _inProgressStore;

        private readonly IFileService _fileService;

        /// <summary>
        /// Only a successful WorkflowStorageHelper call sets this, so a failure leaves it false and
        /// the next call tries again. It is read and written without a lock.
        /// </summary>
        private bool _hasEnsuredWorkflowDirectoryExists;

        #endregion Fields


        #region Constructors and Destructors

        /// <summary>Initializes a new instance of the <see cref="CarbonWorkflowManagementService"/> class.</summary>
        public CarbonWorkflowManagementService()
        {
            // Initialize members
            this._fileService = Container.Current.Resolve<IFileService>();
            // Both stores are opened by file name alone, so every instance of this service works
            // on the same two store files.
            this._workflowStore = new PersistedCollection<CarbonWorkflowItem>(WorkflowStoreFilename);
            this._inProgressStore = new InProgressWorkflowItemStore(InProgressStoreFilename);
        }

        #endregion Constructors and Destructors

        /// <summary>
        /// Returns null when no item has this id; callers such as UpdateWorkflowItemState rely on
        /// that to ignore unknown workflows.
        /// </summary>
        public CarbonWorkflowItem GetCarbonWorkflowItem(Guid workflowInstanceId)
        {
            lock (this._storeLock)
            {
                return this._workflowStore.GetItem(workflowInstanceId);
            }
        }

        /// <summary>
        /// Inserts the item or replaces the stored one with the same id, so callers save the whole
        /// item after changing it in memory.
        /// </summary>
        private void Save(CarbonWorkflowItem item)
        {
            lock (this._storeLock)
            {
                this._workflowStore.InsertOrUpdateItem(item);
            }
        }

        /// <summary>
        /// Update the workflow item for a given workflowId
        /// </summary>
        /// <param name="workflowInstanceId"></param>
        /// <param name="state"></param>
        /// <param name="stateMessage"></param>
        public void UpdateWorkflowItemState(Guid workflowInstanceId, CarbonWorkflowItemState state, string stateMessage = null)
        {
            // The lock spans the read, the change and the save, so two concurrent updates cannot
            // overwrite each other's fields.
            lock (this._storeLock)
            {
                var item = GetCarbonWorkflowItem(workflowInstanceId);

                // An unknown id returns without saving and without sending a message.
                if (item == null)
                {
                    // Invalid item, cant not be updated
                    return;
                }

                item.WorkflowItemState = state;
                // stateMessage defaults to null, so a call without it clears any previous message.
                item.StateMessage = stateMessage;

                this.Save(item);
            }

            // Sent after the lock is released and every time the item exists, even if state and
            // message did not change.
            Messaging.Send(new WorkflowItemUploadMessage(workflowInstanceId, WorkflowItemMessageType.StateMessageAndProgressUpdated));
        }

        /// <summary>
        /// Handles the state of the workflow item based on the state of its upload item
        /// </summary>
        /// <param name="workflowInstanceId"></param>
        /// <param name="uploadItemId"></param>
        /// <param name="state"></param>
        public void UpdateWorkflowUploadItemState(Guid workflowInstanceId, Guid uploadItemId, CarbonUploadItemState state)
        {
            this.UpdateWorkflowUploadItemsState(workflowInstanceId, new List<Guid> { uploadItemId }, state);
        }

        /// <summary>
        /// Update the state of multiple workflowItems
        /// </summary>
        /// <param name="workflowInstanceId"></param>
        /// <param name="uploadItemIds"></param>
        /// <param name="state"></param>
        public void UpdateWorkflowUploadItemsState(Guid workflowInstanceId, List<Guid> uploadItemIds, CarbonUploadItemState state)
        {
            // Set inside the lock but acted on after it, so the message is sent without holding
            // _storeLock.
            var shouldNofityOfProgressChange = false;

            lock (this._storeLock)
            {
                var item = GetCarbonWorkflowItem(workflowInstanceId);

                // Invalid item, cant not be updated
                if (item == null)
                {
                    // An unknown workflow returns here, before any upload item is touched and
                    // without notifying.
                    return;
                }


                foreach (var itemId in uploadItemIds)
                {
                    // Single throws if an id is missing or appears more than once. Items earlier
                    // in the list have then already been changed in memory, but nothing is saved.
                    // CleanUpMultipleUploadItemsWithSameId makes ids unique on items handed out by
                    // GetNextCarbonWorkflowItemForUpload.
                    item.UploadItems.Single(u => u.Id == itemId).UploadState = state;
                }

                // Corrupted items are left out of the total, so they cannot hold the workflow
                // below "Uploaded".
                var totalCount = item.UploadItems.Count(u => u.UploadState != CarbonUploadItemState.Corrupted);
                var totalUploaded = item.GetCountOfUploadItemInState(CarbonUploadItemState.VerifiedUploaded);
                var pendingVerification = item.GetCountOfUploadItemInState(CarbonUploadItemState.PendingUploadVerification);

                var stateMessage = "";

                // While the whole workflow waits for upload verification the message stays empty,
                // whatever the item counts are.
                if (item.WorkflowItemState == CarbonWorkflowItemState.PendingUploadVerification)
                {
                    stateMessage = "";
                }
                else if (totalCount == totalUploaded)
                {
                    stateMessage = "Uploaded";
                }
                else
                {
                    var failedCount = item.GetCountOfUploadItemInState(CarbonUploadItemState.Failed);

                    // Example: 5 countable items, 2 pending verification and 1 failed gives
                    // "Uploading item 4 of 6".
                    stateMessage = $"Uploading item {pendingVerification + failedCount + 1} of {totalCount + 1}";
                }

                // A message is needed when either the percentage or the text differs from what is
                // stored. Equals against a null stored message returns false, so a null message
                // also counts as a change.
                var newProgress = DetermineProgressPercentage(totalCount, totalUploaded, pendingVerification);
                shouldNofityOfProgressChange = newProgress != item.ProgressPercentage;
                if (!shouldNofityOfProgressChange)
                {
                    shouldNofityOfProgressChange = !stateMessage.Equals(item.StateMessage);
                }

                item.ProgressPercentage = newProgress;
                item.StateMessage = stateMessage;

                this.Save(item);
            }

            if (shouldNofityOfProgressChange)
            {
                Messaging.Send(new WorkflowItemUploadMessage(workflowInstanceId, WorkflowItemMessageType.StateMessageAndProgressUpdated));
            }
        }


        /// <summary>
        /// Weights each item by how far it has got: verified uploads count 3, items pending
        /// verification count 2, and all others count 0. The sum is then scaled against 3 per item
        /// using integer division, which truncates. Example: total 4, uploaded 1, pending 2 gives
        /// (3 + 4) * 100 / 12 = 58. A total of 0 returns 100 before the division, which would
        /// otherwise divide by zero.
        /// </summary>
        private static int DetermineProgressPercentage(int total, int uploaded, int pendingVerification)
        {
            if (uploaded == total || total == 0)
            {
                return 100;
            }
            // our percentage : the max is 3x of the total, 100% will be at 3*count, 66.6% at 2*count, 33% at count , everythign else is uploading
            return (((uploaded * 3) + (pendingVerification * 2)) * 100) / (total * 3);
        }

        /// <summary>
        /// Get the next workflow in the pending upload state
        /// </summary>
        /// <returns></returns>
        public CarbonWorkflowItem GetNextCarbonWorkflowItemForUpload()
        {
            // States are tried in a fixed order: AttemptingUpload, then PendingUploadVerification,
            // then PendingUpload, then UploadFailed. Within a state the oldest item wins.
            // Interrupted uploads therefore resume before new ones start, and failed ones are
            // retried last.
            lock (this._storeLock)
            {
                var result = this.GetOldestWorkflowByState(WorkflowItemState.AttemptingUpload);
                if (result != null)
                {
                    // The returned item has had any duplicate upload item ids replaced, and the
                    // change saved, before the uploader sees it.
                    return this.CleanUpMultipleUploadItemsWithSameId(result);
                }

                result = this.GetOldestWorkflowByState(WorkflowItemState.PendingUploadVerification);
                if (result != null)
                {
                    return this.CleanUpMultipleUploadItemsWithSameId(result);
                }

                result = this.GetOldestWorkflowByState(WorkflowItemState.PendingUpload);
                if (result != null)
                {
                    return this.CleanUpMultipleUploadItemsWithSameId(result);
                }

                result = this.GetOldestWorkflowByState(WorkflowItemState.UploadFailed);
                if (result != null)
                {
                    return this.CleanUpMultipleUploadItemsWithSameId(result);
                }

                // If we're here, then none are in a state that is uploadable.
                return null;
            }
        }

        /// <summary>
        /// Get all of our CarbonWorkflowItems that are in a state that the user expects to see them in.
        /// </summary>
        /// <returns></returns>
        public List<CarbonWorkflowItem> GetCarbonWorkflowItemsForUploadView()
        {
            lock (this._storeLock)
            {
                // Rows are filtered by their stored state string before any JSON is deserialized,
                // so unwanted rows are never parsed.
                var persistedItems = this._workflowStore.GetLatestRawItems();

                var wantedStates = new List<string>
                {
                    WorkflowItemState.Uploaded.ToString(),
                    WorkflowItemState.PendingUpload.ToString(),
                    WorkflowItemState.AttemptingUpload.ToString(),
                    WorkflowItemState.PendingUploadVerification.ToString(),
                    WorkflowItemState.UploadFailed.ToString()
                };

                // Each matching row is deserialized into a new object. Changing the returned items
                // does not touch the store until they are passed to Save.
                return persistedItems.Where(p => wantedStates.Contains(p.State))
                    .Select(p => p.SerializedItem.DeserializeFromJsonWithType<CarbonWorkflowItem>(SerializationHelper.DefaultJsonSerializerSettings()))
                    .ToList();
            }
        }

        /// <summary>
        /// Rows are copied into a list under the lock, and the counting then runs outside it.
        /// AttemptingUpload is counted as pending upload.
        /// </summary>
        public CarbonWorkflowUploadStatistics GetCarbonWorkflowUploadStatistics()
        {
            List<PersistedItem> persistedItems;
            lock (this._storeLock)
            {
                persistedItems = this._workflowStore.GetLatestRawItems().ToList();
            }

            var uploadedCount = persistedItems.Count(r => r.State == WorkflowItemState.Uploaded.ToString());
            var pendingUploadCount = persistedItems.Count(r => r.State == WorkflowItemState.PendingUpload.ToString() || r.State == WorkflowItemState.AttemptingUpload.ToString());
            var pendingUploadVerificationCount = persistedItems.Count(r => r.State == WorkflowItemState.PendingUploadVerification.ToString());
            var errorUploadCount = persistedItems.Count(r => r.State == WorkflowItemState.UploadFailed.ToString());

            return new CarbonWorkflowUploadStatistics(uploadedCount, pendingUploadCount, pendingUploadVerificationCount, errorUploadCount);
        }

        public void LogWorkflowStatistics()
        {
            // Resolved on each call rather than held in a field.
            var connectivityService = Container.Current.Resolve<IConnectivityService>();

            var stats = this.GetCarbonWorkflowUploadStatistics();

            var annotations = new List<LoggerAnnotation>
            {
                new LoggerAnnotation("mobile-app-context", "workflow-stats"),
                new LoggerAnnotation("workflow-pending-upload-count", stats.PendingUploadCount.ToString()),
                new LoggerAnnotation("workflow-pending-upload-verification-count", stats.PendingUploadVerificationCount.ToString()),
                new LoggerAnnotation("workflow-error-count", stats.ErrorUploadCount.ToString()),
                new LoggerAnnotation("workflow-uploaded-count", stats.UploadedCount.ToString()),
                new LoggerAnnotation("is-connected", connectivityService.IsConnected.ToString())
            };
            Logger.LogInfo("workflow-stats", annotations);
        }

        /// <summary>
        /// Caches success in _hasEnsuredWorkflowDirectoryExists, so the helper runs at most once
        /// after it first succeeds.
        /// </summary>
        private void EnsureWorkflowRelatedDirectoryExist()
        {
            if (this._hasEnsuredWorkflowDirectoryExists)
            {
                return;
            }

            WorkflowStorageHelper.EnsureWorkflowRelatedDirectoryExist();

            this._hasEnsuredWorkflowDirectoryExists = true;
        }

        /// <summary>
        /// Builds the CarbonWorkflowItem store from our workflow data folder.
        /// </summary>
        public Task RestoreSqlStoreFromFolderAsync()
        {
            // Runs the restore on a thread-pool thread, and the returned task completes when it
            // finishes. Exceptions surface through the task.
            return Task.Run(() =>
            {
                RestoreSqlStoreFromFolder();
            });
        }

        /// <summary>
        /// Rebuilds store entries from the files on disk. Files are grouped by workflow id and
        /// turned into bare items. In-progress workflows are skipped, and workflows without a data
        /// file are moved aside. Any existing entry's details are merged in before the upsert. A
        /// single MultipleChanged message follows the whole pass.
        /// </summary>
        private void RestoreSqlStoreFromFolder()
        {
            EnsureWorkflowRelatedDirectoryExist();

            // The file list is built at once, but the grouping and item creation are deferred and
            // run inside the lock as the loop enumerates them.
            var restoredItems = this.GetAllFilesInWorkflowFolder()
                .GroupBy(f => f.WorkflowInstanceId)
                .Select(this.GetCarbonWorkflowItem);

            lock (this._storeLock)
            {
                foreach (var restoredItem in restoredItems)
                {
                    if (this._inProgressStore.HasItem(restoredItem.WorkflowInstanceId))
                    {
                        continue;
                    }

                    // A workflow whose files include no Data upload item, meaning no file named
                    // exactly the workflow id, cannot be uploaded, so its files are moved out of
                    // the workflow folder.
                    if (restoredItem.UploadItems.Any(c => c.CarbonUploadItemType == CarbonUploadItemType.Data) == false)
                    {
                        MoveToMissingWorkflowData(restoredItem);
                        continue;
                    }

                    //if its in our db, that means we restore it with the gathered information, otherwise its just going to be the bare bone
                    var itemInDb = this._workflowStore.GetItem(restoredItem.WorkflowInstanceId);
                    if (itemInDb != null)
                    {
                        // Without a stored entry, the item stays as built from files: "Unknown"
                        // name, with every upload item Pending.
                        restoredItem.Update(itemInDb);
                    }

                    this._workflowStore.InsertOrUpdateItem(restoredItem);
                }
            }

            Messaging.Send(new WorkflowItemUploadMessage(WorkflowItemMessageType.MultipleChanged));
        }

        private void MoveToMissingWorkflowData(CarbonWorkflowItem item)
        {
            foreach (var uploadItem in item.UploadItems)
            {
                // String.Replace rewrites every occurrence of "Workflow" in the full path, not
                // only the folder name.
                var newPath = uploadItem.Path.Replace("Workflow", "MissingWorkflowData");

                this._fileService.Move(uploadItem.Path, newPath);
            }
        }

        /// <summary>
        /// Builds a bare item from one workflow's files. The display name is "Unknown", and the
        /// upload items are derived from the file names alone.
        /// </summary>
        private CarbonWorkflowItem GetCarbonWorkflowItem(IGrouping<Guid, WorkflowInstanceFile> fileGroupedByWorkflowInstanceId)
        {
            var meta = new CarbonWorkflowItemMeta();

            meta.WorkflowInstanceId = fileGroupedByWorkflowInstanceId.Key;
            meta.DisplayName = "Unknown";

            var uploadItems = GetUploadItemsFromFilenames(fileGroupedByWorkflowInstanceId.Key, fileGroupedByWorkflowInstanceId.AsEnumerable().Select(f => f.Filename).ToList());

            return new CarbonWorkflowItem(meta, uploadItems);
        }

        /// <summary>
        /// Do not use excludeThumbnails unless you're certain you want to ignore thumbnails (i.e. you are showing all workflows and don't need a thumbnail.);
        /// </summary>
        /// <param name="excludeThumbnails"></param>
        /// <returns></returns>
        private List<WorkflowInstanceFile> GetAllFilesInWorkflowFolder(bool excludeThumbnails = true)
        {
            // Thumbnails are excluded by default by matching "_thumbnail" in the name.
            var storageLocation = StorageLocation.ApplicationData;
            var directoryToSearch = "Workflow";
            var fileService = Container.Current.Resolve<IFileService>();
            // Each returned name is handed to WorkflowInstanceFile, which reads the workflow id
            // from its first 36 characters, so the results must be bare file names.
            ICollection<string> files = fileService.FindFiles(directoryToSearch + "/*", storageLocation);

            if (excludeThumbnails)
            {
                files = files.Where(f => !f.Contains("_thumbnail")).ToList();
            }

            return files.Select(f => new WorkflowInstanceFile(f)).ToList();
        }

        /// <summary>
        /// Converts old android or ios carbon Store to new store 
        /// </summary>
        /// <returns></returns>
        public Task ConvertToSqlStore()
        {
            // Migrates the old packet store. The lock is held for the whole run, so no upload
            // selection sees a half-migrated workflow. When no old store exists the packet list is
            // empty and only the delete is attempted, with its failure logged.
            return Task.Run(() =>
            {
                EnsureWorkflowRelatedDirectoryExist();

                lock (this._storeLock)
                {
                    var packets = this.GetWorkflowPacketsFromOldDataFile();

                    foreach (var workflowPacket in packets)
                    {
                        // The data file is written first because GetCarbonWorkflowItemForOldPacket
                        // builds upload items by scanning the folder, and the Data item must be
                        // among them.
                        WorkflowStorageHelper.SaveWorkflowDataToFile(workflowPacket.Id, workflowPacket.XmlUploadItem.Xml);

                        var newItem = this.GetCarbonWorkflowItemForOldPacket(workflowPacket);
                        this._workflowStore.InsertOrUpdateItem(newItem);
                    }

                    DeleteOldWorkflowPacketStore();
                }
            });
        }

        /// <summary>
        /// Converts a old workflow data packet to the new carbon workflow
        /// </summary>
        /// <param name="packet"></param>
        /// <returns></returns>
        private CarbonWorkflowItem GetCarbonWorkflowItemForOldPacket(WorkflowPacket packet)
        {
            var meta = new CarbonWorkflowItemMeta();
            meta.WorkflowInstanceId = packet.Id;
            meta.DisplayName = packet.DisplayName;

            var cleanUpMissingImages = this.GetCarbonUploadItemsWithMatchingStateToOldStore(meta, packet);

            var newItem = new CarbonWorkflowItem(meta, cleanUpMissingImages);

            // Any upload item not yet verified makes the workflow PendingUpload. An item with no
            // upload items at all is marked Uploaded, because Any returns false.
            if (cleanUpMissingImages.Any(u => u.UploadState != CarbonUploadItemState.VerifiedUploaded))
            {
                newItem.WorkflowItemState = CarbonWorkflowItemState.PendingUpload;
            }
            else
            {
                newItem.WorkflowItemState = CarbonWorkflowItemState.Uploaded;
            }

            return newItem;
        }

        /// <summary>
        /// Builds upload items from the files on disk, then copies each one's state from the
        /// matching entry in the old packet.
        /// </summary>
        private List<CarbonUploadItem> GetCarbonUploadItemsWithMatchingStateToOldStore(CarbonWorkflowItemMeta meta, WorkflowPacket packet)
        {
            var items = this.GetAllUploadItemsForWorkflow(meta);

            foreach (var upload in items)
            {
                // The Data item's id is the workflow instance id. It becomes VerifiedUploaded only
                // when the old packet itself was Done.
                if (upload.Id == meta.WorkflowInstanceId)
                {
                    if (packet.UploadItemState == Carbon.UploadItemState.Done)
                    {
                        upload.UploadState = CarbonUploadItemState.VerifiedUploaded;
                    }

                    // We don't need to do anything else, as the carbonWorkflow state will be PendingUpload, and uploadItems start as Pending

                    continue;
                }

                // Images are first matched by id, and if that fails, by the image id appearing in
                // the old item's path.
                var imageUploadItem = packet.ImageUploadItems.FirstOrDefault(p => p.Id == upload.Id);

                if (imageUploadItem == null)
                {
                    // This is a hack to catch files that might not have saved the UploadItem Id properly
                    // In the case where the id can't be found, we check to see if the packets path contains the upload item id
                    imageUploadItem = packet.ImageUploadItems.FirstOrDefault(p => p.Path.Contains(upload.Id.ToString()));

                    if (imageUploadItem == null)
                    {
                        //even if we can't find the file in the list, that doesnt mean we should delete it,
                        //because there is an edge case where an image can fail to upload but an interview can continue.
                        //in this case, the failed image is dropped from the imageUploadItems lists and is just nulled out of the xml
                        //this means we need to keep the matching image for purposes of uploading it.
                        continue;
                    }

                    // Fix the id
                    upload.Id = imageUploadItem.Id;
                }

                // Old Failed items go back to Pending so they are retried. Any state not listed
                // leaves the item as GetUploadItemsFromFilenames built it, which is Pending.
                switch (imageUploadItem.UploadItemState)
                {
                    case Carbon.UploadItemState.Pending:
                    case Carbon.UploadItemState.Failed:
                    {
                        upload.UploadState = CarbonUploadItemState.Pending;
                        break;
                    }
                    case Carbon.UploadItemState.Done:
                    {
                        upload.UploadState = CarbonUploadItemState.VerifiedUploaded;
                        break;
                    }
                    case Carbon.UploadItemState.PendingUploadVerification:
                    {
                        upload.UploadState = CarbonUploadItemState.PendingUploadVerification;
                        break;
                    }
                }
            }

            return items;
        }

        /// <summary>
        /// Removes the old packet store file. Any failure is logged and ignored, so the migration
        /// still completes.
        /// </summary>
        private void DeleteOldWorkflowPacketStore()
        {
            try
            {
                StorageLocation storageLocation = StorageLocation.ApplicationData;
                var storeName = "WorkflowPacketStore.dat";

                var fileService = Container.Current.Resolve<IFileService>();

                fileService.Delete(storeName, storageLocation);
            }
            catch (Exception e)
            {
                // We don't care, just move on.
                Logger.LogException(e);
            }
        }

        /// <summary>
        /// Returns an empty list when the old store is absent or cannot be deserialized, logging
        /// the error in the second case.
        /// </summary>
        private ICollection<WorkflowPacket> GetWorkflowPacketsFromOldDataFile()
        {
            List<WorkflowPacket> packets = null;

            var storeName = "WorkflowPacketStore.dat";

            try
            {
                var fileService = Container.Current.Resolve<IFileService>();

                if (fileService.FileExists(storeName, StorageLocation.ApplicationData))
                {
                    packets = fileService.DeserializeFromFile<List<WorkflowPacket>>(storeName, StorageLocation.ApplicationData);
                }
            }
            catch (Exception e)
            {
                Logger.LogException(storeName, e, CarboniteLoggerHelper.GetBaseCarboniteAnnotation());
            }

            return packets ?? Enumerable.Empty<WorkflowPacket>().ToList();
        }

        /// <summary>
        /// Simply removes items that have been uploaded and are old
        /// </summary>
        /// <remarks>Must not be uploaded because this will be called without network connection</remarks>
        public void RemoveOldUploadedItems()
        {
            var shouldNotify = false;

            lock (this._storeLock)
            {
                // DateTime.Today is local midnight. Example: keeping 7 days on the 10th sets the
                // cutoff to midnight on the 3rd, and Uploaded rows persisted before it are
                // deleted.
                var cutOffDate = DateTime.Today.AddDays(-CarboniteSettings.CarboniteDaysToKeepUploadedWorkflows);

                var ids = this._workflowStore.GetLatestRawItems(WorkflowItemState.Uploaded.ToString())
                    .Where(p => p.DatePersisted < cutOffDate)
                    .Select(p => p.Id)
                    .ToList();

                // Set before the empty check, but the early return skips the message. A
                // notification is therefore only sent after a delete.
                shouldNotify = true;

                if (!ids.Any()) return;
                this._workflowStore.DeleteItems(ids);
            }

            if (shouldNotify)
            {
                Messaging.Send(new WorkflowItemUploadMessage(WorkflowItemMessageType.MultipleChanged));
            }
        }

        #region In Progress Workflows


        /// <summary>
        /// Reads the in-progress store without taking _storeLock.
        /// </summary>
        public InProgressCarbonWorkflowItem GetInProgressWorkflow(Guid modelPackageId, string workflowInitiationName)
        {
            return this._inProgressStore.GetInProgressWorkflow(modelPackageId, workflowInitiationName);
        }

        public void StartWorkflow(CarbonWorkflowItemMeta dto)
        {
            // These static values are set before the item is stored, and are null when dto is
            // null.
            WorkflowStorageHelper.CurrentWorkflowId = dto?.WorkflowInitiationId;
            WorkflowStorageHelper.CurrentWorkflowName = dto?.WorkflowInitiationName;

            EnsureWorkflowRelatedDirectoryExist();

            var item = new InProgressCarbonWorkflowItem(dto);
            this._inProgressStore.AddItem(item);
        }

        public void AbandonInProgressWorkflow(Guid modelPackageId, string workflowInitiationName)
        {
            // Removes every in-progress entry matching this package id and initiation name.
            this._inProgressStore.DeleteItems(modelPackageId, workflowInitiationName);
        }

        /// <inheritdoc />
        public void UpdateOrCreateWorkflowInstanceState(CarbonWorkflowItemMeta dto, string stateJson)
        {
            // Inserts or replaces the serialized instance state kept for this in-progress
            // workflow.
            this._inProgressStore.InsertOrUpdateItem(dto, stateJson);
        }

        #endregion

        #region Utilities
        /// <summary>
        /// Throws a plain Exception naming the workflow id when the item is null.
        /// </summary>
        private void ConfirmItemExist(CarbonWorkflowItem item, Guid workflowId)
        {
            if (item == null)
            {
                throw new Exception($"Workflow Item [{workflowId}] does not exist");
            }
        }

        /// <summary>
        /// Errors on single files are logged inside DeleteImageFileSafely, so one failure does not
        /// stop the rest. The outer catch covers a failure of the file search itself.
        /// </summary>
        private void DeleteWorkflowFiles(Guid workflowInstanceId)
        {
            try
            {
                foreach (var fileName in this.GetAllFileForWorkflow(workflowInstanceId))
                {
                    DeleteImageFileSafely(this._fileService, fileName);
                }
            }
            catch (Exception e)
            {
                Logger.LogException(e, CarboniteLoggerHelper.GetBaseCarboniteAnnotation());
            }
        }

        private List<string> GetAllFileForWorkflow(Guid workflowInstanceId)
        {
            var workflowId = workflowInstanceId.ToString();
            var storageLocation = StorageLocation.ApplicationData;
            var directoryToSearch = "Workflow";

            var fileService = Container.Current.Resolve<IFileService>();

            // The pattern "Workflow/<guid>*" matches the data file, named exactly the guid,
            // together with that workflow's image and thumbnail files.
            var matchingFiles = fileService.FindFiles(directoryToSearch + "/" + workflowId + "*", storageLocation);

            return matchingFiles.ToList();
        }

        private static void DeleteImageFileSafely(IFileService fileService, string filename)
        {
            try
            {
                // Names from FindFiles are bare, so the folder prefix is added back here.
                fileService.Delete("Workflow/" + filename, StorageLocation.ApplicationData);
            }
            catch (Exception e)
            {
                Logger.LogException(e, CarboniteLoggerHelper.GetBaseCarboniteAnnotation());
            }
        }

        #endregion Utilities

        #region workflow status methods

        /// <summary>
        /// Turns a finished capture into a stored workflow. Its upload items come from the files
        /// already on disk. The in-progress entry is removed in the same locked block, so the
        /// workflow never appears in both stores to code holding the lock.
        /// </summary>
        public void WorkflowCapturingCompleted(CarbonWorkflowItemMeta dto)
        {
            // we have to write to the disk first

            var items = this.GetAllUploadItemsForWorkflow(dto);

            // We need to now lock persisting it until all the upload items are written, otherwise the upload service might try to upload it
            lock (this._storeLock)
            {
                var item = new CarbonWorkflowItem(dto, items);

                // Replaces any stored item with the same workflow id.
                this.Save(item);

                Logger.LogInfo($"{item.DisplayName} Workflow completed with WorkflowInstanceId of {item.WorkflowInstanceId}");

                _inProgressStore.DeleteItem(dto.WorkflowInstanceId);
            }

            // Sent after the lock is released so uploaders are told a new workflow is waiting.
            Messaging.Send(new WorkflowItemUploadMessage(dto.WorkflowInstanceId, WorkflowItemMessageType.NewWorkflowPendingUpload));
        }

        private List<CarbonUploadItem> GetAllUploadItemsForWorkflow(CarbonWorkflowItemMeta dto)
        {
            var uploadItemFileNames = this.GetAllFileForWorkflow(dto.WorkflowInstanceId);
            return GetUploadItemsFromFilenames(dto.WorkflowInstanceId, uploadItemFileNames);
        }

        /// <summary>
        /// Turns file names into upload items, all starting Pending with their time stamps set to
        /// now. The file named exactly as the workflow id becomes the Data item, and every other
        /// non-thumbnail file becomes an Image item. A name that fails to parse is logged and left
        /// out, so the returned list can be shorter than the file list.
        /// </summary>
        private static List<CarbonUploadItem> GetUploadItemsFromFilenames(Guid workflowInstanceId, List<string> allfiles)
        {
            var items = new List<CarbonUploadItem>();
            foreach (var filename in allfiles)
            {
                //Hacky, but no easy if of identifying a thumbnail except by the filename
                if (filename.Contains("_thumbnail")) continue;

                try
                {
                    var item = new CarbonUploadItem()
                    {
                        DateStateModified = DateTime.Now,
                        UtcDateModified = DateTime.UtcNow,
                        UploadState = CarbonUploadItemState.Pending,
                        Path = WorkflowStorageHelper.GetFullPathToFile(workflowInstanceId, filename)
                    };

                    // Guid.ToString gives lowercase hex, so the comparison ignores case to match
                    // upper-case names too. The data file must have no extension or suffix.
                    if (string.Equals(workflowInstanceId.ToString(), filename, StringComparison.OrdinalIgnoreCase))
                    {
                        item.Id = workflowInstanceId;
                        item.CarbonUploadItemType = CarbonUploadItemType.Data;
                    }
                    else
                    {
                        var imageId = GetImageIdFromFileName(filename);

                        item.Id = imageId;
                        item.CarbonUploadItemType = CarbonUploadItemType.Image;
                    }

                    items.Add(item);
                }
                catch (Exception e)
                {
                    Logger.LogException($"Unable to generate upload items for [WorkflowInstanceId:{workflowInstanceId}; Filename:{filename}]", e, CarboniteLoggerHelper.GetBaseCarboniteAnnotation());
                }
            }

            return items;
        }

        /// <summary>
        /// Expects "&lt;workflow guid&gt;&lt;one separator character&gt;&lt;image guid&gt;...":
        /// characters 37 to 72 are the image id, and anything after them is ignored. A shorter name
        /// or a non-Guid segment throws, and GetUploadItemsFromFilenames catches that.
        /// </summary>
        private static Guid GetImageIdFromFileName(string filename)
        {
            var startingLocation = 37;
            var imageIdLength = 36;
            var id = filename.Substring(startingLocation, imageIdLength);
            var imageId = Guid.Parse(id);
            return imageId;
        }

        /// <summary>
        /// Marks the workflow uploaded and saves it under the lock, then notifies and deletes its
        /// files outside the lock. An unknown id throws before anything changes. If file deletion
        /// fails, the store still records the workflow as uploaded.
        /// </summary>
        public void WorkflowUploaded(Guid workflowInstanceId)
        {
            lock (this._storeLock)
            {
                Logger.LogInfo($"WorkflowUpload {workflowInstanceId}");

                var item = this.GetCarbonWorkflowItem(workflowInstanceId);

                this.ConfirmItemExist(item, workflowInstanceId);

                item.Uploaded();

                this.Save(item);
            }

            Messaging.Send(new WorkflowItemUploadMessage(workflowInstanceId, WorkflowItemMessageType.StateMessageAndProgressUpdated));

            this.DeleteWorkflowFiles(workflowInstanceId);
        }

        public string GetWorkflowInstanceStateJson(Guid modelPackageId, string workflowInitiationName)
        {
            lock (this._storeLock)
            {
                // The lock is re-entrant, and GetInProgressWorkflow itself takes no lock.
                var workflow = this.GetInProgressWorkflow(modelPackageId, workflowInitiationName);

                return workflow?.IncompleteWorkflowInstanceStateJson;
            }
        }

        #endregion workflow status methods

        #region UploadItem management Methods

        private CarbonWorkflowItem GetOldestWorkflowByState(WorkflowItemState state)
        {
            lock (this._storeLock)
            {
                // Returns the single oldest item stored in this state, or null when there is none.
                return this._workflowStore.GetOldestItems(1, state.ToString()).FirstOrDefault();
            }
        }


        /// <summary>
        /// The UploadItem-ids of are supposed to be unique, so if somrthing wrote a workflow item with duplicate item ids
        /// we need to assign new ids for the ones that are extras.
        /// </summary>
        private CarbonWorkflowItem CleanUpMultipleUploadItemsWithSameId(CarbonWorkflowItem item)
        {
            // Gives every upload item a unique id. For each id shared by several items, the first
            // keeps it and the rest get new Guids. Example: three items with id A leave the first
            // as A and give the other two fresh ids. The item is saved and a warning logged only
            // when something changed.
            lock (this._storeLock)
            {
                // Groups are never empty, so a count other than 1 means the id is duplicated.
                var ids = item.UploadItems.GroupBy(u => u.Id).Select(g => new KeyValuePair<Guid, int>(g.Key, g.AsEnumerable().Count()))
                    .Where(k => k.Value != 1)
                    .Select(k => k.Key);

                var builder = new StringBuilder();
                builder.AppendLine($"HI-5919 - Cleaning up Wokflow Upload items of [{item.Id}]");
                var savenNeeded = false;
                foreach (var uploadItemId in ids)
                {
                    var matchingItems = item.UploadItems.Where(u => u.Id == uploadItemId).ToList();
                    savenNeeded = true;
                    builder.AppendLine($"Found {matchingItems.Count()} uploadItems for {uploadItemId}: ");

                    var firstLeftAlone = true;
                    foreach (var matchingItem in matchingItems)
                    {
                        if (firstLeftAlone)
                        {
                            firstLeftAlone = false;
                            builder.AppendLine($"Leaving id as {matchingItem.Id} for item with path {matchingItem.Path}");
                        }
                        else
                        {
                            matchingItem.Id = Guid.NewGuid();
                            builder.AppendLine($"Changed id to {matchingItem.Id} for item with path {matchingItem.Path}");
                        }
                    }

                    builder.AppendLine();
                }

                // With no duplicates the item is returned unchanged and nothing is saved or
                // logged.
                if (!savenNeeded) return item;

                this.Save(item);

                Logger.LogWarning(builder.ToString());

                return item;
            }
        }

        #endregion
    }
}
