/*
 * Queues telemetry messages in a persisted collection and uploads them to an Event Hub from a
 * background task. AddMessageToUpload stores a message and signals the worker, which takes batches
 * of up to ten of the oldest items, sends each with a SAS token taken from a local store or newly
 * requested, and deletes whatever was sent. When the queue is empty the worker blocks on a signal.
 * Failures raise UploadErrorOccurred and trigger a doubling delay capped at MaximumBackOffSeconds.
 * Access-token failures clear the stored SAS token and stop the worker. Start and Stop share a
 * stop flag and a generation counter, and a handler on the worker task decides whether to restart
 * it after it faults or is cancelled.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using CalveTor.Nitrogen.Common;
using CalveTor.Nitrogen.Common.Contracts;
using CalveTor.Nitrogen.Common.Contracts.Dtos;
using CalveTor.Nitrogen.Common.Diagnostic;
using CalveTor.Nitrogen.Common.Exceptions;
using InvalidAccessTokenException = CalveTor.Carbon.Transfer.Client.InvalidAccessTokenException;
using CalveTor.Nitrogen.Tracking.Common.Contracts.Dtos;
using CalveTor.Nitrogen.Tracking.Common.Contracts.Interfaces;
using CalveTor.Aluminum.Sas;
using CalveTor.Aluminum.Sas.Service.Client;
using CalveTor.Nitrogen.Common.Data;
using CalveTor.Nitrogen.Common.Data.Container;
using CalveTor.Nitrogen.Common.ExtensionMethods;
using CalveTor.Nitrogen.Tracking.Common.ExtenstionMethods;

namespace CalveTor.Nitrogen.Tracking.Common
{
    internal class DataStreamUploader
    {
        /// <summary>
        /// Passed to every log call made by this uploader.
        /// </summary>
        private readonly List<LoggerAnnotation> _baseLoggerAnnotations;

        /// <summary>
        /// Set by Stop and cleared by Start; the worker loop checks it at the top of each pass.
        /// </summary>
        private bool _stopRequested;

        /// <summary>
        /// Signalled by AddMessageToUpload and by Stop. It wakes a worker that is blocked because
        /// the queue was empty, and because it resets automatically, one Set releases one wait.
        /// </summary>
        private readonly AutoResetEvent _newDataFlag;

        private readonly PersistedCollection<EventHubMessage> _messages;

        /// <summary>
        /// Current retry delay. It is reset to the minimum on Start and after each successful
        /// batch, and doubled after each failure up to the maximum. With a minimum of 5 and a
        /// maximum of 40, the delays run 5, 10, 20, 40, 40.
        /// </summary>
        private int _backoffSeconds;

        /// <summary>
        /// Min time in seconds before attempting to resend packets after a server error.
        /// </summary>
        public int MinimumBackOffSeconds { get; set; }

        /// <summary>
        /// Max time in seconds before attempting to resend packets after a server error.
        /// </summary>
        public int MaximumBackOffSeconds { get; set; }

        /// <summary>
        /// Reports 0 when the collection is null.
        /// </summary>
        public int PacketsPendingUploadCount => _messages?.Count ?? 0;



        private readonly IIdentityTokenProvider _identityTokenProvider;
        private readonly LocalItemDataStore<TrackingSasTokenDetail> _sasTokenStore;
        private readonly string _serviceNamespace;
        private readonly string _hubName;
        private readonly SasGenerationClient _sasClient;
        private Task _worker;
        private readonly IConnectivityService _connectivityService;
        /// <summary>
        /// Counts consecutive automatic restarts. Because the test is "&gt; 10", restarts go ahead
        /// while the count is 0 through 10, so 11 restarts can happen before the count is reset to
        /// 0.
        /// </summary>
        private int _restartWorkerAttemptCount;
        private bool _disposed;
        /// <summary>
        /// Incremented by each Start. Each worker keeps the number it was started with and leaves
        /// its loop once a newer Start has changed this value, so a worker still running after
        /// Stop's one-second wait does not keep uploading alongside the new one.
        /// </summary>
        private int _workerGeneration;




        /// <summary>
        /// Read afresh from the application settings on every access.
        /// </summary>
        private ITrackingSettings _settings => ApplicationInformation.Current.ApplicationSettings as ITrackingSettings;



        #region Event Handlers
        public event EventHandler InvalidAccessTokenOccurred;
        public event EventHandler UploadErrorOccurred;
        public event EventHandler ItemUploaded;
        #endregion Event Handlers



        /// <summary>
        /// Both backoff bounds start at 10, so the delay stays at 10 seconds unless the properties
        /// are changed. The SAS token store and the message collection use fixed file names.
        /// </summary>
        public DataStreamUploader(List<LoggerAnnotation> baseLoggerAnnotations)
        {
            _baseLoggerAnnotations = baseLoggerAnnotations;
            MinimumBackOffSeconds = 10;
            MaximumBackOffSeconds = 10;
            _backoffSeconds = MinimumBackOffSeconds;
            _sasTokenStore = new LocalItemDataStore<TrackingSasTokenDetail>("EventHubSasToken.dat");
            _identityTokenProvider = IdentityProvider.Get();
            this._serviceNamespace = CalveTorInfrastructure.TelemetryServiceBusNamespace;
            this._hubName = CalveTorInfrastructure.TelemetryEventHubName;
            this._sasClient = new SasGenerationClient(new Uri(CalveTorInfrastructure.TokenGenerationClientUrl), _identityTokenProvider);
            _messages = new PersistedCollection
                <EventHubMessage>("Telemetry.db3");
            _connectivityService = Container.Current.Resolve<IConnectivityService>();
            _newDataFlag = new AutoResetEvent(false);
        }

        public void AddMessageToUpload(EventHubMessage message)
        {
            // The message is persisted before the signal so the woken worker can find it.
            _messages.AddItem(message);
            _newDataFlag.Set();
        }

        public void Stop()
        {
            Logger.LogInfo("Stopping data stream uploader.", _baseLoggerAnnotations);
            // The flag is set before the signal, so a worker blocked in WaitOne wakes up and sees
            // the stop request.
            _stopRequested = true;
            _newDataFlag.Set();

            if (_worker == null)
                return;

            // Waits at most one second, then drops the task reference whether or not the worker
            // has ended.
            _worker.Wait(1000);
            _worker = null;
        }

        public void Start()
        {
            // Does nothing while a worker exists and no stop is pending. After Stop, _worker is
            // null, so a new worker is started.
            if (_worker != null && !_stopRequested) return;


            Logger.LogInfo("Starting data stream uploader.", _baseLoggerAnnotations);
            _stopRequested = false;

            _backoffSeconds = MinimumBackOffSeconds;

            var generation = ++_workerGeneration;
            _worker = Task.Run(() => UploadWorker(generation)).OnFaultedOrCancelled(OnFaultedOrCancelledWorkerTask);
        }

        private void OnFaultedOrCancelledWorkerTask(Task task)
        {
            //Define restart conditions
            bool restartConfigured = _settings.GetShouldAutoRestartUploadWorker();
            // With the count at 10 a restart still happens and the count becomes 11. On the next
            // failure the count is above 10, so there is no restart.
            bool reachedMaxRetryAttempts = (_restartWorkerAttemptCount > 10);
            bool shouldRestart = restartConfigured && !reachedMaxRetryAttempts;




            //Log failure and conditions of restart
            Logger.LogException($"Tracking worker tasked [IsCanceled: {task.IsCanceled} | IsFaulted: {task.IsFaulted}] \nAttempting restart : {shouldRestart} [SettingEnabled: {restartConfigured} & ReachedMaxRetryCount :{reachedMaxRetryAttempts}]",
                                 task.Exception, 
                                 _baseLoggerAnnotations);

            
            //First stop
            Stop();


            //start back attempt
            if (shouldRestart)
            {
                Start();
                _restartWorkerAttemptCount++;
            }
            else
            {
                _restartWorkerAttemptCount = 0;
            }
        }

        private async Task UploadWorker(int generation)
        {
            while (!_stopRequested && generation == _workerGeneration)
            {
                try
                {
                    // Takes at most 10 of the oldest queued messages per pass.
                    var toSubmit = _messages.GetOldestItems(10).ToList();
                    if (!toSubmit.Any()) {
                        // Blocks this thread until a message is added or Stop is called.
                        _newDataFlag.WaitOne();
                        continue;
                    }
                    await SubmitMessages(toSubmit).ConfigureAwait(false);
                    _backoffSeconds = MinimumBackOffSeconds;
                }
                catch (Exception ex) {
                    OnItemUploadErrorOccurred(new UploadErrorEventArgs(ex));

                    // Unauthorized responses are also recognised by the text of the exception
                    // message.
                    if (ex is InvalidAccessTokenException|| ex.Message.Contains("Unauthorized"))
                        OnInvalidAccessTokenOccurred();

                    // _backoffSeconds is in seconds, while Task.Delay expects milliseconds.
                    await Task.Delay(1000 * _backoffSeconds).ConfigureAwait(false);
                    _backoffSeconds *= 2;
                    _backoffSeconds = Math.Min(_backoffSeconds, MaximumBackOffSeconds);
                }
            };
        }

        /// <summary>
        /// Throws before sending anything if the identity token has expired or there is no
        /// connection. Messages are sent one at a time, and the finally block deletes only those
        /// that were sent. For example, if the fourth message in a batch of 10 fails, 3 are deleted
        /// and 7 stay queued for the next pass.
        /// </summary>
        private async Task SubmitMessages(IEnumerable<EventHubMessage> toSubmit)
        {
            if (_identityTokenProvider.IsTokenExpired)
            {
                throw new InvalidAccessTokenException();
            }


            var messages = toSubmit.ToList();
            var submitted = new List<EventHubMessage>();

            if (!_connectivityService.IsConnected) {
                throw new DisconnectedException();
            }
            try {
                foreach (var eventHubMessage in messages) {
                    await SendToEventHub(eventHubMessage).ConfigureAwait(false);
                    submitted.Add(eventHubMessage);
                    OnItemUploaded();
                }
            }
            finally {
                _messages.DeleteItems(submitted.Select(x => x.Id));
            }
        }

        /// <summary>
        /// Builds a new client for each message. A status other than success becomes an exception,
        /// which propagates to the worker loop and starts the backoff.
        /// </summary>
        private async Task SendToEventHub(EventHubMessage message)
        {
            var sasToken = await GetSasToken().ConfigureAwait(false);
            EnsureValidToken(sasToken);
            var eventHubClient = new EventHubSasClient(sasToken, this._serviceNamespace, this._hubName);
            var result = await eventHubClient.SendMessageAsync(message.Payload).ConfigureAwait(false);

            if (!result.IsSuccessStatusCode) {
                throw new Exception($"Couldn't send message to event hub <{_hubName}>: {result.StatusCode} - {result.ReasonPhrase}. Namespace ({_serviceNamespace})");
            }
        }


        private void EnsureValidToken(string sasToken)
        {
            if (string.IsNullOrWhiteSpace(sasToken))
            {
                throw new Exception("A valid SAS token is not available to use for uploading telemetry data.");
            }
        }

        /// <summary>
        /// Reuses the stored token until it is empty or its expected expiry time has passed.
        /// Otherwise it requests a new one, which updates the same detail object.
        /// </summary>
        private async Task<string> GetSasToken()
        {
            var sasTokenDetail = _sasTokenStore.Item ?? new TrackingSasTokenDetail();
            if (String.IsNullOrEmpty(sasTokenDetail.SasToken) || sasTokenDetail.ExpectedExpiryTimeStamp < DateTime.Now) {
                await RequestNewSasToken(sasTokenDetail).ConfigureAwait(false);
            }
            return sasTokenDetail.SasToken;
        }

        private async Task RequestNewSasToken(TrackingSasTokenDetail sasTokenDetail)
        {
            // The host name is built by appending ".servicebus.windows.net" to the namespace.
            var result = await _sasClient.GetServiceBusEventHubSasTokenAsync(_serviceNamespace + ".servicebus.windows.net", _hubName).ConfigureAwait(false);
            
            // A blank reply, or the literal text "null", is stored as no token. EnsureValidToken
            // then rejects it, and the next call to GetSasToken requests again.
            if (string.IsNullOrWhiteSpace(result) || result.Trim().Equals("null"))
            {
                sasTokenDetail.SasToken = null;
            }
            else
            {
                sasTokenDetail.SasToken = result;
            }

            sasTokenDetail.GenerationTimeStamp = DateTime.Now;
            // The token is treated as valid for 23 hours from when it was requested.
            sasTokenDetail.ExpectedExpiryTimeStamp = DateTime.Now.AddHours(23);

            _sasTokenStore.SetItem(sasTokenDetail);
        }

        private void OnItemUploadErrorOccurred(UploadErrorEventArgs e)
        {
            // Disconnections are not logged here, but the event is still raised for them.
            if(!(e.Exception is DisconnectedException))
            {
                Logger.LogBadConnectionSuspectedWarning("Error occurred when uploading tracking packet", e.Exception, _baseLoggerAnnotations);
            }


            var eh = UploadErrorOccurred;
            // Handler exceptions are logged and swallowed. This runs inside the worker's catch
            // block, so an exception escaping here would leave the loop and fault the worker task.
            try {
                if (eh != null) {
                    eh(this, e);
                }
            }
            catch (Exception ex) {
                Logger.LogException(ex, _baseLoggerAnnotations);
            }
        }

        /// <summary>
        /// Deletes the stored SAS token so that a new one is requested later, stops the worker, and
        /// then notifies subscribers.
        /// </summary>
        private void OnInvalidAccessTokenOccurred()
        {
            _sasTokenStore.DeleteItem();
            Stop();
            InvalidAccessTokenOccurred?.Invoke(this, EventArgs.Empty);
        }

        private void OnItemUploaded()
        {
            ItemUploaded?.Invoke(this, EventArgs.Empty);
        }


        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Only the wait handle is released. The _disposed flag makes repeated calls do nothing.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (_disposed)
                return;

            if (disposing)
            {
                _newDataFlag?.Dispose();
            }

            _disposed = true;
        }
    }
}
