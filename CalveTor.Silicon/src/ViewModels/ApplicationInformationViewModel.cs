/*
 * Backs an application-information screen: it shows which workflows are loaded, the logged-in user
 * and their linked stockyards, the version-check state, the environment and the device id, and
 * offers commands to update the app, refresh stockyards or workflows, and clear cached lists.
 * RefreshData pushes all three groups of values, and each public Handle method re-runs only the
 * group its event touches. Every update to bound state is queued onto the main thread, so values
 * change after the calling method has returned. Two busy flags gate the refresh commands, and the
 * workflow flag is cleared only when the workflow summary is next rebuilt.
 */
using System;
using System.Globalization;
using System.Linq.Expressions;
using System.Text;
using GalaSoft.MvvmLight.Command;
using CalveTor.Nitrogen.Carbonite.Portable.Contracts;
using CalveTor.Nitrogen.Carbonite.Portable.Messages;
using CalveTor.Nitrogen.Common.Contracts.Dtos;
using CalveTor.Nitrogen.Common.Contracts.Messages;
using CalveTor.Nitrogen.Common.Contracts.Messages.Commands;
using CalveTor.Nitrogen.Common.Contracts.Messages.Events;
using CalveTor.Nitrogen.Common.Data;
using CalveTor.Nitrogen.Common.Data.Container;
using CalveTor.Nitrogen.Common.Helpers;
using CalveTor.Silicon.Common.Contracts;
using CalveTor.Silicon.Common.Contracts.Messages.Command;
using CalveTor.Silicon.Common.Contracts.Messages.Event;
using Xamarin.Forms;

namespace CalveTor.Silicon.ViewModels
{
    public class ApplicationInformationViewModel : SiliconViewModelBase
    {
        /// <summary>
        /// Both services are resolved once in the constructor and used for the life of the view
        /// model.
        /// </summary>
        private readonly ICarbonModelService _carbonModelService;
        private readonly IUserManagementService _userManagementService;
        private string _workflowInformation;
        private string _loggedInUserFullname;
        private string _linkedStockyards;
        private bool _isBusyRefreshingStockyards;
        private bool _isBusyRefreshingWorkflows;

        /// <summary>
        /// The two services must already be registered in the shared container when this view model
        /// is created.
        /// </summary>
        public ApplicationInformationViewModel()
        {
            _carbonModelService = Container.Current.Resolve<ICarbonModelService>();
            _userManagementService = Container.Current.Resolve<IUserManagementService>();
        }

        /// <summary>
        /// The three steps only queue work on the main thread, so none of the bound properties has
        /// its new value yet when this method returns.
        /// </summary>
        public void RefreshData()
        {
            UpdateWorkflowInformationString();
            RaisePropertyChangedEventForVersionProperties();
            UpdateUserInformation();
        }

        /// <summary>
        /// Both version properties are computed getters with no backing field, so bindings see new
        /// values only when PropertyChanged is raised for them here.
        /// </summary>
        private void RaisePropertyChangedEventForVersionProperties()
        {
            Device.BeginInvokeOnMainThread(() => {
                RaisePropertyChanged(() => DateApplicationVersionLastChecked);
                RaisePropertyChanged(() => IsUpdateApplicationVersionVisible);
            });
        }

        private void UpdateWorkflowInformationString()
        {
            // Also clears the workflows busy flag, which turns the refresh command back on.
            Device.BeginInvokeOnMainThread(() => {
                WorkflowInformation = _carbonModelService.GetWorkflowsLoadedAboutInfo();
                IsBusyRefreshingWorkflows = false;
            });
        }
        
        /// <summary>
        /// A missing user gives the "No user logged in" / "None" placeholders, and a user with a
        /// null or empty stockyard list gives "None". Otherwise every stockyard DisplayName goes on
        /// its own line, and AppendLine leaves a line terminator after the last one: yards "North"
        /// and "South" give "North", break, "South", break.
        /// </summary>
        private void UpdateUserInformation()
        {
            Device.BeginInvokeOnMainThread(() => {
                // The user is read inside the main-thread callback, so it reflects the service
                // state when the callback runs, not when the update was requested.
                var user = _userManagementService.GetLoggedInUser();

                if (user == null)
                {
                    LoggedInUserFullname = "No user logged in";
                    LinkedStockyards = "None";
                    return;
                }

                LoggedInUserFullname = user.Fullname;

                if (user.Stockyards == null || user.Stockyards.Count == 0)
                {
                    LinkedStockyards = "None";
                    return;
                }

                var stocks = new StringBuilder();
                foreach (var stockyard in user.Stockyards)
                {
                    stocks.AppendLine(stockyard.DisplayName);
                }

                LinkedStockyards = stocks.ToString();
            });
        }

        public void HandleRefreshWorkflowListSucceededEvent(RefreshWorkflowListSucceededEvent evt)
        {
            UpdateWorkflowInformationString();
        }

        /// <summary>
        /// The summary is rebuilt on failure as well, so the busy flag is cleared and the refresh
        /// command works again before the alert is shown.
        /// </summary>
        public void HandleRefreshWorkflowListFailedEvent(RefreshWorkflowListFailedEvent evt)
        {
            UpdateWorkflowInformationString();
            UserNotificationHelper.ShowAlert("Workflow", "Failed to refresh workflows");
        }

        /// <summary>
        /// This event only re-announces the version properties; user and workflow text are left as
        /// they are.
        /// </summary>
        public void HandleApplicationUsableEvent(ApplicationUsableEvent evt)
        {
            RaisePropertyChangedEventForVersionProperties();
        }

        public void HandleUserUpdatedEvent(UserUpdatedEvent evt)
        {
            UpdateUserInformation();
        }

        /// <summary>
        /// Formatting with the invariant culture keeps the date text the same on every device
        /// locale; " - " is shown until version data exists.
        /// </summary>
        public string DateApplicationVersionLastChecked => App.ApplicationState.VersionData != null ? App.ApplicationState.VersionData.LastCheckedDate.ToString(CultureInfo.InvariantCulture) : " - ";

        public bool IsUpdateApplicationVersionVisible => App.ApplicationState.CanApplicationVersionBeUpdated;

        public string ApplicationVersion => ApplicationInformation.Current.ApplicationVersion.ToString();

        public AppEnvironment Environment => CalveTorInfrastructure.Environment;

        /// <summary>
        /// True for every environment other than Production.
        /// </summary>
        public bool ShouldDisplayEnvironment => CalveTorInfrastructure.Environment != AppEnvironment.Production;

        public string DeviceId => ApplicationInformation.Current.DeviceId.ToString();
        
        /// <summary>
        /// These setters raise PropertyChanged on every assignment, even when the value is
        /// unchanged.
        /// </summary>
        public string WorkflowInformation
        {
            get => _workflowInformation;
            set
            {
                _workflowInformation = value;
                RaisePropertyChanged(() => WorkflowInformation);
            }
        }
        
        public string LoggedInUserFullname
        {
            get => _loggedInUserFullname;
            set
            {
                _loggedInUserFullname = value;
                RaisePropertyChanged(() => LoggedInUserFullname);
            }
        }
        
        public string LinkedStockyards
        {
            get => _linkedStockyards;
            set
            {
                _linkedStockyards = value;
                RaisePropertyChanged(() => LinkedStockyards);
            }
        }
        
        /// <summary>
        /// Reading RefreshStockyardsCommand here creates the command if nothing has read it yet,
        /// and raising CanExecuteChanged lets the bound button re-query
        /// CanRefreshStockyardsCommand.
        /// </summary>
        public bool IsBusyRefreshingStockyards
        {
            get => _isBusyRefreshingStockyards;
            set
            {
                _isBusyRefreshingStockyards = value;
                RaisePropertyChanged(() => IsBusyRefreshingStockyards);
                RefreshStockyardsCommand?.RaiseCanExecuteChanged();
            }
        }
        
        public bool IsBusyRefreshingWorkflows
        {
            get => _isBusyRefreshingWorkflows;
            set
            {
                _isBusyRefreshingWorkflows = value;
                RaisePropertyChanged(() => IsBusyRefreshingWorkflows);
                RefreshWorkflowsCommand?.RaiseCanExecuteChanged();
            }
        }

        private RelayCommand _updateAppVersionCommand;
        /// <summary>
        /// No can-execute predicate is passed, so the command is always enabled; it reads StoreUrl
        /// from VersionData when it runs.
        /// </summary>
        public RelayCommand UpdateAppVersionCommand => _updateAppVersionCommand ?? (_updateAppVersionCommand = new RelayCommand(() =>
        {
            Messaging.Send(new UpdateApplicationVersionCommand(App.ApplicationState.VersionData.StoreUrl));
        }));

        public bool CanRefreshStockyardsCommand() => !IsBusyRefreshingStockyards;

        private RelayCommand _refreshStockyardsCommand;
        /// <summary>
        /// The async lambda runs as a fire-and-forget delegate. The busy flag disables the command
        /// while the await is pending, and ConfigureAwait(true) resumes on the captured context so
        /// clearing the flag happens there.
        /// </summary>
        public RelayCommand RefreshStockyardsCommand => _refreshStockyardsCommand ?? (_refreshStockyardsCommand = new RelayCommand(async () => {
            IsBusyRefreshingStockyards = true;
            UserNotificationHelper.ShowAlert("Stockyards", "Busy refreshing linked stockyards");
            await _userManagementService.RefreshStockyards().ConfigureAwait(true);
            IsBusyRefreshingStockyards = false;
        }, CanRefreshStockyardsCommand));

        public bool CanCanRefreshingWorkflows() => !IsBusyRefreshingWorkflows;

        private RelayCommand _refreshWorkflowsCommand;
        /// <summary>
        /// The command does not wait for the refresh. The busy flag stays set until a success or
        /// failure event, or RefreshData, rebuilds the workflow summary.
        /// </summary>
        public RelayCommand RefreshWorkflowsCommand => _refreshWorkflowsCommand ?? (_refreshWorkflowsCommand = new RelayCommand(() => {
            IsBusyRefreshingWorkflows = true;
            UserNotificationHelper.ShowAlert("Workflow", "Busy refreshing workflows");
            Messaging.Send(new RefreshWorkflowListCommand());
        }, CanCanRefreshingWorkflows));

        private RelayCommand _clearWorkflowCacheCommand;
        /// <summary>
        /// Clearing runs synchronously and is always enabled; the workflow summary text is not
        /// rebuilt here.
        /// </summary>
        public RelayCommand ClearWorkflowCacheCommand => _clearWorkflowCacheCommand ?? (_clearWorkflowCacheCommand = new RelayCommand(() =>
        {
            _carbonModelService.ClearCachedDataItems();
            UserNotificationHelper.ShowAlert("Workflow", "Cached lists have been cleared");
        }));
    }
}
