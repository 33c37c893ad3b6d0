/*
 * Tracks the chosen entry from a list of key/value pairs and writes its pair into the workflow
 * data instance. SelectItem restores a selection by matching the stored pair's key against a
 * supplied list. The SelectedItem setter writes the pair and advances the step only when the key
 * differs from the stored one, so restoring the current choice does not advance the workflow.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GalaSoft.MvvmLight;
using CalveTor.Carbon;
using CalveTor.Nitrogen.Common.Contracts.Dtos;

namespace CalveTor.Nitrogen.Carbonite.Portable.ViewModels
{
    /// <summary>
    /// View model for CarbonChoicesView.
    /// </summary>
    public class CarbonChoicesViewModel : CarbonDataInstanceViewModel
    {
        public const string SelectedItemPropertyName = nameof(SelectedItem);


        private FilterableKeyValuePair<string, string> _selectedItem;

        public FilterableKeyValuePair<string, string> SelectedItem
        {
            get => _selectedItem;
            set
            {
                _selectedItem = value;

                // A null item or null key leaves the stored value untouched, but the change
                // notification is still raised.
                if (_selectedItem?.Key != null)
                {
                    // Example: if the stored key is "A" and the user picks "A" again, nothing is
                    // written and the step does not advance; picking "B" stores B and may advance.
                    if (WorkflowDataInstance.Value == null ||
                        (WorkflowDataInstance.Value != null &&
                         ((KeyValuePair<string, string>)WorkflowDataInstance.Value).Key != value.Key))
                    {
                        WorkflowDataInstance.Value = _selectedItem.KeyValuePair;
                        AdvanceStepIfRequired();
                    }
                }

                RaisePropertyChanged(SelectedItemPropertyName);
            }
        }



        public CarbonChoicesViewModel(Guid workflowInstanceId, DataInstance dataInstance)
            : base(workflowInstanceId, dataInstance)
        {
            
        }


        public void SelectItem(List<FilterableKeyValuePair<string, string>> values)
        {
            // A value must already be stored, since unboxing null to KeyValuePair throws.
            // SingleOrDefault throws if two entries share the key, and returns null when none
            // match, which the setter treats as no change to the data.
            var selectedKey = ((KeyValuePair<string, string>)WorkflowDataInstance.Value).Key;
            var matchingKvp = values.SingleOrDefault(v => v.Key == selectedKey);
            SelectedItem = matchingKvp;
        }
    }
}
