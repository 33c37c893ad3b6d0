/*
 * Adds nothing to its base: the constructor only passes the workflow instance id and data instance
 * on to CarbonDataInstanceViewModel.
 */
using System;
using CalveTor.Carbon;

namespace CalveTor.Nitrogen.Carbonite.Portable.ViewModels
{
    /// <summary>
    /// View model for CarbonButtonView.
    /// </summary>
    public class CarbonButtonViewModel : CarbonDataInstanceViewModel
    {
        public CarbonButtonViewModel(Guid workflowInstanceId, DataInstance dataInstance)
            : base(workflowInstanceId, dataInstance)
        {
        }
    }
}
