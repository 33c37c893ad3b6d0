/*
 * Keeps diagnostic log entries in a local persisted store and uploads them in batches over HTTP
 * from a background task. AddEntry saves a serialized entry and signals an AutoResetEvent that
 * wakes the worker. The worker reads up to a configured number of the latest raw items and deletes
 * any that fail to deserialize. It posts the rest as JSON with a bearer token and deletes them
 * only after a successful post. Failed passes double a backoff delay, capped by a maximum setting,
 * and connection lost or established events queue Stop or Start on the exclusive scheduler so
 * those calls run one at a time.
 */
namespace CalveTor.Nitrogen.Common.Diagnostic
{
    #region Imports
    using ExtensionMethods;
    using Contracts;
    using Contracts.Dtos;
    using Contracts.Messages.Events;
    using Data.Container;
    using Data.Oxide;
    using Dtos;
    using Helpers;
    using Newtonsoft.Json;
    using CalveTor.Helium.Client;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net.Http;
    using System.Net.Http.Headers;
    using System.Text;
    using System.Threading;
    using System.Threading.Tasks;
    using Data;

    #endregion

    public class PotassiumBatchLoggerClient : IPotassiumBatchLoggerClient
    {
        #region Fields

        /// <summary>
        /// Only the ExclusiveScheduler is used, so Start and Stop calls triggered by connection
        /// events never overlap each other.
        /// </summary>
        private readonly ConcurrentExclusiveSchedulerPair _scheduler;
        /// <summary>
        /// Auto-reset, so one Set releases one WaitOne and then clears itself; both AddEntry and
        /// Stop set it to cut short the worker's idle wait.
        /// </summary>
        private readonly AutoResetEvent _newDataFlag;
        /// <summary>
        /// Entries stay in this store until they are deleted after a successful upload or removed
        /// as corrupt.
        /// </summary>
        private readonly PersistedCollection<PersistedLogEntry> _logEntries;
        /// <summary>
        /// Checked only at the bottom of each loop pass, so the worker finishes its current pass,
        /// including any backoff delay, before it exits.
        /// </summary>
        private bool _stopRequested;
        /// <summary>
        /// Set to the minimum on Start and after each successful post, then doubled and capped
        /// after each failed pass.
        /// </summary>
        private int _backoffSeconds;
        private Task _backgroundWorker;
        private readonly IConnectivityService _connectivityService;
        /// <summary>
        /// Keeps Start from launching a second worker while one is active.
        /// </summary>
        private bool _isRunning;
        /// <summary>
        /// Shared by the batch-read and delete paths, so only the first cleanup exception in the
        /// instance's lifetime is logged.
        /// </summary>
        private bool _haveLoggedLogCleanUpException;

        #endregion

        #region Properties

        /// <summary>
        /// Counts every stored item, including ones that may later fail to deserialize.
        /// </summary>
        public int PendingLogEntryCount => _logEntries.Count;

        /// <summary>
        /// When null or empty, SubmitBatch posts to CalveTorInfrastructure.DiagnosticLogBatchUrl
        /// instead.
        /// </summary>
        public string DiagnosticLogBatchUrl { get; set; }

        #endregion

        #region Constructor

        public PotassiumBatchLoggerClient(IConnectivityService connectivityService)
        {
            // Runs first because Start reads ApplicationSettings; it throws only when the settings
            // object is null.
            ValidateApplicationSettingsType();

            _logEntries = new PersistedCollection<PersistedLogEntry>(@"LogEntries.db3");

            _newDataFlag = new AutoResetEvent(false);

            _connectivityService = connectivityService;

            _scheduler = new ConcurrentExclusiveSchedulerPair();

            // The worker starts without waiting for a ConnectionEstablishedEvent, and
            // PostToPotassium checks connectivity before each post.
            Start();

            SubscribeToMessages();
        }

        private static void ValidateApplicationSettingsType()
        {
            if (ApplicationInformation.Current.ApplicationSettings == null)
            {
                throw new Exception(@"ApplicationSettings does not implement ILoggerSettings");
            }
        }

        #endregion

        #region Methods

        #region Messaging
        private void SubscribeToMessages()
        {
            this.Subscribe<ConnectionEstablishedEvent>(HandleConnectionEstablishedEvent);

            this.Subscribe<ConnectionLostEvent>(HandleConnectionLostEvent);
    
        }

        private void HandleConnectionLostEvent(ConnectionLostEvent e)
        {
            // Stop blocks until the worker ends, and running it on the exclusive scheduler keeps
            // it from interleaving with an event-driven Start.
            Task.Factory
                .StartNew(Stop, default(CancellationToken), TaskCreationOptions.None, _scheduler.ExclusiveScheduler)
                .ContinueWithSafely();
        }

        private void HandleConnectionEstablishedEvent(ConnectionEstablishedEvent e)
        {
            Task.Factory
                .StartNew(Start, default(CancellationToken), TaskCreationOptions.None, _scheduler.ExclusiveScheduler)
                .ContinueWithSafely();
        }
        #endregion

        #region Start / Stop

        public void Start()
        {
            if (_isRunning)
            {
                return;
            }

            _stopRequested = false;
            _backoffSeconds = ApplicationInformation.Current.ApplicationSettings.LoggerMinimumBackOffInSeconds;

            // Stop waits on this task, so it must be assigned before Stop can run.
            _backgroundWorker = Task.Run(async () => await UploadWorker().ContinueWithSafely(null, null, nameof(Start)).ConfigureAwait(false));

            _isRunning = true;
        }

        public void Stop()
        {
            _stopRequested = true;
            // Wakes an idle WaitOne at once; because continue jumps to the while condition, the
            // loop then sees the stop flag and exits.
            _newDataFlag.Set();

            // Waits until the worker has exited, including any backoff delay, before _isRunning
            // is cleared.
            _backgroundWorker.Wait();

            _isRunning = false;
        }

        #endregion

        #region Background Worker

        private async Task UploadWorker()
        {
            do
            {
                // Settings are read on every pass, so changed values take effect on the next
                // iteration.
                var settings = ApplicationInformation.Current.ApplicationSettings;

                var haveErrors = false;

                try
                {
                    var logBatch = GetCleanLogBatch(settings.LoggerMaxLogEntriesPerBatch);

                    // if there are no log entries to process, wait for new event or time-out
                    if (!logBatch.Any())
                    {
                        // Blocks this thread for up to LoggerNewDataDelayInSeconds, returning
                        // early when AddEntry or Stop sets the flag.
                        _newDataFlag.WaitOne(TimeSpan.FromSeconds(settings.LoggerNewDataDelayInSeconds));
                        continue;
                    }

                    var postResult = await SubmitBatch(logBatch).ConfigureAwait(false);
                    haveErrors = !postResult;

                    if (!haveErrors)
                        _backoffSeconds = settings.LoggerMinimumBackOffInSeconds;
                }
                catch (Exception)
                {
                    haveErrors = true;
                }

                // if there were any errors then exponentially back-off
                if (haveErrors)
                {
                    // With a minimum of 5 and a maximum of 60, successive failures wait 5, 10, 20,
                    // 40, 60 and then 60 seconds, until a success resets the delay.
                    await Task.Delay(TimeSpan.FromSeconds(_backoffSeconds)).ConfigureAwait(false);
                    _backoffSeconds = _backoffSeconds * 2;

                    _backoffSeconds = Math.Min(_backoffSeconds, settings.LoggerMaximumBackOffInSeconds);
                }

            } while (!_stopRequested);
        }

        /// <summary>
        /// Returns only entries that deserialize, deleting corrupt ones and reporting them in a
        /// single warning; on a read failure it returns an empty list so the worker idles.
        /// </summary>
        private List<PersistedLogEntry> GetCleanLogBatch(int maxLogEntriesPerBatch)
        {
            var cleanLogs = new List<PersistedLogEntry>();
            bool haveDirtyEntries = false;

            var reportLog = new StringBuilder(4);
            reportLog.AppendLine("Error Deserializing logs of the following removed db Entries:");
            try
            {
                var dirtyLogs = _logEntries.GetLatestRawItems(maxLogEntriesPerBatch);

                foreach (var item in dirtyLogs)
                {
                    try
                    {
                        // Each raw item carries type information in its JSON, and any failure
                        // marks that item as corrupt.
                        var entry = SerializationHelper.DeserializeFromJsonWithType<PersistedLogEntry>(item.SerializedItem);
                        cleanLogs.Add(entry);
                    }
                    catch (Exception)
                    {
                        haveDirtyEntries = true;
                        AttemptToRemoveCorruptedLog(item.Id);

                        // Adds a report line in the form "* id-date => raw text" for the warning
                        // logged after the loop.
                        reportLog.AppendLine($"* {item.Id}-{item.DatePersisted} => {item.SerializedItem}");
                    }
                }
            }
            catch (Exception ex)
            {
                if (!_haveLoggedLogCleanUpException)
                {
                    Logger.LogException("LogCleanUp Exception thrown when trying to get clean batch", ex);
                    _haveLoggedLogCleanUpException = true;
                }
                return new List<PersistedLogEntry>();
            }

            if (!haveDirtyEntries)
            {
                return cleanLogs;
            }

            Logger.LogWarning(reportLog.ToString());
            // When every item in the batch was corrupt, those items are gone, so the method
            // recurses to fetch the next batch instead of returning an empty one.
            if (cleanLogs.Count == 0)
            {
                return GetCleanLogBatch(maxLogEntriesPerBatch);
            }
            return cleanLogs;
        }

        /// <summary>
        /// If deleting the single item fails, the whole store is cleared, discarding all pending
        /// entries, not just the corrupt one.
        /// </summary>
        private void AttemptToRemoveCorruptedLog(Guid itemId)
        {
            try
            {
                _logEntries.DeleteItem(itemId);
            }
            catch (Exception ex)
            {
                try
                {
                    _logEntries.Clear();

                    if (!_haveLoggedLogCleanUpException)
                    {
                        Logger.LogException("LogCleanUp Exception thrown when attempting to delete log item ", ex);
                        _haveLoggedLogCleanUpException = true;
                    }

                }
                catch (Exception exception)
                {
                    if (!_haveLoggedLogCleanUpException)
                    {
                        Logger.LogException("LogCleanUp Exception thrown when trying to drop table", exception);
                        _haveLoggedLogCleanUpException = true;
                    }
                }
            }
        }

        /// <summary>
        /// Delete errors are ignored, so entries that could not be removed stay in the store and
        /// are sent again in a later batch.
        /// </summary>
        private void DeleteLogsSafely(List<PersistedLogEntry> logsToSubmit)
        {
            try
            {
                _logEntries.DeleteItems(logsToSubmit.Select(x => x.Id));
            }
            catch
            {

            }
        }

        private async Task<bool> SubmitBatch(List<PersistedLogEntry> logsToSubmit)
        {
            try
            {
                // Each stored JSON string is parsed back into a LogEntry, so the payload is an
                // array of log objects rather than strings.
                var logs = logsToSubmit.Select(x => JsonConvert.DeserializeObject<Potassium.Data.Diagnostic.LogEntry>(x.LogEntry)).ToList();
                var dianosticLogBatchUrl = string.IsNullOrEmpty(DiagnosticLogBatchUrl) ? CalveTorInfrastructure.DiagnosticLogBatchUrl : DiagnosticLogBatchUrl;
                // "Mobile" is sent as the Context request header.
                var postingResult = await Send(dianosticLogBatchUrl, logs, "Mobile");
                if (postingResult)
                {
                    DeleteLogsSafely(logsToSubmit);
                }
                else
                {
                    return false;
                }

                // The result reflects only the post; a failed deletion still returns true.
                return true;
            }
            catch
            {
                return false;
            }
        }

        #endregion

        /// <summary>
        /// Never throws: an exception from the post is caught, reported as feedback when
        /// Logger.SendFeedback is set, and yields false.
        /// </summary>
        internal async Task<bool> Send(string url, object payload, string context, CancellationToken cancellationToken = default(CancellationToken))
        {
            var postingResult = false;
            try
            {
                postingResult = await PostToPotassium(
                    url,
                    payload,
                    context,
                    cancellationToken)
                    .ConfigureAwait(false);

                if (postingResult && Logger.SendFeedback)
                    Messaging.Send(new NitrogenFeedbackEvent() { Message = "Posting to Potassium was successful." });

            }
            catch (Exception ex)
            {
                if (Logger.SendFeedback)
                    Messaging.Send(new NitrogenFeedbackEvent() { Message = $"Posting to Potassium Failed. {ex}" });
            }

            return postingResult;
        }

        private async Task<bool> PostToPotassium(string url, object content, string context, CancellationToken cancellationToken)
        {
            try
            {
                var accessToken = GetAccessToken();

                // Without a token or a connection, no request is made and false is returned.
                if (string.IsNullOrEmpty(accessToken) || !_connectivityService.IsConnected)
                {
                    if (Logger.SendFeedback)
                        Messaging.Send(new NitrogenFeedbackEvent() { Message = $"Logging failed - Connected:{_connectivityService.IsConnected}, HasAccessToken:{!string.IsNullOrEmpty(accessToken)}" });

                    return false;
                }

                // A new client is created and disposed for each post; GetHttpClientInstance
                // fetches the token again for the Authorization header.
                using (var httpClient = GetHttpClientInstance())
                {
                    var stringContent = new StringContent(Serialize(content), Encoding.UTF8, "application/json");
                    httpClient.DefaultRequestHeaders.Add("Context", context);

                    var response = await httpClient.PostAsync(url, stringContent, cancellationToken).ConfigureAwait(false);

                    if (!response.IsSuccessStatusCode)
                    {
                        if (Logger.SendFeedback)
                            Messaging.Send(new NitrogenFeedbackEvent() { Message = "Logging failed - HttpResponseReason:" + response.ReasonPhrase });

                        // Any non-success status publishes ConnectionIsSuspectEvent with the
                        // target URL.
                        Messaging.Send(new ConnectionIsSuspectEvent() { Url = url });

                        return false;
                    }

                    return true;
                }
            }
            catch (Exception ex)
            {
                if (Logger.SendFeedback)
                    Messaging.Send(new NitrogenFeedbackEvent() { Message = "Logging failed: " + ex.Message, Exception = ex });

                return false;
            }
        }

        public void AddEntry(Potassium.Data.Diagnostic.LogEntry logEntry)
        {
            try
            {
                // The stored Id is the log entry's own Id, and the full entry is kept as a JSON
                // string that SubmitBatch parses again.
                var item = new PersistedLogEntry()
                {
                    Id = logEntry.Id,
                    State = "New",
                    LogEntry = JsonConvert.SerializeObject(logEntry)
                };

                // Storage errors are swallowed, so AddEntry never throws to the caller and the
                // entry is simply lost.
                _logEntries.AddItem(item);
                _newDataFlag.Set();
            }
            catch (Exception)
            {

            }
        }

        #endregion

        #region Helper Methods

        private static string GetAccessToken()
        {
            // The authentication service is resolved on every call; a null service yields a null
            // token.
            var authService = Container.Current.Resolve<IAuthenticationService>();
            var accessToken = authService?.AccessToken;
            return accessToken;
        }

        private static HttpClient GetHttpClientInstance()
        {
            var httpClient = new HttpClient()
            {
                DefaultRequestHeaders = {
                    Authorization =  new AuthenticationHeaderValue("Bearer", GetAccessToken())
                }
            };

            return httpClient;

        }

        private static string Serialize(object data)
        {
            return data.SerializeToJson();
        }

        #endregion
    }
}
