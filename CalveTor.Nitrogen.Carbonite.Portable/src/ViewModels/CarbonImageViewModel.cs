/*
 * Adds no members to the base class; it only passes the workflow instance ID and data instance
 * through.
 */
using System;
using CalveTor.Carbon;

namespace CalveTor.Nitrogen.Carbonite.Portable.ViewModels
{
    public class CarbonImageViewModel : CarbonDataInstanceViewModel
    {
        public CarbonImageViewModel(Guid workflowInstanceId, DataInstance dataInstance) : base(workflowInstanceId, dataInstance)
        {
        }
    }
}
