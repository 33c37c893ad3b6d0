/*
 * Offers a pick list built from a dictionary held in a second data instance, optionally followed
 * by an "other" entry that reveals a free-text field. The constructor builds SourceValues once and
 * then restores the stored KeyValuePair as the selection. Selecting writes the pair, or null, into
 * WorkflowDataInstance. Choosing the OtherKey entry shows the custom entry; any other choice hides
 * it and clears its text, which also clears CustomEntryDataInstance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CalveTor.Aluminum.Messaging.Messages;
using CalveTor.Carbon;
using CalveTor.Nitrogen.Common.Contracts.Dtos;

namespace CalveTor.Nitrogen.Carbonite.Portable.ViewModels
{
    /// <summary>
    /// View model for CarbonSelectionView.
    /// </summary>
    public class CarbonSelectionViewModel : CarbonDataInstanceViewModel
    {
        /// <summary>
        /// This is the key of the appended "other" entry, and the SelectedValue setter compares
        /// against it to decide whether the custom entry shows.
        /// </summary>
        public const string OtherKey = "_custom_";
        private FilterableKeyValuePair<string, string> _selectedValue;
        private string _customEntryText;

        public DataInstance SourceListDataInstance { get; set; }

        public IEnumerable<FilterableKeyValuePair<string, string>> SourceValues { get; set; }

        /// <summary>
        /// Recasts SourceValues on each read so list controls can bind to an object sequence.
        /// </summary>
        public IEnumerable<object> ItemsSource => SourceValues.Cast<object>();

        public object SelectedItem
        {
            get => SelectedValue;
            set
            {
                // A value that is not a FilterableKeyValuePair throws InvalidCastException; null
                // passes through and clears the selection.
                SelectedValue = (FilterableKeyValuePair<string, string>)value;
                RaisePropertyChanged();
            }
        }

        public bool AllowCustomEntry { get; set; }

        public DataInstance CustomEntryDataInstance { get; set; }

        public bool CustomEntryVisible { get; set; }

        public FilterableKeyValuePair<string, string> SelectedValue
        {
            get => _selectedValue;
            set
            {
                _selectedValue = value;

                // Both a null selection and a pair whose key and value are both null equal the
                // default pair, so either one stores null rather than an empty pair.
                var kvp = value?.KeyValuePair ?? default(KeyValuePair<string, string>);

                if (kvp.Equals(default(KeyValuePair<string, string>)))
                {
                    WorkflowDataInstance.Value = null;
                }
                else
                {
                    WorkflowDataInstance.Value = kvp;
                }

                if (_selectedValue?.Key == OtherKey)
                {
                    CustomEntryVisible = true;
                }
                else
                {
                    CustomEntryVisible = false;
                    // The text is cleared through the property so that CustomEntryDataInstance is
                    // cleared as well.
                    CustomEntryText = null;
                }
                RaisePropertyChanged(nameof(CustomEntryVisible));
            }
        }

        public string CustomEntryText
        {
            get => _customEntryText;
            set
            {
                _customEntryText = value;

                // The custom entry data instance may be absent, in which case the text is kept
                // only in this view model.
                if (CustomEntryDataInstance != null)
                {
                    CustomEntryDataInstance.Value = value;
                }

                RaisePropertyChanged();
            }
        }

        public string OtherValue = "Other";

        public CarbonSelectionViewModel(Guid workflowInstanceId, DataInstance dataInstance, DataInstance sourceListDataInstance, DataInstance customEntryDataIntstance, bool allowCustomEntry, string otherValue = null)
            : base(workflowInstanceId, dataInstance)
        {
            SourceListDataInstance = sourceListDataInstance;
            CustomEntryDataInstance = customEntryDataIntstance;
            AllowCustomEntry = allowCustomEntry;
            // A null or empty argument falls back to "Other", the label shown for the custom entry
            // item.
            OtherValue = string.IsNullOrEmpty(otherValue) ? "Other" : otherValue;

            // This call must follow the assignments above, because GetSourceValues reads
            // SourceListDataInstance, AllowCustomEntry and OtherValue.
            GetSourceValues();

            if (WorkflowDataInstance.Value != null)
            {
                // Writes the field directly, bypassing the setter. The stored value is not
                // rewritten, CustomEntryVisible stays false, and no notification is raised.
                _selectedValue = new FilterableKeyValuePair<string, string>((KeyValuePair<string, string>)WorkflowDataInstance.Value);
            }
        }

        private void GetSourceValues()
        {
            // A missing source instance, or a value that is not a DictionaryMessage, produces an
            // empty list with no "other" entry even when custom entry is allowed.
            var dictMessage = SourceListDataInstance?.Value as DictionaryMessage;

            if (dictMessage == null)
            {
                SourceValues = new List<FilterableKeyValuePair<string, string>>();
                return;
            }

            // Entries follow the order of dictMessage.Keys, and each value is cast to string,
            // which throws for a non-string value.
            var values = dictMessage.Keys.Select((k) => new FilterableKeyValuePair<string, string>(k, (string)dictMessage[k])).ToList();

            if (AllowCustomEntry)
            {
                // The "other" entry is always added last, after the dictionary entries.
                values.Add(new FilterableKeyValuePair<string, string>(OtherKey, OtherValue));
            }

            SourceValues = values;
        }
    }
}
