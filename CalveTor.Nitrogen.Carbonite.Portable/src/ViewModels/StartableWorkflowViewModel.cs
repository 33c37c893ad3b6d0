/*
 * A list entry for one startable workflow. Whoever creates it fills in the descriptive, model and
 * grouping properties. Its enabled state, info label text and label visibility raise change
 * notifications so a bound list can update. Starting the workflow does not run it here:
 * StartWorkflow sends a StartWorkflowCommand message through Messaging that carries this item, and
 * StartWorkflowCommand invokes that method.
 */
using GalaSoft.MvvmLight.Command;
using CalveTor.Nitrogen.Carbonite.Portable.Contracts;
using CalveTor.Nitrogen.Carbonite.Portable.Messages;
using CalveTor.Nitrogen.Common;
using CalveTor.Nitrogen.Common.Helpers;
using System;

namespace CalveTor.Nitrogen.Carbonite.Portable.ViewModels
{
    public class StartableWorkflowViewModel : NitrogenViewModelBase, IWorkflowListItem
    {
        private RelayCommand _startWorkflowCommand;

        /// <summary>
        /// Gets the friendly name of the Workflow - which is also the UI label.
        /// </summary>
        /// <value>
        /// The name of the workflow.
        /// </value>
        public string WorkflowName { get; set; }

        public Guid WorkflowId { get; set; }

        public string DisplayName { get; set; }

        public string WorkflowFileName { get; set; }

        public ICarbonWorkflowSupplier WorkflowSupplier { get; set; }

        public string ModelName { get; set; }
        
        public Guid ModelPackageId { get; set; }

        public string ModelVersion { get; set; }
        
        public bool IsLocationRequired { get; set; }

        public int LocationAccuracyRequiredMeters { get; set; }

        public string GroupName { get; set; }

        public int Order { get; set; }

        public int? GroupOrder { get; set; }

        public string SortKey { get; set; }

        private string _infoLabelText;

        private bool _isWorkflowEnabled;

        private bool _isInfoLabelVisible;

        public string InfoLabelText
        {
            get { return _infoLabelText; }
            set
            {
                _infoLabelText = value;
                RaisePropertyChanged(() => InfoLabelText);
            }
        }

        public bool IsWorkflowEnabled
        {
            get { return _isWorkflowEnabled; }
            set
            {
                _isWorkflowEnabled = value;
                RaisePropertyChanged(() => IsWorkflowEnabled);
            }
        }

        public bool IsInfoLabelVisible
        {
            get { return _isInfoLabelVisible; }
            set { _isInfoLabelVisible = value; RaisePropertyChanged(()=>IsInfoLabelVisible); }
        }

        public StartableWorkflowViewModel()
        {
            // Items start enabled and stay so until SetWorkflowEnabledState turns them off.
            IsWorkflowEnabled = true;
        }

        /// <summary>
        /// Gets the start workflow command.
        /// </summary>
        /// <value>
        /// The start workflow command.
        /// </value>
        public RelayCommand StartWorkflowCommand
        {
            get
            {
                // The command is built on first read and the same instance is returned afterwards.
                // It is created without a can-execute predicate, so it does not consult
                // IsWorkflowEnabled.
                return _startWorkflowCommand
                        ?? (_startWorkflowCommand = new RelayCommand(StartWorkflow));

            }
        }
        public void StartWorkflow()
        {
            // The message carries the item itself, so its handler gets every property of the
            // workflow from one object instead of separate arguments.
            Messaging.Send(new StartWorkflowCommand(this));
        }

        public void SetWorkflowEnabledState(bool isEnabled, string reasonText = "")
        {
            IsWorkflowEnabled = isEnabled;
            InfoLabelText = reasonText;
            // Visibility follows the text assigned on the line above, so that assignment must come
            // first. Calling SetWorkflowEnabledState(false, "No signal") shows the label, while
            // the default "" or a null reason hides it.
            IsInfoLabelVisible = !string.IsNullOrEmpty(InfoLabelText);
        }
    }
}
