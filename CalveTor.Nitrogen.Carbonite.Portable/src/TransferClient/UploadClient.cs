/*
 * Runs a background upload queue for captured workflows. Upload writes a workflow's XML to a file,
 * records the capture with the workflow management service and signals the worker. The worker
 * started by Start pulls the next item from that service, uploads its files as blobs with a
 * container SAS token, and confirms them by listing the container. It then sends a completion
 * message on the service bus and marks the workflow uploaded. Failures are retried with a growing
 * delay, and the worker loop, Upload, Stop and Dispose share the stop flag, generation counter,
 * backoff value and wake-up event.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using global::CalveTor.Aluminum.Messaging.Messages;
using global::CalveTor.Aluminum.Sas;
using global::CalveTor.Aluminum.Sas.Service.Client;
using global::CalveTor.Beryllium.ArgumentValidation;
using global::CalveTor.Carbon;
using global::CalveTor.Carbon.Contracts;
using global::CalveTor.Carbon.Data;
using global::CalveTor.Nitrogen.Carbonite.Portable.Contracts;
using global::CalveTor.Nitrogen.Carbonite.Portable.Dtos;
using global::CalveTor.Nitrogen.Carbonite.Portable.Helpers;
using global::CalveTor.Nitrogen.Common;
using global::CalveTor.Nitrogen.Common.Contracts;
using global::CalveTor.Nitrogen.Common.Data.Container;
using global::CalveTor.Nitrogen.Common.Diagnostic;
using global::CalveTor.Nitrogen.Common.Exceptions;
using InvalidAccessTokenException = CalveTor.Carbon.Transfer.Client.InvalidAccessTokenException;
using global::CalveTor.Nitrogen.Common.ExtensionMethods;

namespace CalveTor.Nitrogen.Carbonite.Portable.TransferClient
{
    public sealed class UploadClient : TransferClient, IDisposable
    {
        #region Fields
        /// <summary>
        /// Set by Stop and cleared by Start; the worker reads it only at the bottom of each loop
        /// pass, so stopping takes effect after the current pass ends.
        /// </summary>
        private bool _stopRequested;
        /// <summary>
        /// Incremented by each Start; a worker keeps the value it was started with and leaves its
        /// loop once the field has moved on, so an older worker ends after its current pass instead
        /// of running beside the newer one.
        /// </summary>
        private int _workerGeneration;
        /// <summary>
        /// Set by Upload and Stop to release a worker blocked on an empty queue; being auto-reset,
        /// one Set releases one wait, and a Set with no waiter stays pending until the next wait.
        /// </summary>
        private readonly AutoResetEvent _newDataFlag;
        private readonly IWorkflowDataProvider _workflowDataProvider;
        /// <summary>
        /// Delay before the next retry: reset to MinimumBackOffSeconds by Start and after each
        /// attempt that returns, then doubled after each retry and capped at MaximumBackOffSeconds.
        /// </summary>
        private int _backoffSeconds;
        private readonly IIdentityTokenProvider _identityTokenProvider;
        private readonly IConnectivityService _connectivityService;
        private readonly ICarbonWorkflowManagementService _workflowManagementService;
        /// <summary>
        /// Task of the most recent Start; null until Start has run.
        /// </summary>
        private Task _backgroundWorker;
        private readonly SasTokenConfiguration _baseSasTokenConfiguration;
        private bool _disposed;

        #endregion

        #region Properties

        /// <summary>
        /// Defaults to 10 in the constructor; Start copies it into the current delay.
        /// </summary>
        public int MinimumBackOffSeconds { get; set; }

        /// <summary>
        /// Upper bound for the doubled delay; defaults to 20.
        /// </summary>
        public int MaximumBackOffSeconds { get; set; }
      
        /// <summary>
        /// Defaults to a new ServiceBusSender in the constructor; used only for the
        /// upload-completed message.
        /// </summary>
        public IServiceBusSender ServiceBus { get; set; }

        #endregion

        #region Events
        /// <summary>
        /// Raised on the worker thread for every exception caught in the worker loop, including an
        /// expired token.
        /// </summary>
        public event EventHandler<WorkflowInstanceUploadErrorEventArgs> WorkflowInstanceUploadErrorOccurred;
        /// <summary>
        /// Raised from SubmitPacket just before it throws for an expired identity token.
        /// </summary>
        public event EventHandler InvalidAccessTokenOccurred;
        #endregion

        #region Constructors
        /// <summary>
        /// The connectivity and workflow management services come from Container.Current, so they
        /// must be registered before this constructor runs.
        /// </summary>
        public UploadClient(IBlobTransferService transfer, IWorkflowDataProvider workflowDataProvider, SasTokenConfiguration sasTokenConfiguration, IIdentityTokenProvider identityTokenProvider)
        {
            Validate.Argument(transfer, nameof(transfer)).IsNotNull()
                .AndArgument(workflowDataProvider, nameof(workflowDataProvider)).IsNotNull()
                .AndArgument(sasTokenConfiguration, "SasTokenConfiguration").IsNotNull();

            MinimumBackOffSeconds = 10;
            MaximumBackOffSeconds = 20;

            // Reads the default just assigned, so the first delay is 10 seconds unless the
            // properties are changed before Start.
            _backoffSeconds = MinimumBackOffSeconds;

            _connectivityService = Container.Current.Resolve<IConnectivityService>();
            _workflowManagementService = Container.Current.Resolve<ICarbonWorkflowManagementService>();

            var generationClientUri = sasTokenConfiguration.BlobStoreSasTokenConfiguration.TokenGenerationClientUrl;
            // The SAS generation client uses the blob store's token generation URL and the
            // identity token provider.
            SasGenerationClient = new SasGenerationClient(generationClientUri, identityTokenProvider);
            BlobTransfer = transfer;

            _workflowDataProvider = workflowDataProvider;
            _baseSasTokenConfiguration = sasTokenConfiguration;
            _identityTokenProvider = identityTokenProvider;
            ServiceBus = new ServiceBusSender();
            // Starts unsignaled, so a worker with nothing to do blocks until Upload or Stop sets
            // it.
            _newDataFlag = new AutoResetEvent(false);
        }
        #endregion

        #region Methods

        /// <summary>
        /// The XML is written to a file keyed by the workflow Id before the capture is recorded,
        /// and the worker is signaled last. A null export throws from Validate before anything is
        /// saved.
        /// </summary>
        public void Upload(WorkflowInstance workflow, CarbonModel model)
        {
            var workflowData = workflow.ExportDataAsXml(model);
            Validate.Argument(workflowData, nameof(workflowData)).IsNotNull();
            WorkflowStorageHelper.SaveWorkflowDataToFile(workflow.Id, workflowData.ToString());
            var carbonWorkflowItemMeta = GetCarbonWorkflowItemMeta(workflow, model, workflowData);
            _workflowManagementService.WorkflowCapturingCompleted(carbonWorkflowItemMeta);
            // If the worker is busy, the signal stays pending, so its next empty-queue wait
            // returns at once and queries again.
            _newDataFlag.Set();
        }

        private CarbonWorkflowItemMeta GetCarbonWorkflowItemMeta(WorkflowInstance workflow, CarbonModel model, XDocument workflowData)
        {
            var carbonWorkflowItemMeta = new CarbonWorkflowItemMeta
            {
                WorkflowInitiationName = workflow.InitiationWorkflow.Name,
                ModelPackageId = model.PackageId,
                WorkflowInitiationId = workflow.InitiationWorkflow.DomainInstanceId,
                WorkflowInstanceId = workflow.Id,
            };

            // DisplayName is copied only when the root has a DisplayName child; otherwise the
            // metadata keeps its default.
            var displayNameElement = workflowData.Root.Element("DisplayName");
            if (displayNameElement != null)
            {
                carbonWorkflowItemMeta.DisplayName = displayNameElement.Value;
            }

            return carbonWorkflowItemMeta;
        }

        /// <summary>
        /// Setting the event releases a worker blocked on an empty queue. The wait gives up after
        /// one second and cancels neither an upload in progress nor a retry delay, so the worker
        /// can still be running when Stop returns.
        /// </summary>
        public void Stop()
        {
            _stopRequested = true;
            _newDataFlag.Set();
            _backgroundWorker.Wait(1000);
        }

        public void Start()
        {
            _stopRequested = false;
            _backoffSeconds = MinimumBackOffSeconds;
            // Bumping the generation makes any earlier worker leave at its next loop check.
            var generation = ++_workerGeneration;
            _backgroundWorker = Task.Run(async () => { await UploadWorker(generation).ContinueWithSafely().ConfigureAwait(false); });
        }

        private async Task UploadWorker(int generation)
        {
            // A continue in this do-while jumps to the condition, so stop and generation are
            // checked after each wake-up, success or failure.
            do
            {
                CarbonWorkflowItem carbonWorkflowItem = null;
                var retryRequired = false;

                try
                {
                    carbonWorkflowItem = GetCarbonWorkflowItem();

                    if (carbonWorkflowItem == null)
                    {
                        // Blocks until Upload or Stop signals, then re-checks the loop condition
                        // before querying again.
                        _newDataFlag.WaitOne();
                        continue;
                    }
                    // SubmitPacket returns false only when offline. That false result still
                    // reaches the reset on the next line, so offline retries always wait
                    // MinimumBackOffSeconds, and only exceptions let the delay grow.
                    retryRequired = !(await SubmitPacket(carbonWorkflowItem).ConfigureAwait(false));
                    _backoffSeconds = MinimumBackOffSeconds;
                }
                catch (InvalidAccessTokenException exception)
                {
                    OnWorkflowInstanceUploadErrorOccurred(new WorkflowInstanceUploadErrorEventArgs(exception));
                    retryRequired = true;
                    // Stop sets the stop flag, so the worker ends after this pass's retry delay;
                    // Start must be called again to resume.
                    Stop();
                }
                catch (Exception exception)
                {
                    OnWorkflowInstanceUploadErrorOccurred(new WorkflowInstanceUploadErrorEventArgs(exception));
                    retryRequired = true;
                }

                if (!retryRequired)
                {
                    continue;
                }

                // The item is null when fetching it threw, so there is no workflow state to
                // update.
                if (carbonWorkflowItem != null)
                {
                    // The message states the delay about to be applied on the next line.
                    SetCarbonWorkflowItemState(carbonWorkflowItem.WorkflowInstanceId, CarbonWorkflowItemState.UploadFailed, $"Could not upload. Awaiting retry [{_backoffSeconds}s].");
                }

                await Task.Delay(1000 * _backoffSeconds).ConfigureAwait(false);
                // With the defaults, successive exceptions wait 10 s, then 20 s, then 20 s for
                // every later retry.
                _backoffSeconds = _backoffSeconds * 2;
                _backoffSeconds = Math.Min(_backoffSeconds, MaximumBackOffSeconds);
            } while (!_stopRequested && generation == _workerGeneration);
        }

        /// <summary>
        /// Returns true after a full upload, false only when offline, and throws for every other
        /// failure, which the worker turns into a retry.
        /// </summary>
        private async Task<bool> SubmitPacket(CarbonWorkflowItem carbonWorkflowItem)
        {
            if (_identityTokenProvider.IsTokenExpired)
            {
                OnInvalidAccessTokenOccurred();
                // The worker catches this exception type separately and stops instead of retrying.
                throw new InvalidAccessTokenException();
            }

            //  Don't bother continuing unless there is connectivity.
            if (!_connectivityService.IsConnected)
            {
                return false;
            }

            // The state is written only when it changes, so a retried workflow is not rewritten to
            // AttemptingUpload.
            if (carbonWorkflowItem.WorkflowItemState != CarbonWorkflowItemState.AttemptingUpload)
            {
                SetCarbonWorkflowItemState(carbonWorkflowItem.WorkflowInstanceId,CarbonWorkflowItemState.AttemptingUpload);
            }

            //  Upload all of the items in the packet regardless of their previous state.
            await UploadAllWorkflowUploadItems(carbonWorkflowItem).ConfigureAwait(false);

            //  Validate the blobs were actually uploaded
            await VerifyAllBlobsUploaded(carbonWorkflowItem.WorkflowInstanceId, carbonWorkflowItem.ContainerName).ConfigureAwait(false);

            //  Get the latest state to validate status.
            carbonWorkflowItem = _workflowManagementService.GetCarbonWorkflowItem(carbonWorkflowItem.WorkflowInstanceId);

            // The item is re-read so the check sees states written during upload and verification.
            // Corrupted counts as settled, so a workflow with missing files can still finish,
            // while any Failed or unverified item throws and causes a retry.
            if (carbonWorkflowItem.UploadItems.Any(i => i.UploadState != CarbonUploadItemState.VerifiedUploaded 
                                                     && i.UploadState != CarbonUploadItemState.Corrupted))
            {
                throw new Exception($"Some items could not be uploaded for {carbonWorkflowItem.Id}");
            }
            //  Bail if we failed to send the workflow upload completed so it can be retried.
            await SendWorkflowDataUploadedMessage(carbonWorkflowItem.WorkflowInstanceId).ConfigureAwait(false);
            // Runs only after the service bus send succeeded; a failed send throws first, so the
            // workflow stays open for retry.
            _workflowManagementService.WorkflowUploaded(carbonWorkflowItem.WorkflowInstanceId);
            return true;
        }

        private async Task UploadAllWorkflowUploadItems(CarbonWorkflowItem carbonWorkflowItem)
        {
            // One token serves every item in this pass; items whose state needs no upload attempt
            // are skipped.
            string sasToken = await GetWorkflowUploadSasToken(carbonWorkflowItem.ContainerName).ConfigureAwait(false);
            var dataUploadItems = carbonWorkflowItem.UploadItems.Where(i => !i.UploadState.NeedsNoUploadAttempt()).ToList();
            // Data items are uploaded before all other types.
            var allDataUploadItems = dataUploadItems.Where(i => i.CarbonUploadItemType == CarbonUploadItemType.Data);
            var allOtherUploadItems = dataUploadItems.Where(i => i.CarbonUploadItemType != CarbonUploadItemType.Data);

            await UploadWorkflowItems(carbonWorkflowItem.WorkflowInstanceId, allDataUploadItems, sasToken).ConfigureAwait(false);
            await UploadWorkflowItems(carbonWorkflowItem.WorkflowInstanceId, allOtherUploadItems, sasToken).ConfigureAwait(false);
            //  Set state to pending upload verification later, once validated may be set to verified uploaded.
            SetCarbonWorkflowItemState(carbonWorkflowItem.WorkflowInstanceId,CarbonWorkflowItemState.PendingUploadVerification);            
        }

        /// <summary>
        /// Uploads run one at a time; the first exception stops the rest of the sequence and
        /// propagates.
        /// </summary>
        private async Task UploadWorkflowItems(Guid workflowInstanceId, IEnumerable<CarbonUploadItem> allDataUploadItems, string sasToken)
        {
            foreach (var item in allDataUploadItems)
            {
                await UploadItem(workflowInstanceId, item, sasToken).ConfigureAwait(false);
            }
        }

        private async Task UploadItem(Guid workflowInstanceId, CarbonUploadItem item, string sasToken)
        {
            // An empty path marks the item Corrupted without throwing, so the remaining items
            // still upload.
            if (string.IsNullOrEmpty(item.Path))
            {
                Logger.LogWarning($"Carbon upload item path is null for WorkflowInstanceId {workflowInstanceId} and upload item id {item.Id}", CarboniteLoggerHelper.GetBaseCarboniteAnnotation());
                SetUploadItemState(workflowInstanceId, item.Id, CarbonUploadItemState.Corrupted);
                return;
            }

            SetUploadItemState(workflowInstanceId,item.Id,CarbonUploadItemState.InProgress);
            Stream uploadItemStream = null;
            try
            {
                var retryCount = 0;
                // Up to four reads with 2-second pauses: a null at retryCount 0, 1 and 2
                // increments and waits, and a fourth null with retryCount 3 throws, after about 6
                // seconds in total.
                while (uploadItemStream == null)
                {
                    //  Theres a race condition when restarting an app after upload fails in that
                    //  GetImageStream is called even though the file is still being written to disk.
                    uploadItemStream = _workflowDataProvider.GetImageStream(item.Path);
                    if (uploadItemStream == null)
                    {
                        if (retryCount > 2)
                        {
                            throw new Exception($"Workflow upload item stream not found for {item.Path}");
                        }

                        retryCount++;
                        await Task.Delay(2000).ConfigureAwait(false);
                    }
                }
            }
            catch (Exception)
            {
                // Only a missing file marks the item Corrupted; when the file exists, the item
                // stays InProgress. Either way the exception is rethrown so the workflow is
                // retried.
                if (!_workflowDataProvider.FileExists(item.Path))
                {
                    Logger.LogError($"No file found for Carbon upload item for WorkflowInstanceId {workflowInstanceId} and upload item id {item.Id}", CarboniteLoggerHelper.GetBaseCarboniteAnnotation());
                    SetUploadItemState(workflowInstanceId, item.Id, CarbonUploadItemState.Corrupted);
                }
            
                throw;
            }

            bool itemUploaded;
            // The stream is disposed as soon as the transfer finishes, whether or not it
            // succeeded.
            using (uploadItemStream)
            {
                if (item.CarbonUploadItemType == CarbonUploadItemType.Data)
                {
                    // The blob name is the item Id; Data items go up as XML blobs and others as
                    // image blobs.
                    itemUploaded = await BlobTransfer.UploadXmlBlobAsync(sasToken, item.Id.ToString(), uploadItemStream).ConfigureAwait(false);
                }
                else
                {
                    itemUploaded = await BlobTransfer.UploadImageBlobAsync(sasToken, item.Id.ToString(), uploadItemStream).ConfigureAwait(false);
                }
            }
         
            // A reported success only moves the item to PendingUploadVerification;
            // VerifiedUploaded is set later, once the container listing shows the blob.
            var state = itemUploaded ? CarbonUploadItemState.PendingUploadVerification : CarbonUploadItemState.Failed;          
            SetUploadItemState(workflowInstanceId, item.Id, state);
        }

        /// <summary>
        /// Thin wrapper; the optional message is stored with the workflow state.
        /// </summary>
        private void SetCarbonWorkflowItemState(Guid workflowInstanceId, CarbonWorkflowItemState state,string stateMessage = null)
        {
            _workflowManagementService.UpdateWorkflowItemState(workflowInstanceId, state,stateMessage);
        }

        private void SetUploadItemState(Guid workflowInstanceId, Guid uploadItemId, CarbonUploadItemState state)
        {
            _workflowManagementService.UpdateWorkflowUploadItemState(workflowInstanceId, uploadItemId, state);
        }

        /// <summary>
        /// Makes up to three passes. Each pass gets a fresh token, lists the container and marks
        /// pending items found there VerifiedUploaded, with 5 s between passes. Example: 3 pending
        /// and 2 listed marks those 2, waits, then checks only the last one.
        /// </summary>
        private async Task VerifyAllBlobsUploaded(Guid workflowInstanceId, string containerName)
        {
            var retryCount = 3;
            var allBlobsVerified = false;

            while (!allBlobsVerified && retryCount != 0)
            {
                var sasToken = await GetWorkflowUploadSasToken(containerName).ConfigureAwait(false);
                var allObjects = await BlobTransfer.ListObjects(sasToken).ConfigureAwait(false);
                var allBlobsList = allObjects?.ToList();

                // A null listing still uses up a pass.
                if (allBlobsList != null)
                {
                    var unverifiedBlobs = GetUnverifiedBlobs(workflowInstanceId).ToList();
                    var unverifiedBlobCount = unverifiedBlobs.Count();

                    // With nothing pending, continue skips the decrement and the loop ends through
                    // its condition.
                    if (unverifiedBlobCount == 0)
                    {
                        allBlobsVerified = true;
                        continue;
                    }

                    var verifiedIds = new List<Guid>();
                    foreach (var b in unverifiedBlobs)
                    {
                        // Matches only listing entries equal to the Guid's default string form.
                        if (allBlobsList.Contains(b.Id.ToString()))
                        {
                            verifiedIds.Add(b.Id);
                        }
                    }

                    _workflowManagementService.UpdateWorkflowUploadItemsState(workflowInstanceId, verifiedIds, CarbonUploadItemState.VerifiedUploaded);
                    allBlobsVerified = unverifiedBlobCount == verifiedIds.Count();
                }

                retryCount--;

                // No delay after the last pass or once every item is verified.
                if (retryCount == 0 || allBlobsVerified)
                {
                    continue;
                }

                await Task.Delay(TimeSpan.FromSeconds(5)).ConfigureAwait(false);
            }

            // Runs after every outcome; items still pending become Failed, which makes
            // SubmitPacket throw.
            MarkUnverifiedBlobsAsFailed(workflowInstanceId);
        }

        /// <summary>
        /// Reads the workflow afresh on each call, so it reflects states written earlier in the
        /// pass.
        /// </summary>
        private IEnumerable<CarbonUploadItem> GetUnverifiedBlobs(Guid workflowInstanceId)
        {
            return _workflowManagementService.GetCarbonWorkflowItem(workflowInstanceId).UploadItems.Where(u => u.UploadState == CarbonUploadItemState.PendingUploadVerification);
        }

        private void MarkUnverifiedBlobsAsFailed(Guid workflowInstanceId)
        {
            var allUnverifiedBlobIds = GetUnverifiedBlobs(workflowInstanceId).Select(u => u.Id).ToList();

            // Nothing left pending means nothing to mark.
            if (allUnverifiedBlobIds == null || !allUnverifiedBlobIds.Any())
            {
                return;
            }

            _workflowManagementService.UpdateWorkflowUploadItemsState(workflowInstanceId, allUnverifiedBlobIds, CarbonUploadItemState.Failed);
        }

        private async Task<string> GetWorkflowUploadSasToken(string containerName)
        {
            // The token is scoped to the workflow's container; ListWrite covers both the uploads
            // and the listing used for verification.
            var blobStoreSasTokenConfiguration = BlobStoreSasTokenConfiguration.FromTokenConfiguration(_baseSasTokenConfiguration);
            blobStoreSasTokenConfiguration.ContainerName = containerName;

            return await GetBlobStoreContainerSasTokenAsync(blobStoreSasTokenConfiguration, BlobStoreAccessRights.ListWrite).ConfigureAwait(false);
        }

        private async Task SendWorkflowDataUploadedMessage(Guid workflowInstanceId)
        {
            // The message carries the identity token, the workflow instance Id and the storage
            // account name, and goes to "CarbonUpload" in the namespace from the service bus
            // configuration.
            var message = new DictionaryMessage();
            message.Add("AccessToken", _identityTokenProvider.GetIdentityToken());
            message.Add("WorkflowInstanceId", workflowInstanceId);
            message.Add("StorageAccountName", _baseSasTokenConfiguration.BlobStoreSasTokenConfiguration.StorageAccountName);

            var success = await ServiceBus.Send(_identityTokenProvider.GetIdentityToken(), new Uri(_baseSasTokenConfiguration.ServiceBusSasTokenConfiguration.NamespaceName), "CarbonUpload", message).ConfigureAwait(false);
            // A false send throws so SubmitPacket skips WorkflowUploaded and the worker retries.
            if (!success)
            {
                throw  new Exception("Couldn't send Carbon Upload Completed message to service bus.");
            }
        }

        private CarbonWorkflowItem GetCarbonWorkflowItem()
        {
            // The worker treats a null result as an empty queue and waits for a signal.
            return _workflowManagementService.GetNextCarbonWorkflowItemForUpload();
        }

        private void OnWorkflowInstanceUploadErrorOccurred(WorkflowInstanceUploadErrorEventArgs e)
        {
            // Handlers run synchronously on the worker's thread, so a slow handler delays the
            // loop.
            WorkflowInstanceUploadErrorOccurred?.Invoke(this, e);
        }

        private void OnInvalidAccessTokenOccurred()
        {
            // Raised without a payload; callers learn only that the token expired.
            InvalidAccessTokenOccurred?.Invoke(this, EventArgs.Empty);
        }

        public void Dispose()
        {
            // There is no finalizer; only an explicit Dispose releases the wait handle.
            Dispose(true);
        }

        /// <summary>
        /// A started background task is asked to stop before the wait handle is released.
        /// </summary>
        private void Dispose(bool disposing)
        {
            // Repeated calls do nothing.
            if (_disposed)
            {
                return;
            }

            if (disposing)
            {
                // Stop is called only if Start ever ran, because Stop waits on the worker task.
                if (_backgroundWorker != null)
                {
                    Stop();
                }

                _newDataFlag?.Dispose();
            }

            _disposed = true;
        }
        #endregion
    }
}
