/*
 * Builds the home-screen workflow list for the logged-in user's selected stockyard. At
 * construction it subscribes to stockyard events and builds the list once. When a stockyard change
 * starts, the list is cleared on the main thread, and when the change finishes or workflow models
 * load, the list is rebuilt. A rebuild keeps the startable workflows whose package id belongs to
 * the yard and inserts a group header before the first workflow of each named group. It then
 * replaces the list contents in one Reset call. A busy flag drops overlapping rebuilds, and
 * exceptions are retried a fixed number of times.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalveTor.Nitrogen.Carbonite.Portable.Contracts;
using CalveTor.Nitrogen.Carbonite.Portable.Messages;
using CalveTor.Nitrogen.Carbonite.Portable.ViewModels;
using CalveTor.Nitrogen.Common;
using CalveTor.Nitrogen.Common.Contracts.Dtos;
using CalveTor.Nitrogen.Common.Contracts.Messages;
using CalveTor.Nitrogen.Common.Data.Container;
using CalveTor.Nitrogen.Common.Diagnostic;
using CalveTor.Nitrogen.Common.Helpers;
using CalveTor.Silicon.Common.Contracts;
using CalveTor.Silicon.Common.Contracts.Messages.Event;
using Xamarin.Forms;

namespace CalveTor.Silicon.ViewModels
{
    public class MainHomeViewModel: WorkflowsViewModel
    {
        /// <summary>
        /// A rebuild requested while another is running is dropped, not queued.
        /// </summary>
        private bool _isBusyRefreshingWorkflowList;
        private string _warningLabelText;
        private bool _isWarningLabelVisible;

        public MainHomeViewModel()
        {
            SubscribeToMessages();
            RefreshWorkflowList();
        }

        private void SubscribeToMessages()
        {
            Messaging.Subscribe<SelectedStockyardChangedEvent>(this, HandleSelectedStockyardChangedEvent);
            Messaging.Subscribe<ChangeSelectedStockyardStartedEvent>(this, HandleChangeSelectedStockyardStartedEvent);
        }

        private void HandleSelectedStockyardChangedEvent(SelectedStockyardChangedEvent evt)
        {
            RefreshWorkflowList();
        }

        private void HandleChangeSelectedStockyardStartedEvent(ChangeSelectedStockyardStartedEvent evt)
        {
            Device.BeginInvokeOnMainThread(() => {
                // Clearing here keeps the previous yard's workflows from showing while the switch
                // is in progress.
                Workflows.Clear();
            });
        }

        protected override void HandleWorkflowModelsLoadedEvent(WorkflowModelsLoadedEvent evt)
        {
            // Any entry whose Value is false triggers the alert, but the list is rebuilt either
            // way.
            if (evt.WorkflowModelsLoaded.Any(wf => !wf.Value))
            {
                Messaging.Send(new DisplayAlertMessage(new DisplayAlertData("Error loading workflows", WorkflowModelsLoadedFailureMessage, "OK")));
            }

            RefreshWorkflowList();
        }
        
        /// <summary>
        /// The default of 3 allows up to four attempts: after failures the method recurses with 2,
        /// 1 and then 0. A failure on the attempt with 0 is logged and reported, and the code then
        /// falls through to Reset with whatever items were added before the exception.
        /// </summary>
        private void RefreshWorkflowList(int retryCount = 3)
        {
            if (_isBusyRefreshingWorkflowList)
            {
                return;
            }

            _isBusyRefreshingWorkflowList = true;            
            var groupedWorkflows = new List<IWorkflowListItem>();
            try {
                // The old warning is cleared first. With no user or no selected stockyard the list
                // ends up empty and no warning is shown.
                WarningLabelText = null;
                var linkedStockyard = Container.Current.Resolve<IUserManagementService>().GetLoggedInUser()?.GetSelectedStockyard();
                if (linkedStockyard != null)
                {
                    // The package ids are materialised once because Contains is called for every
                    // workflow.
                    var carbonPackages = linkedStockyard.GetAllCarbonPackageIds()?.ToList();
                    if (carbonPackages == null || !carbonPackages.Any())
                    {
                        WarningLabelText = "No workflows associated with selected yard";
                    }
                    else
                    {
                        // Items keep the order of AllWorkflows, and a header is inserted where its
                        // group first appears. W1 in "A", W2 ungrouped, W3 in "A" gives [header A,
                        // W1, W2, W3].
                        var workflowList = CarbonModelService.AllWorkflows.OfType<StartableWorkflowViewModel>().Where(p => carbonPackages.Contains(p.ModelPackageId)).ToList();
                        foreach (var workflow in workflowList)
                        {
                            if (!string.IsNullOrWhiteSpace(workflow.GroupName))
                            {
                                AddGroupIfNotInList(groupedWorkflows, workflow.GroupName, workflow.GroupOrder);
                            }
                            groupedWorkflows.Add(workflow);
                        }
                    }
                }
            } catch (Exception ex) {
                if (retryCount == 0) {
                    Logger.LogException(ex);
                    UserNotificationHelper.NotifyUser("Workflow refresh", 
                        "Something unexpected went wrong while attempting to get the linked workflows for the selected yard. Please sign-out and back in and try again. If the problem persist please contact support");
                } else {
                    retryCount--;
                    // The flag must be cleared before recursing, or the guard at the top would
                    // make the retry return at once. The return skips this call's Reset, because
                    // the nested call already did its own.
                    _isBusyRefreshingWorkflowList = false;
                    RefreshWorkflowList(retryCount);
                    return;
                }
            }
            Workflows.Reset(groupedWorkflows);
            _isBusyRefreshingWorkflowList = false;
        }

        private void AddGroupIfNotInList(List<IWorkflowListItem> workflowList, string groupName, int? groupOrder)
        {
            // Group names are matched with ordinary case-sensitive string equality, so "Yard" and
            // "yard" produce two headers.
            var group = workflowList.OfType<WorkflowGroupViewModel>().FirstOrDefault(g => g.GroupName == groupName);
            if (group != null)
            {
                return;
            }

            // The header takes its Order from the first workflow seen in that group, with null
            // treated as 0.
            if (groupOrder == null)
            {
                groupOrder = 0;
            }
            group = new WorkflowGroupViewModel(groupName) {Order = groupOrder.Value};
            workflowList.Add(group);
        }

		/// <summary>
		/// Setting the text also sets visibility, and null, empty or whitespace-only text hides the
		/// label.
		/// </summary>
		public string WarningLabelText
		{
			get => _warningLabelText;
	        set
	        {
		        _warningLabelText = value;
		        RaisePropertyChanged("WarningLabelText");
		        this.IsWarningLabelVisible = !string.IsNullOrWhiteSpace(_warningLabelText);
	        }
        }

		public bool IsWarningLabelVisible
		{
			get => _isWarningLabelVisible;
	        set
	        {
				_isWarningLabelVisible = value;
				RaisePropertyChanged("IsWarningLabelVisible");
			}
        }
    }
}
