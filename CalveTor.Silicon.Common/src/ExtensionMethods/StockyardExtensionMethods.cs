/*
 * Turns a Potassium enabled-workflow record into the app's Stockyard, copying its node id, display
 * name and linked Carbon workflow ids.
 */
using System.Collections.Generic;
using CalveTor.Potassium.Data.Registration;
using CalveTor.Silicon.Common.Contracts.Dtos;

namespace CalveTor.Silicon.Common.ExtensionMethods
{
    public static class StockyardExtensionMethods
    {
        public static Stockyard ConvertFromPotassiumDto(this EnabledCarbonWorkflowDto dto)
        {
            // A null LinkedCarbonWorkflows gives an empty list, and the ids go into a new list, so
            // changing the Stockyard's list leaves the record's list alone.
            return new Stockyard
            {
                NodeId = dto.NodeId,
                DisplayName = dto.DisplayName,
                CarbonPackageIds = new List<System.Guid>(dto.LinkedCarbonWorkflows ?? new List<System.Guid>())
            };
        }
    }
}
