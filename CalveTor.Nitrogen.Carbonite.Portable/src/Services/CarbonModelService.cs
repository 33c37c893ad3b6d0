/*
 * Builds and maintains an in-memory list of startable workflows and their groups from the carbon
 * models the downloader reports, and keeps each workflow's enabled state in step with the device
 * location. Messages drive most of it. A refresh command clears the list and runs a download on an
 * exclusive scheduler, and the downloader's AddWorkflows event feeds each model back into the
 * list. Location events update the enabled flags, and other commands abandon a package's
 * in-progress workflows or change the upload bandwidth. AllWorkflows is shared by the refresh
 * task, the message handlers and the lookup methods.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using CalveTor.Carbon;
using CalveTor.Nitrogen.Carbonite.Portable.Contracts;
using CalveTor.Nitrogen.Carbonite.Portable.Helpers;
using CalveTor.Nitrogen.Carbonite.Portable.Messages;
using CalveTor.Nitrogen.Carbonite.Portable.ViewModels;
using CalveTor.Nitrogen.Carbonite.Portable.Visitors;
using CalveTor.Nitrogen.Common;
using CalveTor.Nitrogen.Common.Contracts.Messages.Commands;
using CalveTor.Nitrogen.Common.Contracts.Messages.Events;
using CalveTor.Nitrogen.Common.Data.Container;
using CalveTor.Nitrogen.Common.Diagnostic;
using CalveTor.Nitrogen.Common.ExtensionMethods;
using CalveTor.Nitrogen.Common.Helpers;
using CalveTor.Nitrogen.Common.Location.Contracts;
using CalveTor.Nitrogen.Common.Location.Contracts.Messages;

namespace CalveTor.Nitrogen.Carbonite.Portable.Services
{
    public class CarbonModelService : ICarbonModelService
    {
        /// <summary>
        /// Last accepted location fix; it stays null until the first LocationChangedEvent, and
        /// while it is null every workflow that requires location is disabled.
        /// </summary>
        private ITrackingLocation _currentLocation;
        /// <summary>
        /// Backing field for IsBusyRefreshing; RefreshWorkflowListAsync tests and sets it directly
        /// under _refreshLock, which sends no status event, while the property setter does send
        /// one.
        /// </summary>
        private bool _isBusyRefreshing;
        private readonly object _refreshLock = new object();
        private readonly CarbonModelDownloader _downloader;
        private readonly WorkflowDataUploader _dataUploader;
        /// <summary>
        /// Work queued on its ExclusiveScheduler runs one task at a time; RefreshWorkflowListAsync
        /// queues its refresh there.
        /// </summary>
        private readonly ConcurrentExclusiveSchedulerPair _downloadScheduler = new ConcurrentExclusiveSchedulerPair();

        /// <summary>
        /// Holds both StartableWorkflowViewModel and WorkflowGroupViewModel entries, so readers
        /// filter with OfType, and Count includes the group entries.
        /// </summary>
        public ICollection<IWorkflowListItem> AllWorkflows { get; }

        public bool IsBusyRefreshing
        {
            get { return _isBusyRefreshing; }
            // Broadcasts CarbonModelServiceStatusEvent on every assignment, even when the value
            // does not change.
            private set
            {
                _isBusyRefreshing = value;
                Messaging.Send(new CarbonModelServiceStatusEvent { IsBusy = value });
            }
        }

        #region Location Methods
        /// <summary>
        /// Reads through the virtual GetLocation, so a subclass can supply the location from
        /// elsewhere; the base class returns the last accepted fix.
        /// </summary>
        public ITrackingLocation CurrentLocation => this.GetLocation();

        protected virtual ITrackingLocation GetLocation()
        {
            return _currentLocation;
        }
        #endregion Location Methods

        #region Constructors
        /// <summary>
        /// The order matters: the downloader is registered before it is resolved, and AddWorkflows
        /// is hooked before any refresh command can arrive. Location listening starts only after
        /// the LocationChangedEvent subscription exists, so early fixes are not lost.
        /// </summary>
        public CarbonModelService()
        {
            this.AllWorkflows = new System.Collections.ObjectModel.Collection<IWorkflowListItem>();
            Container.Current.Register<CarbonModelDownloader>();
            _downloader = Container.Current.Resolve<CarbonModelDownloader>();
            _downloader.AddWorkflows += DownloaderOnAddWorkflows;

            _dataUploader = Container.Current.Resolve<WorkflowDataUploader>();
            this.SubscribeToMessages();
            StartLocationListening();
        }


        private void SubscribeToMessages()
        {
            Messaging.Subscribe<RefreshWorkflowListCommand>(this, this.HandleRefreshWorkflowListCommand);
            Messaging.Subscribe<LocationChangedEvent>(this, this.HandleLocationChangedEvent);
            Messaging.Subscribe<ClearPendingWorkflowsCommand>(this, this.HandleClearPendingWorkflowsCommand);
            Messaging.Subscribe<SetCarbonUploadBandwidthUtilizationCommand>(this, this.HandleSetCarbonUploadBandwidthUtilizationCommand);
            Messaging.Subscribe<ApplicationSettingChangedEvent>(this, this.HandleApplicationSettingChangedEvent);
        }

        private void HandleApplicationSettingChangedEvent(ApplicationSettingChangedEvent evt)
        {
            // Ordinal, exact name match; changes to any other setting are ignored.
            if (evt.PropertyName.Equals("CarboniteWorkflowUploaderBandwidthUtilization"))
            {
                _dataUploader.BandwidthUtilization = Carbonite.CarboniteSettings.CarboniteWorkflowUploaderBandwidthUtilization;
            }
        }

        private void HandleSetCarbonUploadBandwidthUtilizationCommand(
            SetCarbonUploadBandwidthUtilizationCommand command)
        {
            // The fraction from the command is passed straight to the uploader, with no range
            // check here.
            _dataUploader.BandwidthUtilization = command.FractionToUse;
        }
        #endregion Constructors


        #region Message Handlers
        private void HandleClearPendingWorkflowsCommand(ClearPendingWorkflowsCommand cmd)
        {
            try
            {
                // The service is resolved on each command. An exception from any abandon call is
                // logged and swallowed, so the workflows after the failing one are not abandoned.
                var dataManager = Container.Current.Resolve<ICarbonWorkflowManagementService>();
                // Matches by package id only, then abandons each match by package id and workflow
                // name; the query is lazy and is enumerated by the foreach.
                var workflows =
                    this.AllWorkflows.OfType<StartableWorkflowViewModel>().Where(s => s.ModelPackageId == cmd.CarbonPackageId);
                foreach (var workflow in workflows)
                {
                    dataManager.AbandonInProgressWorkflow(workflow.ModelPackageId, workflow.WorkflowName);
                }
            }
            catch (Exception ex)
            {
                ex.LogException(CarboniteLoggerHelper.GetBaseCarboniteAnnotation());
            }
        }

        private void HandleRefreshWorkflowListCommand(RefreshWorkflowListCommand message)
        {
            // Fire and forget: the call returns at once and the outcome is reported through
            // messages.
            this.RefreshWorkflowListAsync();
        }

        private static void StartLocationListening()
        {
            Messaging.Send(new StartLocationListeningCommand());
        }
        #endregion Message Handlers

        #region Event Handlers

        /// <summary>
        /// Raised by the downloader for each model it loads, with the model's file name.
        /// </summary>
        private void DownloaderOnAddWorkflows(object sender, AddWorkflowEventArgs addWorkflowEventArgs)
        {
            AddWorkflows(addWorkflowEventArgs.FileName, addWorkflowEventArgs.Model);
        }
        #endregion

        #region Refresh Methods
        private void RefreshWorkflowListAsync()
        {
            // This prevents the list from clearing and refreshing until all of the models are done being downloaded and parsed.
            lock (_refreshLock)
            {
                // A refresh is already queued or running, so this request is dropped rather than
                // queued behind it.
                if (_isBusyRefreshing)
                {
                    return;
                }
                _isBusyRefreshing = true;
            }

            // The busy flag is checked and set together before queuing, so two refresh bodies
            // never run at once; requests that arrive while one is pending or running are skipped.
            Task.Factory.StartNew(async () =>
            {
                // When the inner task finishes, ContinueWithSafely sends
                // RefreshWorkflowListFailedEvent or RefreshWorkflowListSucceededEvent.
                await Task.Run(async () =>
                {
                    try
                    {
                        // The flag is already true from the locked section; setting it again
                        // through the property is what sends the busy status event.
                        IsBusyRefreshing = true;
                        Messaging.Send(new RefreshWorkflowsBusyChangedEvent());
                        // Cleared before downloading, so the list is rebuilt only from models
                        // reported during this refresh; readers see it empty or partly filled in
                        // the meantime.
                        AllWorkflows.Clear();
                        // The downloader raises AddWorkflows while this awaits, which fills
                        // AllWorkflows.
                        await _downloader.Refresh().ConfigureAwait(true);
                        // Newly added workflows start without an enabled state, so they are
                        // evaluated here against the current location.
                        RefreshWorkflowsEnabledState();
                    }
                    finally
                    {
                        // Runs even if the download throws, so a later refresh is not blocked
                        // forever.
                        IsBusyRefreshing = false;
                        Messaging.Send(new RefreshWorkflowsBusyChangedEvent());
                    }
                }).ContinueWithSafely(() => Messaging.Send(new RefreshWorkflowListFailedEvent()),
                    () => Messaging.Send(new RefreshWorkflowListSucceededEvent()),
                    methodName: "RefreshWorkflowListAsync").ConfigureAwait(false);
            }, CancellationToken.None, TaskCreationOptions.None,
                _downloadScheduler.ExclusiveScheduler);
        }

        private void AddWorkflows(string fileName, CarbonModel carbonModel)
        {
            // One entry is created for each available workflow in the model.
            var workflows = new WorkflowEngine(carbonModel).AvailableWorkflows;
            // For example, major 2, minor 5 and build 13 give "2.5.13".
            var modelVersion = $"{carbonModel.PackageVersionMajor}.{carbonModel.PackageVersionMinor}.{carbonModel.PackageVersionBuild}";
            var modelName = carbonModel.Name;
            var carbonModelId = carbonModel.PackageId;
            // Fallback order counter; it advances only for workflows whose presentation Order is
            // 0, numbering them 0, 1, 2 in iteration order.
            var i = 0;
            foreach (var workflow in workflows)
            {
                // Skips a workflow whose package id and workflow id are already listed, so a model
                // reported twice adds no duplicates.
                if (
                    !this.AllWorkflows.OfType<StartableWorkflowViewModel>()
                        .ToList()
                        .Any(
                            w =>
                                w.ModelPackageId == carbonModelId && w.WorkflowId == workflow.DomainInstanceId))
                {
                    var visitor = new WorkflowPresentationVisitor(workflow);
                    var presentation = carbonModel.Accept(visitor);
                    var displayName = string.IsNullOrEmpty(presentation?.DisplayName)
                        ? workflow.Name
                        : presentation.DisplayName;
                    // Trace: Order 5 gives 5; Order 0 gives the next value of i; with no
                    // presentation, null == 0 is false, so order is null and becomes 0 just below.
                    var order = presentation?.Order == 0 ? i++ : presentation?.Order;
                    if (order == null)
                    {
                        order = 0;
                    }
                    // A GroupOrder of 0 stays 0 and a missing presentation gives null, which
                    // becomes 0 below; any other value is kept.
                    var groupOrder = presentation?.GroupOrder == 0 ? 0 : presentation?.GroupOrder;
                    if (groupOrder == null)
                    {
                        groupOrder = 0;
                    }
                    var groupName = presentation?.GroupDisplayName ?? "";
                    // For example, groupOrder 2, group "Inspections" and order 3 give
                    // "2_Inspections_3"; a workflow without a group gives "0__3".
                    var sortKey = $"{groupOrder}_{groupName}_{order}";
                    // Each view model gets its own supplier, built from the model's file name.
                    var supplier = new WorkflowSupplier(fileName);
                    var relativeStartable = new StartableWorkflowViewModel
                    {
                        WorkflowFileName = fileName,
                        ModelVersion = modelVersion,
                        ModelName = modelName,
                        ModelPackageId = carbonModelId,
                        WorkflowName = workflow.Name,
                        WorkflowId = workflow.DomainInstanceId,
                        DisplayName = displayName,
                        GroupName = groupName,
                        GroupOrder = groupOrder,
                        Order = order.Value,
                        SortKey = sortKey,
                        WorkflowSupplier = supplier,
                        IsLocationRequired = workflow.IsLocationRequired,
                        LocationAccuracyRequiredMeters = workflow.LocationAccuracyRequiredMeters
                    };
                    this.AllWorkflows.Add(relativeStartable);
                    // A group entry is added only for a non-empty group name; ungrouped workflows
                    // keep an empty GroupName and add no group.
                    if (!string.IsNullOrEmpty(presentation?.GroupDisplayName))
                    {
                        // Passes the raw presentation GroupOrder, not the null-defaulted
                        // groupOrder used in the sort key.
                        AddGroup(presentation.GroupDisplayName, presentation.GroupOrder);
                    }
                }
            }
        }

        private void AddGroup(string groupName, int groupOrder)
        {
            // An existing group is matched by exact name, so the first workflow seen for a group
            // decides that group's Order.
            var groupVm = this.AllWorkflows.OfType<WorkflowGroupViewModel>().FirstOrDefault(g => g.GroupName == groupName);
            if (groupVm != null)
            {
                return;
            }
            groupVm = new WorkflowGroupViewModel(groupName) {Order = groupOrder};
            this.AllWorkflows.Add(groupVm);
        }

        public string GetWorkflowsLoadedAboutInfo()
        {
            return GetAboutString();
        }
        #endregion Refresh Methods

        #region Workflow Selection

        /// <summary>
        /// When carbonPackageId is left at its default, workflows from any package match. The name
        /// comparison is case-insensitive and ordinal, and the first match in list order is
        /// returned, or null if none match.
        /// </summary>
        public StartableWorkflowViewModel GetStartableWorkflowViewModel(string workflowName, Guid carbonPackageId = new Guid())
        {
            return
                this.AllWorkflows.OfType<StartableWorkflowViewModel>()
                    .FirstOrDefault(
                        s =>
                            ((carbonPackageId == new Guid()) || (s.ModelPackageId == carbonPackageId)) &&
                            String.Compare(s.WorkflowName, workflowName, StringComparison.OrdinalIgnoreCase) == 0);
        }

        /// <summary>
        /// Both the package id and the workflow id must match exactly; returns null when nothing
        /// matches.
        /// </summary>
        public StartableWorkflowViewModel GetStartableWorkflowViewModel(Guid workflowInitiationId, Guid carbonPackageId)
        {
            return
                this.AllWorkflows.OfType<StartableWorkflowViewModel>()
                    .FirstOrDefault(
                        s => (s.ModelPackageId == carbonPackageId) && (s.WorkflowId == workflowInitiationId));
        }

        /// <summary>
        /// Failures are logged and not rethrown, so callers cannot tell whether the cache was
        /// cleared.
        /// </summary>
        public void ClearCachedDataItems()
        {
            try
            {
               CacheHelper.ClearCachedWorkflowDataItems();
            }
            catch (Exception ex)
            {
                ex.LogException(CarboniteLoggerHelper.GetBaseCarboniteAnnotation());
            }
        }
        #endregion Workflow Selection

        #region About Methods
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Can't access virtual methods within constructor")]
        public virtual string GetAboutString()
        {
            var output = new StringBuilder();
            output.AppendLine($"Number of available workflows : {AllWorkflows.Count}");

            // Walks the downloader's stored entries and pairs them with list entries whose
            // ModelPackageId equals Item1. A package with no listed workflows adds no lines.
            foreach (var wfTuple in _downloader.StoredWorkflows)
            {
                var wfViewModels = this.AllWorkflows.OfType<StartableWorkflowViewModel>().Where(w => w.ModelPackageId == wfTuple.Item1);
                var isFirst = true;
                foreach (var wfVm in wfViewModels)
                {
                    // The model name and version are written once per package, taken from its
                    // first listed workflow.
                    if (isFirst)
                    {
                        output.AppendLine("Model name : " + wfVm.ModelName + " - " + wfVm.ModelVersion);
                        isFirst = false;
                    }
                    output.AppendLine("\t" + wfVm.WorkflowName);
                }
            }
            return output.ToString();
        }
        #endregion About Methods

        #region Location Changed

        private void HandleLocationChangedEvent(LocationChangedEvent evt)
        {
            try
            {
                // Accuracy is a radius, so lower is better; a fix is rejected only when it is more
                // than 20% worse. For example, with a current accuracy of 10, a new fix at 12 is
                // accepted and one at 12.5 is ignored.
                if ((_currentLocation != null) && (evt.Location.Accuracy > 1.2 * _currentLocation.Accuracy))
                {
                    return;
                }
                _currentLocation = evt.Location;

                // Each accepted fix re-evaluates every workflow, because a better or worse
                // accuracy can flip location-bound workflows.
                RefreshWorkflowsEnabledState();
            }
            catch (Exception ex)
            {
                ex.LogException(CarboniteLoggerHelper.GetBaseCarboniteAnnotation());
            }
        }

        private void RefreshWorkflowsEnabledState()
        {
            //Create copy to avoid "List has changed" error
            var workflows = this.AllWorkflows.OfType<StartableWorkflowViewModel>().ToList();
            // Iterates the snapshot, so changes to AllWorkflows during the loop do not break
            // enumeration.
            foreach (var workflow in workflows)
            {
                RefreshWorkflowEnabledState(workflow);
            }
        }

        private void RefreshWorkflowEnabledState(StartableWorkflowViewModel workflow)
        {
            // Workflows that do not need location are always enabled, with an empty reason.
            if (workflow.IsLocationRequired)
            {
                const string locationRequired = "Location required";
                // For example, a workflow requiring 20 meters is disabled at an accuracy of 25 and
                // enabled at 20, since equality passes.
                if ((_currentLocation == null) ||
                    _currentLocation.Accuracy > workflow.LocationAccuracyRequiredMeters)
                {
                    workflow.SetWorkflowEnabledState(false, locationRequired);
                    return;
                }
            }
            workflow.SetWorkflowEnabledState(true, "");
        }
        #endregion Location Changed
    }
}
