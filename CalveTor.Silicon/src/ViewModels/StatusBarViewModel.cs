/*
 * Backs the status bar: the logged-in user's greeting and selected stockyard, counts of pending,
 * failed and uploaded workflows, and a bar colour and flag that reflect connectivity. The
 * constructor resolves the connectivity, workflow and user services from the container and fills
 * everything once. After that, the public Handle methods refresh only the part each event touches,
 * and the stockyard events re-query whether the stockyard command can run. Commands are created on
 * first read and cached; they send page-change or prompt messages or show a connectivity alert.
 */
using System;
using System.Linq;
using System.Text;
using GalaSoft.MvvmLight.Command;
using CalveTor.Nitrogen.Carbonite.Portable.Contracts;
using CalveTor.Nitrogen.Carbonite.Portable.Dtos;
using CalveTor.Nitrogen.Carbonite.Portable.Messages;
using CalveTor.Nitrogen.Common;
using CalveTor.Nitrogen.Common.Contracts;
using CalveTor.Nitrogen.Common.Contracts.Dtos;
using CalveTor.Nitrogen.Common.Contracts.Messages.Events;
using CalveTor.Nitrogen.Common.Data;
using CalveTor.Nitrogen.Common.Data.Container;
using CalveTor.Nitrogen.Common.Helpers;
using CalveTor.Silicon.Common;
using CalveTor.Silicon.Common.Contracts;
using CalveTor.Silicon.Common.Contracts.Messages.Command;
using CalveTor.Silicon.Common.Contracts.Messages.Event;
using CalveTor.Silicon.Views;
using Xamarin.Forms;

namespace CalveTor.Silicon.ViewModels
{
    public class StatusBarViewModel : SiliconViewModelBase
    {
        private readonly IConnectivityService _connectivityService;
        private readonly ICarbonWorkflowManagementService _carbonWorkflowManagementService;
        private readonly IUserManagementService _userManagementService;
        private string _userDisplayName;
        private string _stockYardDisplayName;
        private string _totalFailingWorkflowText;
        private string _totalUploadedWorkflowText;
        private string _totalPendingWorkflowText;
        private Color _uploadBarBackgroundColor;
        private bool _isDisconnected;
        private bool _shouldShowToolbarIcon;
        /// <summary>
        /// Created lazily by their properties; _stockYardChangeCommand stays null until
        /// StockYardChangeCommand is first read.
        /// </summary>
        private RelayCommand _displayWorkflowUploadInformationCommand;
        private RelayCommand _stockYardChangeCommand;
        private RelayCommand _displayRequestConnectivityInfoCommand;

        public StatusBarViewModel()
        {
            _connectivityService = Container.Current.Resolve<IConnectivityService>();
            _carbonWorkflowManagementService = Container.Current.Resolve<ICarbonWorkflowManagementService>();
            _userManagementService = Container.Current.Resolve<IUserManagementService>();

            // Both calls read the services resolved above, so they must stay after the resolves.
            SetUploadBarBackgroundColor();
            Refresh();
        }

        private void SetUploadBarBackgroundColor()
        {
            // Default colour when connected; when disconnected, the styling service is resolved
            // only then and its ComplementaryRed is used instead.
            Color colour = SiliconStylingResourceBase.UserStatusBarStackColor;

            if (!_connectivityService.IsConnected)
            {
                IStylingResourceService stylingSvc = Container.Current.Resolve<IStylingResourceService>();
                colour = stylingSvc.ComplementaryRed;
            }

            // IsDisconnected and the colour are set together on each call, so bindings on either
            // stay in step.
            IsDisconnected = !_connectivityService.IsConnected;
            UploadBarBackgroundColor = colour;
        }

        public void Refresh()
        {
            UpdateUserInformation();
            SetWorkflowCount();
        }

        private void SetWorkflowCount()
        {
            // With no workflow service the three count texts keep their previous values, which are
            // null when this runs from the constructor.
            if (_carbonWorkflowManagementService == null)
            {
                return;
            }

            CarbonWorkflowUploadStatistics stats = _carbonWorkflowManagementService.GetCarbonWorkflowUploadStatistics();
            // Pending adds both waiting stages: 3 awaiting upload and 2 awaiting verification give
            // "5 Pending".
            TotalPendingWorkflowText = String.Format("{0} Pending", stats.PendingUploadCount + stats.PendingUploadVerificationCount);
            TotalFailingWorkflowText = String.Format("{0} Failed", stats.ErrorUploadCount);
            TotalUploadedWorkflowText = String.Format("{0} Uploaded", stats.UploadedCount);
        }

        private void UpdateUserInformation()
        {
            CalveTor.Silicon.Common.Contracts.Dtos.User loggedInUser = _userManagementService.GetLoggedInUser();

            // With no user the stockyard text is left as it was, so it can still show an earlier
            // value.
            if (loggedInUser == null)
            {
                UserDisplayName = "Please Login";
                return;
            }

            UserDisplayName = $"Hi, {loggedInUser.DisplayName}";

            // Outside Production the greeting carries the environment enum's name in parentheses
            // after the display name.
            if (ShouldDisplayEnvironment == false)
            {
                UserDisplayName = $"Hi, {loggedInUser.DisplayName}";
            }
            else
            {
                UserDisplayName = $"Hi, {loggedInUser.DisplayName} ({Environment})";
            }




            // GetSelectedStockyard is called again below for the name; a null here stops before
            // that second call.
            if (loggedInUser.GetSelectedStockyard() == null)
            {
                StockYardDisplayName = "Please select a location";
                return;
            }

            StockYardDisplayName = loggedInUser.GetSelectedStockyard().DisplayName;
        }

        private void RaiseStockYardButtonPropertiesChangedOnUiThread()
        {
            // CanExecuteChanged is raised on the main thread, and the null check skips it when
            // StockYardChangeCommand has not been read yet.
            Device.BeginInvokeOnMainThread(() => { _stockYardChangeCommand?.RaiseCanExecuteChanged(); });
        }



        public bool ShouldDisplayEnvironment
        {
            // True for every environment except Production.
            get { return !(ApplicationInformation.Current.Environment == AppEnvironment.Production); }
        }

        public String Environment { get { return ApplicationInformation.Current.Environment.ToString(); } }

        /// <summary>
        /// These static private properties call AssetResourceHelper on every read, so each public
        /// image getter asks the helper again rather than keeping a value.
        /// </summary>
        private static ImageSource _toolbarIcon
        {
            get { return AssetResourceHelper.GetImageSource("toolbar_logo.png"); }
        }

        public ImageSource ToolbarIcon
        {
            get { return _toolbarIcon; }
        }

        private static ImageSource _pendingWorkflowImage
        {
            get { return AssetResourceHelper.GetImageSource(@"workflow_pending_icon.png"); }
        }

        public ImageSource PendingWorkflowImage
        {
            get { return _pendingWorkflowImage; }
        }

        private static ImageSource _failingWorkflowImage
        {
            get { return AssetResourceHelper.GetImageSource(@"workflow_failing_icon.png"); }
        }

        public ImageSource FailingWorkflowImage
        {
            get { return _failingWorkflowImage; }
        }

        private static ImageSource _uploadedWorkflowImage
        {
            get { return AssetResourceHelper.GetImageSource(@"workflow_uploaded_icon.png"); }
        }

        public ImageSource UploadedWorkflowImage
        {
            get { return _uploadedWorkflowImage; }
        }

        public string UserDisplayName
        {
            get { return _userDisplayName; }
            set
            {
                _userDisplayName = value;
                RaisePropertyChanged(() => UserDisplayName);
            }
        }

        public string StockYardDisplayName
        {
            get { return _stockYardDisplayName; }
            set
            {
                _stockYardDisplayName = value;
                RaisePropertyChanged(() => StockYardDisplayName);
            }
        }

        public string TotalFailingWorkflowText
        {
            get { return _totalFailingWorkflowText; }
            set
            {
                _totalFailingWorkflowText = value;
                RaisePropertyChanged(() => TotalFailingWorkflowText);
            }
        }

        public string TotalUploadedWorkflowText
        {
            get { return _totalUploadedWorkflowText; }
            set
            {
                _totalUploadedWorkflowText = value;
                RaisePropertyChanged(() => TotalUploadedWorkflowText);
            }
        }

        public string TotalPendingWorkflowText
        {
            get { return _totalPendingWorkflowText; }
            set
            {
                _totalPendingWorkflowText = value;
                RaisePropertyChanged(() => TotalPendingWorkflowText);
            }
        }

        public Color UploadBarBackgroundColor
        {
            get { return _uploadBarBackgroundColor; }
            set
            {
                _uploadBarBackgroundColor = value;
                RaisePropertyChanged(() => UploadBarBackgroundColor);
            }
        }

        public bool IsDisconnected
        {
            get { return _isDisconnected; }
            set
            {
                _isDisconnected = value;
                RaisePropertyChanged(() => IsDisconnected);
            }
        }

        public bool ShouldShowToolbarIcon
        {
            get { return _shouldShowToolbarIcon; }
            set
            {
                _shouldShowToolbarIcon = value;
                RaisePropertyChanged(() => ShouldShowToolbarIcon);
            }
        }

        public RelayCommand DisplayWorkflowUploadInformationCommand
        {
            get
            {
                // Created once on first read and reused; executing it sends a ChangePageCommand
                // for CustomWorkflowPacketStorePage.
                return _displayWorkflowUploadInformationCommand ?? (_displayWorkflowUploadInformationCommand = new RelayCommand(() =>
                {
                    Messaging.Send(new ChangePageCommand(typeof (CustomWorkflowPacketStorePage)));
                }));
            }
        }

        public RelayCommand StockYardChangeCommand
        {
            get
            {
                // CanChangeStockyardCommand is the can-execute check; the handlers below re-query
                // it through RaiseStockYardButtonPropertiesChangedOnUiThread.
                return _stockYardChangeCommand ?? (_stockYardChangeCommand = new RelayCommand(() =>
                {
                    Messaging.Send(new PromptUserStockyardChangeCommand());
                }, CanChangeStockyardCommand));
            }
        }

        public bool CanChangeStockyardCommand()
        {
            // Blocked while no user is logged in or while the user service is refreshing
            // stockyards.
            return _userManagementService.HasLoggedInUser() && !_userManagementService.IsBusyRefreshingStockyards;
        }

        public RelayCommand DisplayRequestConnectivityInfoCommand
        {
            get
            {
                return _displayRequestConnectivityInfoCommand ?? (_displayRequestConnectivityInfoCommand = new RelayCommand(() => {

                    StringBuilder builder = new StringBuilder();
                    builder.AppendLine("Connectivity:");

                    // The metered flag is shown only when connected, for example "Available
                    // (Metered: True)".
                    String state = _connectivityService.IsConnected
                                       ? String.Format("Available (Metered: {0})", _connectivityService.IsMetered)
                                       : "No Connection";
                    builder.AppendLine("\tState: " + state);

                    // Follows each type with ", ", so two types A and B give "A, B, "; an empty
                    // list gives "" and the Types line is left out.
                    String connectionTypes = _connectivityService.ConnectionTypes.Aggregate(
                        "",
                        (current, connectionType) => current + (connectionType + ", "));

                    if (!String.IsNullOrWhiteSpace(connectionTypes))
                    {
                        builder.AppendLine("\tTypes: " + connectionTypes);
                    }

                    DisplayAlertData alertData = new DisplayAlertData("Connectivity Information", builder.ToString(), "OK");
                    // Shown on the application's current main page through the helper's
                    // main-thread display.
                    DisplayAlertHelper.DisplayAlertOnMainThread(Xamarin.Forms.Application.Current.MainPage, alertData);
                }));
            }
        }

        public void HandleConnectionStateChangedEvent(ConnectionStateChangedEvent evt)
        {
            // Recomputes both the bar colour and IsDisconnected from the service's current state;
            // the event's contents are not read.
            SetUploadBarBackgroundColor();
        }

        internal void HandleWorkflowItemUploadMessage(WorkflowItemUploadMessage message)
        {
            // Other upload message types are ignored, so this handler recounts only on
            // state-and-progress updates.
            if (message.MessageType == WorkflowItemMessageType.StateMessageAndProgressUpdated)
            {
                SetWorkflowCount();
            }
        }

        public void HandleWorkflowCompletedEvent(WorkflowCompletedEvent evt)
        {
            // Each completed workflow recounts all three totals from fresh statistics.
            SetWorkflowCount();
        }

        public void HandleUserLoggedInSuccessEvent(UserLoggedInSuccessEvent evt)
        {
            // After login both the greeting and the stockyard text are rebuilt, and the stockyard
            // command's can-execute is re-queried, since it depends on HasLoggedInUser.
            UpdateUserInformation();
            RaiseStockYardButtonPropertiesChangedOnUiThread();
        }

        public void HandleSelectedStockyardChangedEvent(SelectedStockyardChangedEvent message)
        {
            UpdateUserInformation();
            RaiseStockYardButtonPropertiesChangedOnUiThread();
        }

        public void HandleStockyardRefreshStartedEvent(StockyardRefreshStartedEvent message)
        {
            // Re-queries the command so its can-execute picks up the current
            // IsBusyRefreshingStockyards at refresh start and end.
            RaiseStockYardButtonPropertiesChangedOnUiThread();
        }

        public void HandleStockyardRefeshCompletedEvent(StockyardRefreshCompletedEvent message)
        {
            RaiseStockYardButtonPropertiesChangedOnUiThread();
        }
    }
}
