/*
 * Turns start and stop commands into a background sampling loop that collects locations and hands
 * them to a DataStreamUploader as EventHubMessages. Start and stop run one at a time on an
 * exclusive scheduler. The loop takes a sample, then waits on an AutoResetEvent for the sampling
 * interval; location changes, sampling-interval setting changes and stop wake it early. A sample
 * reuses the location service's last fix if it is recent enough, otherwise it requests a new one
 * asynchronously, and each saved location becomes a message queued for upload. Upload results
 * update the success and failure times, and these drive a TelemetryUploadingState that is
 * broadcast as a TrackingServiceMonitorEvent.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using CalveTor.Nitrogen.Common;
using CalveTor.Nitrogen.Common.Contracts.Dtos;
using CalveTor.Nitrogen.Common.Contracts.Messages;
using CalveTor.Nitrogen.Common.Contracts.Messages.Events;
using CalveTor.Nitrogen.Common.Data.Container;
using CalveTor.Nitrogen.Common.Diagnostic;
using CalveTor.Nitrogen.Common.ExtensionMethods;
using CalveTor.Nitrogen.Common.Helpers;
using CalveTor.Nitrogen.Common.Location.Contracts;
using CalveTor.Nitrogen.Common.Location.Contracts.Messages;
using CalveTor.Nitrogen.Tracking.Common.Contracts.Dtos;
using CalveTor.Nitrogen.Tracking.Common.Contracts.Interfaces;
using CalveTor.Nitrogen.Tracking.Common.Messages.Commands;
using CalveTor.Nitrogen.Tracking.Common.Messages.Events;
using LocationDto = CalveTor.Nitrogen.Common.Location.Contracts.Dtos.Location;

namespace CalveTor.Nitrogen.Tracking.Common
{
    /// <summary>
    /// Samples locations while tracking and queues them for upload
    /// </summary>
    public class TrackingService : ITrackingService
    {
        /// <summary>
        /// Set each time a monitor event is sent; MonitorStateChanges re-sends an unchanged state
        /// once more than TrackingDurationBeforeConsideredNotUploadingInSeconds have passed since
        /// this time.
        /// </summary>
        private DateTime _dateOfLastNotification;
        private readonly ILocationService _locationService;
        private readonly DataStreamUploader _uploader;
        private readonly ConcurrentExclusiveSchedulerPair _scheduler;
        private readonly ITrackingTaskListener _trackingTaskListener;
        private readonly ConcurrentExclusiveSchedulerPair _samplerScheduler;
        private readonly object _saveLocationLock;
        /// <summary>
        /// Stop flag for the loop: StopTracking sets it, StartTracking clears it under
        /// _backgroundWorkerLock, and the loop reads it under the same lock.
        /// </summary>
        private bool _backgroundWorkerTimerStopRequested;
        private readonly object _backgroundWorkerLock = new object();
        /// <summary>
        /// Written by the loop on every iteration check, so StartTracking can tell whether a loop
        /// is still alive and can take back its stop request.
        /// </summary>
        private bool _backgroundWorkerRunning;
        private Task _backgroundWorker;
        /// <summary>
        /// Auto-reset, so each Set releases exactly one wait of the loop and then the event resets
        /// itself.
        /// </summary>
        private readonly AutoResetEvent _backgroundAutoResetEvent;
        private readonly List<LoggerAnnotation> _baseLoggerAnnotations;

        /// <summary>
        /// Number of packets waiting to be uploaded
        /// </summary>
        public int PacketsPendingUploadCount => _uploader.PacketsPendingUploadCount;

        public TrackingService(ITrackingTaskListener trackingTaskListener)
        {
            // Runs first, so the service cannot be built unless the current application settings
            // can be cast to ITrackingSettings.
            ValidateApplicationSettingsType();
            _baseLoggerAnnotations = new List<LoggerAnnotation> { new LoggerAnnotation("component", "tracking") };
            _saveLocationLock = new object();
            _trackingTaskListener = trackingTaskListener;
            _scheduler = new ConcurrentExclusiveSchedulerPair();
            _samplerScheduler = new ConcurrentExclusiveSchedulerPair();
            _uploader = new DataStreamUploader(_baseLoggerAnnotations);
            // Upload outcomes come back through these events and feed the monitor state and the
            // upload timestamps.
            _uploader.InvalidAccessTokenOccurred += OnInvalidAccessTokenOccurred;
            _uploader.ItemUploaded += HandleItemUploaded;
            _uploader.UploadErrorOccurred += HandleUploadError;
            _locationService = Container.Current.Resolve<ILocationService>();
            _backgroundAutoResetEvent = new AutoResetEvent(false);
            SubscribeToMessages();
        }

        private void ValidateApplicationSettingsType()
        {
            if (Settings == null)
            {
                throw new Exception("ApplicationSettings does not implement ITrackingSettings");
            }
        }

        private void SubscribeToMessages()
        {
            Messaging.Subscribe<StartTrackingCommand>(this, HandleStartTrackingCommand);
            Messaging.Subscribe<StopTrackingCommand>(this, HandleStopTrackingCommand);
            Messaging.Subscribe<LocationChangedEvent>(this, HandleLocationChangedEvent);
            Messaging.Subscribe<ApplicationSettingChangedEvent>(this, HandleApplicationSettingChangedEvent);
        }

        private void HandleApplicationSettingChangedEvent(ApplicationSettingChangedEvent evt)
        {
            // Wakes the loop so it samples at once and then waits using the newly read interval,
            // instead of finishing the old wait.
            if (evt.PropertyName.Equals("TrackingSamplingIntervalInMs"))
            {
                _backgroundAutoResetEvent.Set();
            }
        }

        private void HandleStartTrackingCommand(StartTrackingCommand command)
        {
            // Start and stop commands are queued on one exclusive scheduler so they run one at a
            // time, each finishing before the next command starts.
            Task.Factory.StartNew(
                () => StartTracking(command),
                CancellationToken.None,
                TaskCreationOptions.None,
                _scheduler.ExclusiveScheduler)
                .ContinueWithSafely(_trackingTaskListener?.StartTrackingListener, null);
        }

        private void HandleStopTrackingCommand(StopTrackingCommand command)
        {
            Task.Factory.StartNew(
                () => StopTracking(command),
                CancellationToken.None,
                TaskCreationOptions.None,
                _scheduler.ExclusiveScheduler)
                .ContinueWithSafely(_trackingTaskListener?.StopTrackingListener, null);
        }

        /// <summary>
        /// The application settings as tracking settings
        /// </summary>
        protected ITrackingSettings Settings => ApplicationInformation.Current.ApplicationSettings as ITrackingSettings;

        public bool IsTracking { get; private set; }

        public bool AllowTrackingInBackground { get; set; }

        public DateTime DateOfLastSuccesfulUpload { get; set; }

        public DateTime DateOfLastUnsuccesfulUpload { get; set; }

        public TelemetryUploadingState CurrentTelemetryUploadingState { get; private set; }

        private void HandleUploadError(object sender, EventArgs e)
        {
            DateOfLastUnsuccesfulUpload = DateTime.UtcNow;
            MonitorStateChanges();
        }

        private void HandleItemUploaded(object sender, EventArgs e)
        {
            DateOfLastSuccesfulUpload = DateTime.UtcNow;
            MonitorStateChanges();
        }

        /// <summary>
        /// Ignored when not tracking; while tracking, the woken loop samples right away and will
        /// usually reuse this fresh fix as LastLocation.
        /// </summary>
        private void HandleLocationChangedEvent(LocationChangedEvent evt)
        {
            if (IsTracking)
            {
                _backgroundAutoResetEvent.Set();
            }
        }

        private void OnInvalidAccessTokenOccurred(object sender, EventArgs eventArgs)
        {
            Logger.LogError("Invalid access token", _baseLoggerAnnotations);
            Messaging.Send(new InvalidAccessTokenMessage(InvalidAccessTokenSource.Tracking));
            // Notifies listeners even if the state was already NotUploading.
            SetCurrentTelemetryUploadingState(TelemetryUploadingState.NotUploading, true);
        }

        /// <summary>
        /// The uploader is started on every start command, including one that arrives while already
        /// tracking.
        /// </summary>
        private void StartTracking(StartTrackingCommand command)
        {
            StartUploader();
            if (IsTracking)
            {
                return;
            }

            StartLocationListening();
            IsTracking = true;
            // Forced, so the current position is queued immediately without waiting for the loop's
            // first sample.
            SendAdHocSample();

            // After a stop, _backgroundWorker is null, so control always reaches the lock; a
            // worker that exists with no stop pending means a loop is already running.
            if (_backgroundWorker != null && !_backgroundWorkerTimerStopRequested)
            {
                return;
            }

            lock (_backgroundWorkerLock)
            {
                _backgroundWorkerTimerStopRequested = false;
                if (!_backgroundWorkerRunning)
                {
                    // A new loop is created only when no loop is running. A loop that has not yet
                    // seen the stop flag keeps running and is reused.
                    _backgroundWorkerRunning = true;
                    _backgroundWorker = Task.Run(() => BackgroundWorker())
                        .ContinueWithSafely(null, _baseLoggerAnnotations);
                }
            }
        }

        /// <summary>
        /// Shares the lock with StartTracking. For example, if stop and then start both happen
        /// before the loop wakes, start clears the flag while running is still true, so no second
        /// loop is made and this check returns true again.
        /// </summary>
        private bool BackgroundWorkerShouldContinue()
        {
            lock (_backgroundWorkerLock)
            {
                _backgroundWorkerRunning = !_backgroundWorkerTimerStopRequested;
                return _backgroundWorkerRunning;
            }
        }

        private void BackgroundWorker()
        {
            while (BackgroundWorkerShouldContinue())
            {
                try
                {
                    TakeSample();
                    // The interval is read on every pass, so setting changes take effect on the
                    // next wait.
                    var interval = TimeSpan.FromMilliseconds(Settings.TrackingSamplingIntervalInMs);
                    // Returns on the timeout or on a Set, whichever comes first; the return value
                    // is not needed because the next check decides whether to continue.
                    _backgroundAutoResetEvent.WaitOne(interval);
                }
                catch (Exception ex)
                {
                    Logger.LogException(ex, _baseLoggerAnnotations);
                }
            }

            // Reached only after a stop request has been seen; the message records the state at
            // the moment the loop exits.
            var message = string.Format("Stopping sampler: _isTracking: {0}, IsRunningInBackground: {1}, AllowTrackingInBackground: {2}",
                IsTracking, BackgroundProcessing.IsRunningInBackground, AllowTrackingInBackground);
            OnSamplerDone(message);
        }

        private void TakeSample()
        {
            try
            {
                if (!IsTracking)
                {
                    return;
                }

                // With an interval of 5000 ms, a fix taken 3 s ago is saved directly, while one
                // taken 7 s ago or a missing fix leads to a new position request.
                if (_locationService.LastLocation != null &&
                    _locationService.LastLocation.DateTime > DateTime.UtcNow - TimeSpan.FromMilliseconds(Settings.TrackingSamplingIntervalInMs))
                {
                    SaveLocation(_locationService.LastLocation);
                }
                else
                {
                    GatherSample();
                }
            }
            catch (Exception e)
            {
                OnSamplingError(e);
            }
        }

        /// <summary>
        /// forceSaveLocation is passed through so ad-hoc samples are saved even when IsTracking is
        /// false, as happens on stop. The request is not awaited; a fault in fetching or saving
        /// reaches OnSamplingError through the continuation.
        /// </summary>
        private void GatherSample(bool forceSaveLocation = false)
        {
            Task.Factory.StartNew(
                async () => await Task.Run(async () =>
                    {
                        var location = await _locationService
                            .GetPositionAsync(Settings.TrackingResolutionInMeters, Settings.TrackingSamplingIntervalInMs, false, null)
                            .ConfigureAwait(false);
                        SaveLocation(location, forceSaveLocation);
                    })
                    .ContinueWith(t =>
                    {
                        if (t.IsFaulted)
                        {
                            OnSamplingError(t.Exception);
                        }
                    })
                    .ConfigureAwait(false),
                CancellationToken.None,
                TaskCreationOptions.None,
                _samplerScheduler.ExclusiveScheduler);
        }

        /// <summary>
        /// Serialised by _saveLocationLock because the loop, the asynchronous position requests and
        /// ad-hoc samples can all call this at the same time. Failures are logged and not rethrown.
        /// </summary>
        private void SaveLocation(ITrackingLocation location, bool forceSaveLocation = false)
        {
            lock (_saveLocationLock)
            {
                try
                {
                    if (!forceSaveLocation && !IsTracking)
                    {
                        return;
                    }

                    // Only an unforced null location is reported as InvalidLocation; a forced call
                    // skips this check and goes on to build the message.
                    if (!forceSaveLocation && IsTracking && location == null)
                    {
                        SetCurrentTelemetryUploadingState(TelemetryUploadingState.InvalidLocation, true);
                        return;
                    }

                    var message = BuildUpEventHubMessage(location);
                    // BuildUpEventHubMessage is virtual, and an override that returns null marks
                    // the packet as invalid.
                    if (message == null)
                    {
                        SetCurrentTelemetryUploadingState(TelemetryUploadingState.InvalidPacket, true);
                        return;
                    }

                    // Every queued message starts in the New state with its own new Id.
                    message.State = TelemetryMessageUploadState.New.ToString("G");
                    message.Id = Guid.NewGuid();
                    StoreMessage(message);
                }
                catch (Exception ex)
                {
                    Logger.LogException(ex, _baseLoggerAnnotations);
                }
            }
        }

        /// <summary>
        /// Produces the JSON text used as the message payload.
        /// </summary>
        protected static string Serialize<T>(T message)
        {
            return SerializationHelper.SerializeToJson(message);
        }

        private static void StartLocationListening()
        {
            Messaging.Send(new StartLocationListeningCommand());
        }

        private void StoreMessage(EventHubMessage message)
        {
            _uploader.AddMessageToUpload(message);
        }

        /// <summary>
        /// Stopping while already stopped does nothing, so repeated stop commands send no duplicate
        /// notification.
        /// </summary>
        private void StopTracking(StopTrackingCommand command)
        {
            if (!IsTracking)
            {
                return;
            }

            IsTracking = false;
            // Set outside the lock; the Set on the next line wakes the loop so it sees the flag
            // without waiting out the interval.
            _backgroundWorkerTimerStopRequested = true;
            _backgroundAutoResetEvent.Set();
            // Clearing the worker lets the next start create a new loop once the old one has
            // finished, or reuse the old one if it has not.
            _backgroundWorker = null;
            // Runs after IsTracking is false, so it relies on the forced save to queue the final
            // position.
            SendAdHocSample();
            SetCurrentTelemetryUploadingState(TelemetryUploadingState.NotTracking, true);
        }

        public void StartUploader()
        {
            _uploader?.Start();
        }

        protected void StopUploader()
        {
            _uploader?.Stop();
        }

        /// <summary>
        /// Uses the last fix whatever its age; a new position is requested only when there is none.
        /// </summary>
        public void SendAdHocSample()
        {
            if (_locationService.LastLocation != null)
            {
                SaveLocation(_locationService.LastLocation, true);
                return;
            }

            GatherSample(true);
        }

        /// <summary>
        /// Called after every upload success or failure to derive the state from the two timestamps
        /// and to decide whether to notify.
        /// </summary>
        private void MonitorStateChanges()
        {
            TelemetryUploadingState state;
            if (!IsTracking)
            {
                state = TelemetryUploadingState.NotTracking;
            }
            else
            {
                // A strict comparison: equal times, including both still at their default value,
                // count as unsuccessful.
                state = DateOfLastSuccesfulUpload > DateOfLastUnsuccesfulUpload
                    ? TelemetryUploadingState.UploadingSuccessful
                    : TelemetryUploadingState.UploadingUnsuccessful;
            }

            var shouldSendNotification = CurrentTelemetryUploadingState != state ||
                DateTime.UtcNow.Subtract(_dateOfLastNotification).TotalSeconds > Settings.TrackingDurationBeforeConsideredNotUploadingInSeconds;

            // The first failure after another state changes the state quietly. For example, after
            // a failure that follows a success, no event is sent; a later failure sends one only
            // if more than the threshold in seconds has passed since the last notification.
            if (state == TelemetryUploadingState.UploadingUnsuccessful &&
                CurrentTelemetryUploadingState != TelemetryUploadingState.UploadingUnsuccessful)
            {
                shouldSendNotification = false;
            }

            SetCurrentTelemetryUploadingState(state, shouldSendNotification);
        }

        /// <summary>
        /// The state is stored even when no notification is sent, so the next comparison in
        /// MonitorStateChanges sees it.
        /// </summary>
        protected void SetCurrentTelemetryUploadingState(TelemetryUploadingState state, bool shouldSendNotification)
        {
            CurrentTelemetryUploadingState = state;
            if (shouldSendNotification)
            {
                SendMessageWithStats();
            }
        }

        /// <summary>
        /// Sends the current state together with both upload times and restarts the notification
        /// timer.
        /// </summary>
        private void SendMessageWithStats()
        {
            Messaging.Send(new TrackingServiceMonitorEvent
            {
                TelemetryUploadingState = CurrentTelemetryUploadingState,
                TrackingServiceStatistics = new TrackingServiceStatistics
                {
                    DateOfLastSuccessfulUpload = DateOfLastSuccesfulUpload,
                    DateOfLastUnsuccessfulUpload = DateOfLastUnsuccesfulUpload
                }
            });
            _dateOfLastNotification = DateTime.UtcNow;
        }

        /// <summary>
        /// Sends the event on request, whatever the time since the last notification.
        /// </summary>
        public void RequestMonitoringStats()
        {
            SendMessageWithStats();
        }

        /// <summary>
        /// Runs on the loop's thread after it exits; empty by default.
        /// </summary>
        protected virtual void OnSamplerDone(string message)
        {
        }

        protected virtual void OnSamplingError(Exception exception)
        {
            Logger.LogException(exception, _baseLoggerAnnotations);
        }

        /// <summary>
        /// Payload is the location converted to a Location DTO and serialised; Persist is always
        /// set to true here.
        /// </summary>
        protected virtual EventHubMessage BuildUpEventHubMessage(ITrackingLocation location)
        {
            return new EventHubMessage
            {
                Payload = Serialize(LocationDto.FromInterface(location)),
                Persist = true
            };
        }

        /// <summary>
        /// Only moves the state from UploadingSuccessful to UploadingUnsuccessful. For example,
        /// with a limit of 60 seconds and a last success 90 seconds ago, the state changes and a
        /// notification is sent; at 30 seconds nothing changes.
        /// </summary>
        public void UpdateUploadingStateIfLastSuccessfulUploadNotRecent(int maxDurationBeforeConsideredNotUploadingInSeconds)
        {
            if (CurrentTelemetryUploadingState != TelemetryUploadingState.UploadingSuccessful)
            {
                return;
            }

            if (DateTime.UtcNow.Subtract(DateOfLastSuccesfulUpload).TotalSeconds < maxDurationBeforeConsideredNotUploadingInSeconds)
            {
                return;
            }

            SetCurrentTelemetryUploadingState(TelemetryUploadingState.UploadingUnsuccessful, true);
        }
    }
}
