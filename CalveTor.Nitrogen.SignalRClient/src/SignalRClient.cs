/*
 * Keeps one SignalR hub connection for this device and uses it to send commands and requests, and
 * to pass incoming hub events to registered callbacks. The constructor subscribes to messaging
 * events first. If the device id is already known, it builds the connection, starts the keep-alive
 * timer and begins connecting in the background; otherwise that work waits for DeviceIdResolved.
 * Each start attempt is queued on the exclusive scheduler and first advances a reconnect back-off
 * that doubles up to a configured maximum, and the Closed handler waits that long before trying
 * again. State changes update HubConnectionState, which InvokeCommand and InvokeRequest poll
 * before sending, and bounded logs of recent outgoing commands and incoming events are exposed
 * only as copies.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using CalveTor.Nitrogen.Common;
using Microsoft.AspNet.SignalR.Client;
using CalveTor.Nitrogen.Common.Contracts;
using CalveTor.Nitrogen.Common.Contracts.Dtos;
using Xamarin.Forms;
using CalveTor.Nitrogen.Common.Contracts.Messages;
using CalveTor.Nitrogen.Common.Contracts.Messages.Events;
using CalveTor.Nitrogen.Common.Data;
using CalveTor.Nitrogen.Common.Data.Container;
using CalveTor.Nitrogen.Common.Diagnostic;
using CalveTor.Nitrogen.Common.ExtensionMethods;
using CalveTor.Nitrogen.Common.Helpers;
using CalveTor.Nitrogen.SignalRClient.Contracts;
using CalveTor.Nitrogen.SignalRClient.Contracts.Exceptions;
using CalveTor.Nitrogen.SignalRClient.Contracts.Messages;
using CalveTor.Neon.Common.Helpers;
using CalveTor.Neon.Common.Messages.Commands;
using CalveTor.Neon.Common.Messages.Commands.Device;
using CalveTor.Neon.Common.Messages.Events;
using CalveTor.Neon.Common.Messages.Events.Device;
using CalveTor.Neon.Common.Messages.Requests;
using CalveTor.Neon.Common.Messages.Responses;
using CalveTor.Beryllium.ArgumentValidation;
using Command = CalveTor.Neon.Common.Messages.Commands.Command;
using CalveTor.Nitrogen.SignalRClient.Contracts.Dtos;


namespace CalveTor.Nitrogen.SignalRClient
{
    public class SignalRClient
    {
        #region Fields

        /// <summary>
        /// Annotations attached to every log written through LogException. The list starts with
        /// component=signalr, and EstablishSignalRConnection removes any existing hub-name entry
        /// before adding one, so there is at most one hub-name entry.
        /// </summary>
        internal readonly List<LoggerAnnotation> BaseLoggerAnnotations;

        public readonly SignalRConfiguration SignalRConfiguration;

        /// <summary>
        /// Log caps: when a log's count reaches its cap, the entry with the earliest
        /// DateTimeOfMessage is removed before the new one is added.
        /// </summary>
        private const int MaxNumberOfIncomingMessages = 200;
        private const int MaxNumberOfOutgoingMessages = 100;
        /// <summary>
        /// Callbacks keyed by their Id, guarded by locking the dictionary itself;
        /// NotifyConnectedClient selects entries by MethodName.
        /// </summary>
        private readonly Dictionary<Guid, SignalRCallbackDto> _callbacks = new Dictionary<Guid, SignalRCallbackDto>();

        /// <summary>
        /// AttemptConnectionStart queues every start attempt on this pair's exclusive scheduler.
        /// </summary>
        private readonly ConcurrentExclusiveSchedulerPair _scheduler;
        /// <summary>
        /// Set only in the constructor, when the device id was valid at construction;
        /// HandleDeviceIdResolved checks it so it does not build the connection a second time.
        /// </summary>
        private readonly bool _signalRClientConnectionInitiated;

        private readonly object _incomingLock = new object();

        private readonly object _outgoingLock = new object();

        /// <summary>
        /// Becomes true only after EstablishSignalRConnection gets through without throwing;
        /// keep-alive ticks send nothing until then.
        /// </summary>
        private bool _connectionHubSetup;

        /// <summary>
        /// Current reconnect delay in seconds. Zero means it has not been set yet;
        /// SetCurrentBackOffOnDisconnect seeds it from the minimum, and
        /// ResetBackOffOnDisconnectTime puts it back to the minimum.
        /// </summary>
        private int _currentBackOffOnDisconnectedInSeconds;
        /// <summary>
        /// Internal store of recent incoming events; it is changed only under _incomingLock.
        /// </summary>
        private ConcurrentDictionary<CommunicatedSignalRMessageData, Event> LocalIncomingMessages { get; }

        /// <summary>
        /// Internal store of recent outgoing commands; it is changed only under _outgoingLock.
        /// </summary>
        private ConcurrentDictionary<CommunicatedSignalRMessageData, Command> LocalOutgoingMessages { get; }

        private HubConnection _hubConnection;

        /// <summary>
        /// Makes sure Device.StartTimer is scheduled only once per instance, even though both the
        /// constructor and HandleDeviceIdResolved call the starter.
        /// </summary>
        private bool _keepAliveTimerRunning;

        private IHubProxy _proxy;

        #endregion

        #region Constructors

        public SignalRClient(SignalRConfiguration signalRConfiguration)
        {
            _scheduler = new ConcurrentExclusiveSchedulerPair();
            BaseLoggerAnnotations = new List<LoggerAnnotation>
            {
                new LoggerAnnotation("component", "signalr")
            };
            SignalRConfiguration = signalRConfiguration;
            LocalOutgoingMessages = new ConcurrentDictionary<CommunicatedSignalRMessageData, Command>();
            LocalIncomingMessages = new ConcurrentDictionary<CommunicatedSignalRMessageData, Event>();
            // Subscribing before the device id check means an id resolved after construction still
            // reaches HandleDeviceIdResolved.
            SubscribeToMessages();
            if (IsValidDeviceId())
            {
                DeviceId = ApplicationInformation.Current.DeviceId;
                _signalRClientConnectionInitiated = true;
                EstablishSignalRConnection();
                StartSignalRKeepAliveTimerIfRequired();
                // The start runs in the background so the constructor does not wait for the
                // network; faults go to ContinueWithSafely under the ".ctor" label.
                Task.Run(async () =>
                {
                    await AttemptConnectionStart().ConfigureAwait(false);
                }).ContinueWithSafely(null, BaseLoggerAnnotations, ".ctor").ConfigureAwait(false);
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Registers the given configuration as a factory that returns that instance, then
        /// registers the client type. Each step is skipped when the container already holds a
        /// created instance of it. Exceptions are logged and swallowed, so the caller is not told
        /// that registration failed.
        /// </summary>
        public static void Register(SignalRConfiguration signalRConfiguration)
        {
            try
            {
                if (!Container.Current.ContainsCreated<SignalRConfiguration>())
                {
                    Container.Current.Register(() => { return signalRConfiguration; });
                }

                if (!Container.Current.ContainsCreated<SignalRClient>())
                {
                    Container.Current.Register<SignalRClient>();
                }
            }
            catch (Exception ex)
            {
                Logger.LogException("Exception Registering SignalR ", ex);
            }
        }

        public string DeviceId { get; private set; }

        public ConnectionState HubConnectionState { get; private set; }

        /// <summary>
        /// Builds a fresh copy under _outgoingLock, so callers can enumerate or change the result
        /// without touching the internal log or racing LogOutgoingCommand.
        /// </summary>
        public ConcurrentDictionary<CommunicatedSignalRMessageData, Command> OutgoingMessages
        {
            get
            {
                lock (_outgoingLock)
                {
                    var temp = new ConcurrentDictionary<CommunicatedSignalRMessageData, Command>();
                    foreach (var item in LocalOutgoingMessages)
                    {
                        temp.TryAdd(item.Key, item.Value);
                    }

                    return temp;
                }
            }
        }

        /// <summary>
        /// Same snapshot approach as OutgoingMessages, taken under _incomingLock.
        /// </summary>
        public ConcurrentDictionary<CommunicatedSignalRMessageData, Event> IncomingMessages
        {
            get
            {
                lock (_incomingLock)
                {
                    var temp = new ConcurrentDictionary<CommunicatedSignalRMessageData, Event>();
                    foreach (var item in LocalIncomingMessages)
                    {
                        temp.TryAdd(item.Key, item.Value);
                    }

                    return temp;
                }
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Resetting first makes the doubling at the start of AttemptConnectionStart begin from the
        /// minimum. With a minimum of 2, the delay is left at 4, unless the start succeeds and
        /// resets it to 2.
        /// </summary>
        private async void HandleConnectionEstablishedEvent(ConnectionEstablishedEvent evt)
        {
            ResetBackOffOnDisconnectTime();
            await AttemptConnectionStart().ConfigureAwait(false);
        }

        /// <summary>
        /// Always refreshes DeviceId. It builds and starts the connection only when the constructor
        /// did not, because the device id was invalid then.
        /// </summary>
        private void HandleDeviceIdResolved(DeviceIdResolved evt)
        {
            DeviceId = ApplicationInformation.Current.DeviceId;
            if (!_signalRClientConnectionInitiated)
            {
                EstablishSignalRConnection();
                StartSignalRKeepAliveTimerIfRequired();
                Task.Run(async () =>
                {
                    await AttemptConnectionStart().ConfigureAwait(false);
                }).ContinueWithSafely(null, BaseLoggerAnnotations, nameof(HandleDeviceIdResolved)).ConfigureAwait(false);
            }
        }

        private void SubscribeToMessages()
        {
            Messaging.Subscribe<ConnectionEstablishedEvent>(this, HandleConnectionEstablishedEvent);
            Messaging.Subscribe<DeviceIdResolved>(this, HandleDeviceIdResolved);
        }

        /// <summary>
        /// Subscribes to hub events of TEventType under the hub method name from InvokeNameHelper.
        /// Each received event is added to the incoming log and then handed to the callbacks
        /// registered under that name. It needs _proxy, which EstablishSignalRConnection creates;
        /// any failure is wrapped in a SignalRException, logged and rethrown.
        /// </summary>
        public void HookupIncomingEvent<TEventType>()
            where TEventType : Event
        {
            string methodName;
            try
            {
                methodName = InvokeNameHelper.GetHubMethodName(typeof (TEventType));
                // methodName is computed once and captured, so every event of this type looks up
                // callbacks by the same name.
                _proxy.OnEvent<TEventType>(incomingEvent =>
                {
                    LogIncomingEvents(incomingEvent);
                    NotifyConnectedClient(methodName, incomingEvent);
                });
            }
            catch (Exception exception)
            {
                var errorMessage = $"Cannot hookup incoming event '{typeof (TEventType)}'.";
                var signalRException = new SignalRException(errorMessage, HubConnectionState, exception);
                LogException(errorMessage, signalRException);
                throw signalRException;
            }
        }

        /// <summary>
        /// Advances the back-off first, so a later ConnectionClosedHandler waits longer. It calls
        /// Start only when the connectivity service reports a connection and the hub is
        /// Disconnected; otherwise it does nothing. Errors are logged here and not thrown to the
        /// caller.
        /// </summary>
        private async Task AttemptConnectionStart()
        {
            await Task.Factory.StartNew(async () =>
            {
                try
                {
                    SetCurrentBackOffOnDisconnect();
                    // The connectivity service is resolved from the container on every attempt,
                    // not cached.
                    if (Container.Current.Resolve<IConnectivityService>().IsConnected && _hubConnection.State == ConnectionState.Disconnected)
                    {
                        await _hubConnection.Start().ConfigureAwait(false);
      
                        // A successful start puts the delay back to the minimum, so the next
                        // disconnect starts a fresh back-off sequence.
                        ResetBackOffOnDisconnectTime();
                    }
                }
                catch (HttpClientException httpClientException)

                {
                    // A 404 response returns without logging and leaves the back-off advanced.
                    if (httpClientException.Response.StatusCode == HttpStatusCode.NotFound)
                    {
                        return;
                    }
                    LogException("HttpClientException throw when trying to start connection", httpClientException);
                }
                catch (Exception exception)
                {
                    LogException("Exception throw when trying to start connection", exception);
                }
            }, CancellationToken.None, TaskCreationOptions.None, _scheduler.ExclusiveScheduler)
                .ContinueWithSafely(null, BaseLoggerAnnotations, nameof(AttemptConnectionStart)).ConfigureAwait(false);
        }

        /// <summary>
        /// Runs when the hub connection closes. Waiting the current delay before each attempt, with
        /// each attempt doubling it, spaces repeated closes out: with a minimum of 2 and a maximum
        /// of 30, the waits run 2, 4, 8, 16, 30, 30.
        /// </summary>
        private async void ConnectionClosedHandler()
        {
            await Task.Delay(TimeSpan.FromSeconds(_currentBackOffOnDisconnectedInSeconds)).ConfigureAwait(false);
            await AttemptConnectionStart().ConfigureAwait(false);
        }

        /// <summary>
        /// Publishes each state change and sends NotifyConnectionEstablishedCommand on Connected
        /// and ConnectionIsSuspectEvent on Disconnected. Exceptions, including those from the
        /// configured callback, are logged and broadcast as SignalRExceptionMessage instead of
        /// escaping into the connection's event.
        /// </summary>
        private void ConnectionStateChangeHandler(StateChange stateChange)
        {
            try
            {
                // The state is stored before anything is notified, so handlers and
                // ValidateConnectionState already see the new value.
                HubConnectionState = stateChange.NewState;
                Messaging.Send(new SignalRConnectionStateChangedEvent());
                SignalRConfiguration.HubConnectionStateChangedCallback?.Invoke(HubConnectionState);
                if (stateChange.NewState == ConnectionState.Connected)
                {
                    // The notification runs on another thread so this handler returns at once.
                    NotifyOfConnectionEstablishedOnNewThread();
                }
                else if (stateChange.NewState == ConnectionState.Disconnected)
                {
                    Messaging.Send(new ConnectionIsSuspectEvent());
                }
            }
            catch (Exception exception)
            {
                var errorMessage = "Problem handling SignalR state change";
                var signalRException = exception as SignalRException ?? new SignalRException(errorMessage, HubConnectionState, exception);
                LogException(errorMessage, signalRException);
                Messaging.Send(new SignalRExceptionMessage
                {
                    Message = errorMessage,
                    Exception = signalRException
                });
            }
        }

        /// <summary>
        /// Creates a new HubConnection with the device id as a query parameter (an empty string
        /// when null). It uses the configured URL, or the default URL when that is null or empty,
        /// then picks the hub, wires handlers and hooks events. Failures are logged and broadcast,
        /// not thrown, and _connectionHubSetup stays unchanged.
        /// </summary>
        private void EstablishSignalRConnection()
        {
            try
            {
                var queryString = new Dictionary<string, string>
                        {
                            {"deviceId", DeviceId ?? string.Empty}
                        };
                

                _hubConnection = new HubConnection(string.IsNullOrEmpty(SignalRConfiguration?.HubConnectionUrl)? CalveTorInfrastructure.SignalRHubConnectionUrl: SignalRConfiguration.HubConnectionUrl, queryString);
                var hubName = GetHubName();
                // Replaces the earlier hub-name annotation so that rebuilding the connection does
                // not pile up duplicates.
                if (BaseLoggerAnnotations.Exists(i => i.Key == "hub-name"))
                {
                    var hubNameAnnotation = BaseLoggerAnnotations.Find(i => i.Key == "hub-name");
                    BaseLoggerAnnotations.Remove(hubNameAnnotation);
                }
                BaseLoggerAnnotations.Add(new LoggerAnnotation("hub-name", hubName));
                _proxy = _hubConnection.CreateHubProxy(hubName);
                // Handlers are attached to each new connection; ReCreateSignalRConnection detaches
                // them from the old connection before calling this.
                _hubConnection.StateChanged += ConnectionStateChangeHandler;
                _hubConnection.Closed += ConnectionClosedHandler;
                HookupIncomingEvents();
                _connectionHubSetup = true;
            }
            catch (Exception ex)
            {
                var signalRException = ex as SignalRException ?? new SignalRException("Problem establishing real-time connection to server.", HubConnectionState, ex);
                LogException("Problem establishing real-time connection to server.", signalRException);
                Messaging.Send(new SignalRExceptionMessage
                {
                    Message = "Problem establishing real-time connection to server.",
                    Exception = signalRException
                });
            }
        }

        /// <summary>
        /// Provider and Consumer map to their own hub names; any other ConnectionHubType uses the
        /// default hub name.
        /// </summary>
        private string GetHubName()
        {
            switch (SignalRConfiguration.ConnectionHubType)
            {
                case SignalRHubConnection.Provider:
                    return CalveTorInfrastructure.SignalRProviderHubName;
                case SignalRHubConnection.Consumer:
                    return CalveTorInfrastructure.SignalRConsumerName;
                default:
                    return CalveTorInfrastructure.SignalRHubName;
            }
        }

        /// <summary>
        /// The KeptAliveEvent handler is always attached; any further event hookups are handed to
        /// the configured EventSubscriber, if there is one, which receives this client.
        /// </summary>
        private void HookupIncomingEvents()
        {
            _proxy.OnEvent<KeptAliveEvent>(x =>
            {
                LogKeepingAlive();
            });
            SignalRConfiguration.EventSubscriber?.HookupEvents(this);
        }

        /// <summary>
        /// Uses a wait of 0 and a retryCount of 0, so there is a single attempt that fails at once
        /// when not Connected. Faults are passed to ContinueWithSafely.
        /// </summary>
        private async Task InvokeKeepAliveCommand()
        {
            await InvokeCommand(new KeepAliveCommand(DeviceId), 0, 0, 0)
                .ContinueWithSafely(null, BaseLoggerAnnotations, nameof(InvokeKeepAliveCommand))
                .ConfigureAwait(false);
        }

        /// <summary>
        /// The device id counts as valid unless its trimmed value equals "UNKNOWN", ignoring case.
        /// </summary>
        private bool IsValidDeviceId()
        {
            return
                !string.Equals(ApplicationInformation.Current.DeviceId.Trim(), "UNKNOWN", StringComparison.OrdinalIgnoreCase);
        }

        private void LogException(string msg, Exception ex)
        {
            Logger.LogException(msg, ex, BaseLoggerAnnotations);
        }

        /// <summary>
        /// Matching callbacks are copied under the lock and invoked outside it, so a callback can
        /// add or remove callbacks, and other threads are not blocked while callbacks run. A
        /// failing callback is wrapped and broadcast, and the remaining callbacks still run.
        /// </summary>
        private void NotifyConnectedClient(string methodName, object data)
        {
            List<KeyValuePair<Guid, SignalRCallbackDto>> matchingCallbacks;
            lock (_callbacks)
            {
                matchingCallbacks = _callbacks.Where(x => x.Value.MethodName == methodName).ToList();
            }

            foreach (var signalRCallback in matchingCallbacks)
            {
                try
                {
                    signalRCallback.Value.Callback(data);
                }
                catch (Exception ex)
                {
                    var errorMessage = $"Error occurred while trying to execute callback '{methodName}' on client.";
                    var exception = new SignalRException(errorMessage, HubConnectionState, ex);
                    Messaging.Send(new SignalRExceptionMessage
                    {
                        Message = errorMessage,
                        Exception = exception
                    });
                }
            }
        }

        /// <summary>
        /// Sends the notification once, with no wait and no retries; a failure is logged only as a
        /// warning.
        /// </summary>
        private void NotifyOfConnectionEstablishedOnNewThread()
        {
            Task.Run(async () =>
            {
                try
                {
                    await InvokeCommand(new NotifyConnectionEstablishedCommand(DeviceId), 0, 0, 0).ConfigureAwait(false);
                }
                catch (Exception exception)
                {
                    Logger.LogWarning("Failed to notify connection established", exception, BaseLoggerAnnotations);
                }
            }).ContinueWithSafely(null, BaseLoggerAnnotations, nameof(NotifyOfConnectionEstablishedOnNewThread));
        }

        private void ResetBackOffOnDisconnectTime()
        {
            _currentBackOffOnDisconnectedInSeconds = SignalRConfiguration.MinimumReconnectBackOffInSeconds;
        }

        /// <summary>
        /// Example with minimum 2 and maximum 30: 0 becomes 2 and returns, then later calls give 4,
        /// 8, 16, and 32 capped to 30.
        /// </summary>
        private void SetCurrentBackOffOnDisconnect()
        {
            if (_currentBackOffOnDisconnectedInSeconds == 0)
            {
                _currentBackOffOnDisconnectedInSeconds = SignalRConfiguration.MinimumReconnectBackOffInSeconds;
                return;
            }

            _currentBackOffOnDisconnectedInSeconds *= 2;
            _currentBackOffOnDisconnectedInSeconds = Math.Min(_currentBackOffOnDisconnectedInSeconds,
                SignalRConfiguration.MaximumReconnectBackOffInSeconds);
        }

        /// <summary>
        /// A negative KeepAliveTimeInSeconds disables keep-alive. The timer is started through the
        /// main thread because Xamarin.Forms Device.StartTimer is used. Its callback returns true,
        /// so it repeats, and each tick sends a keep-alive only when the hub is set up and
        /// Connected.
        /// </summary>
        private void StartSignalRKeepAliveTimerIfRequired()
        {
            if (_keepAliveTimerRunning || SignalRConfiguration.KeepAliveTimeInSeconds < 0)
            {
                return;
            }
            _keepAliveTimerRunning = true;
            Device.BeginInvokeOnMainThread(
                () =>
                {
                    Device.StartTimer(TimeSpan.FromSeconds(SignalRConfiguration.KeepAliveTimeInSeconds),
                        () =>
                        {
                            if (_connectionHubSetup &&
                                HubConnectionState == ConnectionState.Connected)
                            {
                                // The send runs off the UI thread, and its exceptions are
                                // discarded so a failed keep-alive does not disturb the timer.
                                Task.Run(async () =>
                                {
                                    try
                                    {
                                        await InvokeKeepAliveCommand().ConfigureAwait(false);
                                    }
                                    catch (Exception)
                                    {
                                    }
                                });
                            }

                            return true;
                        });
                });
        }

        /// <summary>
        /// Keys each event by a new CommunicatedSignalRMessageData built from its Id. Exceptions
        /// are swallowed so that logging never stops the event from reaching callbacks.
        /// </summary>
        private void LogIncomingEvents(Event incomingEvent)
        {
            try
            {
                lock (_incomingLock)
                {
                    // At 200 entries, the entry with the earliest DateTimeOfMessage is evicted
                    // before adding, which keeps the count at the cap.
                    if (LocalIncomingMessages.Count == MaxNumberOfIncomingMessages)
                    {
                        var oldestEvent =
                            LocalIncomingMessages.OrderBy(x => x.Key.DateTimeOfMessage).FirstOrDefault();
                        Event tempEvent;
                        LocalIncomingMessages.TryRemove(oldestEvent.Key, out tempEvent);
                    }
                    LocalIncomingMessages.TryAdd(new CommunicatedSignalRMessageData(incomingEvent.Id), incomingEvent);
                }
            }
            catch (Exception)
            {
            }
        }

        private void LogKeepingAlive()
        {
        }

        /// <summary>
        /// Retries in InvokeCommand call this again with the same command, so a command whose Id is
        /// already logged is skipped. Otherwise the oldest entry is evicted at 100 entries before
        /// adding.
        /// </summary>
        private void LogOutgoingCommand(Command outgoingCommand)
        {
            try
            {
                lock (_outgoingLock)
                {
                    var commandAlreadyLogged =
                        LocalOutgoingMessages.FirstOrDefault(m => m.Key.MessageId == outgoingCommand.Id);

                    // A default KeyValuePair result from FirstOrDefault means no entry with this
                    // Id was found.
                    if (!commandAlreadyLogged.Equals(default(KeyValuePair<CommunicatedSignalRMessageData, Command>)))
                    {
                        return;
                    }

                    if (LocalOutgoingMessages.Count == MaxNumberOfOutgoingMessages)
                    {
                        var oldestMessage =
                            LocalOutgoingMessages.OrderBy(dto => dto.Key.DateTimeOfMessage).FirstOrDefault();

                        Command tempCommand;
                        LocalOutgoingMessages.TryRemove(oldestMessage.Key, out tempCommand);
                    }

                    LocalOutgoingMessages.TryAdd(new CommunicatedSignalRMessageData(outgoingCommand.Id),
                        outgoingCommand);
                }
            }
            catch (Exception) { }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Null is rejected by validation. A second callback with an Id that is already present is
        /// ignored, so the first registration stays.
        /// </summary>
        public void AddCallback(SignalRCallbackDto callbackDto)
        {
            Validate.Argument(callbackDto).IsNotNull();
            lock (_callbacks)
            {
                if (_callbacks.ContainsKey(callbackDto.Id))
                {
                    return;
                }

                _callbacks.Add(callbackDto.Id, callbackDto);
            }
        }

        /// <summary>
        /// Searches the outgoing log newest first and returns the most recent command with a
        /// matching CorrelationId, or null if none matches. It enumerates the concurrent dictionary
        /// without taking _outgoingLock.
        /// </summary>
        public Command GetLatestCommandByCorrelationId(Guid correlationId)
        {
            var command = LocalOutgoingMessages.OrderByDescending(x => x.Key.DateTimeOfMessage)
                .FirstOrDefault(x => x.Value?.CorrelationId == correlationId);

            if (command.Equals(default(KeyValuePair<CommunicatedSignalRMessageData, Command>)))
            {
                return null;
            }

            return command.Value;
        }

        /// <summary>
        /// Waits up to allowedWaitforConnectionInSeconds for Connected, logs the command and sends
        /// it. Any failure in that sequence is retried after retryDelayInMilliseconds. With the
        /// defaults, that means up to three attempts one second apart, each of which may wait five
        /// seconds for a connection.
        /// </summary>
        public async Task InvokeCommand(Command command, int allowedWaitforConnectionInSeconds = 5, int retryCount = 3,
            int retryDelayInMilliseconds = 1000)
        {
            try
            {
                Validate.Argument(command).IsNotNull();
                await ValidateConnectionState(allowedWaitforConnectionInSeconds).ConfigureAwait(false);
                LogOutgoingCommand(command);
                await _proxy.SendCommand(command);
            }
            catch (Exception ex)
            {
                // Trace with retryCount 3: a failure leaves 2 and retries, a second leaves 1 and
                // retries, a third leaves 0 and throws; a retryCount of 1 or less throws on the
                // first failure.
                retryCount--;
                if (retryCount > 0)
                {
                    await Task.Delay(TimeSpan.FromMilliseconds(retryDelayInMilliseconds)).ConfigureAwait(false);
                    await InvokeCommand(command, allowedWaitforConnectionInSeconds, retryCount, retryDelayInMilliseconds).ConfigureAwait(false);
                }
                else
                {
                    // Connectivity failures keep their own type so callers can tell "not
                    // connected" apart from a failed send.
                    if (ex is SignalRConnectivityException)
                    {
                        throw;
                    }

                    // Other final failures are wrapped, with the current state and the command
                    // attached.
                    throw new SignalRException($"Error occurred while trying to invoke method '{command.InvokeName}' on hub.", HubConnectionState, ex) { SignalRMessage = command };
                }
            }
        }

        /// <summary>
        /// Same wait, retry and wrapping rules as InvokeCommand, but the request is not logged and
        /// the hub's response is returned.
        /// </summary>
        public async Task<TResponseType> InvokeRequest<TRequestType, TResponseType>(TRequestType request,
            int allowedWaitforConnectionInSeconds = 5, int retryCount = 3, int retryDelayInMilliseconds = 1000)
            where TResponseType : Response
            where TRequestType : Request
        {
            try
            {
                Validate.Argument(request).IsNotNull();
                await ValidateConnectionState(allowedWaitforConnectionInSeconds).ConfigureAwait(false);
                return await _proxy.SendRequest<TRequestType, TResponseType>(request).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                retryCount--;
                if (retryCount > 0)
                {
                    await Task.Delay(TimeSpan.FromMilliseconds(retryDelayInMilliseconds)).ConfigureAwait(false);
                    return await InvokeRequest<TRequestType, TResponseType>(request, allowedWaitforConnectionInSeconds, retryCount, retryDelayInMilliseconds).ConfigureAwait(false);
                }
                else
                {
                    if (ex is SignalRConnectivityException)
                    {
                        throw;
                    }

                    throw new SignalRException($"Error occurred while trying to invoke method '{request.InvokeName}' on hub.", HubConnectionState, ex) { SignalRMessage = request };
                }
            }
        }

        /// <summary>
        /// Stores the new URL so that EstablishSignalRConnection uses it. Handlers are detached
        /// before the old connection is disposed, so its closing cannot trigger
        /// ConnectionClosedHandler. The keep-alive timer keeps running, and the back-off value is
        /// carried over.
        /// </summary>
        public void ReCreateSignalRConnection(string hubConnectionUrl)
        {
            SignalRConfiguration.HubConnectionUrl = hubConnectionUrl;
            var oldConnection = _hubConnection;
            if (oldConnection != null)
            {
                oldConnection.StateChanged -= ConnectionStateChangeHandler;
                oldConnection.Closed -= ConnectionClosedHandler;
                oldConnection.Dispose();
            }
            EstablishSignalRConnection();
            Task.Run(async () =>
            {
                await AttemptConnectionStart().ConfigureAwait(false);
            }).ContinueWithSafely(null, BaseLoggerAnnotations, nameof(ReCreateSignalRConnection)).ConfigureAwait(false);
        }
        
        /// <summary>
        /// Null is rejected; removal then goes by the callback's Id.
        /// </summary>
        public void RemoveCallback(SignalRCallbackDto callbackDto)
        {
            Validate.Argument(callbackDto).IsNotNull();
            RemoveCallback(callbackDto.Id);
        }

        public void RemoveCallback(Guid callbackId)
        {
            // An empty Guid is ignored, and so is an Id that is not registered.
            if (callbackId == Guid.Empty)
            {
                return;
            }

            lock (_callbacks)
            {
                if (!_callbacks.ContainsKey(callbackId))
                {
                    return;
                }

                _callbacks.Remove(callbackId);
            }
        }
        #endregion

        #region Helper methods

        /// <summary>
        /// Returns at once when Connected. Otherwise it polls once per second until Connected or
        /// until allowedWaitforConnectionInSeconds polls have passed; for example, 5 allows up to
        /// five one-second waits. A value of 0 or less throws immediately when not connected.
        /// </summary>
        private async Task ValidateConnectionState(int allowedWaitforConnectionInSeconds)
        {
            if (HubConnectionState == ConnectionState.Connected)
            {
                return;
            }
            byte seconds = 0;
            while (seconds < allowedWaitforConnectionInSeconds &&
                   HubConnectionState != ConnectionState.Connected)
            {
                await Task.Delay(TimeSpan.FromSeconds(1)).ConfigureAwait(false);
                seconds++;
            }

            if (HubConnectionState != ConnectionState.Connected)
            {
                throw new SignalRConnectivityException("Not connected to hub", HubConnectionState);
            }
        }

        #endregion
    }
}
