/*
 * Observable collection of workflow item view models that all share one upload state, plus a
 * caption that pairs the item count with a readable state name. The constructor copies the items
 * and builds the caption once. Adding or removing items does not update the caption, so callers
 * must call RefreshDisplayName afterwards, and that method raises the change notification that a
 * bound header needs.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using CalveTor.Carbon;
using CalveTor.Nitrogen.Carbonite.Portable;
using CalveTor.Nitrogen.Carbonite.Portable.Helpers;
using CalveTor.Nitrogen.Carbonite.Portable.ViewModels;
using CalveTor.Nitrogen.Common.Diagnostic;
using Xamarin.Forms;

namespace CalveTor.Nitrogen.Carbonite.Portable.Controls
{
    public class WorkflowPacketStatusGroup : ObservableCollection<CarbonWorkflowItemViewModel>
    {
        public WorkflowPacketStatusGroup(UploadItemState state, System.Collections.Generic.IEnumerable<CarbonWorkflowItemViewModel> list)
            : base(list)
        {
            State = state;
           
            // Example: three items in the Pending state give "3 Pending".
            DisplayName = string.Format("{0} {1}", list.Count(), GetStateName());
        }

        private string GetStateName()
        {
            switch (State)
            {
                case UploadItemState.Pending:
                    return "Pending";
                case UploadItemState.InProgress:
                    return "In Progress";
                case UploadItemState.Done:
                    return "Done";
                case UploadItemState.Failed:
                    return "Failed";
                // An unlisted state yields an empty name, so the caption becomes the count with a
                // trailing space, such as "2 ".
                default:
                    return "";
            }
        }

        public UploadItemState State { get; private set; }

        public string DisplayName { get; private set; }
        
        /// <summary>
        /// Recounts from the collection's current Count, so after moving two of five items out, a
        /// Failed group reads "3 Failed".
        /// </summary>
        public void RefreshDisplayName()
        {
            DisplayName = string.Format("{0} {1}", Count, GetStateName());
            RaisePropertyChanged("DisplayName");
        }
    
        protected virtual void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }
    }
}
