/*
 * Runs one web-service step of a workflow. A request starts from the constructor when the
 * presentation sets AutoSubmit, or from SubmitCommand. It sets IsBusy, disables workflow
 * navigation and queues the work on the step instance's exclusive scheduler. The work first tries
 * to fill every cacheable return value from cache, keyed by selected input values and the subject
 * id. Only when that is not possible does it build the URL, context and payload, call the server,
 * copy matching response entries into the return values and cache them. Each outcome handler then
 * clears the busy state and re-enables navigation.
 */
using System;
using System.Globalization;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using CalveTor.Aluminum.Messaging.Messages;
using CalveTor.Carbon;
using CalveTor.Carbon.ExtensionsMethods;
using CalveTor.Nitrogen.Carbonite.Portable.Helpers;
using CalveTor.Nitrogen.Carbonite.Portable.Messages;
using CalveTor.Nitrogen.Carbonite.Portable.TransferClient;
using CalveTor.Nitrogen.Carbonite.Portable.Visitors;
using CalveTor.Nitrogen.Common;
using CalveTor.Nitrogen.Common.Contracts.Dtos;
using CalveTor.Nitrogen.Common.Data;
using CalveTor.Nitrogen.Common.Diagnostic;
using CalveTor.Nitrogen.Common.ExtensionMethods;
using CalveTor.Nitrogen.Common.Helpers;
using CalveTor.Nitrogen.Oxide;
using Xamarin.Forms;
using StringExtensionMethods = CalveTor.Nitrogen.Common.ExtensionMethods.StringExtensionMethods;

namespace CalveTor.Nitrogen.Carbonite.Portable.ViewModels
{
    /// <summary>
    /// Handles the step in the Potassium workflow that makes a call to the server.
    /// </summary>
    public class WebServiceCallStepViewModel : NitrogenViewModelBase
    {
        /// <summary>
        /// Used to display different results when in debug mode.
        /// </summary>
        private static int _debugCounter;

        /// <summary>
        /// Supplies the step definition, which is cast to WebServiceCallStep wherever inputs, URL
        /// or context are read. It also holds the return value instances that receive results and
        /// the scheduler the request runs on.
        /// </summary>
        private readonly WebServiceCallStepInstance _stepInstance;

        /// <summary>
        /// Source for the value-provider visitors that resolve input parameters and the URL, and
        /// for the latitude and longitude added to each payload.
        /// </summary>
        private readonly WorkflowInstance _workflowInstance;

        private string _status;

        /// <summary>
        /// A user-friendly description of the action of this step.
        /// </summary>
        private readonly string _actionPerformed;

        /// <summary>
        /// Copied from the presentation in the constructor; when false, neither success nor failure
        /// sends the advance-to-next-step message.
        /// </summary>
        public bool AutoAdvance { get; set; }

        /// <summary>
        /// The status of the request.
        /// </summary>
        public string Status
        {
            get { return _status; }
            set
            {
                _status = value;
                RaisePropertyChanged(() => Status);
            }
        }

        public WebServiceCallStepViewModel(WebServiceCallStepInstance currentStepInstance,
                                           WorkflowInstance workflowInstance,
                                           WebServiceCallStepPresentation presentation)
        {
            _stepInstance = currentStepInstance;
            _workflowInstance = workflowInstance;

            // Make the request as soon as the step is displayed
            Status = string.Empty;
            _actionPerformed = presentation.ActionPerformed;
            AutoAdvance = presentation.AutoAdvance;

            // The call starts inside the constructor, so the fields and AutoAdvance must already
            // be assigned above this point; the request itself runs later on the step's scheduler.
            if (presentation.AutoSubmit)
            {
                CallWebService();
            }
        }

        private GalaSoft.MvvmLight.Command.RelayCommand _submitCommand;
        public GalaSoft.MvvmLight.Command.RelayCommand SubmitCommand
        {
            get
            {
                // Created lazily once; its can-execute check reads CanSubmit, which is false while
                // a request is in flight.
                return _submitCommand ?? (_submitCommand = new GalaSoft.MvvmLight.Command.RelayCommand(
                                                              CallWebService,
                                                              () => CanSubmit));
            }
        }

        public bool CanSubmit
        {
            get { return !IsBusy; }
        }

        public string GetAccessToken()
        {
            // Read from the shared login state on every call, so a later login is picked up by the
            // next request.
            return Oxide.Oxide.LoggedInAccessToken;
        }

        public string GetSubjectId()
        {
            // Passed, together with the cache key, to every cache load and persist visitor.
            return Oxide.Oxide.LoggedInSubjectId;
        }

        /// <summary>
        /// Calls and evaluates the server response.
        /// </summary>
        private void CallWebService()
        {
            // Navigation is disabled before the busy check, so a rejected second call also sends
            // the disabled event; the request already in flight re-enables navigation when it
            // ends.
            Messaging.SendOnUiThread(new WorkflowNavigationDisabledEvent());
            if (IsBusy)
            {
                var alert = new DisplayAlertData("Already busy",
                                                 "The server request is already in progress. Please wait for it to finish before retrying.",
                                                 "OK");
                DisplayAlertHelper.DisplayAlertOnMainThread(Application.Current.MainPage, alert);
                return;
            }

            try
            {
                // IsBusy is set on the calling thread before the work is queued, so a second call
                // made before the request finishes hits the busy check above.
                IsBusy = true;
                // An empty or whitespace action text falls back to a default label, e.g. no
                // ActionPerformed gives the status "Submitting request...".
                var actionPerformed = string.IsNullOrWhiteSpace(_actionPerformed)
                                          ? "Submitting request"
                                          : _actionPerformed;
                Status = string.Format("{0}...", actionPerformed);
                // Raised so bindings re-read CanSubmit, which is derived from IsBusy.
                RaisePropertyChanged(() => CanSubmit);
            }
            catch (Exception ex)
            {
                Nitrogen.Common.Diagnostic.Logger.LogException(ex, CarboniteLoggerHelper.GetBaseCarboniteAnnotation());
            }

#pragma warning disable 4014
            // The async lambda is started on the step instance's exclusive scheduler and is not
            // awaited. ContinueWithSafely hands the outcome of MakeWebServiceCallAsync to the
            // failed, succeeded or cancelled handler below, each of which ends in
            // WebServiceCallMade.
            Task.Factory.StartNew(async () => await MakeWebServiceCallAsync().ContinueWithSafely(OnWebServiceCallFailed, OnWebServiceCallSucceeded, OnWebServiceCallCancelled, annotations: null, methodName: "CallWebService")
                , CancellationToken.None, TaskCreationOptions.None, _stepInstance.TaskScheduler.ExclusiveScheduler);
#pragma warning restore 4014
        }

        private void OnWebServiceCallFailed()
        {
            // The failure flag is set on the step instance before the advance message is sent.
            Status = string.Format("{0} failed.", _actionPerformed);
            _stepInstance.TechnicalFailureOccurred = true;

            // Advancing happens while IsBusy is still true; the busy state is cleared only
            // afterwards in WebServiceCallMade.
            AutoAdvanceToNextStep();

            WebServiceCallMade();
        }

        private void OnWebServiceCallSucceeded()
        {
            Status = "";

            AutoAdvanceToNextStep();

            WebServiceCallMade();
        }

        private void OnWebServiceCallCancelled()
        {
            // A cancelled call changes neither Status nor the failure flag and does not advance;
            // it only releases the busy state.
            WebServiceCallMade();
        }

        /// <summary>
        /// Shared ending of every outcome: clears IsBusy, re-enables workflow navigation and
        /// refreshes CanSubmit so the submit command can run again.
        /// </summary>
        private void WebServiceCallMade()
        {
            IsBusy = false;
            Messaging.SendOnUiThread(new WorkflowNavigationEnabledEvent());
            RaisePropertyChanged(() => CanSubmit);
        }

        /// <summary>
        /// Makes the web service call, potentially serving the results from cache, then populates the return values of this instance.
        /// </summary>
        /// <returns></returns>
        private async Task MakeWebServiceCallAsync()
        {
            try
            {
                // The key is built once and reused for both the cache lookup and persisting, so
                // both use the same input values.
                string cacheKey = BuildCacheKey();

                // A true result means the cache could not supply every cacheable return value, so
                // the server is called. When all of them load, the request is skipped and the
                // return values keep the cached data.
                if (LoadCachedReturnValues(cacheKey))
                {
                    var context = GetContext();
                    var uri = BuildUrl();
                    var payload = BuildPayload();

                    var response = await CallWebService(uri, payload, context);
                    // Return values are populated before persisting because the persist visitors
                    // are given the data instances, not the response, so those instances must
                    // already hold the new values.
                    PopulateReturnValues(response);
                    PersistCacheableReturnValues(response, cacheKey);
                }
            }
            catch (Exception ex)
            {
                Nitrogen.Common.Diagnostic.Logger.LogException(ex, CarboniteLoggerHelper.GetBaseCarboniteAnnotation());
                // Rethrown after logging so the failure reaches the continuation set up in
                // CallWebService().
                throw;
            }
        }

        /// <summary>
        /// Builds the cache key based on input parameters.
        /// </summary>
        /// <returns></returns>
        private string BuildCacheKey()
        {
            // Only parameters flagged UseAsCacheKey contribute, in definition order, joined with
            // underscores; if none are flagged, the key is empty. A null value kept by
            // IncludeIfValueNull appends nothing but can still add a separator: values A1, null,
            // C3 give "A1__C3", while a leading null adds neither.
            var stepDefinition = (WebServiceCallStep)_stepInstance.StepDefinition;
            var result = new StringBuilder();
            foreach (var inputParameter in stepDefinition.InputParameters)
            {
                if (inputParameter.UseAsCacheKey)
                {
                    var value = inputParameter.ValueProvider.Accept(new CarboniteValueProviderVisitor(_workflowInstance));
                    if (value != null || inputParameter.IncludeIfValueNull)
                    {
                        if (result.Length > 0)
                        {
                            result.Append("_");
                        }

                        // StringBuilder.Append(object) writes the value's ToString() result and
                        // appends nothing for null.
                        result.Append(value);
                    }
                }
            }

            return result.ToString();
        }

        /// <summary>
        /// Loads cached values into the return values.
        /// </summary>
        /// <param name="cacheKey"></param>
        private bool LoadCachedReturnValues(string cacheKey)
        {
            try
            {
                // Populate the outputs from cache.
                bool allProcessed = true;
                bool atLeastOneProcessed = false;

                // Only return values whose data has a CacheInstruction are attempted; a load
                // visitor that returns false marks the cache as incomplete.
                foreach (ReturnValueInstance ri in _stepInstance.ReturnValueInstances)
                {
                    if (ri.DataInstance.Data.CacheInstruction != null)
                    {
                        atLeastOneProcessed = true;
                        string subjectId = GetSubjectId();
                        var loadVisitor = new LoadDataInstanceValueFromCacheVisitor(ri.DataInstance, cacheKey, subjectId);
                        if (!ri.ReturnValue.Accept(loadVisitor))
                        {
                            allProcessed = false;
                        }
                    }
                }
                // Returns true when a server call is needed. With no cacheable return values the
                // result is true. With two cacheable values, one of which fails to load, it is
                // also true. When both load, it is false and the call is skipped.
                return !(atLeastOneProcessed && allProcessed);
            }
            catch (Exception ex)
            {
                Logger.LogException(ex, CarboniteLoggerHelper.GetBaseCarboniteAnnotation());
                // Any exception while loading is logged and treated as a cache miss, so the server
                // is still called.
                return true;
            }
        }

        /// <summary>
        /// Persists the cacheable return values to the cache.
        /// </summary>
        /// <param name="response"></param>
        /// <param name="cacheKey"></param>
        private void PersistCacheableReturnValues(DictionaryMessage response, string cacheKey)
        {
            // store what we want to persist in cache.
            foreach (var returnValueKey in response.Keys)
            {
                // Response keys match return names case-insensitively; keys with no matching
                // return value, and matches without a CacheInstruction, are not persisted.
                foreach (ReturnValueInstance ri in _stepInstance.ReturnValueInstances)
                {
                    if (ri.ReturnValue.ReturnName.Equals(returnValueKey, StringComparison.OrdinalIgnoreCase))
                    {
                        if (ri.DataInstance.Data.CacheInstruction != null)
                        {
                            string subjectId = GetSubjectId();
                            // Each value is persisted in its own try block, so a failure is logged
                            // with its keys and does not stop the remaining values.
                            try
                            {
                                var persistVisitor = new PersistDataInstanceValueToCacheVisitor(ri.DataInstance, cacheKey, subjectId);
                                ri.ReturnValue.Accept(persistVisitor);
                            }
                            catch (Exception ex)
                            {
                                Logger.LogException("CacheKey: " + cacheKey + "; Current Key" + returnValueKey, ex, CarboniteLoggerHelper.GetBaseCarboniteAnnotation());
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        ///  Gets the context from the step according to the active environment.
        ///  e.g. Polonium, Potassium or Thermonuclear Potassium
        /// </summary>
        /// <returns></returns>
        private string GetContext()
        {
            // The context is taken from the step definition and passed to PotassiumClient along
            // with the URL and payload.
            var context = ((WebServiceCallStep)_stepInstance.StepDefinition).ServiceCallContext;

            context = PrependEnvironmentIfTestOrDev(context);

            return context;
        }

        /// <summary>
        /// Prepends the environment to the context unless the environment is Production or Staging.
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        private string PrependEnvironmentIfTestOrDev(string context)
        {
            // Production and Staging use the context unchanged; any other environment is prefixed
            // with the enum name, e.g. Development and "ReleaseAuthorization" give
            // "DevelopmentReleaseAuthorization".
            if ((CalveTorInfrastructure.Environment == AppEnvironment.Production) ||
                (CalveTorInfrastructure.Environment == AppEnvironment.Staging))
            {
                
                return context;
            }

            context = string.Format("{0}{1}", CalveTorInfrastructure.Environment, context);
            return context;
        }

        /// <summary>
        /// Automatically advance to the next step.
        /// </summary>
        private void AutoAdvanceToNextStep()
        {
            if (!AutoAdvance)
            {
                return;
            }

            var message = new WorkflowMessage
            {
                MessageType = WorkflowMessageType.AdvanceToNextStep
            };

            // Sent through SendOnUiThread, since the outcome handlers run from the task started on
            // the step's scheduler.
            Messaging.SendOnUiThread(message);
        }

        /// <summary>
        /// Builds the URL for the step using the environment if required.
        /// </summary>
        /// <returns></returns>
        private Uri BuildUrl()
        {
            string urlString =
                ((WebServiceCallStep)_stepInstance.StepDefinition).UriValueProvider.Accept(
                    new CarboniteValueProviderVisitor(_workflowInstance)).ToString();

            // Staging and Development rewrite every occurrence of "potassium" to its environment
            // form. The check on the suffixed name stops a URL that already has it from being
            // rewritten again, e.g. "potassiumdev" is left alone in Development.
            if (CalveTorInfrastructure.Environment == AppEnvironment.Staging
                && urlString.Contains("potassium")
                && !urlString.Contains("potassiumstaging"))
            {
                urlString = urlString.Replace("potassium", "potassiumstaging");
            }

            if (CalveTorInfrastructure.Environment == AppEnvironment.Development
                && urlString.Contains("potassium")
                && !urlString.Contains("potassiumdev"))
            {
                urlString = urlString.Replace("potassium", "potassiumdev");
            }

            // In both of these environments, every occurrence of "sodium" is also replaced.
            if (CalveTorInfrastructure.Environment == AppEnvironment.Development
                || CalveTorInfrastructure.Environment == AppEnvironment.Staging)
            {
                if (urlString.Contains("sodium"))
                {
                    urlString = urlString.Replace("sodium", "syretia");
                }
            }

            // The token checks are exact whole-string matches made after the rewrites above, and
            // swap in the service-bus addresses from the infrastructure settings.
            if (urlString == Constants.ServiceBusRelayRequestUriToken)
            {
                urlString = CalveTorInfrastructure.ServiceBusRelayRequestUri;
            }

            if (urlString == Constants.ServiceBusSendUriToken)
            {
                urlString = CalveTorInfrastructure.ServiceBusSendUri;
            }

            // The Uri constructor throws UriFormatException for a string that is not an absolute
            // URI; that exception reaches the catch in MakeWebServiceCallAsync and fails the call.
            return new Uri(urlString);
        }

        /// <summary>
        /// Populates the return values from the server response.
        /// </summary>
        /// <param name="response">The server response.</param>
        private void PopulateReturnValues(DictionaryMessage response)
        {
            // Each response key is compared with every return value instance case-insensitively;
            // all matches receive the converted value, and unmatched keys are ignored.
            foreach (var returnValueKey in response.Keys)
            {
                foreach (var instance in _stepInstance.ReturnValueInstances)
                {
                    if (instance.ReturnValue.ReturnName.Equals(returnValueKey, StringComparison.OrdinalIgnoreCase))
                    {
                        // The visitor receives the raw response entry, and the return value's own
                        // Accept chooses how it is converted before it is stored on the data
                        // instance.
                        var returnValueVisitor = new ReturnValueToDataValueVisitor(response[returnValueKey]);
                        var value = instance.ReturnValue.Accept(returnValueVisitor);
                        instance.DataInstance.Value = value;
                    }
                }
            }
        }

        private async Task<DictionaryMessage> CallWebService(Uri uri, DictionaryMessage payload, string context)
        {
            // A new client is built for each request with the current access token, and
            // SendTimeout allows up to 120 seconds.
            var client = new PotassiumClient(Oxide.Oxide.LoggedInAccessToken)
            {
                SendTimeout = TimeSpan.FromSeconds(120)
            };
            return await client.Request(uri, payload, context);
        }

        /// <summary>
        /// Builds the payload to be sent to the server.
        /// </summary>
        /// <returns></returns>
        private DictionaryMessage BuildPayload()
        {
            // Input parameters are added first, then the two location entries.
            var payload = new DictionaryMessage();
            AddInputParameters(payload);
            AddLocationDetail(payload);
            return payload;
        }

        /// <summary>
        /// Adds the input parameters to the payload.
        /// </summary>
        /// <param name="payload">The message payload.</param>
        private void AddInputParameters(DictionaryMessage payload)
        {
            foreach (var inputParameter in ((WebServiceCallStep)_stepInstance.StepDefinition).InputParameters)
            {
                var key = inputParameter.ParameterName;
                // doNotIncludeCurrentStep is set here but not when building the cache key.
                var value = inputParameter.ValueProvider.Accept(new CarboniteValueProviderVisitor(_workflowInstance, doNotIncludeCurrentStep: true));
                // Null values are dropped unless IncludeIfValueNull is set, the same rule
                // BuildCacheKey applies.
                if (value != null || inputParameter.IncludeIfValueNull)
                {
                    payload.Add(key, value);
                }
            }
        }

        /// <summary>
        /// Adds the location details to the payload.
        /// </summary>
        /// <param name="payload">The message payload.</param>
        private void AddLocationDetail(DictionaryMessage payload)
        {
            var location = new DictionaryMessage();
            // Coordinates are sent twice. Under Location they are strings in the current culture,
            // so the decimal separator may be a comma; under LocationDoubles they are raw doubles.
            location.Add("Longitude", _workflowInstance.Longitude.ToString(CultureInfo.CurrentCulture));
            location.Add("Latitude", _workflowInstance.Latitude.ToString(CultureInfo.CurrentCulture));
            payload.Add("Location", location);

            var locationDoubles = new DictionaryMessage();
            locationDoubles.Add("Longitude", _workflowInstance.Longitude);
            locationDoubles.Add("Latitude", _workflowInstance.Latitude);
            payload.Add("LocationDoubles", locationDoubles);
        }

        private void AddDebugValues(DictionaryMessage payload, string context)
        {
            switch (context)
            {
                case "ReleaseAuthorization":
                    AddReleaseAuthDebug(payload);
                    break;

                case "TowAuthorization":
                    AddTowAuthDebug(payload);
                    break;
            }
        }

        private void AddReleaseAuthDebug(DictionaryMessage payload)
        {
            switch (_debugCounter)
            {
                case 0:
                    AuthoriseRelease(payload);
                    break;

                case 1:
                    DoNotAuthoriseRelease(payload);
                    break;
            }

            _debugCounter++;

            if (_debugCounter == 2)
            {
                _debugCounter = 0;
            }
        }

        private void AuthoriseRelease(DictionaryMessage payload)
        {
            payload.Add("TestingIsReleaseAllowed", true);
            payload.Add("TestingReleaseMessage", "Vehicle may be released.");
        }

        private void DoNotAuthoriseRelease(DictionaryMessage payload)
        {
            payload.Add("TestingIsReleaseAllowed", false);
            payload.Add("TestingReleaseMessage", "Vehicle may not be released. There are outstanding fees payable of R 750.00.");
        }

        private void AddTowAuthDebug(DictionaryMessage payload)
        {
            switch (_debugCounter)
            {
                case 0:
                    RequireVehicleSelection(payload);
                    break;

                case 1:
                    RequireDriverSelection(payload);
                    break;

                case 2:
                    DoNotAuthorise(payload);
                    break;

                case 3:
                    Authorise(payload);
                    break;

                case 4:
                    DoNotAuthoriseAllowManual(payload);
                    break;
            }

            _debugCounter++;

            if (_debugCounter == 5)
            {
                _debugCounter = 0;
            }
        }

        private void Authorise(DictionaryMessage payload)
        {
            payload.Add("Authorized", true);
            payload.Add("AuthCode", "AC99999XX");
            payload.Add("TowInstruction", "Please tow to the impound yard at 1 Example Rd.");
        }

        private void DoNotAuthorise(DictionaryMessage payload)
        {
            payload.Add("Authorized", false);
            payload.Add("Message", "This vehicle is not allowed to be towed.");
        }

        private void DoNotAuthoriseAllowManual(DictionaryMessage payload)
        {
            payload.Add("Authorized", false);
            payload.Add("Message", "This vehicle is not allowed to be towed.");
            payload.Add("RequiresManualAuthNumber", true);
        }

        private void RequireDriverSelection(DictionaryMessage payload)
        {
            payload.Add("Authorized", false);
            payload.Add("IsPersonSelectionRequired", true);

            var persons = new DictionaryMessage();
            persons.Add("1", "Mr D. River");
            persons.Add("2", "Mrs. A. River");
            persons.Add("3", "Ms. S. Johnson");

            payload.Add("Persons", persons);
        }

        private void RequireVehicleSelection(DictionaryMessage payload)
        {
            payload.Add("Authorized", false);
            payload.Add("IsVehicleSelectionRequired", true);

            var vehicles = new DictionaryMessage();
            vehicles.Add("2312398-ABC123GP", "White Cressida - XXD22387986213T");
            vehicles.Add("1299231-XED211NW", "Orange BMW 318 - R23123GGS23901S");
            vehicles.Add("9918873-AAA111GP", "Red Polo 1.9d - A2187323978FDF2P");

            payload.Add("Vehicles", vehicles);
        }
    }
}
