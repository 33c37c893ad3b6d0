/*
 * Shows a workflow data value as two mutually exclusive choices, true and false, each with its own
 * color. A choice can come from a command or from a bound property. Either way it stores the
 * boolean in WorkflowDataInstance.Value, then Update recomputes the colors and selection flags and
 * raises notifications, and finally AdvanceStepIfRequired runs. The constructor calls Update once
 * so that a value already stored shows as selected. A null value leaves both sides gray and
 * unselected.
 */
using System;
using CalveTor.Carbon;
using GalaSoft.MvvmLight.Command;
using Xamarin.Forms;

namespace CalveTor.Nitrogen.Carbonite.Portable.ViewModels
{
    /// <summary>
    /// View model for CarbonBooleanItemView.
    /// </summary>
    public class CarbonBooleanItemViewModel : CarbonDataInstanceViewModel
    {
        private bool _trueSelected;
        private bool _falseSelected;

        public Color TrueColor { get; set; }
        public Color FalseColor { get; set; }


        private RelayCommand _falseSelectedCommand;
        private RelayCommand _trueSelectedCommand;

        /// <summary>
        /// Only an assignment of true has any effect. Assigning false is ignored, so the view
        /// cannot clear both sides; a side is deselected only by selecting the other one.
        /// </summary>
        public bool TrueSelected
        {
            get => _trueSelected;
            set
            {
                if (value)
                {
                    SelectTrue();
                }
            }
        }
        public bool FalseSelected
        {
            get => _falseSelected;
            set
            {
                if (value)
                {
                    SelectFalse();
                }
            }
        }
        public CarbonBooleanItemViewModel(Guid workflowInstanceId, DataInstance dataInstance)
            : base(workflowInstanceId, dataInstance)
        {
            Update();
        }

        /// <summary>
        /// The command is created on first read and then cached. CanSelectFalse always returns
        /// true, so the command is always enabled.
        /// </summary>
        public RelayCommand FalseSelectedCommand
        {
            get
            {
                return _falseSelectedCommand
                       ?? (_falseSelectedCommand = new RelayCommand(SelectFalse, CanSelectFalse));
            }
        }

        private bool CanSelectFalse()
        {
            return true;
        }

        /// <summary>
        /// Both fields are set here before Update runs, because Update only sets the flag matching
        /// the stored value and never clears the opposite one.
        /// </summary>
        public void SelectFalse()
        {
            _trueSelected = false;
            _falseSelected = true;
            WorkflowDataInstance.Value = false;
            Update();
            AdvanceStepIfRequired();
        }

        public RelayCommand TrueSelectedCommand
        {
            get
            {
                return _trueSelectedCommand
                       ?? (_trueSelectedCommand = new RelayCommand(SelectTrue, CanSelectTrue));
            }
        }

        private bool CanSelectTrue()
        {
            return true;
        }

        /// <summary>
        /// Mirrors SelectFalse: the fields are set first, then the value is stored, the view is
        /// refreshed and the step may advance.
        /// </summary>
        public void SelectTrue()
        {
            _trueSelected = true;
            _falseSelected = false;
            WorkflowDataInstance.Value = true;
            Update();
            AdvanceStepIfRequired();
        }

        /// <summary>
        /// Both colors start gray on every call. For example, a stored true gives TrueColor Green
        /// and FalseColor Gray, and a stored null leaves both gray.
        /// </summary>
        private void Update()
        {
            TrueColor = Color.Gray;
            FalseColor = Color.Gray;
            // The nested cast assumes any non-null value is a bool; a value of another type throws
            // InvalidCastException.
            if (WorkflowDataInstance.Value != null)
                if ((bool)WorkflowDataInstance.Value)
                {
                    _trueSelected = true;
                    TrueColor = Color.Green;
                }
                else
                {
                    _falseSelected = true;
                    FalseColor = Color.Maroon;
                }
            // All four properties are raised because the color and selection getters read state
            // that this method may have changed.
            RaisePropertyChanged(nameof(TrueColor));
            RaisePropertyChanged(nameof(FalseColor));
            RaisePropertyChanged(nameof(TrueSelected));
            RaisePropertyChanged(nameof(FalseSelected));
        }
    }
}
