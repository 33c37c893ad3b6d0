/*
 * Keeps a newest-first list of workflow item rows for the upload screen and keeps it current from
 * upload messages. Refresh reloads the whole list from ICarbonWorkflowManagementService. Each
 * message either reloads everything, inserts one new row at the top, or swaps the item behind one
 * existing row. All three paths take _listLock, so list changes never interleave. Dispose only
 * unsubscribes; after it the list stays as last loaded.
 */
using System;
using System.Linq;
using GalaSoft.MvvmLight;
using CalveTor.Nitrogen.Carbonite.Portable.Contracts;
using CalveTor.Nitrogen.Carbonite.Portable.Dtos;
using CalveTor.Nitrogen.Carbonite.Portable.Helpers;
using CalveTor.Nitrogen.Carbonite.Portable.Messages;
using CalveTor.Nitrogen.Common;
using CalveTor.Nitrogen.Common.Controls;
using CalveTor.Nitrogen.Common.Data.Container;
using CalveTor.Nitrogen.Common.Diagnostic;
using CalveTor.Nitrogen.Common.Helpers;
using Xamarin.Forms;

namespace CalveTor.Nitrogen.Carbonite.Portable.ViewModels
{
    public sealed class WorkflowUploadViewModel : NitrogenViewModelBase, IDisposable
    {
        private readonly object _listLock = new object();
        private readonly ICarbonWorkflowManagementService _workflowManagementService;
        private string _title;
        private RangeObservableCollection<CarbonWorkflowItemViewModel> _workflowItems;
        private Command _refreshCommand;

        /// <summary>
        /// The service is resolved first because Refresh uses it. The list is loaded before
        /// subscribing, so no handler runs while WorkflowItems is still null.
        /// </summary>
        public WorkflowUploadViewModel(string title)
        {
            _workflowManagementService = Container.Current.Resolve<ICarbonWorkflowManagementService>();
            Refresh();
            SubscribeToMessages();
            Title = title;
        }

        private void SubscribeToMessages()
        {
            // Removes any earlier registration for this instance before adding the handler.
            UnsubscribeFromMessages();
            Messaging.Subscribe<WorkflowItemUploadMessage>(this, HandleWorkflowItemUploadMessage);
        }

        private void UnsubscribeFromMessages()
        {
            Messaging.Unsubscribe<WorkflowItemUploadMessage>(this);
        }

        private void HandleWorkflowItemUploadMessage(WorkflowItemUploadMessage message)
        {
            // Exceptions are logged rather than rethrown, so a failed update does not escape the
            // handler. For example, First throws when no row has the message's id.
            try
            {
                // Message types not listed here are ignored.
                switch (message.MessageType)
                {
                    case WorkflowItemMessageType.MultipleChanged:
                        Refresh();
                        break;
                    case WorkflowItemMessageType.NewWorkflowPendingUpload:
                        AddPacket(message.CarbonWorkflowItemId);
                        break;
                    case WorkflowItemMessageType.StateMessageAndProgressUpdated:
                        RefreshCarbonWorkflowItem(message.CarbonWorkflowItemId);
                        break;
                }
            }
            catch (Exception ex)
            {
                Logger.LogException(ex, CarboniteLoggerHelper.GetBaseCarboniteAnnotation());
            }
        }

        private void RefreshCarbonWorkflowItem(Guid workflowItemId)
        {
            lock (_listLock)
            {
                // First throws InvalidOperationException when the id is not in the list; the
                // handler's catch logs it.
                var wfvm = WorkflowItems.First(w => w.CarbonWorkflowItem.Id == workflowItemId);
                var wf = _workflowManagementService.GetCarbonWorkflowItem(workflowItemId);
                // Swaps the item inside the existing row, and SetCarbonWorkflowItem notifies the
                // state, progress and color bindings. The row object itself is kept.
                wfvm.SetCarbonWorkflowItem(wf);
            }
        }

        private void AddPacket(Guid workflowItemId)
        {
            lock (_listLock)
            {
                var newCarboWorkflowItem = _workflowManagementService.GetCarbonWorkflowItem(workflowItemId);
                // An id the service does not return is ignored, and no row is added.
                if (newCarboWorkflowItem == null)
                {
                    return;
                }
                // Inserting at index 0 keeps the list newest first, matching Refresh's descending
                // DateCompleted order.
                WorkflowItems.Insert(0, new CarbonWorkflowItemViewModel {CarbonWorkflowItem = newCarboWorkflowItem});
            }
        }

        public bool HasTitle => !String.IsNullOrWhiteSpace(Title);

        public string Title
        {
            get { return _title; }
            set
            {
                _title = value;
                RaisePropertyChanged(() => Title);
                RaisePropertyChanged(() => HasTitle);
            }
        }

        public RangeObservableCollection<CarbonWorkflowItemViewModel> WorkflowItems
        {
            get { return _workflowItems; }
            private set
            {
                _workflowItems = value;
                RaisePropertyChanged(() => WorkflowItems);
            }
        }

        /// <summary>
        /// Created on first use and cached, so bindings always get the same instance.
        /// </summary>
        public Command RefreshCommand => _refreshCommand ?? (_refreshCommand = new Command(Refresh));

        public void Refresh()
        {
            lock (_listLock)
            {
                // ToList runs the sort once, but Select stays deferred. The row view models are
                // created only when AddRange or Reset enumerates the sequence, which happens
                // inside the lock.
                var workflowItemViewModels =
                    _workflowManagementService.GetCarbonWorkflowItemsForUploadView()
                        .OrderByDescending(o => o.DateCompleted)
                        .ToList()
                        .Select(w => new CarbonWorkflowItemViewModel {CarbonWorkflowItem = w});

                // The first call creates the collection and raises WorkflowItems changed. Later
                // calls Reset the same collection, so bound views keep their instance.
                if (WorkflowItems == null)
                {
                    WorkflowItems = new RangeObservableCollection<CarbonWorkflowItemViewModel>();
                    WorkflowItems.AddRange(workflowItemViewModels);
                }
                else
                {
                    WorkflowItems.Reset(workflowItemViewModels);
                }
            }

            // The list's pull to refresh (its IsRefreshing is bound to IsBusy) ends here.
            IsBusy = false;
        }

        public void Dispose()
        {
            UnsubscribeFromMessages();
        }
    }
}
