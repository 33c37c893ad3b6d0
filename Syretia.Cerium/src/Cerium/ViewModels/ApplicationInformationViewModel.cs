/*
 * Backs the application information page. Its read-only properties fetch version, environment,
 * connectivity, device and logging values from application state and the container each time they
 * are read. WorkflowInformation and ShowDeveloperMenu raise change notifications. The workflow
 * count is recomputed on the main thread when the page calls RefreshWorkflowInformation and after
 * each RefreshWorkflowListSucceededEvent. The developer commands call the user, request and
 * workflow services, and ResetAppCommand stores the chosen environment, clears user and request
 * data, and ends the process.
 */
using System.Globalization;
using GalaSoft.MvvmLight.Command;
using Syretia.Cerium.Contracts;
using CalveTor.Nitrogen.Carbonite.Portable.Contracts;
using CalveTor.Nitrogen.Carbonite.Portable.Messages;
using CalveTor.Nitrogen.Common.Contracts;
using CalveTor.Nitrogen.Common.Contracts.Dtos;
using CalveTor.Nitrogen.Common.Contracts.Messages.Commands;
using CalveTor.Nitrogen.Common.Data;
using CalveTor.Nitrogen.Common.Data.Container;
using CalveTor.Nitrogen.Common.Helpers;
using Xamarin.Forms;

namespace Syretia.Cerium.ViewModels
{
    /// <summary>
    /// The application information page: version, environment, connectivity, workflows, device
    /// and logging, with a developer menu to refresh the policy, clear the user or requests, and
    /// reset the app into another environment.
    /// </summary>
    public class ApplicationInformationViewModel : CeriumViewModelBase
    {
        /// <summary>
        /// The array order defines SelectedEnvironment's index: 0 is Staging and 1 is Production.
        /// </summary>
        private static readonly AppEnvironment[] Environments = { AppEnvironment.Staging, AppEnvironment.Production };

        private readonly ICarbonModelService _carbonModelService;
        private readonly IUserManagementService _userManagementService;
        private readonly IRequestManagementService _requestManagementService;
        private bool _showDeveloperMenu;
        private string _workflowInformation;

        public ApplicationInformationViewModel()
        {
            _carbonModelService = Container.Current.Resolve<ICarbonModelService>();
            _userManagementService = Container.Current.Resolve<IUserManagementService>();
            _requestManagementService = Container.Current.Resolve<IRequestManagementService>();
            // IndexOf gives -1 when the current environment is not in the array, and
            // ResetAppCommand then keeps the current environment.
            SelectedEnvironment = System.Array.IndexOf(Environments, CalveTorInfrastructure.Environment);
            // After every successful workflow list refresh, the workflow text is recomputed.
            Messaging.Subscribe<RefreshWorkflowListSucceededEvent>(this, evt => RefreshWorkflowInformation());
        }

        /// <summary>
        /// Counts the workflows loaded now: when the page shows, and after each refresh.
        /// </summary>
        public void RefreshWorkflowInformation()
        {
            // Marshalled to the main thread because the setter raises PropertyChanged for the
            // bound view, and the event may arrive on another thread.
            Device.BeginInvokeOnMainThread(() => WorkflowInformation = _carbonModelService.GetWorkflowsLoadedAboutInfo());
        }

        public bool ShowDeveloperMenu
        {
            get => _showDeveloperMenu;
            set
            {
                _showDeveloperMenu = value;
                RaisePropertyChanged(nameof(ShowDeveloperMenu));
            }
        }

        public int SelectedEnvironment { get; set; }

        public bool ShouldAddDefaultUser { get; set; }

        public AppEnvironment Environment => CalveTorInfrastructure.Environment;

        public string ApplicationVersion => ApplicationInformation.Current.ApplicationVersion.ToString();

        /// <summary>
        /// Formatted with the invariant culture so the text does not depend on the device locale.
        /// It shows " - " when no version data has been stored.
        /// </summary>
        public string DateApplicationVersionLastChecked => CeriumAppBase.ApplicationState.VersionData != null
            ? CeriumAppBase.ApplicationState.VersionData.LastCheckedDate.ToString(CultureInfo.InvariantCulture)
            : " - ";

        public bool IsUpdateApplicationVersionVisible => CeriumAppBase.ApplicationState.CanApplicationVersionBeUpdated;

        public bool SignalRConnectionState => Container.Current.Resolve<IConnectivityService>().IsConnected;

        public string DeviceId => ApplicationInformation.Current.DeviceId;

        public bool IsLoggingVisible => Container.Current.IsRegistered<IPotassiumBatchLoggerClient>();

        /// <summary>
        /// Gives 0 when no batch logger is registered, so Resolve is only called when a
        /// registration exists.
        /// </summary>
        public int NumberOfPendingLogEntries => IsLoggingVisible ? Container.Current.Resolve<IPotassiumBatchLoggerClient>().PendingLogEntryCount : 0;

        public string WorkflowInformation
        {
            get => _workflowInformation;
            set
            {
                _workflowInformation = value;
                RaisePropertyChanged(nameof(WorkflowInformation));
            }
        }

        /// <summary>
        /// Every read of a command property builds a new RelayCommand. This one flips the developer
        /// menu on or off.
        /// </summary>
        public RelayCommand ShowDeveloperMenuCommand => new RelayCommand(() => ShowDeveloperMenu = !ShowDeveloperMenu);

        /// <summary>
        /// The returned Response is discarded. A successful read shows through the
        /// PolicyInformationUpdatedEvent the service sends.
        /// </summary>
        public RelayCommand RefreshPolicyInformationCommand => new RelayCommand(async () => await _userManagementService.UpdatePolicyInformation().ConfigureAwait(false));

        public RelayCommand ClearUserCommand => new RelayCommand(() => _userManagementService.ClearUser());

        public RelayCommand CancelActiveRequestCommand => new RelayCommand(() => _requestManagementService.ClearAllRequests());

        public RelayCommand ShowReleaseNotesCommand => new RelayCommand(_userManagementService.ShowReleaseNotes);

        public RelayCommand UpdateAppVersionCommand => new RelayCommand(ApplicationUsabilityHelper.SendOpenStoreFrontCommand);

        /// <summary>
        /// The app is cleared, set to the chosen environment (with the default user if asked for)
        /// and closed, to start afresh.
        /// </summary>
        public RelayCommand ResetAppCommand => new RelayCommand(() =>
        {
            // Example: SelectedEnvironment 1 picks Production, and -1 keeps the environment the
            // app runs in now.
            var environment = SelectedEnvironment >= 0 ? Environments[SelectedEnvironment] : CalveTorInfrastructure.Environment;
            ApplicationInformation.Current.Environment = environment;
            // The environment is set first. Then the user and requests are cleared and the
            // optional debug user is added, all before the process ends, so the next start reads
            // the new state.
            _userManagementService.ClearUser();
            _requestManagementService.ClearAllRequests();
            if (ShouldAddDefaultUser)
                _userManagementService.AddDebugUser(environment);

            Messaging.Send(new KillApplicationProcessCommand());
        });

        public RelayCommand ClearWorkflowCacheCommand => new RelayCommand(() =>
        {
            // Clears the cached data items, then confirms with an alert.
            _carbonModelService.ClearCachedDataItems();
            UserNotificationHelper.ShowAlert("Workflow", "Cached lists have been cleared");
        });

        public RelayCommand RefreshWorkflowsCommand => new RelayCommand(() =>
        {
            // The alert shows before the refresh is requested. The count updates later, when
            // RefreshWorkflowListSucceededEvent arrives.
            UserNotificationHelper.ShowAlert("Workflow", "Busy refreshing workflows");
            Messaging.Send(new RefreshWorkflowListCommand());
        });
    }
}
