/*
 * Hosts a multi-step workflow as a page. The constructor checks the subject id and subscribes to
 * workflow messages. It then creates a stack layout, a WorkflowPresenter that receives it, and a
 * WorkflowViewModel that receives the presenter, and builds a grid holding the content, a
 * previous/next toolbar, a busy overlay and a Close label, all bound to the view model. Callers
 * must call Initialize afterwards to start the view model. Incoming messages drive the page:
 * validation results, alerts, saving, scrolling, and closing on cancel or completion. Closing
 * unsubscribes, cleans up the view model and pops the page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Xamarin.Forms;
using CalveTor.Beryllium.ArgumentValidation;
using CalveTor.Carbon;
using CalveTor.Nitrogen.Camera;
using CalveTor.Nitrogen.Camera.Messages;
using CalveTor.Nitrogen.Carbonite.Portable.Controls;
using CalveTor.Nitrogen.Carbonite.Portable.Dtos;
using CalveTor.Nitrogen.Carbonite.Portable.Helpers;
using CalveTor.Nitrogen.Carbonite.Portable.Messages;
using CalveTor.Nitrogen.Carbonite.Portable.Presenters;
using CalveTor.Nitrogen.Carbonite.Portable.Services;
using CalveTor.Nitrogen.Carbonite.Portable.ViewModels;
using CalveTor.Nitrogen.Common;
using CalveTor.Nitrogen.Common.Contracts;
using CalveTor.Nitrogen.Common.Contracts.Dtos;
using CalveTor.Nitrogen.Common.Data;
using CalveTor.Nitrogen.Common.Diagnostic;
using CalveTor.Nitrogen.Common.ExtensionMethods;
using CalveTor.Nitrogen.Common.Helpers;
using CalveTor.Nitrogen.Common.Location.Contracts;
using CalveTor.Nitrogen.Oxide;


namespace CalveTor.Nitrogen.Carbonite.Portable.Views
{
    /// <summary>
    /// Page whose navigation buttons, title and busy overlay are all bound to one
    /// WorkflowViewModel.
    /// </summary>
    public class WorkflowView : ContentPage
    {
        /// <summary>
        /// Stack layout handed to the presenter and placed across the top two rows of the main
        /// grid.
        /// </summary>
        protected StackLayout Container;
        protected WorkflowPresenter Presenter;
        /// <summary>
        /// Also the page's BindingContext, so bindings without an explicit source resolve against
        /// it.
        /// </summary>
        readonly WorkflowViewModel _workflowViewModel;

        /// <summary>
        /// Set to true by the constructor; when true, the ValidationPerformed case passes every
        /// validation report to the presenter.
        /// </summary>
        public bool DisplayValidationErrorsOnPage { get; set; }
        /// <summary>
        /// Set to false by the constructor; a validation alert needs this, an invalid report and
        /// the message's own DisplayValidationAlert flag all true.
        /// </summary>
        public bool DisplayValidationErrorAlert { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="WorkflowView"/> class.
        /// </summary>
        /// <param name="startableWorkflow">Startable workflow.</param>
        /// <param name="currentLocation">Current location.</param>
        /// <param name="inputParameters">Input parameters.</param>
        /// <param name="subjectId">Subject id.</param>
        public WorkflowView(StartableWorkflowViewModel startableWorkflow, ITrackingLocation currentLocation, Dictionary<string, object> inputParameters, string subjectId) : this(startableWorkflow, WorkflowExperienceConfiguration.Default, currentLocation, inputParameters, subjectId)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WorkflowView"/> class.
        /// </summary>
        /// <param name="startableWorkflow">Startable workflow.</param>
        /// <param name="configuration">Configuration.</param>
        /// <param name="currentLocation">Current location.</param>
        /// <param name="inputParameters">Input parameters.</param>
        /// <param name="subjectId">Subject id.</param>
        public WorkflowView(StartableWorkflowViewModel startableWorkflow, WorkflowExperienceConfiguration configuration, ITrackingLocation currentLocation, Dictionary<string, object> inputParameters, string subjectId, bool forceNewInstances = false)
        {
            // Runs first, ahead of subscribing and building any UI.
            subjectId.Validate(nameof(subjectId)).IsNotNullOrWhiteSpace();

            DisplayValidationErrorAlert = false;
            DisplayValidationErrorsOnPage = true;

            // From here until CleanupPage unsubscribes, this page reacts to workflow messages.
            SubscribeToMessages();

            var outerLayout = new StackLayout();
            outerLayout.ApplyTypeAndCarbonNameAsStyleId("OuterWorkflowStackLayout");
            Container = outerLayout;
            // The presenter has to exist before the view model, which takes it as a constructor
            // argument.
            Presenter = new WorkflowPresenter(Container);

            _workflowViewModel = new WorkflowViewModel(startableWorkflow, Presenter, currentLocation, configuration, inputParameters, subjectId, forceNewInstances);
            var stylingService = global::CalveTor.Nitrogen.Common.Data.Container.Container.Current.Resolve<IStylingResourceService>();
            // The grid adds Container as a child and binds the overlay directly to
            // _workflowViewModel, so both must be assigned before this call.
            var mainGrid = BuildMainGrid();
            mainGrid.Padding = stylingService.GetDefaultPagePadding();
            Content = mainGrid;
            // The toolbar buttons' source-less bindings resolve once this is set.
            BindingContext = _workflowViewModel;

            // Keeps the page title in step with the view model's WorkflowTitle.
            this.SetBinding(TitleProperty, new Binding(nameof(_workflowViewModel.WorkflowTitle), BindingMode.OneWay));
        }

        /// <summary>
        /// Kept out of the constructor, so the view model only starts when the caller invokes this.
        /// </summary>
        public void Initialize()
        {
            _workflowViewModel.Initialize();
        }

        #region UI Components
        /// <summary>
        /// Rows are auto, star and a fixed 50; columns are star and auto. Content spans rows 0–1,
        /// the toolbar fills row 2 and the overlay covers all three rows. The Close label sits in
        /// row 0, column 1, over the content's top-right corner. Later children are drawn on top,
        /// so the overlay covers the content and toolbar, and the Close label stays above the
        /// overlay.
        /// </summary>
        Grid BuildMainGrid()
        {
            var grid = new Grid { Padding = 0, RowSpacing = 0 };
            try
            {
                // Binds to a DisplayBackgroundColor property on the page itself. Any exception
                // from setting this binding is ignored, leaving the grid's default background.
                grid.SetBinding(BackgroundColorProperty, new Binding("DisplayBackgroundColor", source: this));
            }
            catch (Exception) { }
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50, GridUnitType.Absolute) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            grid.Children.Add(Container, 0, 0);
            Grid.SetRowSpan(Container, 2);
            Grid.SetColumnSpan(Container, 2);

            var toolbarGrid = BuildToolbar();
            grid.Children.Add(toolbarGrid, 0, 2);
            Grid.SetColumnSpan(toolbarGrid, 2);

            var overlayGrid = GetActivityIndicatorGrid();
            grid.Children.Add(overlayGrid, 0, 0);
            Grid.SetRowSpan(overlayGrid, 3);
            Grid.SetColumnSpan(overlayGrid, 2);

            var closeLabel = GetCloseLabel();
            grid.Children.Add(closeLabel, 1, 0);

            return grid;
        }


        /// <summary>
        /// Tapping calls OnBackButtonPressed, so Close behaves like the hardware back button: it
        /// closes an open camera or asks before closing.
        /// </summary>
        Label GetCloseLabel()
        {
            var label = new Label
            {
                Text = "Close"
            };
            label.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => { this.OnBackButtonPressed(); }) });
            label.ApplyTypeAndCarbonNameAsStyleId("HeaderCloseLabel");

            return label;
        }

        /// <summary>
        /// Shown only while IsBusy is true. The four rows (star, auto, 50, star) put the label and
        /// spinner between two equal stretches, which centres them vertically. A gray stack layout
        /// spans all four rows as the backdrop.
        /// </summary>
        Grid GetActivityIndicatorGrid()
        {
            var grid = new Grid { Padding = 0, RowSpacing = 0 };
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50, GridUnitType.Absolute) });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            grid.SetBinding(IsVisibleProperty, new Binding(nameof(_workflowViewModel.IsBusy), source: _workflowViewModel));
            grid.BackgroundColor = Color.Transparent;

            var overlayLayout = new StackLayout { BackgroundColor = Color.Gray };
            grid.Children.Add(overlayLayout, 0, 0);
            Grid.SetRowSpan(overlayLayout, 4);

            var busyLabel = new Label();
            busyLabel.SetBinding(Label.TextProperty, new Binding(nameof(_workflowViewModel.IsBusyDescription), source: _workflowViewModel));
            busyLabel.BackgroundColor = Color.Transparent;
            busyLabel.TextColor = Color.White;
            busyLabel.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
            busyLabel.HorizontalTextAlignment = TextAlignment.Center;
            grid.Children.Add(busyLabel, 0, 1);

            var activityIndicator = new ActivityIndicator();
            activityIndicator.SetBinding(ActivityIndicator.IsRunningProperty, new Binding(nameof(_workflowViewModel.IsBusy), source: _workflowViewModel));
            grid.Children.Add(activityIndicator, 0, 2);

            return grid;
        }

        /// <summary>
        /// Two equal columns: previous on the left, next on the right.
        /// </summary>
        Grid BuildToolbar()
        {
            var grid = new Grid();
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            grid.ApplyTypeAndCarbonNameAsStyleId("CarbonToolbarGrid");
            var previousButton = CreateToolbarButton(nameof(_workflowViewModel.PreviousButtonText), nameof(_workflowViewModel.PreviousStepCommand), "PreviousWorkflowNavigationButton");
            var nextButton = CreateToolbarButton(nameof(_workflowViewModel.NextButtonText), nameof(_workflowViewModel.NextStepCommand), "NextWorkflowNavigationButton");
            grid.Children.Add(previousButton, 0, 0);
            grid.Children.Add(nextButton, 1, 0);

            return grid;
        }

        /// <summary>
        /// The command path also gives the visibility path, e.g. "NextStepCommand" becomes
        /// "NextStepCommandVisible". None of the bindings names a source, so all three resolve
        /// against the page's BindingContext.
        /// </summary>
        Button CreateToolbarButton(string buttonTextBinding, string commandBinding, string styleId)
        {
            var button = new CarbonButton();
            button.SetBinding(Button.CommandProperty, new Binding(commandBinding));
            button.SetBinding(Button.TextProperty, new Binding(buttonTextBinding));
            button.SetBinding(VisualElement.IsVisibleProperty, new Binding(commandBinding + "Visible"));
            button.HorizontalOptions = LayoutOptions.FillAndExpand;
            button.ApplyTypeAndCarbonNameAsStyleId(styleId);
            return button;
        }
        #endregion

        /// <summary>
        /// Waits 100 ms, then unsubscribes before cleaning up the view model. Exceptions are
        /// logged, not rethrown, so callers awaiting this never see a failure.
        /// </summary>
        public async Task CleanupPage()
        {
            try
            {
                await Task.Delay(100);
                UnsubscribeFromMessages();
                _workflowViewModel?.Cleanup();
            }
            catch (Exception e)
            {
                Logger.LogException(e, annotation: CarboniteLoggerHelper.GetBaseCarboniteAnnotation());
            }
        }

        #region Subscribe and HandleEvents

        private void SubscribeToMessages()
        {
            Messaging.Subscribe<WorkflowMessage>(this, HandleWorkflowMessage);
            Messaging.Subscribe<WorkflowSaveProgressRequestedEvent>(this, HandleWorkflowSaveProgressRequested);
            Messaging.Subscribe<WorkflowCompletedEvent>(this, HandleWorkflowCompletedEvent);
            Messaging.Subscribe<WorkflowScrollCommand>(this, HandleWorkflowScrollCommand);
        }

        void UnsubscribeFromMessages()
        {
            Messaging.Unsubscribe<WorkflowMessage>(this);
            Messaging.Unsubscribe<WorkflowSaveProgressRequestedEvent>(this);
            Messaging.Unsubscribe<WorkflowCompletedEvent>(this);
            Messaging.Unsubscribe<WorkflowScrollCommand>(this);
        }

        private void HandleWorkflowScrollCommand(WorkflowScrollCommand command)
        {
            // Passes the element from the command straight to the presenter.
            Presenter.ScrollToElement(command.Element, true);
        }

        private void HandleWorkflowSaveProgressRequested(WorkflowSaveProgressRequestedEvent e)
        {
            // The null-conditional makes this a no-op if the view model is absent.
            _workflowViewModel?.SaveState();
        }

        void HandleWorkflowCompletedEvent(WorkflowCompletedEvent message)
        {
            // The async lambda runs as a fire-and-forget delegate on the UI thread, so the
            // try/catch keeps its exceptions from escaping unobserved.
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    await OnWorkflowCompleted();
                }
                catch (Exception e)
                {
                    Logger.LogException(e, annotation: CarboniteLoggerHelper.GetBaseCarboniteAnnotation());
                }
            });
        }

        void HandleWorkflowMessage(WorkflowMessage message)
        {
            // Same main-thread dispatch and logging as the completion handler, since most cases
            // show alerts or navigate.
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    await HandleWorkflowMessageAsync(message);
                }
                catch (Exception e)
                {
                    Logger.LogException(e, annotation: CarboniteLoggerHelper.GetBaseCarboniteAnnotation());
                }
            });
        }

        async Task HandleWorkflowMessageAsync(WorkflowMessage message)
        {
            // Message types without a case here are ignored.
            switch (message.MessageType)
            {
                case WorkflowMessageType.ValidationPerformed:
                    // Joins each report line's Message with newlines, so a report with two lines
                    // gives a two-line alert body.
                    if (!message.ValidationReport.IsDataValid && DisplayValidationErrorAlert && message.DisplayValidationAlert)
                    {
                        var validationLines = string.Join("\n", message.ValidationReport.Lines.Select(v => v.Message));
                        await DisplayAlert("Data Validation", validationLines, "OK");
                    }

                    // Independent of the alert and of IsDataValid: with the flag set, valid
                    // reports reach the presenter too.
                    if (DisplayValidationErrorsOnPage)
                        Presenter.DisplayValidationResult(message.ValidationReport, message.ShouldScrollToFirstError);
                    break;
                case WorkflowMessageType.IncorrectBarcodeScanned:
                    await this.DisplayAlert("Unexpected Barcode Type", message.Message, "OK");
                    break;
                case WorkflowMessageType.CancelledBarcodeScanned:
                    await this.DisplayAlert("Cancelled Barcode Scan", message.Message, "OK");
                    break;
                case WorkflowMessageType.Notification:
                    // A null Message is shown as empty text.
                    await this.DisplayAlert("Notification", message.Message ?? "", "OK");
                    break;
                case WorkflowMessageType.WorkflowCancelled:
                    // Cancels before CleanAndRemoveModal, whose CleanupPage calls the view model's
                    // Cleanup.
                    _workflowViewModel?.CancelWorkflow();
                    await CleanAndRemoveModal();

                    break;
                case WorkflowMessageType.ErrorOccurred:
                    // The message's detail text is appended to the fixed apology.
                    await DisplayAlert("Ouch!",
                        "Something went wrong unexpectedly. Please retry the operation. More detail: " + message.Message, "OK");
                    break;
            }
        }

        /// <summary>
        /// Waits 10 ms, then runs CleanupPage (which waits a further 100 ms), then pops a
        /// WorkflowView from the navigation stack if one is on it.
        /// </summary>
        async Task CleanAndRemoveModal()
        {
            await Task.Delay(10);
            await CleanupPage();
            await NavigationHelper.PopIfOnStackAsync<WorkflowView>();
        }

        #endregion

        #region Completing/Closing Carbon
        async Task OnWorkflowCompleted()
        {
            await CleanAndRemoveModal();
        }

        #endregion

        #region Factory Methods
        /// <summary>
        /// Searches the running application's assembly for a manifest resource whose name ends with
        /// workflowFileName. The match is by suffix, so "a.json" also matches a name ending in
        /// "data.json", and the first match wins. With no match it logs an error and returns null.
        /// It passes a null location, which the shorter constructor pairs with the default
        /// configuration.
        /// </summary>
        public static WorkflowView CreateFromEmbeddedResourceFile(string workflowFileName, string workflowName, Dictionary<string, object> inputParameters)
        {
            var resources = Application.Current.GetType().GetTypeInfo().Assembly.GetManifestResourceNames();

            if (!resources.Any(r => r.EndsWith(workflowFileName)))
            {
                Logger.LogError($"Could not find expected Carbon resource: {workflowFileName}.", annotation: CarboniteLoggerHelper.GetBaseCarboniteAnnotation());
                return null;
            }

            var resourceName = resources.First(r => r.EndsWith(workflowFileName));

            var startableWorkflow =
                new StartableWorkflowViewModel()
                {
                    WorkflowFileName = resourceName,
                    WorkflowName = workflowName,
                };
            startableWorkflow.WorkflowSupplier = new WorkflowSupplier(startableWorkflow.WorkflowFileName);

            // The logged-in subject id must be non-blank, or the constructor's validation rejects
            // it.
            return new WorkflowView(startableWorkflow, null, inputParameters, Nitrogen.Oxide.Oxide.LoggedInSubjectId);
        }

        /// <summary>
        /// Uses the file name as given, without the resource lookup or any existence check done by
        /// CreateFromEmbeddedResourceFile.
        /// </summary>
        public static WorkflowView CreateFromFile(string workflowFileName, string workflowName, Dictionary<string, object> inputParameters)
        {
            var startableWorkflow =
                new StartableWorkflowViewModel()
                {
                    WorkflowFileName = workflowFileName,
                    WorkflowName = workflowName,
                };
            startableWorkflow.WorkflowSupplier = new WorkflowSupplier(startableWorkflow.WorkflowFileName);

            return new WorkflowView(startableWorkflow, null, inputParameters, Nitrogen.Oxide.Oxide.LoggedInSubjectId);
        }

        #endregion

        #region Back Button
        /// <summary>
        /// Always returns true, which tells the platform not to pop the page itself. Closing
        /// happens only through the camera message or the confirmed close path.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            if (IsCameraOpen)
            {
                CloseCamera();
            }
            else
            {
                ConfirmAndCloseWorkflow();
            }
            return true;
        }

        private void ConfirmAndCloseWorkflow()
        {
            var alertData = new DisplayAlertData("Closing Workflow", "If you close the workflow you can resume it again later.\nAre you sure you want to close the current workflow?", "Yes", "No");

            // CloseWorkflow is passed as the action to run for the prompt.
            this.PromptUserOnMainThread(alertData, CloseWorkflow);
        }

        private void CloseWorkflow()
        {
            // Sends a WorkflowCancelled message, the type that HandleWorkflowMessageAsync answers
            // by cancelling and closing the page. The message object is passed as the sender, with
            // an empty message name.
            Xamarin.Forms.MessagingCenter.Send(new WorkflowMessage()
            {
                MessageType = WorkflowMessageType.WorkflowCancelled
            }, "");
        }

        void CloseCamera()
        {
            // Uses "CancelCamera" as the message name.
            Xamarin.Forms.MessagingCenter.Send(new CancelCameraMessage(), "CancelCamera");
        }

        /// <summary>
        /// True when a page whose exact type is CameraPage (not a subclass) is on the main page's
        /// navigation stack.
        /// </summary>
        bool IsCameraOpen => Application.Current.MainPage.Navigation.NavigationStack.FirstOrDefault(x => x.GetType() == typeof(CameraPage)) != null;

        #endregion
    }
}
