/*
 * Tracks the device's position through the cross-platform geolocator plugin, publishes movement
 * events, and fires one-shot geofence subscriptions. Start and stop commands arrive over Messaging
 * and are queued onto an exclusive scheduler. They attach or detach the position handlers and then
 * call back into the task listener. Each position update sets LastLocation, which sends a
 * LocationChangedEvent only after enough movement. The update also starts a background pass that
 * tests every subscription, then removes each one that matched and announces it. The subscription
 * list is shared between callers and that background pass, so every access to it takes its lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CalveTor.Nitrogen.Common.Diagnostic;
using CalveTor.Nitrogen.Common.ExtensionMethods;
using CalveTor.Nitrogen.Common.Contracts.Dtos;
using CalveTor.Nitrogen.Common.Location.Contracts;
using CalveTor.Nitrogen.Common.Contracts;
using CalveTor.Nitrogen.Common.Location.Contracts.Dtos;
using CalveTor.Nitrogen.Common.Location.ExtensionMethods;
using CalveTor.Nitrogen.Common.Location.Contracts.Messages;
using CalveTor.Nitrogen.Common.Helpers;
using System.Threading;
using Plugin.Geolocator;
using Plugin.Geolocator.Abstractions;
using Plugin.Permissions.Abstractions;
using Plugin.Permissions;

namespace CalveTor.Nitrogen.Common.Location
{
    public sealed class LocationService : ILocationService
    {
        private readonly ILocationTaskListener _locationListener;
        /// <summary>
        /// Guards the compare, store and notify steps in the LastLocation setter so concurrent
        /// position callbacks cannot interleave them.
        /// </summary>
        private readonly object _lastLocationLock = new object();
        private ITrackingLocation _lastLocation;
        /// <summary>
        /// The location that last produced a LocationChangedEvent; movement is measured from here,
        /// not from the latest stored fix.
        /// </summary>
        private ITrackingLocation _lastLocationNotified;
        private readonly ConcurrentExclusiveSchedulerPair _scheduler;
        private readonly List<IGeofenceSubscription> _subscriptions;
        /// <summary>
        /// The most recent background subscription test; a new one starts only once this has
        /// completed.
        /// </summary>
        private Task _testSubscriptionsTask;

        public LocationConfig LocationConfig { get; }
        private PermissionStatus _isLocationEnabled { get; set; }

        public bool IsRunning => CrossGeolocator.Current?.IsListening == true;

        public bool IsLocationEnabled => CrossGeolocator.Current?.IsGeolocationEnabled == true;

        public ITrackingLocation LastLocation
        {
            get { return _lastLocation; }
            // Identical coordinates return early. Otherwise the value is stored, and an event goes
            // out when it is null, when nothing was notified yet, or when it lies more than
            // LocationConfig.Accuracy metres from the last notified fix. With Accuracy 50, a fix
            // 30 m away is stored silently, while a later one 60 m from the baseline notifies and
            // becomes the new baseline.
            private set
            {
                try
                {
                    lock (_lastLocationLock)
                    {
                        if (_lastLocation != null && value != null && _lastLocation.Latitude == value.Latitude && _lastLocation.Longitude == value.Longitude) return;
                        _lastLocation = value;
                        if (_lastLocation == null || _lastLocationNotified == null || LocationHelper.GetDistanceInM(_lastLocation.Latitude, _lastLocation.Longitude, _lastLocationNotified.Latitude, _lastLocationNotified.Longitude) > this.LocationConfig.Accuracy)
                        {
                            _lastLocationNotified = _lastLocation;
                            Messaging.Send(new LocationChangedEvent(value));
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logger.LogException(ex);
                }
            }
        }

        public LocationService(LocationConfig locationConfig, ILocationTaskListener locationListener)
        {
            _locationListener = locationListener;
            _subscriptions = new List<IGeofenceSubscription>();
            this.LocationConfig = locationConfig;
            _scheduler = new ConcurrentExclusiveSchedulerPair();
            SubscribeToMessages();
        }
        /// <summary>
        /// Returns null rather than throwing when permission is not granted, geolocation is off,
        /// the request is cancelled or any other error occurs. The timeout is in milliseconds, so
        /// the default 5000 becomes a five-second TimeSpan.
        /// </summary>
        public async Task<ITrackingLocation> GetPositionAsync(double desiredAccuracy = 50, int timeout = 5000, bool includeHeading = false, CancellationToken? cancellationToken = null)
        {
            try
            {
                if (!await IsEnabledAsync()) return null;
                var locator = CrossGeolocator.Current;
                locator.DesiredAccuracy = desiredAccuracy;
                if (!locator.IsGeolocationEnabled) return null;
                var position = await locator.GetPositionAsync(new TimeSpan(0, 0, 0, 0, timeout), cancellationToken, includeHeading).ConfigureAwait(false);
                return position?.ToTrackingLocation();
            }
            catch (TaskCanceledException)
            {
                return null;
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
                return null;
            }
        }

        public async Task<Address> GetAddressAsync(ILocation location)
        {
            // This check sits outside the try, so a blank key reaches the caller as an exception,
            // while lookup failures are logged and yield null.
            if (string.IsNullOrWhiteSpace(this.LocationConfig.GoogleGeocoderApiKey)) throw new Exception("Google Api key not set on LocationConfig");
            try
            {
                return await GeocoderHelper.GetAddresss(this.LocationConfig.GoogleGeocoderApiKey, location).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
                return null;
            }

        }

        /// <summary>
        /// Subscriptions are keyed by SubscriptionId; adding one whose id is already present is
        /// ignored.
        /// </summary>
        public void AddSubscription(IGeofenceSubscription subscription)
        {
            lock (_subscriptions)
            {
                if (_subscriptions.Any(s => s.SubscriptionId == subscription.SubscriptionId)) return;
                _subscriptions.Add(subscription);
            }
        }

        public void RemoveSubscription(Guid subscriptionId)
        {
            lock (_subscriptions)
            {
                var subscription = _subscriptions.FirstOrDefault(s => s.SubscriptionId == subscriptionId);
                if (subscription == null) return;
                _subscriptions.Remove(subscription);
            }
        }

        public bool HasActiveSubscriptions()
        {
            lock (_subscriptions)
            {
                return _subscriptions.Any();
            }
        }

        public bool HasActiveSubscription(Guid subscriptionId)
        {
            lock (_subscriptions)
            {
                return _subscriptions.Any(s => s.SubscriptionId == subscriptionId);
            }
        }


        /// <summary>
        /// Before any test has run, a pass starts only for a non-null location. After that, a new
        /// pass starts whenever the previous one has completed, and updates arriving while one is
        /// running are not tested.
        /// </summary>
        private void TestSubscriptions(ILocation location)
        {
            if (_testSubscriptionsTask?.IsCompleted ?? location != null) _testSubscriptionsTask = TestSubscriptionsTask(location);
        }

        private Task TestSubscriptionsTask(ILocation location)
        {
            return Task.Run(() =>
            {
                // A copy is taken under the lock so PerformTest runs without holding it, letting
                // Add and Remove proceed meanwhile.
                List<IGeofenceSubscription> subscriptions;
                lock (_subscriptions)
                {
                    subscriptions = _subscriptions.ToList();
                }
                try
                {
                    var triggerSubscriptionIds = new List<Guid>();
                    foreach (var subscription in subscriptions)
                    {
                        if (subscription.PerformTest(location))
                        {
                            triggerSubscriptionIds.Add(subscription.SubscriptionId);
                        }
                    }
                    RemoveAndFireEventsForTriggeredSubscription(triggerSubscriptionIds);
                }
                catch (Exception ex)
                {
                    Logger.LogException(ex);
                }
            }).ContinueWithSafely(null);
        }

        /// <summary>
        /// Each id is looked up again under the lock because it may have been removed since the
        /// snapshot. A subscription is therefore removed and announced at most once, and it never
        /// fires again.
        /// </summary>
        private void RemoveAndFireEventsForTriggeredSubscription(List<Guid> subscriptionIdsTrigger)
        {
            foreach (var subscriptionId in subscriptionIdsTrigger)
            {
                lock (_subscriptions)
                {
                    var subscription = _subscriptions.FirstOrDefault(s => s.SubscriptionId == subscriptionId);
                    if (subscription == null) continue;
                    _subscriptions.Remove(subscription);
                    Messaging.Send(new GeofenceSubscriptionTriggeredEvent(subscription));
                }
            }

        }


        private void SubscribeToMessages()
        {
            Messaging.Subscribe<StartLocationListeningCommand>(this, HandleStartLocationListeningCommand);
            Messaging.Subscribe<StopLocationListeningCommand>(this, HandleStopLocationListeningCommand);
        }

        private void HandleStopLocationListeningCommand(StopLocationListeningCommand command)
        {
            // The async start is queued on the exclusive scheduler, and StartNew's returned task
            // is discarded. When StopLocationListening finishes, ContinueWithSafely chains the
            // listener's stop callback after it.
            Task.Factory.StartNew(async () =>
            {
                await StopLocationListening(command).ContinueWithSafely(_locationListener.StopLocationListener).ConfigureAwait(false);
            }, CancellationToken.None, TaskCreationOptions.None, _scheduler.ExclusiveScheduler);
        }


        private void HandleStartLocationListeningCommand(StartLocationListeningCommand command)
        {
            Task.Factory.StartNew(async () =>
            {
                await StartLocationListening(command).ContinueWithSafely(_locationListener.StartLocationListener).ConfigureAwait(false);
            }, CancellationToken.None, TaskCreationOptions.None, _scheduler.ExclusiveScheduler);
        }

        /// <summary>
        /// A null Position yields a null location, which still reaches the setter and the
        /// subscription test.
        /// </summary>
        private void LocatorOnPositionChanged(object sender, PositionEventArgs positionEventArgs)
        {
            var position = positionEventArgs.Position?.ToTrackingLocation();
            LastLocation = position;
            TestSubscriptions(position);
        }

        private async Task StartLocationListening(StartLocationListeningCommand command)
        {
            try
            {
                if (!await IsEnabledAsync()) return;
                var locator = CrossGeolocator.Current;
                // Returning when already listening keeps the handlers from being attached twice.
                if (locator.IsListening) return;
                // Accuracy serves both as the desired accuracy and as the minimum distance passed
                // to StartListeningAsync; MinTime is in milliseconds.
                locator.DesiredAccuracy = LocationConfig.Accuracy;
                locator.PositionChanged += LocatorOnPositionChanged;
                locator.PositionError += LocatorOnPositionError;
                await locator.StartListeningAsync(new TimeSpan(0, 0, 0, 0, LocationConfig.MinTime), LocationConfig.Accuracy, LocationConfig.IncludeHeading).ConfigureAwait(false);

            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }
        }

        private void LocatorOnPositionError(object sender, PositionErrorEventArgs positionErrorEventArgs)
        {
            Logger.LogWarning($"Location Service: LocatorOnPositionError - {positionErrorEventArgs.Error}");
        }

        private async Task StopLocationListening(StopLocationListeningCommand command)
        {
            try
            {
                var locator = CrossGeolocator.Current;
                if (!locator.IsListening) return;//wasn't listening
                // Handlers are detached before stopping so no further position callbacks reach
                // this instance.
                locator.PositionChanged -= LocatorOnPositionChanged;
                locator.PositionError -= LocatorOnPositionError;
                await locator.StopListeningAsync().ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }
        }

        public async Task EnableGPS()
        {
        }



        /// <summary>
        /// Only an explicit Granted status counts as enabled, and the await resumes on the captured
        /// context.
        /// </summary>
        private async Task<bool> IsEnabledAsync()
        {
            return await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Location).ConfigureAwait(true) == PermissionStatus.Granted;
        }

        private bool IsEnabled()
        {
            return IsEnabledAsync().GetAwaiter().GetResult();
        }


    }
}
