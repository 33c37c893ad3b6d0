/*
 * Queues workflow exports as stored upload packets and uploads them to blob storage on a
 * background task. Upload turns a workflow's XML into a pending packet of image items plus one XML
 * item, saves it through the packet service and wakes the worker. The worker loop purges old
 * finished packets and picks the next packet. It then uploads each unfinished image and then the
 * XML under container SAS tokens, confirms that each blob exists, and finally sends a completion
 * message over the service bus. Packet state is saved after each step, and a failure marks the
 * packet Failed and backs off before the next round.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using CalveTor.Aluminum.Messaging.Messages;
using CalveTor.Aluminum.Sas;
using CalveTor.Aluminum.Sas.Service.Client;
using CalveTor.Beryllium.ArgumentValidation;
using CalveTor.Carbon.Contracts;
using CalveTor.Carbon.Data;

namespace CalveTor.Carbon.Transfer.Client
{
    public sealed class UploadClient : TransferClient, IDisposable
    {
        private bool _stopRequested;
        /// <summary>
        /// Incremented by each Start. A worker keeps looping only while the number it was started
        /// with still matches, so a second Start makes the earlier loop exit at its next check.
        /// </summary>
        private int _workerGeneration;
        /// <summary>
        /// Auto-reset: a Set with no waiter stays signalled until the next WaitOne, so a packet
        /// saved while the worker is busy still wakes it once it goes idle.
        /// </summary>
        private readonly AutoResetEvent _newDataFlag;
        private readonly IWorkflowPacketService _workflowPacketService;
        private readonly IWorkflowDataProvider _workflowDataProvider;
        /// <summary>
        /// Current retry delay in seconds. It starts at MinimumBackOffSeconds, doubles after each
        /// failed round up to MaximumBackOffSeconds, and resets on a successful submit or on Start.
        /// </summary>
        private int _backoffSeconds;
        private IIdentityTokenProvider _identityTokenProvider;
        private Task _backgroundWorker;
        private readonly SasTokenConfiguration _baseSasTokenConfiguration;

        public int MinimumBackOffSeconds { get; set; }
        public int MaximumBackOffSeconds { get; set; }
        public int DaysToKeepUploadedWorkflows { get; set; }
        public IServiceBusSender ServiceBus { get; set; }

        public event EventHandler<WorkflowInstanceUploadErrorEventArgs> WorkflowInstanceUploadErrorOccurred;
        public event EventHandler<UploadItemEventArgs> WorkflowInstanceDataUploaded;
        public event EventHandler<UploadItemEventArgs> WorkflowPacketStateChanged;
        public event EventHandler<UploadItemEventArgs> WorkflowPacketProgressChanged;
        public event EventHandler ShouldRefresh;
        public event EventHandler InvalidAccessTokenOccurred;

        public UploadClient(IBlobTransferService transfer, IWorkflowPacketService workflowPacketService, IWorkflowDataProvider workflowDataProvider, SasTokenConfiguration sasTokenConfiguration, IIdentityTokenProvider identityTokenProvider)
        {
            Validate.Argument(transfer, "transfer").IsNotNull()
                .AndArgument(workflowPacketService, "workflowPacketService").IsNotNull()
                .AndArgument(workflowDataProvider, "imageProvider").IsNotNull()
                .AndArgument(sasTokenConfiguration, "SasTokenConfiguration").IsNotNull();

            // A later change to MinimumBackOffSeconds takes effect only at the next Start or
            // successful submit, because only those copy it into _backoffSeconds.
            MinimumBackOffSeconds = 10;
            MaximumBackOffSeconds = 20;
            DaysToKeepUploadedWorkflows = 1;
            _backoffSeconds = MinimumBackOffSeconds;

            var sasGenerationServiceUri = sasTokenConfiguration.BlobStoreSasTokenConfiguration.TokenGenerationClientUrl;
            SasGenerationClient = new SasGenerationClient(sasGenerationServiceUri, identityTokenProvider);
            BlobTransfer = transfer;
            _workflowPacketService = workflowPacketService;
            _workflowDataProvider = workflowDataProvider;

            _baseSasTokenConfiguration = sasTokenConfiguration;
            _identityTokenProvider = identityTokenProvider;
            ServiceBus = new ServiceBusSender();

            _newDataFlag = new AutoResetEvent(false);
        }

        public void Upload(WorkflowInstance workflow, CarbonModel model)
        {
            // The packet is saved before the worker is signalled, so the worker finds it through
            // the packet service rather than receiving it directly.
            var workflowData = workflow.ExportDataAsXml(model);
            Validate.Argument(workflowData, "workflowData").IsNotNull();

            var workflowPacket = ExtractWorkflowData(workflowData);
            _workflowPacketService.Save(workflowPacket);
            _newDataFlag.Set();
        }

        public void Stop()
        {
            // The flag alone would not end an idle worker blocked in WaitOne, so the event is set
            // to wake it. The wait returns after at most one second, even if the worker is still
            // mid-upload or in a back-off delay.
            _stopRequested = true;
            _newDataFlag.Set();
            _backgroundWorker.Wait(1000);
        }

        public void Start()
        {
            _stopRequested = false;
            _backoffSeconds = MinimumBackOffSeconds;

            var generation = ++_workerGeneration;
            _backgroundWorker = Task.Run(async () => await UploadWorker(generation));
        }

        private static WorkflowPacket ExtractWorkflowData(XDocument workflow)
        {
            // The root must contain an Id element holding a GUID, or Guid.Parse throws and nothing
            // is saved. DisplayName is optional.
            var workflowElement = workflow.Root;
            var workflowPacket = new WorkflowPacket
            {
                Id = Guid.Parse(workflowElement.Element("Id").Value),
            };

            if (workflowElement.Element("DisplayName") != null)
            {
                workflowPacket.DisplayName = workflowElement.Element("DisplayName").Value;
            }
            
            workflowPacket.UtcDateCreated = DateTime.Now;
            workflowPacket.UploadItemState = UploadItemState.Pending;

            workflowPacket.XmlUploadItem = new XmlUploadItem
            {
                Id = workflowPacket.Id,
                Xml = workflow.ToString(),
                UploadItemState = UploadItemState.Pending,
                UtcDateModified = DateTime.Now
            };

            // Every descendant element whose Type attribute equals "Image" becomes one pending
            // image item. Its Id attribute must parse as a GUID, and its text is the image path,
            // which may be empty.
            workflowPacket.ImageUploadItems.Clear();
            foreach (var imageElement in workflowElement.DescendantNodes().OfType<XElement>().Where(n => (string)n.Attribute("Type") == "Image"))
            {
                var id = Guid.Parse((string) imageElement.Attribute("Id"));
                var path = imageElement.Value;
                var imageUploadItem = new ImageUploadItem
                {
                    Id = id,
                    Path = path,
                    UploadItemState = UploadItemState.Pending,
                    UtcDateModified = DateTime.Now.ToUniversalTime()
                };
                workflowPacket.ImageUploadItems.Add(imageUploadItem);
            }

            return workflowPacket;
        }
        
        private async Task UploadWorker(int generation)
        {
            // Each round handles at most one packet, so after any success or failure the purge and
            // the packet choice run again.
            while (!_stopRequested && generation == _workerGeneration)
            {
                var errorOccurred = false;
                WorkflowPacket packet = null;

                try
                {
                    RemoveUploadedPackets();
                    packet = GetNextWorkflowPacket();
                    if (packet == null)
                    {
                        // With no packet to work on, the worker sleeps until Upload, Stop or
                        // Dispose signals the event, then re-checks the stop and generation
                        // conditions.
                        _newDataFlag.WaitOne();
                        continue;
                    }

                    await SubmitPacket(packet);
                    _backoffSeconds = MinimumBackOffSeconds;
                }
                catch (InvalidAccessTokenException exception)
                {
                    OnWorkflowInstanceUploadErrorOccurred(new WorkflowInstanceUploadErrorEventArgs(exception));
                    errorOccurred = true;
                    Stop();
                }
                catch (Exception ex)
                {
                    OnWorkflowInstanceUploadErrorOccurred(new WorkflowInstanceUploadErrorEventArgs(ex));
                    errorOccurred = true;
                }
                
                // The state message shows the delay about to be used; the delay then doubles and
                // is capped. With the defaults, three failures in a row wait 10 s, 20 s and 20 s.
                if (errorOccurred)
                {
                    if (packet != null)
                    {
                        UpdatePacketProgress(packet, string.Format("Could not upload. Awaiting retry [{0}s].", _backoffSeconds));
                        SetPacketState(packet, UploadItemState.Failed);
                        _workflowPacketService.Save(packet);
                    }

                    await Task.Delay(1000 * _backoffSeconds);
                    _backoffSeconds *= 2;
                    _backoffSeconds = Math.Min(_backoffSeconds, MaximumBackOffSeconds);
                }
                packet = null;
            }
        }

        private void RemoveUploadedPackets()
        {
            // Example with DaysToKeepUploadedWorkflows = 1: the cut-off is the midnight that began
            // yesterday, so a Done packet created the day before yesterday is deleted, while one
            // created yesterday evening is kept. Packets in any other state are never removed
            // here.
            var cutOffDate = DateTime.Today.AddDays(-DaysToKeepUploadedWorkflows);
            List<WorkflowPacket> packetsToRemove =
                _workflowPacketService.WorkflowPackets.Where(
                                                             w =>
                                                             w.UploadItemState == UploadItemState.Done &&
                                                             w.UtcDateCreated < cutOffDate).ToList();

            if (!packetsToRemove.Any())
            {
                return;
            }
            
            _workflowPacketService.DeleteWorkflowPackets(packetsToRemove);
            OnShouldRefresh();
        }

        private async Task SubmitPacket(WorkflowPacket packet)
        {
            // This check runs before any upload, so the worker stops without touching the packet's
            // items. The exception thrown is the one the worker's dedicated catch recognises.
            if (_identityTokenProvider.IsTokenExpired)
            {
                OnInvalidAccessTokenOccurred();
                throw new InvalidAccessTokenException();
            }

            // Setup the progress if necessary
            if (packet.UploadItemState != UploadItemState.InProgress)
            {
                // A resumed InProgress packet keeps its state and message, so no state-change
                // event fires again.
                SetPacketState(packet, UploadItemState.InProgress);
                UpdatePacketProgress(packet, "Starting upload");
                _workflowPacketService.Save(packet);
            }

            var sasToken = string.Empty;

            // Upload the images
            var packetImages = packet.ImageUploadItems.Where(i => !(i.UploadItemState == UploadItemState.Done)).ToList();
            // Only images not yet Done are sent, so a retried packet skips what earlier rounds
            // finished. A new container token is requested for every item, and the packet is saved
            // after each one.
            foreach (var item in packetImages)
            {
                sasToken = await GetWorkflowUploadSasToken(packet.ContainerName);
                await UploadItem(packet, item, sasToken);
                UpdatePacketProgress(packet);
                _workflowPacketService.Save(packet);
            }

            // Upload the XML file
            sasToken = await GetWorkflowUploadSasToken(packet.ContainerName);
            // The XML item is uploaded on every round, whatever its earlier state, and only after
            // all pending images.
            await UploadItem(packet.XmlUploadItem, sasToken);
            UpdatePacketProgress(packet);
            _workflowPacketService.Save(packet);

            // A false upload result leaves an item Failed without throwing; this check turns that
            // into an exception, so the worker marks the packet Failed and backs off.
            if (packet.XmlUploadItem.UploadItemState == UploadItemState.Failed ||
                packet.ImageUploadItems.Any(i => i.UploadItemState == UploadItemState.Failed))
            {
                throw new Exception(string.Format("Some items could not be uploaded for {0}", packet.Id));
            }

            // The completion message is sent before the packet is marked Done. If sending fails, a
            // later round picks the packet up as Failed and re-sends only the XML, since its
            // images are already Done.
            if (packet.ImageUploadItems.All(i => i.UploadItemState == UploadItemState.Done) && packet.XmlUploadItem.UploadItemState == UploadItemState.Done)
            {
                await SendWorkflowDataUploadedMessage(packet);
                SetPacketState(packet, UploadItemState.Done);
                OnWorkflowInstanceDataUploaded(new UploadItemEventArgs(packet.Id));
                UpdatePacketProgress(packet);
                _workflowPacketService.Save(packet);
            }
        }

        private async Task<string> GetWorkflowUploadSasToken(string containerName)
        {
            // Builds a per-call blob-store configuration from the base settings with the packet's
            // container name, then requests a token for that container with List and Write rights.
            var workflowUploadTokenConfig = BlobStoreSasTokenConfiguration.FromTokenConfiguration(_baseSasTokenConfiguration);
            workflowUploadTokenConfig.ContainerName = containerName;

            var sas = await GetBlobStoreContainerSasTokenAsync(workflowUploadTokenConfig, BlobStoreAccessRights.List | BlobStoreAccessRights.Write);
            return sas;
        }

        private void UpdatePacketProgress(WorkflowPacket packet, string finalStateMessage)
        {
            // A non-null message is written after UpdateProgress runs, so it takes precedence over
            // any message that call sets; null leaves StateMessage untouched here.
            packet.UpdateProgress();
            
            if (finalStateMessage != null)
            {
                packet.StateMessage = finalStateMessage;
            }

            OnWorkflowPacketProgressChanged(new UploadItemEventArgs(packet.Id));
        }

        private void UpdatePacketProgress(WorkflowPacket packet)
        {
            UpdatePacketProgress(packet, null);
        }

        private void SetPacketState(WorkflowPacket packet, UploadItemState state)
        {
            if (packet.UploadItemState == state)
                return;
            packet.UploadItemState = state;
            OnWorkflowPacketStateChanged(new UploadItemEventArgs(packet.Id));
        }

        private async Task SendWorkflowDataUploadedMessage(WorkflowPacket packet)
        {
            // The identity token is fetched twice, once for the message body and once for the
            // sender call. The target URI is built from the service bus namespace name, which new
            // Uri requires to be an absolute URI.
            var message = new DictionaryMessage();
            message.Add("AccessToken", _identityTokenProvider.GetIdentityToken());
            message.Add("WorkflowInstanceId", packet.Id);
            message.Add("StorageAccountName", _baseSasTokenConfiguration.BlobStoreSasTokenConfiguration.StorageAccountName);
            
            bool success = await ServiceBus.Send(_identityTokenProvider.GetIdentityToken(),
                                                        new Uri(_baseSasTokenConfiguration.ServiceBusSasTokenConfiguration.NamespaceName),
                                                        "CarbonUpload", 
                                                        message);
            if (!success)
            {
                throw new Exception("Couldn't send Carbon Upload Completed message to service bus.");
            }
        }

        private async Task UploadItem(XmlUploadItem item, string sasToken)
        {
            // The XML is sent as UTF-8 bytes under a blob named after the item's GUID. The
            // existence check runs even when the upload reported failure and can throw before the
            // state is set, leaving the item InProgress.
            item.UploadItemState = UploadItemState.InProgress;

            bool success;
            using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(item.Xml)))
            {
                success = await BlobTransfer.UploadXmlBlobAsync(sasToken, item.Id.ToString(), stream);
            }

            await EnsureBlobUploaded(item.Id.ToString(), sasToken, 3, "xml");

            item.UploadItemState = success ? UploadItemState.Done : UploadItemState.Failed;
        }

        private async Task UploadItem(WorkflowPacket packet, ImageUploadItem item, string sasToken)
        {
            if (string.IsNullOrEmpty(item.Path))
            {
                item.UploadItemState = UploadItemState.Done;
                return;
            }

            item.UploadItemState = UploadItemState.InProgress;
            UpdatePacketProgress(packet);

            Stream stream = null;
            bool success;
            try
            {
                try
                {
                    // Polls for the stream up to four times with 2 s waits in between. retryCount
                    // goes 0, 1, 2, 3 across the nulls, and the fourth null throws about 6 s after
                    // the first attempt.
                    var retryCount = 0;
                    while (stream == null)
                    {
                        stream = _workflowDataProvider.GetImageStream(item.Path);
                        if (stream == null)
                        {
                            if (retryCount > 2)
                            {
                                throw new Exception(string.Format("Image stream not found for image {0}", item.Path));
                            }

                            retryCount++;
                            await Task.Delay(2000);
                        }
                    }
                }
                catch (Exception)
                {
                    if (!_workflowDataProvider.FileExists(item.Path))
                    {
                        item.UploadItemState = UploadItemState.Done;
                    }
                    throw;
                }

                success = await BlobTransfer.UploadImageBlobAsync(sasToken, item.Id.ToString(), stream);
                await EnsureBlobUploaded(item.Id.ToString(), sasToken, 3, "image");
            }
            finally
            {
                if (stream != null)
                {
                    stream.Dispose();
                }
            }

            item.UploadItemState = success ? UploadItemState.Done : UploadItemState.Failed;
        }

        /// <summary>
        /// With retryCount 3, a blob that never appears is checked four times with 1 s pauses
        /// before the throw. A blob found on the first check still costs one 1 s delay, because the
        /// pause runs after every check.
        /// </summary>
        private async Task EnsureBlobUploaded(string blobName, string sasToken, int retryCount, string blobType)
        {
            var exists = false;

            while (!exists)
            {
                exists = await BlobTransfer.BlobExists(sasToken, blobName);
                if (!exists && retryCount == 0)
                {
                    throw new Exception(string.Format("The {1} blob [{0}] was successfully uploaded, but is not found in the container.", blobName, blobType));
                }
                retryCount--;

                await Task.Delay(1000);
            }
        }

        /// <summary>
        /// Priority order: a packet already InProgress, then the oldest Pending packet by creation
        /// date, then the Failed packet with the earliest DateStateModified. Returns null when none
        /// qualify, including when only Done packets remain.
        /// </summary>
        private WorkflowPacket GetNextWorkflowPacket()
        {
            var packets = _workflowPacketService.WorkflowPackets;
            if (!packets.Any())
            {
                return null;
            }

            var inProgressPackets = packets.FirstOrDefault(p => p.UploadItemState == UploadItemState.InProgress);
            if(inProgressPackets != null)
            {
                return inProgressPackets;
            }

            var nextNotStartedPacket = packets.Where(p => p.UploadItemState == UploadItemState.Pending).OrderBy(p => p.UtcDateCreated).FirstOrDefault();
            if(nextNotStartedPacket != null)
            {
                return nextNotStartedPacket;
            }

            var nextErrorPacket = packets.OrderBy(p => p.DateStateModified).FirstOrDefault(p => p.UploadItemState == UploadItemState.Failed);
            return nextErrorPacket;
        }

        /// <summary>
        /// The handler is copied to a local first, so an unsubscribe between the null check and the
        /// call cannot leave it null; each raiser below uses the same pattern. Events raised from
        /// the worker run on its background thread.
        /// </summary>
        private void OnWorkflowInstanceUploadErrorOccurred(WorkflowInstanceUploadErrorEventArgs e)
        {
            var handler = WorkflowInstanceUploadErrorOccurred;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        private void OnWorkflowInstanceDataUploaded(UploadItemEventArgs e)
        {
            var handler = WorkflowInstanceDataUploaded;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        private void OnWorkflowPacketStateChanged(UploadItemEventArgs e)
        {
            var handler = WorkflowPacketStateChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        private void OnWorkflowPacketProgressChanged(UploadItemEventArgs e)
        {
            var handler = WorkflowPacketProgressChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        private void OnShouldRefresh()
        {
            var handler = ShouldRefresh;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        private void OnInvalidAccessTokenOccurred()
        {
            var handler = InvalidAccessTokenOccurred;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        #region IDisposable

        private bool _disposed;

        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// A started background task is asked to stop before the wait handle is released.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            if (disposing)
            {
                // Stop is called only when Start has created a worker.
                if (_backgroundWorker != null)
                {
                    Stop();
                }

                if (_newDataFlag != null)
                {
                    _newDataFlag.Dispose();
                }
            }
            _disposed = true;
        }

        #endregion
    }
}
