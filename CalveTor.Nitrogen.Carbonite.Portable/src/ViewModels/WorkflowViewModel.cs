/*
 * Drives one data-capture workflow on screen. The constructor checks its inputs and subscribes to
 * navigation and workflow messages, and Initialize loads a WorkflowEngine on a background task and
 * picks the workflow to run. It then either starts a new instance or asks the user whether to
 * resume a saved one. Every current-step change the engine reports is persisted through
 * ICarbonWorkflowManagementService, so an interrupted form can be resumed. Next and Previous
 * validate, move the engine and re-render the step through a WorkflowStepVisitor, and an invalid
 * step starts a five-second revalidation timer; on completion the instance is stamped, handed to
 * WorkflowDataUploader and announced with WorkflowCompletedEvent.
 */
using System;
using System.Collections.Generic;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Newtonsoft.Json;
using CalveTor.Carbon;
using CalveTor.Nitrogen.Carbonite.Portable.Contracts;
using CalveTor.Nitrogen.Carbonite.Portable.Dtos;
using CalveTor.Nitrogen.Carbonite.Portable.Helpers;
using CalveTor.Nitrogen.Carbonite.Portable.Messages;
using CalveTor.Nitrogen.Carbonite.Portable.Presenters;
using CalveTor.Nitrogen.Carbonite.Portable.Services;
using CalveTor.Nitrogen.Carbonite.Portable.Visitors;
using CalveTor.Nitrogen.Common;
using CalveTor.Nitrogen.Common.Contracts;
using CalveTor.Nitrogen.Common.Contracts.Dtos;
using CalveTor.Nitrogen.Common.Contracts.Messages;
using CalveTor.Nitrogen.Common.Data.Container;
using CalveTor.Nitrogen.Common.Diagnostic;
using CalveTor.Nitrogen.Common.Location.Contracts;
using Xamarin.Forms;
using System.Threading.Tasks;
using CalveTor.Beryllium.ArgumentValidation;
using CalveTor.Nitrogen.Common.Helpers;
using CalveTor.Nitrogen.Oxide;
using Application = Xamarin.Forms.Application;

namespace CalveTor.Nitrogen.Carbonite.Portable.ViewModels
{
	public class WorkflowViewModel : NitrogenViewModelBase
	{
		/// <summary>
		/// Location captured when the view model was created; it is copied onto both new and
		/// resumed instances, and may be null when the workflow does not require a location.
		/// </summary>
		private readonly ILocation _startedLocation;
		/// <summary>
		/// Never null after construction; the dictionary the caller passed in is used as is, so the
		/// UserLoginId added by AddDefaultInputParameters is also visible to the caller.
		/// </summary>
		private readonly Dictionary<string, object> _inputParameters;

	    public string WorkflowTitle => _startableWorkflow?.DisplayName ?? string.Empty;
	    private readonly StartableWorkflowViewModel _startableWorkflow;
	    private readonly WorkflowPresenter _workflowPresenter;

		/// <summary>
		/// Replaced with a new visitor each time a step is shown.
		/// </summary>
		private WorkflowStepVisitor _workflowStepVisitor;
        private CarbonModel _carbonModel;
        private WorkflowEngine _workflowEngine;
		private Workflow _workflow;
		private WorkflowInstance _workflowInstance;
		private readonly ICarbonWorkflowManagementService _carbonWorkflowManagementService;
        private readonly string _subjectId;
        private readonly WorkflowExperienceConfiguration _configuration;
	    private readonly bool _resumeAllowed;
        /// <summary>
        /// True while a revalidation timer should keep ticking; TimedValidation reads it on each
        /// tick, so clearing it stops the timer at its next tick.
        /// </summary>
        private bool _autovalidationTimerRunning;
        /// <summary>
        /// When true, the saved in-progress instance is neither looked up nor offered for resume.
        /// </summary>
        private readonly bool _forceNewInstance;

		public WorkflowViewModel(StartableWorkflowViewModel startableWorkflow, WorkflowPresenter presenter, ITrackingLocation currentLocation, WorkflowExperienceConfiguration configuration, Dictionary<string, object> inputParameters, string subjectId, bool forceNewInstance)
		{
		    // The location lambda ignores its argument and tests currentLocation directly. It
		    // passes when the workflow needs no location, or when a location exists with Accuracy
		    // at or below the required meters; e.g. with 50 required, an accuracy of 30 passes and
		    // 80 throws. A null currentLocation is accepted when no location is required.
		    Validate.Argument(startableWorkflow)
		        .IsNotNull()
		        .AndArgument(configuration)
		        .IsNotNull()
		        .AndArgument(presenter)
		        .IsNotNull()
		        .AndArgument(currentLocation)
				.Validate(location => !startableWorkflow.IsLocationRequired || 
                    currentLocation != null && currentLocation.Accuracy <= startableWorkflow.LocationAccuracyRequiredMeters, 
                                    "Location is required for the " + startableWorkflow.ModelName + "." + startableWorkflow.WorkflowName + " workflow.");

		     _configuration = configuration;
            _resumeAllowed = _configuration.ResumeAllowed;
		    _subjectId = subjectId;
			_startableWorkflow = startableWorkflow;

			_workflowPresenter = presenter;
		    _workflowPresenter.AutoPopulateWithTestData = _configuration.AutoPopulateWithTestData;
		    _workflowPresenter.AutoPopulatePromptPerPage = _configuration.AutoPopulatePromptPerPage;

			_startedLocation = currentLocation;

			_inputParameters = inputParameters ?? new Dictionary<string, object>();
            _carbonWorkflowManagementService = Container.Current.Resolve<ICarbonWorkflowManagementService>();
		    _forceNewInstance = forceNewInstance;

            // From here until Cleanup runs, this instance stays registered with both messaging
            // channels.
            SubscribeToMessages();
		}

        public override void Cleanup()
        {
            // The page is cleared and any revalidation timer is told to stop, so a pending tick
            // does nothing, before the subscriptions are dropped and the base cleanup runs.
            _workflowPresenter.ClearPage();
            StopAutoValidation();
            UnsubscribeFromMessages();
            base.Cleanup();
        }

        /// <summary>
        /// Initializes this workflow by loading our carbon workflow engine and either resuming a partially completed workflow or starting a new one.
        /// </summary>
		public void Initialize()
		{
		    SetIsBusyFlags(true, "Busy initializing workflow");
            // The work runs on a thread-pool task and is not awaited; the busy overlay set above
            // stays until the instance is shown or a failure clears it.
            Task.Run(async () => await InitializeAsync()).ConfigureAwait(false);
		}

	    private async Task InitializeAsync()
	    {
            try
            {
                // The engine and the chosen workflow must exist before starting or resuming, since
                // both paths use _workflowEngine and _workflow.
                await InitializeEngine().ConfigureAwait(false);
                
                //Start a new process
                StartOrResumeWorkflow();
            }
            catch (Exception e)
            {
                Logger.LogException(e,CarboniteLoggerHelper.GetBaseCarboniteAnnotation());
                // Any failure in loading or starting ends here; this runs off the UI thread, so
                // ClearBusyAndAlert marshals back to it.
                ClearBusyAndAlert(e);
            }
        }

        /// <summary>
        /// After a failed start: the busy overlay is cleared and the user is told, on the main thread.
        /// </summary>
        private void ClearBusyAndAlert(Exception e)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                SetIsBusyFlags(false);
                Messaging.Send(
                    new DisplayAlertMessage(new DisplayAlertData("An unexpected error occurred.", e.Message, "OK")));
            });
        }

        private void SubscribeToMessages()
        {
            // WorkflowMessage travels on Xamarin MessagingCenter with the empty key, the same key
            // ValidateDataForStep sends on, so this view model also receives its own validation
            // and error messages, which HandleWorkflowMessage ignores.
            MessagingCenter.Subscribe<WorkflowMessage>(this, string.Empty, HandleWorkflowMessage);
                Messaging.Subscribe<WorkflowNavigationDisabledEvent>(this, HandleNavigationDisabled);
                Messaging.Subscribe<WorkflowNavigationEnabledEvent>(this, HandleNavigationEnabled);
            }

        private void UnsubscribeFromMessages()
        {
            MessagingCenter.Unsubscribe<WorkflowMessage>(this, string.Empty);
            Messaging.Unsubscribe<WorkflowNavigationDisabledEvent>(this);
            Messaging.Unsubscribe<WorkflowNavigationEnabledEvent>(this);
        }

        private void HandleNavigationEnabled(WorkflowNavigationEnabledEvent message)
        {
            // Both toolbar commands re-query CanExecute, so Next and Previous reflect the new
            // flag.
            _navigationEnabled = true;

            RaiseToolbarCanExecuteChangedEvents();
        }

        private void HandleNavigationDisabled(WorkflowNavigationDisabledEvent message)
        {
            _navigationEnabled = false;

            RaiseToolbarCanExecuteChangedEvents();
        }


        /// <summary>
        /// Starts enabled, so Next and Previous work until a WorkflowNavigationDisabledEvent
        /// arrives.
        /// </summary>
        private bool _navigationEnabled = true;

        private void HandleWorkflowMessage(WorkflowMessage message)
        {
            // Only AdvanceToNextStep is acted on; ValidationPerformed, ErrorOccurred and any other
            // types fall through.
            switch (message.MessageType)
            {
                case WorkflowMessageType.AdvanceToNextStep:
                    AdvanceToNextStep();
                    break;
            }
        }

        /// <summary>
        /// Save the Workflow's state to allow the user to resume later.
        /// </summary>
        public void SaveState()
        {
            SaveWorkflowInstanceState();
        }

        /// <summary>
        /// Cancel the current Workflow, saving its state if the workflow engine has been initialized.
        /// </summary>
        public void CancelWorkflow()
        {
            // Before the engine has loaded and an instance exists there is nothing to serialize,
            // so cancelling saves nothing; nothing is abandoned here, so a saved instance can be
            // offered for resume later.
            if (IsWorkflowInitialized())
            {
                SaveState();
            }
        }

        private bool IsWorkflowInitialized()
        {
            return _workflowEngine != null && _workflowInstance != null;
        }

        /// <summary>
        /// Shows the finish text when the step after the current one is the EndStep; before an
        /// instance exists IsNextStepEnd returns false, so the normal text is shown.
        /// </summary>
        public string NextButtonText => IsNextStepEnd() ? _configuration.NextFinishedToolbarText : _configuration.NextToolbarText;

        public string PreviousButtonText => _configuration.BackToolbarText;

        private RelayCommand _nextStepCommand;
        /// <summary>
        /// Created lazily; the false argument is MvvmLight's keepTargetAlive, so the command holds
        /// its delegates weakly.
        /// </summary>
        public RelayCommand NextStepCommand => _nextStepCommand ?? (_nextStepCommand = new RelayCommand(AdvanceToNextStep, CanAdvanceToNextStep, false));

        private bool CanAdvanceToNextStep()
        {
            // Data validity is not part of CanExecute; invalid data is handled inside
            // AdvanceToNextStep instead.
            return _navigationEnabled;
        }

        /// <summary>
        /// Reached from the command and also from a WorkflowMessage of type AdvanceToNextStep.
        /// </summary>
        public void AdvanceToNextStep()
        {
            try
            {
                var isStepValid = ValidateStep();
                // The user stays on the page, and the timer rechecks every five seconds so errors
                // clear as fields are corrected.
                if (!isStepValid)
                {
                    //Autovalidate or show timer to autovalidate for correcting form fields
                    StartAutoValidation();
                    return;
                }
                StopAutoValidation();

                // Step forward 
                _workflowEngine.AdvanceToNextStep(_workflowInstance);
                if (_workflowInstance.IsCompleted)
                {
                    // A completed instance is not rendered again; it is stamped, queued for upload
                    // and announced instead.
                    CompleteWorkflowAndQueueForUpload();
                    return;
                }

                VisitCurrentStep();
            }
            catch (Exception e)
            {
                Logger.LogException(e, CarboniteLoggerHelper.GetBaseCarboniteAnnotation());
                Messaging.Send(
                    new DisplayAlertMessage(new DisplayAlertData("An unexpected error occurred.", e.Message, "OK")));
            }
        }

        private void StopAutoValidation()
        {
            _autovalidationTimerRunning = false;
        }

        private void StartAutoValidation()
        {
            // The flag keeps a second timer from starting while one is running, e.g. when Next is
            // tapped repeatedly on an invalid page.
            if(!_autovalidationTimerRunning)
            {
                _autovalidationTimerRunning = true;
                // Device.StartTimer repeats while the callback returns true, so TimedValidation's
                // return value decides whether ticks continue.
                Device.StartTimer(TimeSpan.FromSeconds(5), TimedValidation);
            }
        }

        private void VisitCurrentStep()
        {
            // Show the new view for this state and raise property changed events
            _workflowStepVisitor = new WorkflowStepVisitor(_workflowInstance.CurrentStep, _workflowPresenter,
                _workflowInstance);
            // The model accepts the visitor, which holds the current step, the presenter and the
            // instance it needs to render the step.
            _carbonModel.Accept(_workflowStepVisitor);
            RaiseToolbarItemsProperyChanged();
        }

        private void CompleteWorkflowAndQueueForUpload()
        {
            // The busy flag is not cleared here, so the screen stays busy after completion.
            SetIsBusyFlags(true, "Saving workflow for upload");
            
            // Metadata is set before submitting, so the queued instance carries it.
            SetMetaDataWorkflowInstance();

            SubmitWorkflow();

            Messaging.Send(new WorkflowCompletedEvent(_startableWorkflow.ModelPackageId, _startableWorkflow.ModelVersion,
                _workflowInstance.InitiationWorkflow.DomainInstanceId, _workflowInstance.Id, _workflow.Name, _workflow.DocumentType,
                _workflowInstance.InputParameters, _workflowInstance.OutputParameters));
        }

        private void SetMetaDataWorkflowInstance()
        {
            // Local time with its offset, so the completion moment is unambiguous.
            _workflowInstance.CompletedAt = DateTimeOffset.Now;
            _workflowInstance.CapturedBySubjectId = _subjectId;
            _workflowInstance.ProductPlatformId = ApplicationInformation.Current.ProductPlatformId;
            _workflowInstance.ApplicationVersionNumber = ApplicationInformation.Current.ApplicationVersion.ToString();
            _workflowInstance.CapturedByLogicalDeviceId = ApplicationInformation.Current.LogicalDeviceId.ToString();
            _workflowInstance.CapturedByDevicedId = ApplicationInformation.Current.DeviceId;
        }

        private bool IsNextStepEnd()
        {
            // Before initialization there is no current step to inspect.
            if (_workflowInstance == null) return false;

            //Base it on the current step. If state is DataCaptureState and the next step is the EndStep, then it's the last page.
            if (_workflowInstance.CurrentStep.StepDefinition is DataCaptureStep)
            {
                var step = (DataCaptureStep)_workflowInstance.CurrentStep.StepDefinition;
                return step.NextStep is EndStep;
            }

            // Only DataCaptureStep and WebServiceCallStep are checked; for any other step type the
            // as-cast yields null and the result is false.
            return (_workflowInstance.CurrentStep.StepDefinition as WebServiceCallStep)?.NextStep is EndStep;
        }

        private void SubmitWorkflow()
        {
            var workflowUploader = Container.Current.Resolve<WorkflowDataUploader>();
            if (workflowUploader == null)
            {
                // Thrown rather than returned, so AdvanceToNextStep's catch logs it and alerts the
                // user.
                throw new NullReferenceException("workflowUploader not found");                
            }

            //Enqueue the WorkflowInstance in memory and we'll work on it momentarily
            workflowUploader.SubmitWorkflow(_workflowInstance, _carbonModel);
        }

        private ValidationReport ValidateDataForStep(bool isAutoValidation = false)
        {
            try
            {
                var validationReport = _workflowEngine.Validate(_workflowInstance);
                // The message object is sent as its own MessagingCenter sender with the empty key.
                // Scrolling to the first error is turned off during timed validation, so the view
                // does not jump while the user is typing.
                MessagingCenter.Send(new WorkflowMessage
                {
                    MessageType = WorkflowMessageType.ValidationPerformed,
                    ValidationReport = validationReport,
                    ShouldScrollToFirstError = !isAutoValidation
                }, "");

                return validationReport;
            }
            catch (Exception e)
            {
                // A validation that throws is reported as ErrorOccurred and returned as null.
                MessagingCenter.Send(new WorkflowMessage { MessageType = WorkflowMessageType.ErrorOccurred, Message = e.Message }, "");
                return null;
            }
        }

        private bool ValidateStep(bool isAutoValidation = false)
        {
            var validationReport = ValidateDataForStep(isAutoValidation);
            // Null (validation threw) and IsDataValid false both count as invalid, so either one
            // starts revalidation in AdvanceToNextStep.
            return validationReport != null && validationReport.IsDataValid;
        }

        private bool TimedValidation()
        {
            // The flag was cleared by StopAutoValidation or Cleanup; returning false ends the
            // timer.
            if (!_autovalidationTimerRunning)
                return false;

            var isStepValid = ValidateStep(true);
            if (isStepValid)
            {
                StopAutoValidation();
            }
            // True while the step is still invalid, so the timer ticks again in five seconds; once
            // the step is valid the flag is cleared and false ends the timer.
            return !isStepValid; // keep running
        }

        private RelayCommand _previousStepCommand;

        public RelayCommand PreviousStepCommand => _previousStepCommand ?? (_previousStepCommand = new RelayCommand(MoveBackToPreviousStep, CanMoveBackToPreviousStep, false));

        private bool _previousStepCommandVisible;

        public bool PreviousStepCommandVisible
        {
            get { return _previousStepCommandVisible; }
            set
            {
                _previousStepCommandVisible = value;
                RaisePropertyChanged(nameof(PreviousStepCommandVisible));
            }
        }

        private bool CanMoveBackToPreviousStep()
        {
            // False until the engine exists; after that the engine decides, and disabled
            // navigation also blocks going back.
            var canMoveBackPage = (_workflowEngine?.IsBackStepPossible(_workflowInstance) ?? false) && _navigationEnabled;

            // Visibility is updated as a side effect of CanExecute, so every
            // RaiseCanExecuteChanged on PreviousStepCommand also refreshes whether the button is
            // shown.
            PreviousStepCommandVisible = canMoveBackPage;

            return canMoveBackPage;
        }

        public void MoveBackToPreviousStep()
        {
            try
            {
                // Moving back does not validate the current page; as with advancing, the engine's
                // StateChanged persists the instance.
                _workflowEngine.BackToPreviousStep(_workflowInstance);
                VisitCurrentStep();
            }
            catch (Exception e)
            {
                Logger.LogException(e, CarboniteLoggerHelper.GetBaseCarboniteAnnotation());
                Messaging.Send(
                    new DisplayAlertMessage(new DisplayAlertData("An unexpected error occurred.", e.Message, "OK")));
            }
        }

        private void RaiseToolbarItemsProperyChanged()
        {
            // Next's CanExecute depends only on navigation being enabled, so only its text is
            // refreshed here, while Previous depends on the current step.
            RaisePropertyChanged(() => NextButtonText);
            PreviousStepCommand.RaiseCanExecuteChanged();
        }

        private void RaiseToolbarCanExecuteChangedEvents()
        {
            NextStepCommand.RaiseCanExecuteChanged();
            PreviousStepCommand.RaiseCanExecuteChanged();
        }

        private void SetLocationOnWorkflowInstance()
        {
            // With no location supplied, the instance's coordinates are left untouched.
            if (_startedLocation == null) return;
            _workflowInstance.Latitude = _startedLocation.Latitude;
            _workflowInstance.Longitude = _startedLocation.Longitude;
        }

        private async Task InitializeEngine()
        {
            // The stream is disposed as soon as the engine is built, so everything used afterwards
            // comes from the engine and its Model.
            using (var carbonModelStream = await _startableWorkflow.WorkflowSupplier.GetWorkflowStream().ConfigureAwait(false))
                {
                _workflowEngine = new WorkflowEngine(carbonModelStream);
                _carbonModel = _workflowEngine.Model;
            }

            // Handle the new state event so we can react to new states
            _workflowEngine.StateChanged += WorkflowEngineOnStateChanged;

            // With a WorkflowName set, the last available workflow whose Name matches it exactly
            // (ordinal, case-sensitive) is chosen; with a blank name the last available workflow
            // is. E.g. for A, B, C a blank name selects C and "B" selects B. With no match
            // _workflow stays null.
            foreach (var availableWorkflow in _workflowEngine.AvailableWorkflows)
            {
                // Load the new CarbonModel with the Workflow
                if (!string.IsNullOrWhiteSpace(_startableWorkflow.WorkflowName))
                {
                    if (availableWorkflow.Name.Equals(_startableWorkflow.WorkflowName))
                    {
                        _workflow = availableWorkflow;
                    }
                }
                else
                {
                    _workflow = availableWorkflow;
                }
            }
        }

        private void WorkflowEngineOnStateChanged(object sender, WorkflowStateChangedEventArgs workflowStateChangedEventArgs)
        {
            switch (workflowStateChangedEventArgs.TypeOfChange)
            {
                // Progressing and stepping back each persist the state, so an interrupted form
                // can be resumed from its latest page. The engine reports the start from inside
                // StartWorkflow, before this view model holds the instance, so it is not saved here.
                case WorkflowStateChangeType.CurrentStepChanged:
                    // The engine supplies the serialized state, so it is saved without serializing
                    // the instance again.
                    var serializedInstance = workflowStateChangedEventArgs.SerializedState;
                    SaveWorkflowInstanceState(serializedInstance);
                    break;
                default:
                    break;
            }
        }

        private void SaveWorkflowInstanceState(string serializedState = null)
        {
            // Null or blank state, as passed by SaveState, is produced by serializing the current
            // instance.
            if(string.IsNullOrWhiteSpace(serializedState))
                serializedState = _workflowEngine.SerializeToJson(_workflowInstance);

            // Saved under the metadata from GetCarbonWorkflowItemMeta, which needs the model, the
            // workflow and the instance to be set.
            _carbonWorkflowManagementService.UpdateOrCreateWorkflowInstanceState(GetCarbonWorkflowItemMeta(), serializedState);
        }

        private void OnWorkflowInstanceCreated(bool isResuming)
        {
            // This may be called off the UI thread, e.g. from the initialization task, so
            // rendering is marshalled to the main thread.
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    VisitCurrentStep();

                    SetIsBusyFlags(false);
                    RaisePropertyChanged(()=>WorkflowTitle);
                }
                catch (Exception e)
                {
                    Logger.LogException(e, CarboniteLoggerHelper.GetBaseCarboniteAnnotation());
                    // Resume failures get an extra hint to discard the saved instance.
                    var extra = isResuming
                        ? "If this problem persists please try discarding the partially completed workflow."
                        : "";
                    Messaging.Send(
                        new DisplayAlertMessage(new DisplayAlertData("An unexpected error occurred.",
                            "Please close the workflow by pressing the Back button, then retry the operation. " + extra,
                            "OK")));
                }
            });
        }

        private void StartOrResumeWorkflow()
        {
            try
            {
                // Both cases skip the lookup and go straight to a new instance, which also
                // abandons any saved one.
                if (_forceNewInstance || !_resumeAllowed)
                {
                    StartNewWorkflowInstance();
                    return;
                }

                SetIsBusyFlags(true, "Looking for in-progress workflow");
                
                var partialInstance = _carbonWorkflowManagementService.GetInProgressWorkflow(_startableWorkflow.ModelPackageId, _startableWorkflow.WorkflowName);
                if (partialInstance == null)
                {
                    StartNewWorkflowInstance();
                    return;
                }

                string alertMessage = "A partially completed workflow was found.";
                // DateTimeOffset.MinValue means no start date is known, so the shorter message is
                // kept; otherwise the start is shown in local time with the general short date and
                // time format.
                if (partialInstance.DateStarted != DateTimeOffset.MinValue)
                {
                    alertMessage = "A partially completed workflow that was started on " +
                                   partialInstance.DateStarted.ToLocalTime().ToString("g") +
                                   " was found.";
                }

                var alertData = new DisplayAlertData("Partial Workflow Exists", alertMessage + " \nDo you want to attempt to resume this instance, or discard it and create a new one?", "Resume", "Discard");
                // Resume leads to ResumeExistingWorkflowInstance and Discard to
                // StartNewWorkflowInstance, which abandons the saved instance.
                DisplayAlertHelper.PromptUserOnMainThread(Application.Current.MainPage, alertData,
                    ResumeExistingWorkflowInstance, StartNewWorkflowInstance);
            }
            catch (Exception e)
            {
                // Exceptions from the lookup or the prompt setup are alerted here; this runs on
                // the initialization task, so ClearBusyAndAlert returns to the main thread.
                Logger.LogException(e, CarboniteLoggerHelper.GetBaseCarboniteAnnotation());
                ClearBusyAndAlert(e);
            }
        }

        private void ResumeExistingWorkflowInstance()
        {
            var partialInstance = _carbonWorkflowManagementService.GetWorkflowInstanceStateJson(_startableWorkflow.ModelPackageId, _startableWorkflow.WorkflowName);
            // An in-progress record may exist without usable state JSON; a new instance is started
            // instead.
            if (string.IsNullOrEmpty(partialInstance))
            {
                StartNewWorkflowInstance();
                return;
            }

            try
            {
                SetIsBusyFlags(true, "Resuming workflow");
                // The loaded instance replaces any existing one, and its coordinates are then
                // overwritten with this session's starting location.
                _workflowInstance = _workflowEngine.Load(partialInstance);
                SetLocationOnWorkflowInstance();
                OnWorkflowInstanceCreated(true);                
            }
            catch (Exception e)
            {
                Logger.LogException(e, CarboniteLoggerHelper.GetBaseCarboniteAnnotation());
                // A state that fails to load is not retried; starting a new instance abandons it.
                StartNewWorkflowInstance();
            }
        }

        private void StartNewWorkflowInstance()
        {
            SetIsBusyFlags(true, "Starting new workflow");
            // Abandoning first means the force-new and discard paths both drop the saved instance
            // before a new one exists.
            DeletePartialWorkflow();
            // The defaults must be in the dictionary before StartWorkflow receives it.
            AddDefaultInputParameters();
            _workflowInstance = _workflowEngine.StartWorkflow(_workflow, _inputParameters);
            SetLocationOnWorkflowInstance();
            // WorkflowEngineOnStateChanged does not persist the engine's start event, so the new
            // instance is registered here, after StartWorkflow has assigned _workflowInstance and
            // its Id.
            _carbonWorkflowManagementService.StartWorkflow(GetCarbonWorkflowItemMeta());
            OnWorkflowInstanceCreated(false);
        }

        private CarbonWorkflowItemMeta GetCarbonWorkflowItemMeta()
        {
            return new CarbonWorkflowItemMeta
            {
                WorkflowInitiationName = _startableWorkflow.WorkflowName,
                DisplayName = _startableWorkflow.DisplayName,
                ModelPackageId = _carbonModel.PackageId,
                WorkflowInitiationId = _workflow.DomainInstanceId,
                WorkflowInstanceId = _workflowInstance.Id
            };
        }

        private void DeletePartialWorkflow()
        {
            try
            {
                // A failure to abandon is only logged, so starting the new instance still goes
                // ahead.
                _carbonWorkflowManagementService.AbandonInProgressWorkflow(_startableWorkflow.ModelPackageId, _startableWorkflow.WorkflowName);
            }
            catch (Exception e)
            {
                Logger.LogException(e, CarboniteLoggerHelper.GetBaseCarboniteAnnotation());
            }
        }

        private void AddDefaultInputParameters()
        {
            // Skipped when the caller already supplied UserLoginId or no subject is logged in, so
            // a caller's value is never replaced and Add never meets a duplicate key.
            if (_inputParameters.ContainsKey("UserLoginId") || string.IsNullOrEmpty(Oxide.Oxide.LoggedInSubjectId)) return;

            // Guid.Parse throws FormatException for a subject id that is not a GUID; the value is
            // stored as a Guid, not as the string.
            var id = Guid.Parse(Oxide.Oxide.LoggedInSubjectId);
            _inputParameters.Add("UserLoginId", id);
        }
    }
}
