/*
 * Base for classes that talk to a hub through a SignalRClient resolved from the container: it
 * sends commands, relays received hub messages onto the Messaging bus, and reports failures as
 * SignalRExceptionMessage plus a log entry. A command can be registered as awaiting given event
 * types under its correlation id; a background delay then checks whether a matching event arrived,
 * resending with a new correlation id while retries remain and otherwise calling the timeout
 * callback. The pending list is shared by the send, timeout and receive paths and is touched only
 * under its lock. Callbacks are tracked by id so StopListening can remove them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using CalveTor.Neon.Common.Helpers;
using CalveTor.Neon.Common.Messages.Commands;
using CalveTor.Neon.Common.Messages.Events;
using CalveTor.Nitrogen.Common;
using CalveTor.Nitrogen.Common.Data.Container;
using CalveTor.Nitrogen.Common.Diagnostic;
using CalveTor.Nitrogen.Common.ExtensionMethods;
using CalveTor.Nitrogen.Common.Helpers;
using CalveTor.Nitrogen.SignalRClient.Contracts;
using CalveTor.Nitrogen.SignalRClient.Contracts.Exceptions;
using CalveTor.Nitrogen.SignalRClient.Contracts.Messages;

namespace CalveTor.Nitrogen.SignalRClient
{
    public abstract class SignalRCommunicator
    {
        /// <summary>
        /// Ids of the callbacks this instance registered through AddEventCallback, used by
        /// RemoveAllCallbacks to unregister them.
        /// </summary>
        protected List<Guid> MessageIds = new List<Guid>();
        /// <summary>
        /// Commands waiting for an expected event or a timeout; whichever of CheckIfBeingAwaited
        /// and CheckForTimedOutCommand removes an entry first wins, and the other then finds it
        /// missing.
        /// </summary>
        private readonly List<ExpectedCommandResult> _expectedCommandResults = new List<ExpectedCommandResult>();

        protected SignalRClient SignalRClient;

        public abstract void StartListening();

        public bool IsListening { get; set; }

        protected SignalRCommunicator()
        {
            // The client is resolved once, at construction, so Container.Current must already
            // resolve SignalRClient when a subclass is created.
            SignalRClient = Container.Current.Resolve<SignalRClient>();
        }
        protected async Task InvokeCommand(Command command, int allowedWaitforConnectionInSeconds = 5, int retryCount = 3,
            int retryDelayInMilliseconds = 1000)
        {
            await SignalRClient
                .InvokeCommand(command, allowedWaitforConnectionInSeconds, retryCount, retryDelayInMilliseconds).ContinueWith(t =>
                {
                    // ContinueWith runs on success too; a null Exception means no fault, which
                    // also covers a cancelled task.
                    if (t.Exception == null)
                    {
                        return;
                    }

                    // t.Exception is an AggregateException; taking its inner exception lets a
                    // SignalRException thrown by the client pass on as is instead of being wrapped
                    // again.
                    var exception = t.Exception as Exception;
                    if (exception?.InnerException != null)
                    {
                        exception = exception.InnerException;
                    }
                    var errorMessage = "Error occurred while trying to invoke method '" + command.InvokeName +
                                       "' on hub.";
                    // Any other failure is wrapped together with the client's current connection
                    // state.
                    var signalRException = exception as SignalRException ??
                                           new SignalRException(errorMessage, SignalRClient.HubConnectionState,
                                               exception);

                    // The failure is published on the bus rather than rethrown, so callers
                    // awaiting this method do not receive the exception.
                    Messaging.Send(new SignalRExceptionMessage()
                    {
                        CorrelationId = command.CorrelationId,
                        Message = "There was a problem responding to the request.",
                        Exception = signalRException
                    });

                    LogExceptionWithBaseAnnonations(signalRException);

                }).ConfigureAwait(false);
        }

        /// <summary>
        /// Sends once with no resend: a retry count of 0 sends a timeout straight to
        /// onTimeOutCallback.
        /// </summary>
        protected async Task InvokeCommand(Command command, TimeSpan timeOut,
            Action<Command> onTimeOutCallback, params Type[] expectedEvents)
        {
            await InvokeCommandWithRetry(command, timeOut, 0, onTimeOutCallback, expectedEvents).ConfigureAwait(false);
        }

        protected async Task InvokeCommandWithRetry(Command command, TimeSpan timeOut, int retryCount,
            Action<Command> onTimeOutCallback, params Type[] expectedEvents)
        {
            // Registered before sending so that an event arriving quickly can still be matched to
            // this command.
            var expectedResult = new ExpectedCommandResult()
            {
                CorrelationId = command.CorrelationId,
                ExpectedEvents = expectedEvents,
                SentCommand = command,
                TimeOut = timeOut,
                OnTimeOutCallback = onTimeOutCallback,
                RemainingRetries = retryCount
            };

            lock (_expectedCommandResults)
            {
                _expectedCommandResults.Add(expectedResult);
            }

            // Not awaited, so this method returns once the send finishes while the timeout check
            // waits in the background.
            Task.Run(async () =>
            {
                await Task.Delay(timeOut).ConfigureAwait(false);
                await CheckForTimedOutCommand(expectedResult);
                return;
            }).ContinueWithSafely().ConfigureAwait(false);

            // Uses fixed defaults of 5 seconds to wait for a connection, 3 retries and 1000 ms
            // between them; send failures are reported, not thrown, and the timeout check still
            // runs.
            await InvokeCommand(command, 5, 3, 1000).ConfigureAwait(false);
        }

        private async Task CheckForTimedOutCommand(ExpectedCommandResult expectedResult)
        {
            lock (_expectedCommandResults)
            {
                // A missing entry means a matching event already removed it, so the command was
                // answered and nothing more happens.
                if (!_expectedCommandResults.Contains(expectedResult))
                {
                    return;
                }

                _expectedCommandResults.Remove(expectedResult);
            }

            // Example: retryCount 2 allows up to three sends; after the third timeout
            // RemainingRetries is 0 and the callback runs once.
            if (expectedResult.RemainingRetries > 0)
            {
                var command = expectedResult.SentCommand;
                // A fresh correlation id keeps a late event from the earlier send from matching
                // the resend; the same command object is changed in place.
                command.CorrelationId = Guid.NewGuid();
                await InvokeCommandWithRetry(command, expectedResult.TimeOut, expectedResult.RemainingRetries - 1,
                    expectedResult.OnTimeOutCallback, expectedResult.ExpectedEvents).ConfigureAwait(false);
            }
            else
            {
                expectedResult?.OnTimeOutCallback?.Invoke(expectedResult.SentCommand);
            }
        }

        /// <summary>
        /// Registers the handler for the hub method named for T and records its id for later
        /// removal.
        /// </summary>
        protected void AddEventCallback<T>(Action<object> handler)
        {
            var id = Guid.NewGuid();
            var signalRCallbackDto = new SignalRCallbackDto()
            {
                Id = id,
                MethodName = InvokeNameHelper.GetHubMethodName<T>(),
                Callback = handler
            };

            SignalRClient.AddCallback(signalRCallbackDto);

            MessageIds.Add(id);
        }

        /// <summary>
        /// Casts the payload to T, clears any pending command it answers, then publishes it; only
        /// SignalRException is caught here, so an InvalidDataException from GetMessage propagates.
        /// </summary>
        protected void OnHubMessageReceived<T>(object hubMessage) where T : class
        {
            try
            {
                var message = GetMessage<T>(hubMessage);

                if (message is Event eventObject)
                {
                    CheckIfBeingAwaited(eventObject);
                }

                Messaging.Send<T>(message);
            }
            catch (SignalRException signalRException)
            {
                LogExceptionWithBaseAnnonations(signalRException);

                Messaging.Send(new SignalRExceptionMessage()
                {
                    Message = "There was a problem receiving message of type (" + typeof(T).Name + ").",
                    Exception = signalRException
                });
            }
        }

        private void CheckIfBeingAwaited(Event message)
        {
            lock (_expectedCommandResults)
            {
                // Matches on correlation id and exact event type, so a subclass of an expected
                // type does not count; only the first match is removed.
                var awaitedCommand = _expectedCommandResults.FirstOrDefault(c => c.CorrelationId == message.CorrelationId && c.ExpectedEvents.Any(e => e == message.GetType()));

                if (awaitedCommand == null)
                {
                    return;
                }

                _expectedCommandResults.Remove(awaitedCommand);
            }
        }

        protected void AddRelayToMessagingCallback<T>() where T : class
        {
            // Relays each hub message of type T onto the Messaging bus.
            AddEventCallback<T>(OnHubMessageReceived<T>);
        }

        protected void RemoveAllCallbacks()
        {
            foreach (var id in MessageIds)
            {
                SignalRClient.RemoveCallback(id);
            }
        }

        /// <summary>
        /// Casts with as, so a null or wrongly typed payload throws InvalidDataException naming the
        /// expected type.
        /// </summary>
        protected static T GetMessage<T>(object hubMessage) where T : class
        {
            var message = hubMessage as T;
            if (message == null)
            {
                throw new InvalidDataException(string.Format("expected '{0}'", typeof(T)));
            }

            return message;
        }

        /// <summary>
        /// Passes the new URL straight to the client.
        /// </summary>
        public void ReCreateSignalRConnection(string hubConnectionUrl)
        {
            SignalRClient.ReCreateSignalRConnection(hubConnectionUrl);
        }

        private void LogExceptionWithBaseAnnonations(SignalRException signalRException)
        {
            // Connectivity failures become bad-connection warnings and all others are logged as
            // exceptions, both with the client's base annotations.
            if (signalRException is SignalRConnectivityException)
            {
                Logger.LogBadConnectionSuspectedWarning(signalRException.Message, signalRException,
                    SignalRClient.BaseLoggerAnnotations);
            }
            else
            {
                Logger.LogException(signalRException, SignalRClient.BaseLoggerAnnotations);
            }
        }

        /// <summary>
        /// Overrides should call the base so that registered callbacks are removed; IsListening is
        /// not changed here.
        /// </summary>
        public virtual void StopListening()
        {
            RemoveAllCallbacks();
        }

        protected string HubConnectionUrl => SignalRClient.SignalRConfiguration.HubConnectionUrl;


        /// <summary>
        /// One pending command: what was sent, which event types answer it, how long to wait and
        /// how many resends remain.
        /// </summary>
        private sealed class ExpectedCommandResult
        {
            public Command SentCommand;
            public Guid CorrelationId;
            public Action<Command> OnTimeOutCallback { get; set; }
            public Type[] ExpectedEvents;
            public TimeSpan TimeOut;
            public int RemainingRetries { get; set; }
        }
    }
}
