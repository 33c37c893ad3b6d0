/*
 * Presents the workflows held by ICarbonModelService, sorted by SortKey, and drives refresh and
 * about actions through messaging. It never loads workflows itself. RefreshWorkflowListCommand
 * only sends a request, and the list is rebuilt when a WorkflowModelsLoadedEvent arrives. Service
 * status events set IsBusy, and busy-changed events make the refresh command re-check whether it
 * may run. Virtual members let subclasses change the failure text and supply a custom list
 * command.
 */
using System;
using System.Linq;
using GalaSoft.MvvmLight.Command;
using CalveTor.Nitrogen.Carbonite.Portable.Contracts;
using CalveTor.Nitrogen.Carbonite.Portable.Messages;
using CalveTor.Nitrogen.Common;
using CalveTor.Nitrogen.Common.Contracts.Dtos;
using CalveTor.Nitrogen.Common.Contracts.Messages;
using CalveTor.Nitrogen.Common.Contracts.Messages.Commands;
using CalveTor.Nitrogen.Common.Controls;
using CalveTor.Nitrogen.Common.Data.Container;
using CalveTor.Nitrogen.Common.Helpers;
using Xamarin.Forms;

namespace CalveTor.Nitrogen.Carbonite.Portable.ViewModels
{
    public class WorkflowsViewModel : NitrogenViewModelBase, IWorkflowsViewModel
    {
        /// <summary>
        /// Resolved once in the constructor and read by subclasses.
        /// </summary>
        protected readonly ICarbonModelService CarbonModelService;
        private RangeObservableCollection<IWorkflowListItem> _workflows;
        private Command _aboutWorkflowListCommand;
        private RelayCommand _refreshWorkflowListCommand;

        public RangeObservableCollection<IWorkflowListItem> Workflows
        {
            get { return _workflows; }
            set
            {
                _workflows = value;
                RaisePropertyChanged(() => Workflows);
            }
        }

        /// <summary>
        /// The collection exists before any subscription, so a loaded event always has a list to
        /// reset.
        /// </summary>
        public WorkflowsViewModel()
        {
            CarbonModelService = Container.Current.Resolve<ICarbonModelService>();
            Workflows = new RangeObservableCollection<IWorkflowListItem>();
            SubscribeToMessages();
        }

        private void SubscribeToMessages()
        {
            Messaging.Subscribe<WorkflowModelsLoadedEvent>(this, HandleWorkflowModelsLoadedEvent);
            Messaging.Subscribe<CarbonModelServiceStatusEvent>(this, HandleCarbonModelServiceStateEvent);
            Messaging.Subscribe<RefreshWorkflowsBusyChangedEvent>(this, HandleRefreshBusyChangedEvent);
        }

        private void HandleRefreshBusyChangedEvent(RefreshWorkflowsBusyChangedEvent obj)
        {
            // Raising CanExecuteChanged makes bound controls call CanRequestRefreshOfWorkflows
            // again and pick up the service's current IsBusyRefreshing.
            RefreshWorkflowListCommand.RaiseCanExecuteChanged();
        }

        private void HandleCarbonModelServiceStateEvent(CarbonModelServiceStatusEvent message)
        {
            IsBusy = message.IsBusy;
        }

        protected virtual void HandleWorkflowModelsLoadedEvent(WorkflowModelsLoadedEvent evt)
        {
            // Any entry with a false Value counts as a failure. One alert is sent however many
            // entries failed, and the list is still rebuilt from whatever the service holds.
            if (evt.WorkflowModelsLoaded.Any(wf => !wf.Value))
            {
                Messaging.Send(new DisplayAlertMessage(new DisplayAlertData("Error loading workflows", WorkflowModelsLoadedFailureMessage, "OK")));
            }
            // Reset replaces the contents of the same collection, ordered by ascending SortKey.
            Workflows.Reset(
                CarbonModelService.AllWorkflows.OrderBy(w => w.SortKey).ToList());
        }

        /// <summary>
        /// Subclasses override this to change the alert text sent on a failed load.
        /// </summary>
        protected virtual string WorkflowModelsLoadedFailureMessage => "Error loading workflows. Please ensure that you have data connectivity and try again.";

        public Command AboutWorkflowListCommand
        {
            get { return _aboutWorkflowListCommand ?? (_aboutWorkflowListCommand = new Command(ExecuteAboutWorkflowListCommand)); }
        }

        private void ExecuteAboutWorkflowListCommand()
        {
            // Unlike the other alerts, this goes through MessagingCenter under the name
            // "DisplayAboutAlert", with the DisplayAlertMessage itself as the sender. Only
            // subscribers registered for that sender type and name receive it.
            MessagingCenter.Send(new DisplayAlertMessage(new DisplayAlertData("About", CarbonModelService.GetWorkflowsLoadedAboutInfo(), "OK")), "DisplayAboutAlert");
        }

        public RelayCommand RefreshWorkflowListCommand
        {
            get
            {
                // Created once. It can execute only while the service is not busy refreshing.
                return _refreshWorkflowListCommand ?? (_refreshWorkflowListCommand = new RelayCommand(RequestRefreshOfWorkflows, CanRequestRefreshOfWorkflows));
            }
        }
        private bool CanRequestRefreshOfWorkflows()
        {
            return !CarbonModelService.IsBusyRefreshing;
        }

        private void RequestRefreshOfWorkflows()
        {
            // Only sends the request; the reloaded workflows come back through
            // HandleWorkflowModelsLoadedEvent.
            Messaging.Send(new RefreshWorkflowListCommand());
        }

        public Command CustomWorkflowListCommand
        {
            get
            {
                // A new Command is built on every read, so each binding gets its own instance. By
                // default it can always execute and does nothing.
                return new Command<string>(OnCustomWorkflowListCommand, OnCanCustomWorkflowListCommandExecute);
            }
        }

        /// <summary>
        /// Empty here; subclasses override it to act on the string parameter.
        /// </summary>
        public virtual void OnCustomWorkflowListCommand(string commandParameter)
        {
            
        }

        public virtual bool OnCanCustomWorkflowListCommandExecute(string arg)
        {
            return true;
        }
    }
}
