/*
 * Loads workflow models from each configured source and reports the outcome. Refresh first
 * rebuilds the list of stored "*.workflow" files, then goes through every source. File sources are
 * read from embedded resources. Online sources ask Helium for a recommended version, use the
 * stored copy when it matches, and otherwise download, save and load that version. Each model that
 * deserializes raises AddWorkflows, and the per-source results go out as one
 * WorkflowModelsLoadedEvent. The class also acts as the identity token provider it hands to
 * DownloadClient.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using CalveTor.Aluminum.Sas;
using CalveTor.Carbon;
using CalveTor.Nitrogen.Carbonite.Portable.Dtos;
using CalveTor.Nitrogen.Carbonite.Portable.Helpers;
using CalveTor.Nitrogen.Carbonite.Portable.Messages;
using CalveTor.Nitrogen.Carbonite.Portable.TransferClient;
using CalveTor.Nitrogen.Carbonite.Portable.ViewModels;
using CalveTor.Nitrogen.Common;
using CalveTor.Nitrogen.Common.Contracts;
using CalveTor.Nitrogen.Common.Contracts.Messages;
using CalveTor.Nitrogen.Common.Data.Container;
using CalveTor.Nitrogen.Common.Diagnostic;
using CalveTor.Nitrogen.Common.Exceptions;
using InvalidAccessTokenException = CalveTor.Carbon.Transfer.Client.InvalidAccessTokenException;
using CalveTor.Nitrogen.Common.Helpers;
using CalveTor.Nitrogen.Oxide;
using Xamarin.Forms;
using CalveTor.Helium.Client;

namespace CalveTor.Nitrogen.Carbonite.Portable.Services
{
    /// <summary>
    /// Implements IIdentityTokenProvider so that DownloadWorkflow can pass this instance to
    /// DownloadClient for access tokens.
    /// </summary>
    public class CarbonModelDownloader : IIdentityTokenProvider
    {
        /// <summary>
        /// Returns the configuration's own list, so the FileName and Downloaded values set during
        /// loading are written onto these configured sources.
        /// </summary>
        public List<WorkflowSource> WorkflowSources
        {
            get { return _carbonConfiguration.WorkflowSources; }
        }

        /// <summary>
        /// Raised synchronously once per deserialized model; after a ConfigureAwait(false) await
        /// the handlers may run on a thread-pool thread.
        /// </summary>
        public event EventHandler<AddWorkflowEventArgs> AddWorkflows;

        private readonly CarbonConfiguration _carbonConfiguration;
        /// <summary>
        /// Guid and string pairs parsed from stored file names; Item1 is matched against a source's
        /// container name and Item2 is used as the stored version, and the list is rebuilt on every
        /// Refresh.
        /// </summary>
        private readonly ICollection<Tuple<Guid, string>> _storedWorkflows;

        public CarbonModelDownloader(CarbonConfiguration carbonConfiguration)
        {
            _carbonConfiguration = carbonConfiguration;
            _storedWorkflows = new List<Tuple<Guid, string>>();
        }

        public IEnumerable<Tuple<Guid, string>> StoredWorkflows
        {
            get { return _storedWorkflows; }
        }

        /// <summary>
        /// Does nothing when no valid token exists; the stored list must be rebuilt before loading
        /// because version selection and deletion read it.
        /// </summary>
        internal async Task Refresh()
        {
            if (!Oxide.Oxide.HasValidToken())
            {
                return;
            }
            GetStoredWorkflows();
            await LoadWorkflows().ConfigureAwait(false);
        }

        private void GetStoredWorkflows()
        {
            // Cleared first so files gone since the last refresh are not matched; a null search
            // result leaves the list empty.
            _storedWorkflows.Clear();
            var fileNames = Container.Current.Resolve<IFileService>().FindFiles("*.workflow", StorageLocation.ApplicationData);

            if (fileNames == null)
            {
                return;
            }
            foreach (var fileName in fileNames)
            {
                _storedWorkflows.Add(WorkflowSource.GetFilenameBreakdown(fileName));
            }
        }

        private async Task LoadWorkflows()
        {
            // One event collects a source and success pair for each source, and it is sent only if
            // the whole loop finishes without throwing.
            var loadWorkflowsEvent = new WorkflowModelsLoadedEvent();
            try
            {
                foreach (var source in WorkflowSources)
                {
                    bool success = false;
                    // A source type other than File or Online keeps success false but is still
                    // reported.
                    switch (source.SourceType)
                    {
                        case WorkflowSourceType.File:
                            success = LoadWorkflowsFromEmbeddedResourceFile(source);
                            break;
                        case WorkflowSourceType.Online:
                            success = await DownloadSaveAndLoadWorkflow(source).ConfigureAwait(false);
                            break;
                    }
                    loadWorkflowsEvent.WorkflowModelsLoaded.Add(
                        new KeyValueCombo<WorkflowSource, bool>(source, success));
                }
                Messaging.Send(loadWorkflowsEvent);
            }
            catch (InvalidAccessTokenException ex)
            {
                Logger.LogWarning("Invalid access token in carbon downloader", ex, CarboniteLoggerHelper.GetBaseCarboniteAnnotation());
                Messaging.Send(new InvalidAccessTokenMessage(InvalidAccessTokenSource.WorkflowDownload));
            }
            catch (Exception ex)
            {
                // Any other escaping exception is logged and also suppresses the loaded event for
                // every source.
                Logger.LogException(ex, CarboniteLoggerHelper.GetBaseCarboniteAnnotation());
            }
        }

        private async Task<bool> DownloadSaveAndLoadWorkflow(WorkflowSource source)
        {
            var loadedSuccessfully = false;
            try
            {
                // Chooses the stored entry for this container whose version string sorts highest,
                // or null when none is stored.
                var storedWorkflow =
                    _storedWorkflows.Where(o => o.Item1.ToString() == source.BlobStoreSasTokenConfigurationProvider.ContainerName)
                                    .OrderByDescending(x => x.Item2)
                                    .FirstOrDefault();
                var recommendedVersion =
                    await GetRecommendedVersionFromHelium(source).ConfigureAwait(false);
                // When Helium gives no version, nothing is downloaded: the stored version is
                // loaded, or "1.0.0" when nothing is stored.
                if (recommendedVersion == null)
                {
                    source.FileName = storedWorkflow != null ? storedWorkflow.Item2 : "1.0.0";
                    loadedSuccessfully = TryLoadWorkflowFromFile(source.BlobWorkflowFileName);
                }
                else
                {
                    if (storedWorkflow != null)
                    {
                        var storedVersion = storedWorkflow.Item2;
                        source.FileName = storedVersion;
                        // The local copy is used only on an exact string match with the
                        // recommended version; a mismatch or a failed local load falls through to
                        // a download.
                        if (recommendedVersion.CompareTo(storedVersion) == 0)
                        {
                            loadedSuccessfully = TryLoadWorkflowFromFile(source.BlobWorkflowFileName);
                        }
                    }

                    if (!loadedSuccessfully)
                    {
                        // FileName now holds the recommended version, which DownloadWorkflow sends
                        // as the blob version id.
                        source.FileName = recommendedVersion;
                        using (var stream = await DownloadWorkflow(source).ConfigureAwait(false))
                        {
                            // A null stream means no token or a failed download; returning here
                            // leaves the stored files untouched.
                            if (stream == null)
                            {
                                return false;
                            }

                            SaveWorkflow(source, stream);
                        }
                        // Reads back the file SaveWorkflow just wrote under the same
                        // BlobWorkflowFileName.
                        loadedSuccessfully = TryLoadWorkflowFromFile(source.BlobWorkflowFileName);
                    }
                }
            }
            catch (InvalidAccessTokenException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Logger.LogException(ex, CarboniteLoggerHelper.GetBaseCarboniteAnnotation());
                loadedSuccessfully = false;
            }
            return loadedSuccessfully;
        }

        /// <summary>
        /// The container name must be a Guid string, or Guid.Parse throws and the caller marks the
        /// source failed.
        /// </summary>
        private async Task<string> GetRecommendedVersionFromHelium(WorkflowSource source)
        {
            // Try to get the recommended workflow version from Helium
            var client = new HeliumClient(source.HeliumServiceUrl);
            var containerName = source.BlobStoreSasTokenConfigurationProvider.ContainerName;
            var heliumResult =
                await client.GetVersionStatus(Guid.Parse(containerName), new Version(1, 0)).ConfigureAwait(false);
            // An unsuccessful call returns null, which makes the caller fall back to the stored
            // version.
            if (!heliumResult.IsSuccessful)
            {
                Logger.LogError("Unsuccessful attempt to get recommended Helium version of " + containerName + ". \n " + heliumResult.Status,
                                CarboniteLoggerHelper.GetBaseCarboniteAnnotation());
                return null;
            }
            if (heliumResult.AppVersionStatus != null)
            {
                return heliumResult.AppVersionStatus.RecommendedVersion.ToString();
            }
            // A successful call with no version status throws; the caller catches it as a failure
            // rather than falling back to a stored copy.
            throw new ArgumentException("Source does not exist");
        }

        private async Task<Stream> DownloadWorkflow(WorkflowSource source)
        {
            var sourceBlobOccurrenceId = source.FileName;

            var eventProcessorSasService = new SasService();
            var tokenGenerationClientUrl = source.BlobStoreSasTokenConfigurationProvider.TokenGenerationClientUrl;

            // Returns null before building a client when there is no access token.
            if (string.IsNullOrEmpty(GetIdentityToken()))
            {
                return null;
            }

            var client = new DownloadClient(
                            new AzureBlobTransferService(eventProcessorSasService),
                            tokenGenerationClientUrl,
                            this);

            try
            {
                var stream = await client
                    .GetWorkflowByVersion(source.BlobStoreSasTokenConfigurationProvider, sourceBlobOccurrenceId)
                    .ConfigureAwait(false);
                // Downloaded is set only after a stream has been obtained.
                source.Downloaded = true;
                return stream;
            }
            catch (InvalidAccessTokenException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Other errors are logged as a suspected bad connection, and null is returned.
                Logger.LogBadConnectionSuspectedException(ex, "Error downloading workflow " + source?.BlobWorkflowFileName, CarboniteLoggerHelper.GetBaseCarboniteAnnotation());
            }
            return null;
        }

        /// <summary>
        /// The whole stream is buffered before any deletion, so a read failure leaves the old
        /// stored files in place.
        /// </summary>
        private void SaveWorkflow(WorkflowSource source, Stream stream)
        {
            byte[] bytes;
            using (var ms = new MemoryStream())
            {
                stream.CopyTo(ms);
                bytes = ms.ToArray();
            }

            // Removes every stored version for this container so only the newly saved one remains
            // on disk.
            DeleteExistingVersionOfWorkflow(source);
            var text = Encoding.UTF8.GetString(bytes, 0, bytes.Length);
            var fileName = source.BlobWorkflowFileName;
            Container.Current.Resolve<IFileService>().WriteAllText(fileName, text, StorageLocation.ApplicationData);
        }

        private bool LoadWorkflowsFromEmbeddedResourceFile(WorkflowSource source)
        {
            // Resources are looked up in the assembly of the running Application's type and
            // matched by suffix, so several resources can match one FileName.
            var typeInfo = Application.Current.GetType().GetTypeInfo();
            var assembly = typeInfo.Assembly;
            var resources = assembly.GetManifestResourceNames();
            if (!resources.Any(r => r.EndsWith(source.FileName)))
            {
                Logger.LogError("Could not find expected Carbon resource: " + source.FileName + ".", CarboniteLoggerHelper.GetBaseCarboniteAnnotation());
                return false;
            }

            var success = true;
            foreach (var resource in resources.Where(r => r.EndsWith(source.FileName)))
            {
                // The && short-circuits, so once one resource fails the remaining matches are
                // skipped and false is returned.
                success = success && LoadAvailableWorkflowsInFile(assembly, resource);
            }
            return success;
        }

        private bool LoadAvailableWorkflowsInFile(Assembly assembly, string fileName)
        {
            try
            {
                var deserializer = new CarbonDeserializer();
                CarbonModel model;
                using (var stream = GetWorkflowStream(assembly, fileName))
                {
                    model = deserializer.DeserializeFromXml(stream);
                }

                // The event carries the full manifest resource name as its file name.
                RaiseAddWorkflows(fileName, model);
            }
            catch (Exception ex)
            {
                Logger.LogException(ex, CarboniteLoggerHelper.GetBaseCarboniteAnnotation());
                return false;
            }
            return true;
        }

        /// <summary>
        /// Any failure, such as a missing file or invalid XML, is logged with the file name and
        /// returns false, which in DownloadSaveAndLoadWorkflow leads to a download.
        /// </summary>
        private bool TryLoadWorkflowFromFile(string fileName)
        {
            try
            {
                var deserializer = new CarbonDeserializer();
                CarbonModel model;
                using (var stream = Container.Current.Resolve<IFileService>()
                    .ReadAsStream(fileName, StorageLocation.ApplicationData))
                {
                    model = deserializer.DeserializeFromXml(stream);
                }

                RaiseAddWorkflows(fileName, model);
            }
            catch (Exception ex)
            {
                Logger.LogException(fileName, ex, CarboniteLoggerHelper.GetBaseCarboniteAnnotation());
                return false;
            }
            return true;
        }

        private void DeleteExistingVersionOfWorkflow(WorkflowSource source)
        {
            var fileService = Container.Current.Resolve<IFileService>();
            // Each stored entry for the container is mapped back to its file name; a failed delete
            // is logged and the remaining ones are still tried.
            foreach (var workflow in _storedWorkflows.Where(x => x.Item1.ToString() == source.BlobStoreSasTokenConfigurationProvider.ContainerName))
            {
                var fileName = WorkflowSource.GenerateBlobWorkflowFileNameFromBreakdown(workflow);
                try
                {
                    fileService.Delete(fileName, StorageLocation.ApplicationData);
                }
                catch (Exception ex)
                {
                    Logger.LogException(fileName, ex, CarboniteLoggerHelper.GetBaseCarboniteAnnotation());
                }
            }
        }

        private void RaiseAddWorkflows(string fileName, CarbonModel model)
        {
            var addWorkflowEvent = new AddWorkflowEventArgs()
            {
                FileName = fileName,
                Model = model
            };
            AddWorkflows?.Invoke(this, addWorkflowEvent);
        }


        #region IIdentityTokenProvider Members

        public bool IsTokenExpired
        {
            // True whenever Oxide reports no valid token.
            get { return !Oxide.Oxide.HasValidToken(); }
        }

        public string GetIdentityToken()
        {
            return Oxide.Oxide.LoggedInAccessToken;
        }

        #endregion

        public Stream GetWorkflowStream(Assembly assembly, string fileName)
        {
            // GetManifestResourceStream returns null when no resource has that name.
            return assembly.GetManifestResourceStream(fileName);
        }
    }
}
