/*
 * Wraps one CarbonWorkflowItem for display. It turns the item's state into a label and a color,
 * and its percentage into a fraction. The item can be set directly through the property, as the
 * list view model's initializers do, or through SetCarbonWorkflowItem. Only SetCarbonWorkflowItem
 * raises change notifications, so a bound row updates only on that path. Every display property
 * reads CarbonWorkflowItem, so it must be assigned before any binding reads them.
 */
using GalaSoft.MvvmLight;
using CalveTor.Nitrogen.Carbonite.Portable.Dtos;
using CalveTor.Nitrogen.Common;
using System;
using Xamarin.Forms;

namespace CalveTor.Nitrogen.Carbonite.Portable.ViewModels
{

    public class CarbonWorkflowItemViewModel : NitrogenViewModelBase
    {
        public CarbonWorkflowItem CarbonWorkflowItem { get; set; }

        /// <summary>
        /// Notifies only the three state-derived properties; Name and Date get no notification here
        /// even when the item is replaced.
        /// </summary>
        private void RaisePropertyChangedEvents()
        {
            RaisePropertyChanged(() => StateMessage);
            RaisePropertyChanged(() => Progress);
            RaisePropertyChanged(() => StateColor);
        }

        public void SetCarbonWorkflowItem(CarbonWorkflowItem carbonWorkflowItem)
        {
            CarbonWorkflowItem = carbonWorkflowItem;
            RaisePropertyChangedEvents();
        }

        public string StateMessage
        {
            get
            {
                // A non-blank message carried by the item wins over the state-based text; a
                // whitespace-only message counts as blank and falls through to the switch.
                if (!String.IsNullOrWhiteSpace(CarbonWorkflowItem.StateMessage))
                {
                    return CarbonWorkflowItem.StateMessage;
                }

                // UploadFailed is shown as a pending retry rather than as a failure, and any state
                // not listed here yields "Unknown State".
                switch (CarbonWorkflowItem.WorkflowItemState)
                {
                    case CarbonWorkflowItemState.PendingUpload:
                        return "Upload Pending";
                    case CarbonWorkflowItemState.AttemptingUpload:
                        return "Upload In Progress";
                    case CarbonWorkflowItemState.UploadFailed:
                        return "Pending Upload Retry";
                    case CarbonWorkflowItemState.PendingUploadVerification:
                        return "Verifying uploads";
                    case CarbonWorkflowItemState.Uploaded:
                        return "Uploaded";
                    default:
                        return "Unknown State";
                }
            }
        }

        /// <summary>
        /// Turns a percentage into a fraction, so 45 becomes 0.45. The cast binds before the
        /// division, so the quotient is a decimal.
        /// </summary>
        public Decimal Progress => (decimal)CarbonWorkflowItem.ProgressPercentage / 100;

        public Color StateColor
        {
            get
            {
                // PendingUpload has no case of its own; it shares the pending color with every
                // unlisted state through default.
                switch (CarbonWorkflowItem.WorkflowItemState)
                {
                    case CarbonWorkflowItemState.AttemptingUpload:
                        return Carbonite.CarbonStlyingResource.UploadItemInProgressStateColor;
                    case CarbonWorkflowItemState.UploadFailed:
                        return Carbonite.CarbonStlyingResource.UploadItemFailedStateColor;
                    case CarbonWorkflowItemState.PendingUploadVerification:
                        return Carbonite.CarbonStlyingResource.UploadItemPendingUploadVerificationStateColor;
                    case CarbonWorkflowItemState.Uploaded:
                        return Carbonite.CarbonStlyingResource.UploadItemDoneStateColor;
                    default:
                        return Carbonite.CarbonStlyingResource.UploadItemPendingStateColor;
                }
            }
        }

        public string Name => CarbonWorkflowItem.DisplayName;

        public string Date => CarbonWorkflowItem.DateCompleted.ToString();

    }
}
