/*
 * Three-way choice for one workflow data value, where each option (true, false, ternary) writes
 * its own string into WorkflowDataInstance.Value. A bound toggle setter or one of the three
 * commands calls the matching Select method. That method sets the three backing flags so only one
 * is on, stores the value, and calls Update. Update recolors the options from the stored value and
 * raises the change notices.
 */
#region

using System;
using Xamarin.Forms;
using GalaSoft.MvvmLight.Command;
using CalveTor.Carbon;

#endregion

namespace CalveTor.Nitrogen.Carbonite.Portable.ViewModels
{
	public class CarbonTernaryItemViewModel : CarbonDataInstanceViewModel
	{
		private readonly string _trueValue;
		private readonly string _falseValue;
		private readonly string _ternaryValue;

		public Color TrueColor { get; set; }
		public Color FalseColor { get; set; }
		public Color TernaryColor { get; set; }

		private RelayCommand _falseSelectedCommand;
		private RelayCommand _trueSelectedCommand;
		private RelayCommand _ternarySelectedCommand;

		private bool _trueSelected;
		/// <summary>
		/// Only true is acted on; setting false is ignored, so an option is cleared only by
		/// selecting another one.
		/// </summary>
		public bool TrueSelected
		{
			get { return _trueSelected; }
			set
			{
				if (value)
				{
					SelectTrue();
				}
			}
		}

		private bool _falseSelected;
		public bool FalseSelected
		{
			get { return _falseSelected; }
			set
			{
				if (value)
				{
					SelectFalse();
				}
			}
		}

		private bool _ternarySelected;
		public bool TernarySelected
		{
			get { return _ternarySelected; }
			set
			{
				if (value)
				{
					SelectTernary();
				}
			}
		}

		/// <summary>
		/// Update here highlights an option matching a value already stored; a value matching none
		/// leaves all three gray and unselected.
		/// </summary>
		public CarbonTernaryItemViewModel(
			Guid workflowInstanceId,
			DataInstance dataInstance,
			string trueValue,
			string falseValue,
			string ternaryValue)
			: base(workflowInstanceId, dataInstance)
		{
			_trueValue = trueValue;
			_falseValue = falseValue;
			_ternaryValue = ternaryValue;

			Update();
		}

		#region Select False Command

		public RelayCommand FalseSelectedCommand
		{
			get
			{
				return _falseSelectedCommand
					?? (_falseSelectedCommand = new RelayCommand(
						SelectFalse,
						CanSelectFalse));
			}
		}

		private bool CanSelectFalse()
		{
			return true;
		}

		public void SelectFalse()
		{
			// All three flags are set here because Update only ever sets a matching flag true and
			// never clears the other two.
			_trueSelected = false;
			_falseSelected = true;
			_ternarySelected = false;
			// The value is written before Update, which reads it back to choose which color turns
			// green.
			WorkflowDataInstance.Value = _falseValue;

			Update();
			// Runs last, once colors and flags already match the new value.
			OnDataItemValueSet();
		}

		#endregion

		#region Select True Command

		public RelayCommand TrueSelectedCommand
		{
			get
			{
				return _trueSelectedCommand
					?? (_trueSelectedCommand = new RelayCommand(
						SelectTrue,
						CanSelectTrue));
			}
		}

		private bool CanSelectTrue()
		{
			return true;
		}

		public void SelectTrue()
		{
			_trueSelected = true;
			_falseSelected = false;
			_ternarySelected = false;
			WorkflowDataInstance.Value = _trueValue;

			Update();
			OnDataItemValueSet();
		}

		#endregion

		#region Select Ternary Command

		public RelayCommand TernarySelectedCommand
		{
			get
			{
				return _ternarySelectedCommand
					?? (_ternarySelectedCommand = new RelayCommand(
						SelectTernary,
						CanSelectTernary));
			}
		}

		private bool CanSelectTernary()
		{
			return true;
		}

		public void SelectTernary()
		{
			_trueSelected = false;
			_falseSelected = false;
			_ternarySelected = true;
			WorkflowDataInstance.Value = _ternaryValue;

			Update();
			OnDataItemValueSet();
		}

		#endregion

		private void Update()
		{
			// put all back to default
			TrueColor = Color.Gray;
			FalseColor = Color.Gray;
			TernaryColor = Color.Gray;

			if (WorkflowDataInstance.Value != null)
			{
				// Value must be null or a string; any other type makes this cast throw.
				var value = (string) WorkflowDataInstance.Value;
				// Checks run in order, so if two option values are equal, e.g. true and ternary
				// both "Yes", only the true option turns green.
				if (value == _trueValue)
				{
					TrueColor = Color.Green;
					_trueSelected = true;
				}
				else if (value == _falseValue)
				{
					FalseColor = Color.Green;
					_falseSelected = true;
				}
				else if (value == _ternaryValue)
				{
					TernaryColor = Color.Green;
					_ternarySelected = true;
				}
			}

			RaisePropertyChanged(() => TrueColor);
			RaisePropertyChanged(() => FalseColor);
			RaisePropertyChanged(() => TernaryColor);

			// Raised by name because the backing fields were set directly, bypassing the setters,
			// so bound toggles would not refresh otherwise.
			RaisePropertyChanged("TrueSelected");
			RaisePropertyChanged("FalseSelected");
			RaisePropertyChanged("TernarySelected");

		}
	}
}
