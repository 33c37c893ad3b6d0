using System;
using System.Collections.Generic;
using CalveTor.Nitrogen.Carbonite.Portable.TransferClient;
using CalveTor.Nitrogen.Carbonite.Portable.ViewModels;
using CalveTor.Nitrogen.Common.Contracts.Dtos;
using CalveTor.Nitrogen.Common.Data;

namespace CalveTor.Silicon.Common
{
    /// <summary>
    /// A tenant of the Silicon app: where its workflows come from and where their captured data
    /// goes.
    /// </summary>
    public abstract class SiliconTenantConfig : TenantConfig
    {
        public abstract IEnumerable<WorkflowSource> CreateWorkflowSources();

        /// <summary>
        /// The blob store that takes the captured workflow data, and the Potassium address that is
        /// told when a workflow's data is up.
        /// </summary>
        public virtual SasTokenConfiguration CreateWorkflowDataSasTokenConfiguration()
        {
            return SasTokenConfiguration.ForWorkflowData();
        }
    }
}
